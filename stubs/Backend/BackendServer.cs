// Stand-in for the maker's remote web back end: the server at apiBaseUri that DALDARA.API's DaldaraWebApi calls.
// It is not the real back end. One route table over the collections of a JSON seed file answers every route of
// DaldaraWebApi*.cs; every answer is computed from the data, writes stay in memory until the process ends.
// Purchases answer unpaid: nothing is bought or accessible, IsPro is false, unless a caller marks an item bought
// through the stand-in-only route POST Stub/MarkBought {Element, Id}. User/GetChipToolsSecretInfo stands for a licence
// server and is always refused (409). The sign-in cookie is not checked. Errors are 4xx with an ApiError {Message} body.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DALDARA.Backend.Stub
{
	public class BackendServer
	{
		private class Request
		{
			public NameValueCollection Query;
			public JObject Body;

			public string Q(string name) => Query[name];

			public int Int(string name) => int.TryParse(Query[name], out int v) ? v : throw new StubError(400, $"Query parameter '{name}' must be a number");

			public bool? Bool(string name) => bool.TryParse(Query[name], out bool v) ? v : (bool?)null;

			public JToken B(string name) => Body?.GetValue(name, StringComparison.OrdinalIgnoreCase);
		}

		private class StubError : Exception
		{
			public readonly int Status;

			public StubError(int status, string message) : base(message) { Status = status; }
		}

		private class FileAnswer
		{
			public byte[] Bytes;
			public string FileName;
		}

		// Catalog levels, child to parent: the chain that rights, bought lists and packet contents follow.
		private static readonly Dictionary<string, (string Fk, string Coll)> Parents = new Dictionary<string, (string, string)>
		{
			["Pcms"] = ("BrandId", "Brands"), ["Models"] = ("PcmId", "Pcms"), ["Versions"] = ("ModelId", "Models"), ["Firmwares"] = ("VersionId", "Versions")
		};

		// Links of a stored row: answers nest the linked row under Prop; writes give Prop as an object and are stored as its id.
		private static readonly Dictionary<string, (string Prop, string Fk, string Coll)[]> Links = new Dictionary<string, (string, string, string)[]>
		{
			["Pcms"] = new[] { ("Brand", "BrandId", "Brands") },
			["Models"] = new[] { ("Pcm", "PcmId", "Pcms"), ("UtilPcm", "UtilPcmId", "UtilPcms") },
			["Versions"] = new[] { ("Model", "ModelId", "Models"), ("Logo", "LogoId", "Files") },
			["Firmwares"] = new[] { ("Version", "VersionId", "Versions"), ("File", "FileId", "Files"), ("Author", "AuthorId", "Users") },
			["Packets"] = new[] { ("Author", "AuthorId", "Users") },
			["UtilPcms"] = new[] { ("Brand", "BrandId", "UtilBrands") },
			["UtilPcmFunctions"] = new[] { ("UtilPcm", "UtilPcmId", "UtilPcms") },
			["ModelContents"] = new[] { ("Brand", "BrandId", "BrandContents") },
			["MeasurementGraphs"] = new[] { ("Model", "ModelId", "ModelContents") },
			["Softwares"] = new[] { ("File", "FileId", "Files") },
		};

		// Lists of linked rows: answers give the rows under Prop, writes are stored as the list of their ids.
		private static readonly Dictionary<string, (string Prop, string Ids, string Coll)[]> ManyLinks = new Dictionary<string, (string, string, string)[]>
		{
			["Packets"] = new[] { ("Brands", "BrandIds", "Brands"), ("Pcms", "PcmIds", "Pcms"), ("Models", "ModelIds", "Models"), ("Versions", "VersionIds", "Versions"), ("Firmwares", "FirmwareIds", "Firmwares") },
			["RemovingConnectors"] = new[] { ("DisabledSystems", "DisabledSystemIds", "DisabledSystems") },
		};

		private static readonly string[] CatalogElements = { "Brand", "Pcm", "Model", "Version", "Firmware" };

		private readonly int _port;
		private readonly string _seedPath;
		private readonly object _lock = new object();
		private readonly HashSet<string> _bought = new HashSet<string>();
		private readonly Dictionary<string, byte[]> _certificates = new Dictionary<string, byte[]>();
		private readonly Dictionary<string, Func<Request, object>> _routes;
		private JObject _db;
		private HttpListener _listener;
		private Thread _thread;

		public BackendServer(int port, string seedPath = null)
		{
			_port = port;
			_seedPath = seedPath ?? Path.Combine(Path.GetDirectoryName(typeof(BackendServer).Assembly.Location), "seed.json");
			_routes = new Dictionary<string, Func<Request, object>>
			{
				["GET User/CurrentUser"] = r => Expand("Users", CurrentUser),
				["GET Country/GetCountries"] = r => All("Countries"),
				["GET User/IsPro"] = r => IsPro(Find("Users", r.Int("userId"))),
				["GET LicensePro/GetMyActiveAddresses"] = r => IsPro(CurrentUser) ? All("LicenseProAddresses") : new JArray(),
				["GET User/GetChipToolsSecretInfo"] = r => throw new StubError(409, "Key secrets come from the licence server only; the stand-in hands none out"),
				["POST User/UpdatePriceSettings"] = r => UpdatePriceSettings(r),
				["PUT DaldaraUser/ChangeSerialNumber"] = r => Set(Find("Users", (int)r.B("daldaraUserId")), "SerialNumber", Required(r, "serialNumber")),

				["GET Brand/GetBrandsWithRights"] = r => WithRights("Brands", null, 0),
				["GET Pcm/GetPcmsWithRights"] = r => WithRights("Pcms", "BrandId", r.Int("brandId")),
				["GET Model/GetModelsWithRights"] = r => WithRights("Models", "PcmId", r.Int("pcmId")),
				["GET Version/GetVersionsWithRights"] = r => WithRights("Versions", "ModelId", r.Int("modelId")),
				["GET Firmware/GetFirmwaresWithRights"] = r => WithRights("Firmwares", "VersionId", r.Int("versionId")),
				["GET Brand/GetBoughtBrandsWithRights"] = r => WithRights("Brands", null, 0, OwnedKeys()),
				["GET Pcm/GetBoughtPcmsWithRights"] = r => WithRights("Pcms", "BrandId", r.Int("brandId"), OwnedKeys()),
				["GET Model/GetBoughtModelsWithRights"] = r => WithRights("Models", "PcmId", r.Int("pcmId"), OwnedKeys()),
				["GET Version/GetBoughtVersionsWithRights"] = r => WithRights("Versions", "ModelId", r.Int("modelId"), OwnedKeys()),
				["GET Firmware/GetBoughtFirmwaresWithRights"] = r => WithRights("Firmwares", "VersionId", r.Int("versionId"), OwnedKeys()),
				["GET Pcm/GetUserPcmsWithRights"] = r => UserRights(r, "Pcms", "BrandId", "brandId"),
				["GET Model/GetUserModelsWithRights"] = r => UserRights(r, "Models", "PcmId", "pcmId"),
				["GET Version/GetUserVersionsWithRights"] = r => UserRights(r, "Versions", "ModelId", "modelId"),
				["GET Version/GetUserVersionsWithRightsAndAuthorInfo"] = r => UserRights(r, "Versions", "ModelId", "modelId"),
				["GET Firmware/GetUserFirmwaresWithRights"] = r => UserRights(r, "Firmwares", "VersionId", "versionId"),
				["GET UtilPcmFunction/GetUserUtilPcmFunctionsWithRights"] = r => UserRights(r, "UtilPcmFunctions", "UtilPcmId", "utilPcmId"),

				["GET Packet/GetPacketsWithRights"] = r => WithRights("Packets", null, 0),
				["GET Packet/GetBrandsInPacket"] = r => WithRights("Brands", null, 0, PacketKeys(r.Int("packetId"))),
				["GET Packet/GetPcmsInPacketByBrand"] = r => WithRights("Pcms", "BrandId", r.Int("brandId"), PacketKeys(r.Int("packetId"))),
				["GET Packet/GetModelsInPacketByPcm"] = r => WithRights("Models", "PcmId", r.Int("pcmId"), PacketKeys(r.Int("packetId"))),
				["GET Packet/GetVersionsInPacketByModel"] = r => WithRights("Versions", "ModelId", r.Int("modelId"), PacketKeys(r.Int("packetId"))),
				["GET Packet/GetFirmwaresInPacketByVersion"] = r => WithRights("Firmwares", "VersionId", r.Int("versionId"), PacketKeys(r.Int("packetId"))),
				["PUT Packet/TakeAwayRights"] = r => _bought.Remove(Key("Packets", Find("Packets", (int)r.B("packetId")))),
				["POST Packet/SplitPacket"] = r => SplitPacket(r),

				["GET Search/SearchByCatalog"] = r => Search(r, false),
				["GET Search/SearchByAdminCatalog"] = r => Search(r, true),
				["GET Search/SearchByIdentificators"] = r => SearchByIdentificators(r),

				["POST File/PrepareFirmware"] = r => PrepareFirmware(r, true),
				["POST File/PrepareFirmwareNoCertificate"] = r => PrepareFirmware(r, false),
				["GET File/GetFirmwareFileInfo"] = r => FirmwareFileInfo(Find("FirmwareDownloads", r.Int("firmwareDownloadId"))),
				["GET File/GetFirmwareFile"] = r => FirmwareFile(Find("FirmwareDownloads", r.Int("firmwareDownloadId"))),
				["POST File/UploadFile"] = r => UploadFile(r),
				["GET File/GetPublicFile"] = r => PublicFile(Find("Files", r.Int("id"))),

				["POST Certificate/BeginConfirmation"] = r => BeginConfirmation(r),
				["POST Certificate/CompleteConfirmation"] = r => CompleteConfirmation(r),
				["GET Certificate/GetCertificateFileInfo"] = r => CertificateFile(r, true),
				["GET Certificate/GetCertificateFile"] = r => CertificateFile(r, false),
				["POST Certificate/SendCertificate"] = r => SendCertificate(r),

				["POST Statistics/GetCommonStatistics"] = r => CommonStatistics(r),
				["POST Statistics/GetDetailedStatistics"] = r => DetailedStatistics(r),
				["GET Order/GetStatisticsOrderTypes"] = r => All("StatisticsOrderTypes"),

				["GET UtilBrand/GetUtilBrands"] = r => All("UtilBrands"),
				["POST UtilBrand/CreateUtilBrand"] = r => Create("UtilBrands", r.Body),
				["PUT UtilBrand/EditUtilBrand"] = r => Edit("UtilBrands", r.Body),
				["DELETE UtilBrand/DeleteUtilBrand"] = r => Delete("UtilBrands", r.Int("id")),
				["GET UtilPcm/GetUtilPcmsByBrand"] = r => Where("UtilPcms", "BrandId", r.Int("utilBrandId")),
				["POST UtilPcm/CreateUtilPcm"] = r => Create("UtilPcms", r.Body),
				["PUT UtilPcm/EditUtilPcm"] = r => Edit("UtilPcms", r.Body),
				["DELETE UtilPcm/DeleteUtilPcm"] = r => Delete("UtilPcms", r.Int("id")),
				["GET UtilPcmFunction/GetUtilFunctionNames"] = r => All("UtilFunctionNames"),
				["GET UtilPcmFunction/GetUtilPcmFunctionsByPcm"] = r => Where("UtilPcmFunctions", "UtilPcmId", r.Int("utilPcmId")),
				["POST UtilPcmFunction/CreateUtilPcmFunction"] = r => Create("UtilPcmFunctions", r.Body),
				["PUT UtilPcmFunction/EditUtilPcmFunction"] = r => Edit("UtilPcmFunctions", r.Body),
				["DELETE UtilPcmFunction/DeleteUtilPcmFunction"] = r => Delete("UtilPcmFunctions", r.Int("id")),

				["GET BrandContent/GetBrandContents"] = r => All("BrandContents"),
				["GET BrandContent/GetBrandContentsWithPlot"] = r => new JArray(Rows("BrandContents").Where(b => Rows("ModelContents").Any(m => Id(m, "BrandId") == Id(b) && HasGraph(m))).Select(b => Expand("BrandContents", b))),
				["GET ModelContent/GetModelContentsByBrand"] = r => Where("ModelContents", "BrandId", r.Int("brandId")),
				["GET ModelContent/GetModelContentsByBrandWithPlot"] = r => new JArray(Where("ModelContents", "BrandId", r.Int("brandId")).Where(m => HasGraph((JObject)m))),
				["GET MeasurementGraph/GetMeasurementGraphPreviewByModel"] = r => new JArray(Where("MeasurementGraphs", "ModelId", r.Int("modelId")).Select(g => Preview((JObject)g))),
				["GET MeasurementGraph/GetMeasurementGraphPreview"] = r => Preview(Expand("MeasurementGraphs", Find("MeasurementGraphs", r.Int("id")))),
				["GET MeasurementGraph/GetMeasurementGraphSeries"] = r => Find("MeasurementGraphs", r.Int("id"))["Series"] ?? new JArray(),
				["GET MeasurementGraph/GetMeasurementGraphPlaceholders"] = r => Find("MeasurementGraphs", r.Int("id"))["Placeholders"] ?? new JArray(),
				["GET MeasurementGraph/GetMeasurementGraphImage"] = r => Find("MeasurementGraphs", r.Int("id"))["ImageBytes"] ?? throw new StubError(409, "This graph is drawn by the editor and has no image file"),
				["POST MeasurementGraph/CreateMeasurementGraph"] = r => Create("MeasurementGraphs", Strip(r.Body, "Type", "Name", "Image")),
				["PUT MeasurementGraph/EditMeasurementGraph"] = r => Edit("MeasurementGraphs", Strip(r.Body, "Type", "Name", "Image")),
				["DELETE MeasurementGraph/DeleteMeasurementGraph"] = r => Delete("MeasurementGraphs", r.Int("id")),

				["GET AuthorInfo/GetAuthorInfos"] = r => All("AuthorInfos"),
				["GET SupportedFlasher/GetSupportedFlashers"] = r => All("SupportedFlashers"),
				["GET DisabledSystem/GetDisabledSystems"] = r => All("DisabledSystems"),
				["GET RemovingConnector/GetRemovingConnectors"] = r => All("RemovingConnectors"),
				["POST PriceChange/CalculatePriceChanges"] = r => PriceChanges(r, false),
				["POST PriceChange/ChangePrices"] = r => PriceChanges(r, true),

				["GET Software/CheckSoftwareIsUpToDate"] = r => ParseVersion(r.Q("version")) >= ParseVersion((string)CurrentSoftware(r)["Number"]),
				["GET Software/GetCurrentSoftwareInfo"] = r => Expand("Softwares", CurrentSoftware(r)),
				["GET Software/GetCurrentSoftwareFileInfo"] = r => SoftwareFile(r, true),
				["GET Software/GetCurrentSoftwareFile"] = r => SoftwareFile(r, false),

				// The one stand-in-only route: a test's own call marks an item bought (Element: Firmware, Packet, Brand, ...,
				// UtilPcmFunction, or LicensePro with a user id).
				["POST Stub/MarkBought"] = r => MarkBought(r),
			};
		}

		public string BaseUri => $"http://127.0.0.1:{_port}/";

		public void Start()
		{
			_db = JObject.Parse(File.ReadAllText(_seedPath));
			foreach (JObject file in Rows("Files"))
				file["Size"] = Convert.FromBase64String((string)file["Base64"]).LongLength;
			_listener = new HttpListener();
			_listener.Prefixes.Add(BaseUri);
			_listener.Start();
			var listener = _listener;
			_thread = new Thread(() => Listen(listener)) { IsBackground = true };
			_thread.Start();
		}

		public void Stop()
		{
			var listener = _listener;
			_listener = null;
			listener?.Close();
			_thread?.Join(2000);
		}

		private void Listen(HttpListener listener)
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch { return; }
				ThreadPool.QueueUserWorkItem(_ => Answer(context));
			}
		}

		private void Answer(HttpListenerContext context)
		{
			var response = context.Response;
			try
			{
				object result;
				var path = context.Request.Url.AbsolutePath.Trim('/');
				var query = ParseQuery(context.Request.Url.Query);
				// File/GetPublicFile/{id}: a last path segment that is a number is read as the id.
				var last = path.LastIndexOf('/');
				if (last > 0 && int.TryParse(path.Substring(last + 1), out _) && path.Substring(0, last).Contains("/"))
				{
					query["id"] = path.Substring(last + 1);
					path = path.Substring(0, last);
				}
				string body;
				using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
					body = reader.ReadToEnd();
				if (!_routes.TryGetValue($"{context.Request.HttpMethod} {path}", out var route))
					throw new StubError(404, $"No route {context.Request.HttpMethod} {path}");
				JObject json;
				try { json = string.IsNullOrWhiteSpace(body) ? null : JObject.Parse(body); }
				catch (JsonException) { throw new StubError(400, "The body is not a JSON object"); }
				lock (_lock)
					result = route(new Request { Query = query, Body = json });
				if (result is FileAnswer file)
				{
					response.ContentType = "application/octet-stream";
					response.AddHeader("filename", file.FileName);
					Write(response, 200, file.Bytes);
				}
				else
				{
					response.ContentType = "application/json";
					Write(response, 200, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result)));
				}
			}
			catch (Exception e)
			{
				var error = e as StubError ?? new StubError(400, e.Message);
				response.ContentType = "application/json";
				Write(response, error.Status, Encoding.UTF8.GetBytes(new JObject { ["Message"] = error.Message }.ToString(Formatting.None)));
			}
		}

		/// <summary>Not HttpUtility.ParseQueryString: under Mono, System.Web's config swaps the caller's appSettings away.</summary>
		private static NameValueCollection ParseQuery(string query)
		{
			var result = new NameValueCollection();
			foreach (var pair in query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				var parts = pair.Split(new[] { '=' }, 2);
				string Decode(string text) => Uri.UnescapeDataString(text.Replace('+', ' '));
				result[Decode(parts[0])] = parts.Length > 1 ? Decode(parts[1]) : "";
			}
			return result;
		}

		private static void Write(HttpListenerResponse response, int status, byte[] bytes)
		{
			try
			{
				response.StatusCode = status;
				response.ContentLength64 = bytes.Length;
				response.OutputStream.Write(bytes, 0, bytes.Length);
				response.Close();
			}
			catch (Exception)
			{
				// The client went away.
			}
		}

		#region Data

		private IEnumerable<JObject> Rows(string coll) => (_db[coll] as JArray ?? (JArray)(_db[coll] = new JArray())).Cast<JObject>();

		private static int? Id(JObject row, string field = "Id") => row[field]?.Type == JTokenType.Integer ? (int)row[field] : (int?)null;

		private static string Key(string coll, JObject row) => $"{coll}:{Id(row)}";

		private JObject Find(string coll, int id) => Rows(coll).FirstOrDefault(x => Id(x) == id) ?? throw new StubError(404, $"{coll.TrimEnd('s')} {id} not found");

		private JObject CurrentUser => Rows("Users").First();

		private JArray All(string coll) => new JArray(Rows(coll).Select(x => Expand(coll, x)));

		private JArray Where(string coll, string fk, int id) => new JArray(Rows(coll).Where(x => Id(x, fk) == id).Select(x => Expand(coll, x)));

		/// <summary>The row as the client reads it: linked rows nested, file contents left out.</summary>
		private JObject Expand(string coll, JObject row)
		{
			var result = (JObject)row.DeepClone();
			result.Remove("Base64");
			if (Links.TryGetValue(coll, out var links))
				foreach (var link in links)
					if (Id(row, link.Fk) is int id)
						result[link.Prop] = Expand(link.Coll, Find(link.Coll, id));
			if (ManyLinks.TryGetValue(coll, out var many))
				foreach (var link in many)
					result[link.Prop] = new JArray((row[link.Ids] ?? new JArray()).Select(id => Expand(link.Coll, Find(link.Coll, (int)id))));
			return result;
		}

		/// <summary>A written row as it is stored: nested linked rows become their ids (which must exist).</summary>
		private JObject Flatten(string coll, JObject body)
		{
			if (body == null)
				throw new StubError(400, "A JSON body is required");
			var row = (JObject)body.DeepClone();
			if (row["Name"] != null && string.IsNullOrWhiteSpace((string)row["Name"]))
				throw new StubError(400, "Name is required");
			if (Links.TryGetValue(coll, out var links))
				foreach (var link in links.Where(l => row[l.Prop] is JObject))
				{
					row[link.Fk] = Id(Find(link.Coll, (int)row[link.Prop]["Id"]));
					row.Remove(link.Prop);
				}
			if (ManyLinks.TryGetValue(coll, out var many))
				foreach (var link in many.Where(l => row[l.Prop] is JArray))
				{
					row[link.Ids] = new JArray(row[link.Prop].Select(x => Id(Find(link.Coll, (int)x["Id"]))));
					row.Remove(link.Prop);
				}
			return row;
		}

		private int Create(string coll, JObject body)
		{
			var row = Flatten(coll, body);
			row["Id"] = Rows(coll).Select(x => Id(x) ?? 0).DefaultIfEmpty(0).Max() + 1;
			((JArray)_db[coll]).Add(row);
			return (int)row["Id"];
		}

		private bool Edit(string coll, JObject body)
		{
			var old = Find(coll, (int?)body?["Id"] ?? 0);
			old.Replace(Flatten(coll, body));
			return true;
		}

		private bool Delete(string coll, int id)
		{
			var row = Find(coll, id);
			foreach (var link in Links.SelectMany(l => l.Value.Where(x => x.Coll == coll).Select(x => (Coll: l.Key, x.Fk))))
				if (Rows(link.Coll).Any(x => Id(x, link.Fk) == id))
					throw new StubError(409, $"{coll.TrimEnd('s')} {id} is still used by {link.Coll}");
			row.Remove();
			return true;
		}

		private static JObject Set(JObject row, string field, JToken value)
		{
			row[field] = value;
			return null;
		}

		private static JObject Strip(JObject body, params string[] fields)
		{
			foreach (var field in fields)
				body?.Remove(field);
			return body;
		}

		private static string Required(Request r, string field)
		{
			var value = (string)r.B(field);
			return string.IsNullOrWhiteSpace(value) ? throw new StubError(400, $"{field} is required") : value;
		}

		#endregion

		#region Rights

		/// <summary>The row and the catalog levels above it, as keys like "Versions:1".</summary>
		private List<string> Chain(string coll, JObject row)
		{
			var chain = new List<string>();
			while (row != null)
			{
				chain.Add(Key(coll, row));
				if (!Parents.TryGetValue(coll, out var parent) || !(Id(row, parent.Fk) is int parentId))
					break;
				row = Find(parent.Coll, parentId);
				coll = parent.Coll;
			}
			return chain;
		}

		private List<string> ChainOf(string key)
		{
			var parts = key.Split(':');
			var row = Rows(parts[0]).FirstOrDefault(x => Id(x) == int.Parse(parts[1]));
			return row == null ? new List<string>() : Chain(parts[0], row);
		}

		/// <summary>The catalog rows a packet holds (its own lists; the levels below them count through Chain).</summary>
		private HashSet<string> PacketKeys(int packetId)
		{
			var packet = Find("Packets", packetId);
			return new HashSet<string>(ManyLinks["Packets"].SelectMany(l => (packet[l.Ids] ?? new JArray()).Select(id => $"{l.Coll}:{id}")));
		}

		/// <summary>What was bought: the marked rows and the contents of marked packets.</summary>
		private HashSet<string> OwnedKeys()
		{
			var owned = new HashSet<string>(_bought);
			foreach (var key in _bought.Where(k => k.StartsWith("Packets:")))
				owned.UnionWith(PacketKeys(int.Parse(key.Substring(8))));
			return owned;
		}

		private bool IsAccessible(string coll, JObject row) => Chain(coll, row).Any(OwnedKeys().Contains);

		/// <summary>The row is in the set, under a row of the set, or above one of its rows.</summary>
		private bool Related(HashSet<string> keys, string coll, JObject row)
		{
			var key = Key(coll, row);
			return Chain(coll, row).Any(keys.Contains) || keys.Any(k => ChainOf(k).Contains(key));
		}

		private JObject Wrap(string coll, JObject row)
		{
			var accessible = IsAccessible(coll, row);
			var result = new JObject { ["IsAccessible"] = accessible, [coll.TrimEnd('s')] = Expand(coll, row) };
			if (coll == "Firmwares")
				result["CustomEncryptedFirmwares"] = new JArray(Rows("CustomEncryptedFirmwares").Where(x => Id(x, "FirmwareId") == Id(row)));
			else if (coll != "UtilPcmFunctions")
				result["Until"] = accessible ? DateTime.Today.AddYears(1) : (DateTime?)null;
			if (coll == "Versions")
				result["IsAuthors"] = Rows("Firmwares").Any(f => Id(f, "VersionId") == Id(row) && Id(f, "AuthorId") == Id(CurrentUser));
			return result;
		}

		private JArray WithRights(string coll, string fk, int parentId, HashSet<string> within = null)
		{
			return new JArray(Rows(coll).Where(x => fk == null || Id(x, fk) == parentId).Where(x => within == null || Related(within, coll, x)).Select(x => Wrap(coll, x)));
		}

		private JArray UserRights(Request r, string coll, string fk, string parentParameter)
		{
			Find("Users", r.Int("userId"));
			return WithRights(coll, fk, r.Int(parentParameter));
		}

		private bool IsPro(JObject user) => _bought.Contains(Key("LicensePros", user));

		private bool MarkBought(Request r)
		{
			var element = Required(r, "Element");
			var coll = element.EndsWith("s") ? element : element + "s";
			var id = (int)r.B("Id");
			if (coll == "LicensePros")
				Find("Users", id);
			else
				Find(coll, id);
			return _bought.Add($"{coll}:{id}");
		}

		#endregion

		#region Search

		private JObject Search(Request r, bool admin)
		{
			var filter = r.Q("filter") ?? "";
			var result = new JObject();
			foreach (var element in CatalogElements.Where(e => r.Bool("by" + e) == true))
			{
				var coll = element + "s";
				IEnumerable<JObject> rows = Rows(coll).Where(x => new[] { (string)x["Name"], (string)x["FullName"] }.Any(n => n != null && n.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0));
				if (!admin && r.Bool("isOwned") is bool owned)
					rows = rows.Where(x => IsAccessible(coll, x) == owned);
				if (admin && r.Bool("isStock") is bool stock)
					rows = rows.Where(x => (bool?)x["IsStock"] == stock);
				if (ParseDecimal(r.Q("priceFrom")) is decimal from)
					rows = rows.Where(x => x["Price"] == null || (decimal)x["Price"] >= from);
				if (ParseDecimal(r.Q("priceTo")) is decimal to)
					rows = rows.Where(x => x["Price"] == null || (decimal)x["Price"] <= to);
				if (!string.IsNullOrEmpty(r.Q("sort")))
				{
					Func<JObject, JValue> sortKey = x => x[r.Q("sort")] as JValue ?? JValue.CreateNull();
					rows = r.Bool("asc") == false ? rows.OrderByDescending(sortKey) : rows.OrderBy(sortKey);
				}
				var list = rows.ToList();
				var page = list.Skip(r.Q("offset") != null ? r.Int("offset") : 0).Take(r.Q("count") != null ? r.Int("count") : int.MaxValue);
				result[coll] = new JObject { ["Result"] = new JArray(page.Select(x => admin ? Expand(coll, x) : Wrap(coll, x))), ["TotalCount"] = list.Count };
			}
			return result;
		}

		private JObject SearchByIdentificators(Request r)
		{
			var ids = r.Query.AllKeys.Where(k => k != null && k.StartsWith("ids[")).Select(k => r.Query[k]).ToList();
			// Like a search with no by-flag, a request without ids answers no section.
			if (ids.Count == 0)
				return new JObject();
			var found = Rows("Firmwares").Where(f => (f["Identificators"] ?? new JArray()).Any(i => ids.Contains((string)i, StringComparer.OrdinalIgnoreCase))).ToList();
			return new JObject { ["Firmwares"] = new JObject { ["Result"] = new JArray(found.Select(x => Wrap("Firmwares", x))), ["TotalCount"] = found.Count } };
		}

		#endregion

		#region Downloads and certificates

		private JObject PrepareFirmware(Request r, bool withCertificate)
		{
			var firmware = Find("Firmwares", (int)r.B("firmwareId"));
			if (!IsAccessible("Firmwares", firmware))
				throw new StubError(409, $"Firmware {Id(firmware)} is not bought");
			var customId = (int?)r.B("customEncryptedFirmwareId");
			var version = Find("Versions", (int)firmware["VersionId"]);
			if ((bool?)version["ShouldBeEncrypted"] == true && !Rows("CustomEncryptedFirmwares").Any(x => Id(x) == customId && Id(x, "FirmwareId") == Id(firmware)))
				throw new StubError(409, $"Firmware {Id(firmware)} is given only encrypted for the buyer's key");
			var download = new JObject { ["FirmwareId"] = Id(firmware), ["CustomEncryptedFirmwareId"] = customId };
			if (withCertificate)
			{
				foreach (var field in new[] { "Brand", "Model", "FirstName", "LastName" })
					Required(r, field);
				download["Certificate"] = Strip((JObject)r.Body.DeepClone(), "firmwareId", "customEncryptedFirmwareId");
			}
			var id = Create("FirmwareDownloads", download);
			var row = Find("FirmwareDownloads", id);
			// The validation code printed on the certificate: digits computed from the download.
			row["ValidationCode"] = withCertificate ? Digits($"download:{id}:{Id(firmware)}", 8) : null;
			return new JObject { ["FirmwareDownloadId"] = id, ["ValidationCode"] = row["ValidationCode"] };
		}

		private byte[] FirmwareBytes(JObject download)
		{
			var firmware = Find("Firmwares", (int)download["FirmwareId"]);
			return Convert.FromBase64String((string)Find("Files", (int)firmware["FileId"])["Base64"]);
		}

		private string FirmwareFileName(JObject download)
		{
			var firmware = Find("Firmwares", (int)download["FirmwareId"]);
			return (string)firmware["FullName"] + (string)firmware["Extension"];
		}

		private JObject FirmwareFileInfo(JObject download)
		{
			var bytes = FirmwareBytes(download);
			string hash;
			using (var md5 = MD5.Create())
				hash = BitConverter.ToString(md5.ComputeHash(bytes)).Replace("-", string.Empty);
			return new JObject { ["FileLength"] = bytes.LongLength, ["FullName"] = FirmwareFileName(download), ["Hash"] = hash };
		}

		private FileAnswer FirmwareFile(JObject download) => new FileAnswer { Bytes = FirmwareBytes(download), FileName = FirmwareFileName(download) };

		private JObject CertifiedDownload(int id)
		{
			var download = Find("FirmwareDownloads", id);
			return download["ValidationCode"]?.Type == JTokenType.String ? download : throw new StubError(409, $"Download {id} was prepared without a certificate");
		}

		private JObject BeginConfirmation(Request r)
		{
			var download = CertifiedDownload((int)r.B("firmwareDownloadId"));
			if ((bool?)r.B("isClientAgreed") != true)
				throw new StubError(409, "The client has not agreed");
			var country = r.B("userCountryPhoneNumber")?["country"] as JObject ?? throw new StubError(400, "country is required");
			var phone = (string)r.B("userCountryPhoneNumber")["phoneNumber"] ?? "";
			var known = Rows("Countries").FirstOrDefault(c => (string)c["Code"] == (string)country["Code"]) ?? throw new StubError(400, "Unknown country");
			if (phone.Length != (int)known["NumberLength"] || !phone.All(char.IsDigit))
				throw new StubError(400, $"The phone number must have {known["NumberLength"]} digits");
			// There is no SMS: the answer carries the code itself.
			download["Phone"] = "+" + known["Code"] + phone;
			download["ConfirmationCode"] = Digits($"confirm:{Id(download)}:{download["Phone"]}", 4);
			return new JObject { ["Code"] = download["ConfirmationCode"], ["CodeLength"] = 4 };
		}

		private bool CompleteConfirmation(Request r)
		{
			var download = CertifiedDownload((int)r.B("firmwareDownloadId"));
			var confirmed = download["ConfirmationCode"] != null && (string)download["ConfirmationCode"] == (string)r.B("code");
			if (confirmed)
				download["Confirmed"] = true;
			return confirmed;
		}

		private JObject ConfirmedDownload(int id)
		{
			var download = CertifiedDownload(id);
			return (bool?)download["Confirmed"] == true ? download : throw new StubError(409, $"The certificate of download {id} is not confirmed");
		}

		private object CertificateFile(Request r, bool infoOnly)
		{
			var download = ConfirmedDownload(r.Int("firmwareDownloadId"));
			var isLight = r.Bool("isLight") == true;
			var key = $"{Id(download)}:{isLight}";
			if (!_certificates.TryGetValue(key, out var bytes))
				_certificates[key] = bytes = DrawCertificate(download, isLight);
			var name = $"certificate_{Id(download)}{(isLight ? "_light" : "")}.png";
			return infoOnly ? (object)new JObject { ["FileLength"] = bytes.LongLength, ["FileName"] = name } : new FileAnswer { Bytes = bytes, FileName = name };
		}

		/// <summary>The certificate image, drawn from the certificate's data (the light one smaller and without a frame).</summary>
		private byte[] DrawCertificate(JObject download, bool isLight)
		{
			var certificate = (JObject)download["Certificate"];
			var firmware = Find("Firmwares", (int)download["FirmwareId"]);
			string C(string field) => (string)certificate.GetValue(field, StringComparison.OrdinalIgnoreCase);
			var lines = new[]
			{
				"CERTIFICATE No " + download["ValidationCode"],
				"Firmware: " + firmware["FullName"],
				"Vehicle: " + C("Brand") + " " + C("Model") + " " + C("EngineVolume") + " " + C("Year"),
				"Owner: " + C("LastName") + " " + C("FirstName") + " " + C("Patronymic"),
				"Phone: " + (C("ContactPhone") ?? (string)download["Phone"]),
				"Address: " + (string)(certificate.GetValue("LicenseProAddress", StringComparison.OrdinalIgnoreCase) as JObject)?["Address"],
				"Comment: " + C("Comment"),
			};
			int width = isLight ? 600 : 1200, height = isLight ? 300 : 600;
			using (var bitmap = new Bitmap(width, height))
			using (var graphics = Graphics.FromImage(bitmap))
			using (var font = new Font(FontFamily.GenericSansSerif, isLight ? 12 : 24))
			using (var stream = new MemoryStream())
			{
				graphics.Clear(Color.White);
				if (!isLight)
					graphics.DrawRectangle(new Pen(Color.DarkBlue, 8), 10, 10, width - 20, height - 20);
				for (int i = 0; i < lines.Length; i++)
					graphics.DrawString(lines[i], font, Brushes.Black, width / 20f, height / 10f + i * height / 9f);
				bitmap.Save(stream, ImageFormat.Png);
				return stream.ToArray();
			}
		}

		private bool SendCertificate(Request r)
		{
			var download = ConfirmedDownload((int)r.B("firmwareDownloadId"));
			var email = Required(r, "email");
			if (!email.Contains("@"))
				throw new StubError(400, $"'{email}' is not an e-mail address");
			Create("SentCertificates", new JObject { ["FirmwareDownloadId"] = Id(download), ["Email"] = email });
			return true;
		}

		private static string Digits(string seed, int count)
		{
			using (var md5 = MD5.Create())
				return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(seed)).Take(count).Select(b => (char)('0' + b % 10)));
		}

		#endregion

		#region Statistics, packets, prices, files, software

		private IEnumerable<JObject> OrdersBetween(Request r)
		{
			DateTime start = ParseDate(r.B("startDate")), end = ParseDate(r.B("endDate")).AddDays(1);
			return Rows("Orders").Where(o => (DateTime)o["CreatedAt"] >= start && (DateTime)o["CreatedAt"] < end);
		}

		private JArray CommonStatistics(Request r)
		{
			var entries = new JArray();
			foreach (var byAuthor in OrdersBetween(r).GroupBy(o => Id(o, "AuthorId")))
			{
				var entry = new JObject { ["AuthorFullName"] = (string)Find("AuthorInfos", byAuthor.Key ?? 0)["FullName"] };
				foreach (var type in Rows("StatisticsOrderTypes"))
				{
					var ofType = byAuthor.Where(o => Id(o, "Type") == Id(type)).ToList();
					entry[type["Field"] + "Count"] = ofType.Count;
					entry[type["Field"] + "Sum"] = ofType.Sum(o => (decimal)o["Amount"]);
				}
				entry["TotalSum"] = byAuthor.Sum(o => (decimal)o["Amount"]);
				entries.Add(entry);
			}
			return entries;
		}

		private JObject DetailedStatistics(Request r)
		{
			var filter = (string)r.B("filter") ?? "";
			var orders = OrdersBetween(r)
				.Where(o => new[] { "Name", "ExpertLogin", "ExpertDisplayName" }.Any(f => ((string)o[f] ?? "").IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0))
				.Where(o => !(r.B("orderType")?.Type == JTokenType.Integer) || Id(o, "Type") == (int)r.B("orderType"))
				.Where(o => !(r.B("authorId")?.Type == JTokenType.Integer) || Id(o, "AuthorId") == (int)r.B("authorId"))
				.OrderByDescending(o => (DateTime)o["CreatedAt"]).ToList();
			var page = orders.Skip((int?)r.B("offset") ?? 0).Take((int?)r.B("count") ?? int.MaxValue)
				.Select(o => { var row = (JObject)o.DeepClone(); row["AuthorDisplayName"] = Find("AuthorInfos", Id(o, "AuthorId") ?? 0)["FullName"]; return row; });
			return new JObject { ["Results"] = new JArray(page), ["TotalCount"] = orders.Count };
		}

		private int SplitPacket(Request r)
		{
			var old = Find("Packets", (int)r.B("packetToSplitId"));
			var packet = Flatten("Packets", Strip((JObject)r.Body.DeepClone(), "packetToSplitId"));
			var moved = 0;
			foreach (var link in ManyLinks["Packets"])
			{
				var ids = (packet[link.Ids] ?? new JArray()).Select(x => (int)x).ToList();
				var kept = (old[link.Ids] ?? new JArray()).Select(x => (int)x).Where(x => !ids.Contains(x)).ToList();
				moved += ((old[link.Ids] as JArray)?.Count ?? 0) - kept.Count;
				if (ids.Count > 0 && kept.Count + ids.Count != ((old[link.Ids] as JArray)?.Count ?? 0))
					throw new StubError(409, $"Packet {Id(old)} does not hold all the {link.Prop} given");
				old[link.Ids] = new JArray(kept);
			}
			if (moved == 0)
				throw new StubError(409, "The new packet takes nothing from the old one");
			return Create("Packets", packet);
		}

		private JArray PriceChanges(Request r, bool apply)
		{
			var type = (string)r.B("type");
			var value = (decimal)r.B("value");
			var scope = new HashSet<string>(CatalogElements.SelectMany(e => (r.B(e.ToLowerInvariant() + "s") as JArray ?? new JArray()).Select(x => $"{e}s:{x["Id"]}")));
			var changes = new JArray();
			foreach (var firmware in Rows("Firmwares").Where(f => (bool?)r.B("wholeCatalog") == true || Chain("Firmwares", f).Any(scope.Contains)))
			{
				var old = (decimal)firmware["Price"];
				var price = type == "0" || type == "Percent" ? Math.Round(old * (1 + value / 100), 2) : old + value;
				if (price < 0)
					throw new StubError(409, $"The price of firmware {Id(firmware)} would be below zero");
				changes.Add(new JObject { ["Firmware"] = Expand("Firmwares", firmware), ["OldPrice"] = old, ["NewPrice"] = price });
			}
			if (apply)
				foreach (var change in changes)
					Find("Firmwares", (int)change["Firmware"]["Id"])["Price"] = change["NewPrice"];
			return changes;
		}

		private bool UpdatePriceSettings(Request r)
		{
			var coefficient = (decimal?)r.B("coefficient") ?? 0;
			if (coefficient <= 0)
				throw new StubError(400, "The coefficient must be above zero");
			CurrentUser["PriceSettings"] = new JObject { ["Option"] = r.B("option"), ["Coefficient"] = coefficient };
			return true;
		}

		private int UploadFile(Request r)
		{
			var name = Required(r, "OriginFileName");
			byte[] bytes;
			try { bytes = Convert.FromBase64String(Required(r, "Body")); }
			catch (FormatException) { throw new StubError(400, "Body is not base64"); }
			var id = Create("Files", new JObject { ["OriginalName"] = name, ["Base64"] = Convert.ToBase64String(bytes), ["Format"] = r.B("Format"), ["Public"] = true });
			Find("Files", id)["Size"] = bytes.LongLength;
			return id;
		}

		private FileAnswer PublicFile(JObject file)
		{
			if ((bool?)file["Public"] != true)
				throw new StubError(403, $"File {Id(file)} is not public");
			return new FileAnswer { Bytes = Convert.FromBase64String((string)file["Base64"]), FileName = (string)file["OriginalName"] };
		}

		private JObject CurrentSoftware(Request r)
		{
			var type = r.Q("type") ?? r.Q("softwareType");
			return Rows("Softwares").Where(s => string.Equals((string)s["Type"], type, StringComparison.OrdinalIgnoreCase))
				.OrderByDescending(s => ParseVersion((string)s["Number"])).FirstOrDefault() ?? throw new StubError(404, $"No software of type '{type}'");
		}

		private object SoftwareFile(Request r, bool infoOnly)
		{
			var file = Find("Files", (int)CurrentSoftware(r)["FileId"]);
			var bytes = Convert.FromBase64String((string)file["Base64"]);
			return infoOnly ? (object)new JObject { ["FileName"] = file["OriginalName"], ["FileLength"] = bytes.LongLength } : new FileAnswer { Bytes = bytes, FileName = (string)file["OriginalName"] };
		}

		private bool HasGraph(JObject modelContent) => Rows("MeasurementGraphs").Any(g => Id(g, "ModelId") == Id(modelContent));

		private static JObject Preview(JObject graph) => Strip((JObject)graph.DeepClone(), "Series", "Placeholders", "ImageBytes");

		private static Version ParseVersion(string text)
		{
			// Leading digits and dots only, so "2.9.3+build" reads as 2.9.3.
			// Missing parts count as 0, so 1.0 equals 1.0.0.0.
			var parts = new string((text ?? "").TakeWhile(c => char.IsDigit(c) || c == '.').ToArray()).Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0 || parts.Length > 4)
				throw new StubError(400, $"'{text}' is not a version");
			var numbers = parts.Select(int.Parse).Concat(Enumerable.Repeat(0, 4 - parts.Length)).ToArray();
			return new Version(numbers[0], numbers[1], numbers[2], numbers[3]);
		}

		private static decimal? ParseDecimal(string text) =>
			decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out var v) || decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out v) ? v : (decimal?)null;

		private static DateTime ParseDate(JToken token)
		{
			// The client writes yyyy/MM/dd with its culture's date separator.
			var digits = new string(((string)token ?? "").Select(c => char.IsDigit(c) ? c : '/').ToArray());
			return DateTime.TryParseExact(digits, "yyyy/MM/dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : throw new StubError(400, $"'{token}' is not a date");
		}

		#endregion
	}
}
