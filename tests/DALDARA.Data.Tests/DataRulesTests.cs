using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DALDARA.API;
using DALDARA.Data.Entities.Catalog;
using DALDARA.Data.Entities.Catalog.Encryption;
using DALDARA.Data.Entities.Graph;
using DALDARA.Data.Entities.Rights;
using DALDARA.Data.Entities.Utils.Data.Parameters;
using DALDARA.Data.Entities.Utils.Processors.Identification;
using DALDARA.Data.Entities.Utils.UtilPcmFunction;
using DALDARA.Data.Entities.Utils.UtilPcmFunction.Data;
using Xunit;

namespace DALDARA.Data.Tests
{
	public class IdentificationProcessorTests
	{
		/// <summary>
		/// The offsets below count into these 31 bytes: "12345678" spans 6..13, "yy" sits at 14,
		/// "VER:" at 16, "AB12" at 20, "zz" at 24 and "SW=77" at 26..30.
		/// </summary>
		private static readonly byte[] Dump = Encoding.ASCII.GetBytes("xxHEAD12345678yyVER:AB12zzSW=77");

		private static Dictionary<string, string> Run(byte[] source, IEnumerable<FixedParameterData> fixedParameters = null,
			IEnumerable<FloatParameterData> floatParameters = null, IEnumerable<RelativeParameterData> relativeParameters = null)
		{
			var result = new IdentificationProcessor().Process(new IdentificationContext(source,
				fixedParameters ?? new FixedParameterData[0], floatParameters ?? new FloatParameterData[0],
				relativeParameters ?? new RelativeParameterData[0]));
			// Any failed run comes back as null, so a test can tell failure apart from an empty
			// value. Two parameters sharing a name would make ToDictionary throw.
			return result.IsSuccessful ? result.Result.ToDictionary(x => x.Name, x => x.Value) : null;
		}

		[Fact]
		public void ReadsFixedFloatAndRelativeValues()
		{
			var values = Run(Dump,
				new[] { new FixedParameterData { Name = "fixed", BlockOffset = 6, BlockLength = 8 } },
				new[]
				{
					new FloatParameterData { Name = "inBlock", BlockOffset = 16, BlockLength = 8, Regex = "[A-Z]{2}[0-9]{2}" },
					new FloatParameterData { Name = "whole", BlockOffset = 0, BlockLength = long.MaxValue, Regex = "SW=[0-9]+" },
					new FloatParameterData { Name = "none", BlockOffset = 0, BlockLength = 4, Regex = "SW" },
				},
				new[]
				{
					new RelativeParameterData { Name = "after", BlockOffset = 0, BlockLength = long.MaxValue, Regex = "VER:", Offset = 0, Length = 4 },
					new RelativeParameterData { Name = "before", BlockOffset = 0, BlockLength = long.MaxValue, Regex = "yy", Offset = -8, Length = 8 },
					new RelativeParameterData { Name = "outside", BlockOffset = 0, BlockLength = long.MaxValue, Regex = "SW=", Offset = 5, Length = 4 },
					// The match is the "12" before "zz"; an earlier "12" stands after "HEAD".
					new RelativeParameterData { Name = "matched", BlockOffset = 0, BlockLength = long.MaxValue, Regex = "12(?=z)", Offset = -2, Length = 2 },
				});

			Assert.Equal("12345678", values["fixed"]);
			Assert.Equal("AB12", values["inBlock"]);
			Assert.Equal("SW=77", values["whole"]);
			// A pattern with no match inside its block still yields the name, with an empty value.
			Assert.Equal(string.Empty, values["none"]);
			Assert.Equal("AB12", values["after"]);
			Assert.Equal("12345678", values["before"]);
			Assert.Equal(string.Empty, values["outside"]);
			Assert.Equal("AB", values["matched"]);
		}

		[Fact]
		public void FailsWhenABlockIsOutOfRangeOrTheRegexIsWrong()
		{
			// 28 + 8 = 36 > 31. An out-of-range fixed block fails the whole run, unlike the
			// relative case above.
			Assert.Null(Run(Dump, new[] { new FixedParameterData { Name = "f", BlockOffset = 28, BlockLength = 8 } }));
			Assert.Null(Run(Dump, floatParameters: new[] { new FloatParameterData { Name = "f", BlockOffset = 30, BlockLength = 4, Regex = "." } }));
			// A pattern that does not parse also fails the run rather than yielding an empty
			// value.
			Assert.Null(Run(Dump, floatParameters: new[] { new FloatParameterData { Name = "f", BlockOffset = 0, BlockLength = long.MaxValue, Regex = "(" } }));
		}
	}

	public class UtilDataReaderTests
	{
		private static void WriteParameters(BinaryWriter w)
		{
			// Parameter count, then per record: name, type, block offset, block length. Float adds
			// a regex; Relative adds a regex, offset and length.
			w.Write(3);
			w.Write("serial"); w.Write((int)ParameterDataTypes.Fixed); w.Write(2L); w.Write(4L);
			w.Write("soft"); w.Write((int)ParameterDataTypes.Float); w.Write(0L); w.Write(long.MaxValue); w.Write("SW[0-9]+");
			w.Write("hw"); w.Write((int)ParameterDataTypes.Relative); w.Write(0L); w.Write(long.MaxValue); w.Write("HW"); w.Write(1L); w.Write(3L);
		}

		private static BinaryReader Reader(System.Action<BinaryWriter> write)
		{
			var ms = new MemoryStream();
			var w = new BinaryWriter(ms);
			write(w);
			w.Flush();
			ms.Position = 0;
			return new BinaryReader(ms);
		}

		[Fact]
		public void IdentificationDataReadsParametersAndTheOptionalValuableTail()
		{
			var plain = IdentificationData.Deserialize(Reader(WriteParameters));
			Assert.Equal("serial", plain.FixedParameterIdentificationDatas.Single().Name);
			Assert.Equal("SW[0-9]+", plain.FloatParameterIdentificationDatas.Single().Regex);
			var relative = plain.RelativeParameterIdentificationDatas.Single();
			Assert.Equal(new[] { 1L, 3L }, new[] { relative.Offset, relative.Length });
			// Without the tail, every parameter stays valuable.
			Assert.True(plain.FixedParameterIdentificationDatas.Single().IsValuable);

			// The tail reads as a flag, a count and indexes. Count 1 with index 2 leaves only the
			// relative parameter valuable.
			var withTail = IdentificationData.Deserialize(Reader(w => { WriteParameters(w); w.Write(true); w.Write(1); w.Write(2); }));
			Assert.False(withTail.FixedParameterIdentificationDatas.Single().IsValuable);
			Assert.False(withTail.FloatParameterIdentificationDatas.Single().IsValuable);
			Assert.True(withTail.RelativeParameterIdentificationDatas.Single().IsValuable);
		}

		private static void WriteBlock(BinaryWriter w, long dumpSize)
		{
			// Block layout: dump size, calibration block offset and length, the parameters, then a
			// count of VID blocks, each an offset and a length.
			w.Write(dumpSize);
			w.Write(0x100L); w.Write(0x80L);
			WriteParameters(w);
			w.Write(1); w.Write(0x10L); w.Write(0x08L);
		}

		[Fact]
		public void IdentificationAndMoveDataReadsBlocksAndAppliesTheTailOnlyWhenCountsMatch()
		{
			var plain = IdentificationAndMoveCalibrationBlockData.Deserialize(Reader(w => { w.Write(1); WriteBlock(w, 1024); }));
			var block = plain.FunctionData.Single();
			Assert.Equal(1024, block.DumpSize);
			Assert.Equal(0x100, block.CalibrationBlockData.BlockOffset);
			Assert.Equal(0x08, block.VidBlocks.Single().BlockLength);
			Assert.True(block.FixedParameters.Single().IsValuable);

			var withTail = IdentificationAndMoveCalibrationBlockData.Deserialize(Reader(w =>
			{
				// One block is claimed and one is present, so the tail applies. That block lists
				// one index, 0, so only the fixed parameter stays valuable.
				w.Write(1); WriteBlock(w, 2048); w.Write(true); w.Write(1); w.Write(1); w.Write(0);
			}));
			var marked = withTail.FunctionData.Single();
			Assert.True(marked.FixedParameters.Single().IsValuable);
			Assert.False(marked.FloatParameters.Single().IsValuable);

			var mismatched = IdentificationAndMoveCalibrationBlockData.Deserialize(Reader(w =>
			{
				// The tail claims 2 blocks but only 1 was read, so the whole tail is ignored and
				// every parameter stays valuable.
				w.Write(1); WriteBlock(w, 2048); w.Write(true); w.Write(2); w.Write(0);
			}));
			Assert.True(mismatched.FunctionData.Single().FloatParameters.Single().IsValuable);
		}
	}

	public class FirmwareWithRightsTests
	{
		[Fact]
		public void CanBeDownloadedNeedsAccessAndAnUnencryptedVersionOrAReadyEncryptedFile()
		{
			var plain = new Firmware { Version = new Version { ShouldBeEncrypted = false } };
			var encrypted = new Firmware { Version = new Version { ShouldBeEncrypted = true } };
			var ready = new[] { new CustomEncryptedFirmware { Id = 5, FirmwareRequest = new FirmwareRequest { Id = 7, ResultFile = new Entities.File.File() } } };
			var pending = new[] { new CustomEncryptedFirmware { Id = 5, FirmwareRequest = new FirmwareRequest { Id = 7 } } };

			// An encrypted version is downloadable only through a custom firmware whose request
			// has a result file; a pending request is not enough.
			Assert.True(new FirmwareWithRights { IsAccessible = true, Firmware = plain }.CanBeDownloaded);
			Assert.False(new FirmwareWithRights { IsAccessible = false, Firmware = plain }.CanBeDownloaded);
			Assert.False(new FirmwareWithRights { IsAccessible = true, Firmware = encrypted }.CanBeDownloaded);
			Assert.False(new FirmwareWithRights { IsAccessible = true, Firmware = encrypted, CustomEncryptedFirmwares = pending }.CanBeDownloaded);
			Assert.True(new FirmwareWithRights { IsAccessible = true, Firmware = encrypted, CustomEncryptedFirmwares = ready }.CanBeDownloaded);
		}
	}

	public class ConverterTests
	{
		private static Stream Json(string json) => new MemoryStream(Encoding.UTF8.GetBytes(json));

		[Fact]
		public void GraphConverterPicksTheSubclassByGraphForm()
		{
			// GraphForm 0 maps to the editor graph and 1 to the file graph. ImageBytes arrives as
			// base64.
			Assert.IsType<EditorMeasurementGraph>(Json("{\"Id\":1,\"GraphForm\":0}").Deserialize<MeasurementGraph>());
			var graphs = Json("[{\"Id\":2,\"GraphForm\":1,\"ImageBytes\":\"AQI=\"},{\"Id\":3,\"GraphForm\":0}]").Deserialize<IEnumerable<MeasurementGraph>>().ToList();
			Assert.IsType<FileMeasurementGraph>(graphs[0]);
			Assert.Equal(new byte[] { 1, 2 }, ((FileMeasurementGraph)graphs[0]).ImageBytes);
			Assert.IsType<EditorMeasurementGraph>(graphs[1]);
			// Without the GraphForm discriminator, deserialization throws rather than picking a
			// default.
			Assert.ThrowsAny<System.Exception>(() => Json("{\"Id\":1}").Deserialize<MeasurementGraph>());
		}

		[Fact]
		public void UtilPcmFunctionConverterPicksTheSubclassByType()
		{
			var functions = Json("[{\"Id\":1,\"Type\":3,\"Name\":\"id\"},{\"Id\":2,\"Type\":4}]").Deserialize<IEnumerable<UtilPcmFunction>>().ToList();
			Assert.IsType<IdentificationFunction>(functions[0]);
			Assert.Equal("id", functions[0].Name);
			Assert.IsType<IdentificationAndMoveCalibrationBlockFunction>(functions[1]);
			// Null elements survive as null instead of failing the converter.
			Assert.Equal(new UtilPcmFunction[] { null }, Json("[null]").Deserialize<IEnumerable<UtilPcmFunction>>());
			Assert.Null(Json("null").Deserialize<MeasurementGraph>());
			// ToList sits inside the lambda so that any deferred enumeration, and its exception,
			// happens within the assertion.
			Assert.ThrowsAny<System.Exception>(() => Json("[{\"Id\":1,\"Type\":99}]").Deserialize<IEnumerable<UtilPcmFunction>>().ToList());
		}
	}
}
