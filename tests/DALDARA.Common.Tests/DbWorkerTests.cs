using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using DALDARA.ChipTools.Database;
using DALDARA.Data.Entities.Utils.FunctionSettings;
using DALDARA.Data.Entities.Utils.UtilBrand;
using DALDARA.Data.Entities.Utils.UtilPcm;
using DALDARA.Data.Entities.Utils.UtilPcmFunction;
using Xunit;

namespace DALDARA.Common.Tests
{
	/// <summary>
	/// DbWorker on database.db made from the shipped schema.sql in a temp application-data folder
	/// (under Mono ApplicationData is $XDG_CONFIG_HOME). The tests of this class run one at a time.
	/// </summary>
	public class DbWorkerTests
	{
		private static DbWorker CreateWorker(bool withSchema = true)
		{
			// Each worker gets its own folder. XDG_CONFIG_HOME is process-wide, which is why these
			// tests run one at a time.
			var folder = Path.Combine(Path.GetTempPath(), "daldara-db-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
			// DbWorker finds its database only if ApplicationData follows the variable.
			Assert.Equal(folder, Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
			if (withSchema)
				using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(folder, "database.db") + "; Version=3;"))
				{
					connection.Open();
					var schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql"));
					new SQLiteCommand(schema, connection).ExecuteNonQuery();
				}
			return new DbWorker();
		}

		private static FunctionSettings Settings(int pcmId, UtilFunctionTypes type, string data, string description) =>
			new FunctionSettings { Pcm = new UtilPcm { Id = pcmId }, Type = type, Name = type.ToString(), Data = data, Description = description };

		[Fact]
		public void AddsChecksUpdatesAndGetsBrandsAndPcms()
		{
			var db = CreateWorker();
			var brand = new UtilBrand { Id = 7, Name = "Bosch" };

			Assert.True(db.AddBrand(brand));
			// Adding an existing Id again returns false.
			Assert.False(db.AddBrand(brand));
			Assert.True(db.BrandExists(7));
			Assert.False(db.BrandExists(8));
			Assert.True(db.UpdateBrand(new UtilBrand { Id = 7, Name = "Bosch EDC" }));
			Assert.Equal("Bosch EDC", db.GetBrand(7).Name);
			Assert.Null(db.GetBrand(8));

			Assert.True(db.AddPcm(new UtilPcm { Id = 21, Name = "ME7", Brand = brand }));
			Assert.True(db.AddPcm(new UtilPcm { Id = 20, Name = "EDC17", Brand = brand }));
			// A pcm without a brand is not added.
			Assert.False(db.AddPcm(new UtilPcm { Id = 22, Name = "no brand" }));
			Assert.True(db.PcmExists(21));
			Assert.False(db.PcmExists(22));
			// The update leaves out the brand, and the pcm keeps brand 7 (checked below).
			Assert.True(db.UpdatePcm(new UtilPcm { Id = 21, Name = "ME7.5" }));
			var pcm = db.GetPcm(21);
			Assert.Equal(("ME7.5", 7, "Bosch EDC"), (pcm.Name, pcm.Brand.Id, pcm.Brand.Name));
			// EDC17 (Id 20) comes first, although it was added after ME7.
			Assert.Equal(new[] { "EDC17", "ME7.5" }, db.GetPcms(7).Select(x => x.Name));
			Assert.Equal(new[] { "Bosch EDC" }, db.GetBrands().Select(x => x.Name));
		}

		[Fact]
		public void AddsGetsAndUpdatesUtilFunctions()
		{
			var db = CreateWorker();

			Assert.True(db.AddUtilFunction(Settings(21, UtilFunctionTypes.IdentificationFunction, "0102FF", "ident"), out var firstId));
			Assert.True(db.AddUtilFunction(Settings(21, UtilFunctionTypes.MoveVidBlockUtilFunction, "AA", "vid"), out var secondId));
			Assert.True(firstId > 0);
			// Ids are given out one after another.
			Assert.Equal(firstId + 1, secondId);
			Assert.True(db.UtilPcmFunctionExists(21, UtilFunctionTypes.IdentificationFunction));
			Assert.False(db.UtilPcmFunctionExists(22, UtilFunctionTypes.IdentificationFunction));

			var functions = db.GetUtilPcmFunctions(21).ToList();
			Assert.Equal(2, functions.Count);
			Assert.Equal((UtilFunctionTypes.IdentificationFunction, "IdentificationFunction", "ident"), (functions[0].Type, functions[0].Name, functions[0].Description));
			Assert.Equal(UtilFunctionTypes.MoveVidBlockUtilFunction, functions[1].Type);
			// The hex "0102FF" is returned as bytes 1, 2, 255.
			Assert.Equal(new byte[] { 1, 2, 0xFF }, db.GetUtilPcmFunctionData(21, UtilFunctionTypes.IdentificationFunction));
			// A type with no function for the pcm gives null.
			Assert.Null(db.GetUtilPcmFunctionData(21, UtilFunctionTypes.DumpAutoBindPreparationFunction));

			Assert.True(db.UpdateUtilFunction(Settings(21, UtilFunctionTypes.IdentificationFunction, "10", "new")));
			Assert.Equal(new byte[] { 0x10 }, db.GetUtilPcmFunctionData(21, UtilFunctionTypes.IdentificationFunction));
			// Updating a function that does not exist returns false.
			Assert.False(db.UpdateUtilFunction(Settings(22, UtilFunctionTypes.IdentificationFunction, "10", "missing")));
		}

		[Fact]
		public void ReportsQueryFailuresWhenTheSchemaIsMissing()
		{
			var db = CreateWorker(withSchema: false);

			// With no tables, the checks and reads return null rather than false or empty, and
			// adding returns false.
			Assert.Null(db.BrandExists(1));
			Assert.Null(db.GetBrands());
			Assert.False(db.AddBrand(new UtilBrand { Id = 1, Name = "x" }));
		}
	}
}
