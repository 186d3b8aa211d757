using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using DALDARA.API;
using DALDARA.Backend.Stub;
using DALDARA.Common.Updates;
using DALDARA.Data;
using DALDARA.Data.Entities.Catalog.Prices;
using DALDARA.Data.Entities.Certificates;
using DALDARA.Data.Entities.Flashing;
using DALDARA.Data.Entities.Common;
using DALDARA.Data.Entities.ContentCatalog;
using DALDARA.Data.Entities.Graph;
using DALDARA.Data.Entities.Location;
using DALDARA.Data.Entities.Payments;
using DALDARA.Data.Entities.Software;
using DALDARA.Data.Entities.Users;
using DALDARA.Data.Entities.Utils.UtilBrand;
using DALDARA.Data.Entities.Utils.UtilPcm;
using DALDARA.Data.Entities.Utils.UtilPcmFunction;
using DALDARA.SenseLock;
using DALDARA.Service.Library;
using Xunit;

namespace DALDARA.API.Tests
{
	/// <summary>
	/// The API client's jobs against the back-end stand-in, started afresh from its seed for every test on the
	/// apiBaseUri port of App.config. Purchases are made only through the stand-in's own Stub/MarkBought route.
	/// </summary>
	public class DaldaraWebApiTests : IDisposable
	{
		private static readonly Uri BaseUri = new Uri(ConfigurationManager.AppSettings["apiBaseUri"]);

		/// <summary>
		/// xUnit builds a new instance per test, so each test gets a freshly seeded back end and
		/// purchases never carry over between tests.
		/// </summary>
		private readonly BackendServer _backend = new BackendServer(BaseUri.Port);
		private readonly DaldaraWebApi _api = new DaldaraWebApi(new NoKeySecurityProvider());

		public DaldaraWebApiTests() => _backend.Start();

		public void Dispose() => _backend.Stop();

		/// <summary>No USB key attached: no cookies (these tests don't reach the local service).</summary>
		private class NoKeySecurityProvider : ISecurityProvider
		{
			/// <summary>
			/// Null cookies: requests go to the back end with no key credentials.
			/// </summary>
			public Cookie GetAuthenticationCookie() => null;

			public Cookie GetSecurityTokenCookie() => null;
		}

		/// <summary>
		/// Asserting success here makes a failed purchase fail the test at once, not through later
		/// rights checks.
		/// </summary>
		private static void MarkBought(string element, int id)
		{
			using (var client = new HttpClient { BaseAddress = BaseUri })
				Assert.True(new { Element = element, Id = id }.Post(client, "Stub/MarkBought").IsSuccessStatusCode);
		}

		/// <summary>
		/// Blocks on the task and fails the test if the call recorded an exception.
		/// </summary>
		private static T Ok<T>(System.Threading.Tasks.Task<Result.IApiResult<T>> call)
		{
			var result = call.Result;
			Assert.Null(result.Exception);
			return result.Result;
		}

		/// <summary>
		/// Fails the test unless the call reported an error, and hands that error back for type and
		/// message checks.
		/// </summary>
		private static Exception Error<T>(System.Threading.Tasks.Task<Result.IApiResult<T>> call)
		{
			var result = call.Result;
			Assert.True(result.HasError);
			return result.Exception;
		}

		/// <summary>
		/// The given stream is disposed as well, so a download stream can be passed in directly.
		/// </summary>
		private static byte[] ReadAll(Stream stream)
		{
			using (stream)
			using (var memory = new MemoryStream())
			{
				stream.CopyTo(memory);
				return memory.ToArray();
			}
		}

		[Fact]
		public void AccountAndReferenceLists()
		{
			var user = Ok(_api.GetCurrentUser());
			Assert.Equal("master", user.Login);
			Assert.False(Ok(_api.IsPro(user.Id)));
			Assert.Empty(Ok(_api.GetMyActiveLicenseProAddresses()));
			Assert.Equal(new[] { "7", "375" }, Ok(_api.GetCountries()).Select(c => c.Code));
			Assert.Equal(2, Ok(_api.GetAuthorInfos()).Count());
			Assert.Equal(2, Ok(_api.GetSupportedFlashers()).Count());
			Assert.Equal(3, Ok(_api.GetDisabledSystems()).Count());
			Assert.Equal("Rear oxygen sensor", Ok(_api.GetRemovingConnectors()).First().DisabledSystems.Single().Name);
			Assert.Equal(6, Ok(_api.GetUtilFunctionNames()).Count());

			Assert.True(Ok(_api.UpdatePriceSettings(PriceSettingsOptions.DiscountedPrice, 0.9m)));
			Assert.Equal(PriceSettingsOptions.DiscountedPrice, Ok(_api.GetCurrentUser()).PriceSettings.Option);
			// A zero factor is refused, and the option set just before stays in place.
			Assert.IsType<ApiException>(Error(_api.UpdatePriceSettings(PriceSettingsOptions.FirmwarePrice, 0)));
			Assert.True(Ok(_api.ChangeSerialNumber(user.Id, "SN-0001")));
			Assert.IsType<ApiException>(Error(_api.ChangeSerialNumber(99, "SN-0001")));

			// The licence server hands out no key secrets.
			Assert.IsType<ApiException>(Error(_api.GetChipToolsSecretInfo()));

			MarkBought("LicensePro", user.Id);
			Assert.True(Ok(_api.IsPro(user.Id)));
			Assert.Equal(2, Ok(_api.GetMyActiveLicenseProAddresses()).Count());
		}

		[Fact]
		public void CatalogWithRights()
		{
			Assert.Equal(new[] { "Bosch", "Siemens" }, Ok(_api.GetBrandsWithRights()).Select(b => b.Brand.Name));
			Assert.Equal(2, Ok(_api.GetPcmsWithRights(1)).Count());
			Assert.Equal(2, Ok(_api.GetModelsWithRights(1)).Count());
			Assert.Equal("21129-1411020-32", Ok(_api.GetVersionsWithRights(1)).Single().Version.Name);
			var firmwares = Ok(_api.GetFirmwaresWithRights(1)).ToList();
			Assert.Equal(2, firmwares.Count);
			Assert.All(firmwares, f => Assert.False(f.IsAccessible || f.CanBeDownloaded));
			Assert.Empty(Ok(_api.GetBoughtBrandsWithRights()));

			MarkBought("Firmware", 3);
			Assert.Equal("Bosch", Ok(_api.GetBoughtBrandsWithRights()).Single().Brand.Name);
			Assert.Equal("ME17.9.7", Ok(_api.GetBoughtPcmsWithRights(1)).Single().Pcm.Name);
			Assert.Equal("Lada Granta", Ok(_api.GetBoughtModelsWithRights(1)).Single().Model.Name);
			Assert.Single(Ok(_api.GetBoughtVersionsWithRights(2)));
			Assert.True(Ok(_api.GetBoughtFirmwaresWithRights(2)).Single().CanBeDownloaded);
			// Buying only firmware 3 does not make the model it belongs to accessible.
			Assert.False(Ok(_api.GetModelsWithRights(1)).Single(m => m.Model.Id == 2).IsAccessible);

			Assert.True(Ok(_api.GetUserFirmwaresWithRights(1, 2)).Single().IsAccessible);
			Assert.Single(Ok(_api.GetUserVersionsWithRightsAndAuthorInfo(1, 2)));
			Assert.IsType<ApiException>(Error(_api.GetUserPcmsWithRights(99, 1)));

			// Packet 1 holds the Vesta and Granta models: the levels above and below them belong to it.
			Assert.Equal("Bosch", Ok(_api.GetPacketBrands(1)).Single().Brand.Name);
			Assert.Equal("ME17.9.7", Ok(_api.GetPcmsInPacketByBrand(1, 1)).Single().Pcm.Name);
			Assert.Equal(2, Ok(_api.GetModelsInPacketByPcm(1, 1)).Count());
			Assert.Single(Ok(_api.GetVersionsInPacketByModel(1, 1)));
			Assert.Equal(2, Ok(_api.GetFirmwaresInPacketByVersion(1, 1)).Count());
		}

		[Fact]
		public void SearchMapsIntoSearchResults()
		{
			var all = new List<ElementTypes> { ElementTypes.Brand, ElementTypes.Pcm, ElementTypes.Model, ElementTypes.Version, ElementTypes.Firmware };
			var first = Ok(_api.GetFirstSearchResults(all, "Lada", null, null, null)).ToDictionary(r => r.ElementType);
			Assert.Equal(0, first[ElementTypes.Brand].ResultsCount);
			Assert.Equal(3, first[ElementTypes.Model].ResultsCount);
			Assert.Equal(4, first[ElementTypes.Firmware].ResultsCount);
			var vesta = first[ElementTypes.Firmware].SearchResults.First();
			Assert.Equal(("Bosch", "ME17.9.7", "Lada Vesta", "21129-1411020-32"), (vesta.BrandName, vesta.PcmName, vesta.ModelName, vesta.VersionName));
			Assert.Equal((4096L, ".bin", "Tuner Lab", false), (vesta.Size.Value, vesta.Extension, vesta.Author.FullName, vesta.Bought || vesta.CanBeDownloaded));
			Assert.Empty(Ok(_api.GetFirstSearchResults(all, "Lada", true, null, null)).SelectMany(r => r.SearchResults));
			// The text is sent whole, with its "&".
			Assert.Equal(0, Ok(_api.GetFirstSearchResults(all, "Vesta & Granta", null, null, null)).Single(r => r.ElementType == ElementTypes.Firmware).ResultsCount);

			// Price ascending: 300, 1000, 1200, 1500; the page from 1 of 2 is firmwares 4 and 3.
			var page = Ok(_api.GetSearchResults(ElementTypes.Firmware, "Lada", 1, 2, null, null, null,
				new SearchResultsSort(SearchResultsSortParameter.Price, true)));
			Assert.Equal(new[] { 4, 3 }, page.Results.Select(r => r.Id));
			// A lower bound of 1000 keeps the firmwares priced 1000, 1200 and 1500, which are ids
			// 4, 3 and 1. The firmware priced exactly 1000 is included.
			Assert.Equal(new[] { 1, 3, 4 }, Ok(_api.GetSearchResults(ElementTypes.Firmware, "Lada", 0, 10, null, 1000m, null,
				new SearchResultsSort(SearchResultsSortParameter.None, true))).Results.Select(r => r.Id).OrderBy(x => x));
			// A fractional price is sent with a point whatever the culture.
			var culture = System.Globalization.CultureInfo.DefaultThreadCurrentCulture;
			// DefaultThreadCurrentCulture applies to threads with no culture of their own. Under
			// ru-RU, 1000.5 would be written "1000,5". The old value is restored in finally so
			// later tests keep their culture.
			System.Globalization.CultureInfo.DefaultThreadCurrentCulture = new System.Globalization.CultureInfo("ru-RU");
			try
			{
				// An upper bound of 1000.5 keeps the firmwares priced 300 and 1000, which are ids
				// 2 and 4.
				Assert.Equal(new[] { 2, 4 }, Ok(_api.GetSearchResults(ElementTypes.Firmware, "Lada", 0, 10, null, null, 1000.5m,
					new SearchResultsSort(SearchResultsSortParameter.None, true))).Results.Select(r => r.Id).OrderBy(x => x));
			}
			finally
			{
				System.Globalization.CultureInfo.DefaultThreadCurrentCulture = culture;
			}

			Assert.Equal(new[] { 1, 2 }, Ok(_api.SearchByIdentificators(new[] { "21129-1411020-32" })).Results.Select(r => r.Id));
			Assert.Empty(Ok(_api.SearchByIdentificators(new[] { "UNKNOWN" })).Results);
			// An empty identifier list gives null rather than an empty result.
			Assert.Null(Ok(_api.SearchByIdentificators(new string[0])));

			var admin = Ok(_api.GetFirstAdminSearchResults(new List<ElementTypes> { ElementTypes.Firmware, ElementTypes.Version }, "Stage", false, null, null)).ToList();
			Assert.Equal(3, admin.Single(r => r.ElementType == ElementTypes.Firmware).ResultsCount);
			Assert.EndsWith("vesta_21129_stage1.bin", admin.Single(r => r.ElementType == ElementTypes.Firmware).SearchResults.First().FileName);
			var adminPage = Ok(_api.GetAdminSearchResults(ElementTypes.Version, "", 0, 2, null, null, null, new SearchResultsSort(SearchResultsSortParameter.Name, false)));
			// Names descending, first page of two.
			Assert.Equal(new[] { "39110-2B220", "21129-1411020-32" }, adminPage.Results.Select(r => r.Name));
			Assert.Equal(7, adminPage.Results.First(r => r.Name == "21129-1411020-32").LogoId);
		}

		[Fact]
		public void FirmwareIsPreparedAndDownloadedOnlyWhenBought()
		{
			Assert.Contains("not bought", Assert.IsType<ApiException>(Error(_api.PrepareFirmwareNoCertificate(1, null))).Message);

			MarkBought("Firmware", 1);
			var download = Ok(_api.PrepareFirmwareNoCertificate(1, null));
			Assert.Null(download.ValidationCode);
			var info = Ok(_api.GetFirmwareFileInfo(download.FirmwareDownloadId));
			Assert.Equal("Lada Vesta 21129-1411020-32 Stage 1.bin", info.FullName);
			var bytes = ReadAll(Ok(_api.DownloadFirmware(download.FirmwareDownloadId)));
			Assert.Equal(info.FileLength, bytes.Length);
			// The downloaded bytes must match both the length and the hash given in the file info.
			Assert.True(Hasher.Check(bytes, info.Hash.ToByteArray()));

			// Bought, but its version is given only encrypted for the buyer's key.
			MarkBought("Firmware", 5);
			Assert.IsType<ApiException>(Error(_api.PrepareFirmwareNoCertificate(5, null)));
			// An unknown download id comes back as an AggregateException, not an ApiException.
			Assert.True(Error(_api.DownloadFirmware(999)) is AggregateException);
		}

		[Fact]
		public void CertificateIsConfirmedDrawnAndSent()
		{
			MarkBought("Firmware", 3);
			var certificate = new Certificate { Brand = "Lada", Model = "Granta", EngineVolume = "1.6", Year = "2019", FirstName = "Ivan", LastName = "Petrov", ContactPhone = "+79990001122" };
			var download = Ok(_api.PrepareFirmware(3, certificate, null));
			// With a certificate, an eight-digit validation code comes back. Without one, as in
			// the no-certificate call, it is null.
			Assert.Matches("^[0-9]{8}$", download.ValidationCode);
			var id = download.FirmwareDownloadId;
			// The certificate file is not available before the phone confirmation completes.
			Assert.IsType<ApiException>(Error(_api.GetCertificateFileInfo(id, true)));

			// First() is the country with code "7", the first in the seed's country order.
			var russia = Ok(_api.GetCountries()).First();
			// A nine-digit number is refused, and so is a last argument of false. Only the
			// ten-digit number with true starts confirmation.
			Assert.IsType<ApiException>(Error(_api.BeginCertificateConfirmation(id, russia, "999000112", true)));
			Assert.IsType<ApiException>(Error(_api.BeginCertificateConfirmation(id, russia, "9990001122", false)));
			var begun = Ok(_api.BeginCertificateConfirmation(id, russia, "9990001122", true));
			Assert.Equal(begun.CodeLength, begun.Code.Length);
			// The extra digit makes the length differ, so the attempt is wrong even when the code
			// reads the same reversed.
			Assert.False(Ok(_api.CompleteCertificateConfirmation(id, new string(begun.Code.Reverse().ToArray()) + "0")));
			Assert.True(Ok(_api.CompleteCertificateConfirmation(id, begun.Code)));

			// The light variant is drawn 600 pixels wide and the full one 1200.
			foreach (var (isLight, width) in new[] { (true, 600), (false, 1200) })
			{
				var info = Ok(_api.GetCertificateFileInfo(id, isLight));
				var bytes = ReadAll(Ok(_api.DownloadCertificate(id, isLight)));
				Assert.Equal(info.FileLength, bytes.Length);
				using (var image = Image.FromStream(new MemoryStream(bytes)))
					Assert.Equal(width, image.Width);
			}

			Assert.IsType<ApiException>(Error(_api.SendCertificate(id, "no-address")));
			Assert.True(Ok(_api.SendCertificate(id, "owner@example.com")));
		}

		[Fact]
		public void Statistics()
		{
			var common = Ok(_api.GetCommonStatistics(new DateTime(2024, 2, 1), new DateTime(2024, 2, 29))).ToDictionary(e => e.AuthorFullName);
			// The total is the two sums added: 1500 + 5000 = 6500 within February 2024.
			Assert.Equal((1, 1500m, 1, 5000m, 6500m), (common["Tuner Lab"].FirmwaresCount, common["Tuner Lab"].FirmwaresSum,
				common["Tuner Lab"].PacketsCount, common["Tuner Lab"].PacketsSum, common["Tuner Lab"].TotalSum));
			Assert.Equal(1200m, common["ECU Works"].TotalSum);

			Assert.Equal(5, Ok(_api.GetStatisticsOrderTypes()).Count());
			var year = (new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));
			// The call skips 0 and takes 2, so Results holds two of the four orders while
			// TotalCount still counts all four.
			var detailed = Ok(_api.GetDetailedStatistics(year.Item1, year.Item2, "", null, null, 0, 2));
			Assert.Equal(4, detailed.TotalCount);
			Assert.Equal(new[] { "Identification", "Lada Granta Euro 2" }, detailed.Results.Select(o => o.Name));
			Assert.Equal("ECU Works", detailed.Results.Last().AuthorDisplayName);
			Assert.Equal(2, Ok(_api.GetDetailedStatistics(year.Item1, year.Item2, "garage", null, null, null, null)).TotalCount);
			Assert.Equal(2, Ok(_api.GetDetailedStatistics(year.Item1, year.Item2, "", OrderTypes.Firmware, null, null, null)).TotalCount);
			Assert.Equal(1, Ok(_api.GetDetailedStatistics(year.Item1, year.Item2, "", null, 2, null, null)).TotalCount);
		}

		[Fact]
		public void PacketsAreBoughtTakenAwayAndSplit()
		{
			Assert.All(Ok(_api.GetPacketsWithRights()), p => Assert.False(p.IsAccessible));
			MarkBought("Packet", 2);
			var kalina = Ok(_api.GetPacketsWithRights()).Single(p => p.Packet.Id == 2);
			Assert.True(kalina.IsAccessible && kalina.LicenseStatus == true);
			Assert.True(Ok(_api.GetFirmwaresWithRights(3)).Single().CanBeDownloaded);

			Assert.True(Ok(_api.TakeAwayPacketRights(2)));
			Assert.False(Ok(_api.GetFirmwaresWithRights(3)).Single().IsAccessible);

			var granta = Ok(_api.GetModelsWithRights(1)).Single(m => m.Model.Id == 2).Model;
			var split = Ok(_api.SplitPacket(1, new Data.Entities.Catalog.Packet { Name = "Granta", Price = 2500, Models = new[] { granta } }));
			// New ids follow the seed's two packets.
			Assert.Equal(3, split.Id);
			Assert.Equal("Lada Vesta", Ok(_api.GetModelsInPacketByPcm(1, 1)).Single().Model.Name);
			Assert.Equal("Lada Granta", Ok(_api.GetModelsInPacketByPcm(3, 1)).Single().Model.Name);
			// Granta has already left packet 1, so splitting it off again is refused.
			Assert.IsType<ApiException>(Error(_api.SplitPacket(1, new Data.Entities.Catalog.Packet { Name = "Again", Models = new[] { granta } })));
		}

		[Fact]
		public void UtilBrandsPcmsAndFunctionsCrud()
		{
			var brand = Ok(_api.CreateUtilBrand(new UtilBrand { Name = "Delphi" }));
			Assert.Equal(3, brand.Id);
			brand.Name = "Delphi Technologies";
			Ok(_api.EditUtilBrand(brand));
			Assert.Equal("Delphi Technologies", Ok(_api.GetUtilBrands()).Single(b => b.Id == 3).Name);

			var pcm = Ok(_api.CreateUtilPcm(new UtilPcm { Name = "MT86", Brand = brand }));
			pcm.Name = "MT86.1";
			Ok(_api.EditUtilPcm(pcm));
			Assert.Equal("MT86.1", Ok(_api.GetUtilPcms(3)).Single().Name);
			// A brand that still has a PCM is refused deletion, so the PCM has to go first.
			Assert.IsType<ApiException>(Error(_api.DeleteUtilBrand(3)));
			Assert.True(Ok(_api.DeleteUtilPcm(pcm.Id)));
			Assert.True(Ok(_api.DeleteUtilBrand(3)));
			Assert.Equal(2, Ok(_api.GetUtilBrands()).Count());
			Assert.IsType<ApiException>(Error(_api.CreateUtilBrand(new UtilBrand { Name = " " })));

			// The converter picks each function's subclass from its Type.
			var functions = Ok(_api.GetUtilPcmFunctions(1)).ToList();
			Assert.IsType<IdentificationFunction>(functions[0]);
			Assert.IsType<IdentificationAndMoveCalibrationBlockFunction>(functions[1]);
			Assert.All(Ok(_api.GetUserUtilPcmFunctionsWithRights(1, 1)), f => Assert.False(f.IsAccessible));

			var function = Ok(_api.CreateUtilPcmFunction(new MoveVidBlockUtilFunction { Type = UtilFunctionTypes.MoveVidBlockUtilFunction, Name = "VID" }));
			// Id 4 follows the seed's three functions.
			Assert.Equal(4, function.Id);
			function.Description = "Moves the VID block";
			Ok(_api.EditUtilPcmFunction(function));
			Assert.True(Ok(_api.DeleteUtilPcmFunction(4)));
			// Once deleted, the function can be neither deleted again nor edited.
			Assert.IsType<ApiException>(Error(_api.DeleteUtilPcmFunction(4)));
			Assert.IsType<ApiException>(Error(_api.EditUtilPcmFunction(function)));
		}

		[Fact]
		public void Contents()
		{
			Assert.Equal(2, Ok(_api.GetBrandContents()).Count());
			Assert.Equal("Lada", Ok(_api.GetBrandContentsWithPlot()).Single().Name);
			Assert.Equal(2, Ok(_api.GetModelContentsByBrand(1)).Count());
			Assert.Equal(2, Ok(_api.GetModelContentsByBrandWithPlot(1)).Count());
			Assert.Single(Ok(_api.GetModelContentsByBrand(2)));
			Assert.Empty(Ok(_api.GetModelContentsByBrandWithPlot(2)));
		}

		[Fact]
		public void MeasurementGraphs()
		{
			var editor = Assert.IsType<EditorMeasurementGraph>(Ok(_api.GetMeasurementGraphPreviewByModel(1)).Single());
			// 0x89 is the first byte of the PNG signature.
			Assert.Equal(0x89, editor.PreviewImageBytes[0]);
			Assert.Equal(new[] { 2000f, 4000f, 6000f }, Ok(_api.GetMeasurementGraphSeries(1)).First().Points.Select(p => p.X));
			Assert.Equal("Stage 1, 98 RON", Ok(_api.GetMeasurementGraphPlaceholders(1)).Single().Text);
			Assert.IsType<FileMeasurementGraph>(Ok(_api.GetMeasurementGraphPreview(2)));
			Assert.Equal(0x89, Ok(_api.GetMeasurementGraphImage(2))[0]);
			// Model 1's graph is an editor graph, which has no file image.
			Assert.IsType<ApiException>(Error(_api.GetMeasurementGraphImage(1)));

			var png = Ok(_api.GetMeasurementGraphImage(2));
			var graph = Ok(_api.CreateMeasurementGraph(new FileMeasurementGraph
			{
				GraphType = GraphTypes.STech, Model = new ModelContent { Id = 3 }, ImageBytes = png, PreviewImageBytes = png
			}));
			Assert.Equal(3, graph.Id);
			Assert.Equal(GraphTypes.STech, Assert.IsType<FileMeasurementGraph>(Ok(_api.GetMeasurementGraphPreviewByModel(3)).Single()).GraphType);
			graph.GraphType = GraphTypes.Dynapack;
			Ok(_api.EditMeasurementGraph(graph));
			Assert.Equal(GraphTypes.Dynapack, Ok(_api.GetMeasurementGraphPreview(3)).GraphType);
			Assert.True(Ok(_api.DeleteMeasurementGraph(3)));
			Assert.Empty(Ok(_api.GetMeasurementGraphPreviewByModel(3)));
		}

		[Fact]
		public void LogoUploadAndPublicFile()
		{
			var bytes = Encoding.ASCII.GetBytes("logo bytes");
			var logo = Ok(_api.UploadLogo("logo.png", bytes));
			var file = Ok(_api.GetPublicFile(logo.Id));
			Assert.Equal("logo.png", file.FileName);
			Assert.Equal(bytes, file.Contents);
			// File 7 is the logo referenced as LogoId 7 in the admin search.
			Assert.Equal("logo_lada.png", Ok(_api.GetPublicFile(7)).FileName);
		}

		[Fact]
		public void PriceChanges()
		{
			var vesta = new[] { new PriceChangeModel { Id = 1 } };
			var preview = Ok(_api.CalculatePriceChanges(PriceChangeTypes.Percent, 10, false, null, null, vesta, null, null)).ToList();
			// Preview only: 1500 and 300 raised by 10 percent give 1650 and 330, and the stored
			// price stays 1500.
			Assert.Equal(new[] { (1500m, 1650m), (300m, 330m) }, preview.Select(c => (c.OldPrice, c.NewPrice)));
			Assert.Equal(1500m, Ok(_api.GetFirmwaresWithRights(1)).First().Firmware.Price);

			// Firmware 4 goes from 1000 to 900.
			Assert.True(Ok(_api.ChangePrices(PriceChangeTypes.Amount, -100, false, null, null, null, null, new[] { new PriceChangeFirmware { Id = 4 } })));
			Assert.Equal(900m, Ok(_api.GetFirmwaresWithRights(3)).Single().Firmware.Price);
			// The refused change leaves every price as it was, as the next line checks.
			Assert.IsType<ApiException>(Error(_api.ChangePrices(PriceChangeTypes.Amount, -1000, true, null, null, null, null, null)));
			Assert.Equal(900m, Ok(_api.GetFirmwaresWithRights(3)).Single().Firmware.Price);
		}

		[Fact]
		public void SoftwareUpdateCalls()
		{
			Assert.True(Ok(_api.CheckSoftwareIsUpToDate("1.0.0.0", SoftwareTypes.ChipTools)));
			Assert.False(Ok(_api.CheckSoftwareIsUpToDate("0.9", SoftwareTypes.ChipTools)));
			var software = Ok(_api.GetCurrentSoftwareInfo(SoftwareTypes.ChipTools));
			Assert.Equal("1.0.0.0", software.Number);
			Assert.StartsWith("Close ChipTools", software.Instructions);
			var fileInfo = Ok(_api.GetCurrentSoftwareFileInfo(SoftwareTypes.ChipTools));
			Assert.Equal("DALDARA.ChipTools.Setup.zip", fileInfo.FileName);
			Assert.Equal(fileInfo.FileLength, ReadAll(Ok(_api.DownloadCurrentSoftwareFile(SoftwareTypes.ChipTools))).Length);
		}

		[Fact]
		public void CheckStatusCodeTurnsErrorsIntoExceptions()
		{
			Assert.Equal("Firmware 1 is not bought", Assert.IsType<ApiException>(Error(_api.PrepareFirmwareNoCertificate(1, null))).Message);
			// The seed's firmware files are not public: 403.
			Assert.IsType<SecurityException>(Error(_api.GetPublicFile(1)));
			var notApiError = new HttpResponseMessage(HttpStatusCode.BadGateway) { Content = new StringContent("<html>proxy</html>") };
			// IsType checks the exact type, so a body that is not an API error must give a plain
			// Exception, not a subclass.
			Assert.IsType<Exception>(Record.Exception(() => _api.CheckStatusCode(notApiError)));
		}

		[Fact]
		public void SoftwareUpdateCheckerUpToDateAndError()
		{
			// The running program (the test runner) is newer than the seed's ChipTools 1.0.0.0.
			Assert.Equal(CheckResults.UpToDate, new SoftwareUpdateChecker(null, _api, SoftwareTypes.ChipTools).CheckAndDownloadUpdate());
			// With the back end down, the check reports Error instead of throwing.
			_backend.Stop();
			Assert.Equal(CheckResults.Error, new SoftwareUpdateChecker(null, _api, SoftwareTypes.ChipTools).CheckAndDownloadUpdate());
		}

		[Fact]
		public void KeyCallsGoThroughTheLocalService()
		{
			// Emulated keys: a blank DALDARA key flashed through DALDARA.Service.Library's own method, then a blank second key.
			var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["senseLockKeysFolder"]);
			// The folder is emptied recursively so that only the keys written here are connected.
			if (Directory.Exists(folder)) Directory.Delete(folder, true);
			Directory.CreateDirectory(folder);
			// An empty .key file in the configured folder stands for one blank emulated key.
			File.WriteAllText(Path.Combine(folder, "00000000000000A1.key"), "");
			// Both controllers are cleared so that no context from an earlier run or key carries
			// into this one.
			DaldaraSenseLockController.ClearContext();
			ReplacerSenseLockController.ClearContext();
			// A 16-byte key and an 8-byte IV are the sizes TripleDES accepts for a two-part key
			// and its block. The same key and IV are flashed below and used again for the local
			// encryption check.
			var key = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();
			var iv = new byte[] { 9, 8, 7, 6, 5, 4, 3, 2 };
			var adminPassword = Enumerable.Repeat((byte)0x5A, 24).ToArray();
			// Single() needs exactly one connected device, which is why the second key file is
			// written only after this call.
			Assert.True(DaldaraSenseLockController.InitializeSecondSenseLock(SenseLockController.GetConnectedDevices().Single(),
				key, iv, adminPassword, "face", 1024, out _, out _, out _, new byte[] { 1 }));
			File.WriteAllText(Path.Combine(folder, "00000000000000B2.key"), "");

			var service = new Service.Library.Service(int.Parse(ConfigurationManager.AppSettings["servicePort"]));
			service.Start();
			try
			{
				var api = new DaldaraWebApi(new SecurityProvider());
				// The real provider gets its cookies from the local service started above.
				Assert.True(Ok(api.Authenticate()) && api.IsAuthenticated);
				Assert.True(Ok(new DaldaraWebApi(new DevSecurityProvider()).Authenticate()));

				Assert.False(Ok(api.IsChipToolsSenseLock()));
				var secret = new SecretInfo
				{
					SecretKey = key.ToHexString(), Iv = iv.ToHexString(), CustomAdminPassword = adminPassword.ToHexString(),
					ProgramDir = "fadd", ProgramDirSize = 1024, Functions = new[] { "0102" }
				};
				// The secret carries the same key, IV and admin password as hex, so the key can
				// decrypt what is encrypted below.
				Assert.Equal(FlashingResults.Success, Ok(api.FlashChipToolsKey(secret)).Result);
				Assert.True(Ok(api.IsChipToolsSenseLock()));

				// 240 bytes is 30 whole 8-byte blocks, so zero padding adds nothing and the
				// decrypted bytes can equal the input exactly. A length that is not a multiple of
				// 8 would come back with trailing zeros.
				var data = Enumerable.Range(0, 240).Select(i => (byte)i).ToArray();
				using (var des = TripleDES.Create())
				{
					des.Mode = CipherMode.CBC;
					des.Padding = PaddingMode.Zeros;
					using (var encryptor = des.CreateEncryptor(key, iv))
						Assert.Equal(data, Ok(api.Decrypt(encryptor.TransformFinalBlock(data, 0, data.Length))));
				}
			}
			finally
			{
				// Stopped in finally so the service port is freed even when an assertion fails.
				service.Stop();
			}
		}
	}
}
