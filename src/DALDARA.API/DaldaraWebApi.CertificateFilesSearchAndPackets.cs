/*
 * Client calls to an HTTP API for certificate files, catalog search and packet browsing, each
 * turning one GET request into a Task of IApiResult. Each method runs its request on a pool thread
 * through Task.Factory.StartNew and blocks there on .Result. All but the certificate download pass
 * the response to CheckStatusCode before reading the body. Any exception becomes a result with a
 * null value plus that exception, so callers check the result rather than catch. The search
 * methods flatten each catalog hit into a SearchResult carrying its parent chain, and the packet
 * methods walk a packet's tree one level per call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using DALDARA.API.Result;
using DALDARA.Data;
using DALDARA.Data.Entities.Catalog;
using DALDARA.Data.Entities.Common;
using DALDARA.Data.Entities.File;
using DALDARA.Data.Entities.Rights;
using Newtonsoft.Json;
using Brand = DALDARA.Data.Entities.Catalog.Brand;
using Model = DALDARA.Data.Entities.Catalog.Model;
using Pcm = DALDARA.Data.Entities.Catalog.Pcm;
using SearchResult = DALDARA.Data.Entities.Common.SearchResult;
using System.Web;
using Version = DALDARA.Data.Entities.Catalog.Version;

namespace DALDARA.API
{
    public partial class DaldaraWebApi
    {
        /// <summary>
        /// Fetches the metadata for the certificate tied to one firmware download; isLight goes
        /// into the query as "True" or "False", the default text form of a bool.
        /// </summary>
        public Task<IApiResult<CertificateFileInfo>> GetCertificateFileInfo(int firmwareDownloadId, bool isLight)
        {
            // The lambda blocks on .Result, so StartNew moves that wait off the caller's thread
            // onto a pool thread.
            return Task<IApiResult<CertificateFileInfo>>.Factory.StartNew(() =>
            {
                try
                {
                    // An exception from .Result arrives wrapped in an AggregateException, and that
                    // wrapper is what the catch below stores in the result.
                    HttpResponseMessage result = HttpApiClient.GetAsync($"Certificate/GetCertificateFileInfo?firmwareDownloadId={firmwareDownloadId}&isLight={isLight}").Result;
                    CheckStatusCode(result);
                    // The body is read as a stream and deserialized in one step, after
                    // CheckStatusCode has seen the response.
                    var certificate = result.Content.ReadAsStreamAsync().Result.Deserialize<CertificateFileInfo>();
                    return new ApiResult<CertificateFileInfo>(certificate);
                }
                catch (Exception ex)
                {
                    // A null value with the exception is the failure shape that every method in
                    // this class returns.
                    return new ApiResult<CertificateFileInfo>(null, ex);
                }
            });
        }
        /// <summary>
        /// Returns the certificate file itself as a stream, for the same firmwareDownloadId and
        /// isLight pair that GetCertificateFileInfo takes.
        /// </summary>
        public Task<IApiResult<Stream>> DownloadCertificate(int firmwareDownloadId, bool isLight)
        {
            return Task<IApiResult<Stream>>.Factory.StartNew(() =>
            {
                try
                {
                    // No CheckStatusCode call happens on this path, because GetStreamAsync yields
                    // the body without a response object to inspect.
                    Stream result = HttpApiClient.GetStreamAsync($"Certificate/GetCertificateFile?firmwareDownloadId={firmwareDownloadId}&isLight={isLight}").Result;
                    // Nothing here disposes the stream, so whoever takes it from the result owns
                    // it and must close it.
                    return new ApiResult<Stream>(result);
                }
                catch (Exception ex)
                {
                    return new ApiResult<Stream>(null, ex);
                }
            });
        }

        /// <summary>
        /// First search pass over several element kinds at once, returning one group per kind with
        /// the server's total hit count so a caller can page further with GetSearchResults.
        /// </summary>
        public Task<IApiResult<IEnumerable<FirstSearchResults>>> GetFirstSearchResults(List<ElementTypes> elements, string searchString, bool? bought, decimal? fromPrice, decimal? toPrice)
        {
            return Task<IApiResult<IEnumerable<FirstSearchResults>>>.Factory.StartNew(() =>
            {
                try
                {
                    // The filter key is always sent, even when empty: null or "" gives "filter=",
                    // while "a b" gives "filter=a%20b" through EscapeDataString.
                    List<string> queryString = new List<string> { !String.IsNullOrEmpty(searchString) ? "filter=" + Uri.EscapeDataString(searchString) : "filter=" };
                    // Each optional filter is added only when it has a value; bought true gives
                    // "isOwned=True".
                    if (bought != null) queryString.Add($"isOwned={bought}");
                    // FormattableString.Invariant keeps the decimal point culture-neutral, so 12.5
                    // is sent as "priceFrom=12.5" even where the UI culture writes "12,5".
                    if (fromPrice != null) queryString.Add(FormattableString.Invariant($"priceFrom={fromPrice}"));
                    if (toPrice != null) queryString.Add(FormattableString.Invariant($"priceTo={toPrice}"));
                    // Each requested kind becomes an enum-named flag. For example, Brand and
                    // Firmware give "byBrand=true" and "byFirmware=true". A null list throws here
                    // and ends up in the catch.
                    foreach (ElementTypes element in elements)
                    {
                        queryString.Add($"by{element}=true");
                    }
                    // With searchString "abc", bought true, fromPrice 10 and elements [Brand], the
                    // joined text is "filter=abc&isOwned=True&priceFrom=10&byBrand=true".
                    string parameters = String.Join("&", queryString);
                    HttpResponseMessage result = HttpApiClient.GetAsync($"Search/SearchByCatalog?{parameters}").Result;
                    CheckStatusCode(result);
                    var searchResults = result.Content.ReadAsStreamAsync().Result.Deserialize<PageableSearchResult>();
                    var searchResult = new List<FirstSearchResults>();
                    // A null body gives an empty list, not a failure.
                    if (searchResults != null)
                    {
                        // A section is added only if the server returned it, so the output keeps
                        // the fixed order Brand, Pcm, Model, Version, Firmware but may skip any of
                        // them.
                        if (searchResults.Brands != null)
                        {
                            var brands = new List<SearchResult>();
                            foreach (var b in searchResults.Brands.Result)
                            {
                                Brand br = b.Brand;
                                var brand = new SearchResult(br.Id, br.Name, b.IsAccessible, b.Until);
                                brands.Add(brand);
                            }
                            // TotalCount is the server's full hit count for the kind, which can
                            // exceed the number of items in brands.
                            searchResult.Add(new FirstSearchResults(ElementTypes.Brand, brands, searchResults.Brands.TotalCount)); 
                        }
                        if (searchResults.Pcms != null)
                        {
                            var pcms = new List<SearchResult>();
                            foreach (var p in searchResults.Pcms.Result)
                            {
                                Pcm pc = p.Pcm;
                                // A PCM hit carries its brand's id and name, so the caller can
                                // show the parent without another request.
                                var pcm = new SearchResult(pc.Id, pc.Name, p.IsAccessible, p.Until, pc.Brand.Id, pc.Brand.Name);
                                pcms.Add(pcm);
                            } 
                            searchResult.Add(new FirstSearchResults(ElementTypes.Pcm, pcms, searchResults.Pcms.TotalCount));
                        }
                        if (searchResults.Models != null)
                        {
                            var models = new List<SearchResult>();
                            foreach (var m in searchResults.Models.Result)
                            {
                                Model md = m.Model;
                                // A model hit carries UtilPcm and its PCM and brand. A missing Pcm
                                // or Brand on any hit throws, and the whole search fails through
                                // the catch.
                                var model = new SearchResult(md.Id, md.Name, md.UtilPcm, m.IsAccessible, m.Until,
                                md.Pcm.Brand.Id,
                                md.Pcm.Brand.Name,
                                md.Pcm.Id,
                                md.Pcm.Name);
                                models.Add(model);
                            }
                            searchResult.Add(new FirstSearchResults(ElementTypes.Model, models, searchResults.Models.TotalCount));
                        }
                        if (searchResults.Versions != null)
                        {
                            var versions = new List<SearchResult>();
                            foreach (var v in searchResults.Versions.Result)
                            {
                                // Version is written fully qualified here even though the alias at
                                // the top already maps it to the catalog type.
                                Data.Entities.Catalog.Version vr = v.Version;
                                var version = new SearchResult(vr.Id, vr.Name, v.IsAccessible, v.Until,
                                vr.Model.Pcm.Brand.Id,
                                vr.Model.Pcm.Brand.Name,
                                vr.Model.Pcm.Id,
                                vr.Model.Pcm.Name,
                                vr.Model.Id,
                                vr.Model.Name,
                                vr.Model.UtilPcm)
                                { ShouldBeEncrypted = vr.ShouldBeEncrypted };
                                versions.Add(version);
                            }
                            searchResult.Add(new FirstSearchResults(ElementTypes.Version, versions, searchResults.Versions.TotalCount));
                        }
                        if (searchResults.Firmwares != null)
                        {
                            var firmwares = new List<SearchResult>();
                            foreach (var f in searchResults.Firmwares.Result)
                            {
                                Firmware fw = f.Firmware;
                                // Firmware hits get null for the Until argument that the other
                                // kinds fill from the hit. Besides price, size and specifications,
                                // they take the full parent chain from version up to brand.
                                var firmware = new SearchResult(fw.Id, fw.FullName, f.IsAccessible, null,
                                fw.Price,
                                fw.Description,
                                fw.Version.Model.Pcm.Brand.Id,
                                fw.Version.Model.Pcm.Brand.Name,
                                fw.Version.Model.Pcm.Id,
                                fw.Version.Model.Pcm.Name,
                                fw.Version.Model.Id,
                                fw.Version.Model.Name,
                                fw.Version.Model.UtilPcm,
                                fw.Version.Id,
                                fw.Version.Name,
                                fw.File.Size,
                                fw.Extension,
                                fw.FirmwareSpecifications)
                                {
                                    Author = fw.Author,
                                    IsStock = fw.IsStock,
                                    HasEncryptedFirmwares = f.HasEncryptedFirmwares,
                                    CustomEncryptedFirmwareId = f.CustomEncryptedFirmwareId,
                                    CustomEncryptedFirmwareRequestId = f.CustomEncryptedFirmwareRequestId,
                                    CanBeDownloaded = f.CanBeDownloaded,
                                    FileUpdatedAt = fw.FileUpdatedAt
                                }; 
                                firmwares.Add(firmware);
                            }
                            // Firmware groups follow the same rule as the other kinds, pairing the
                            // items with the server's total count.
                            searchResult.Add(new FirstSearchResults(ElementTypes.Firmware, firmwares, searchResults.Firmwares.TotalCount));
                        }
                    }
                    // On success the list holds between zero and five groups, one per kind the
                    // server returned.
                    return new ApiResult<IEnumerable<FirstSearchResults>>(searchResult);
                }
                catch (Exception ex)
                {
                    return new ApiResult<IEnumerable<FirstSearchResults>>(null, ex);
                }
            });
        }

        /// <summary>
        /// One page of hits for a single element kind. startIndex and onPageCount become the offset
        /// and count parameters, and sort is applied only when a sort parameter is chosen.
        /// </summary>
        public Task<IApiResult<SearchResults>> GetSearchResults(ElementTypes element, string searchString, int startIndex, int onPageCount, bool? bought, decimal? fromPrice, decimal? toPrice, SearchResultsSort sort)
        {
            return Task<IApiResult<SearchResults>>.Factory.StartNew(() =>
            {
                try
                {
                    // These query parts are built the same way as in GetFirstSearchResults, so the
                    // same text rules hold here.
                    List<string> queryString = new List<string> { !String.IsNullOrEmpty(searchString) ? "filter=" + Uri.EscapeDataString(searchString) : "filter=" };
                    if (bought != null) queryString.Add($"isOwned={bought}");
                    if (fromPrice != null) queryString.Add(FormattableString.Invariant($"priceFrom={fromPrice}"));
                    if (toPrice != null) queryString.Add(FormattableString.Invariant($"priceTo={toPrice}"));
                    // Only the one requested kind is flagged, unlike the first pass, which may
                    // flag several.
                    queryString.Add($"by{element}=true");
                    // For example, startIndex 40 and onPageCount 20 send "count=20&offset=40",
                    // asking the server for hits 41 to 60.
                    queryString.Add($"count={onPageCount}");
                    queryString.Add($"offset={startIndex}");
                    // With SearchResultsSortParameter.None, neither sort nor asc is sent and the
                    // server's default order applies. Otherwise both names come from the default
                    // text form of the sort's values.
                    if (sort.Parameter != SearchResultsSortParameter.None)
                    {
                        queryString.Add($"sort={sort.Parameter}");
                        queryString.Add($"asc={sort.Order}");
                    }
                    string parameters = String.Join("&", queryString);
                    HttpResponseMessage result = HttpApiClient.GetAsync($"Search/SearchByCatalog?{parameters}").Result;
                    CheckStatusCode(result);
                    var searchResults = result.Content.ReadAsStreamAsync().Result.Deserialize<PageableSearchResult>();
                    // Stays null if the response holds no sections, so a successful call can carry
                    // a null SearchResults.
                    SearchResults searchResult = null;
                    if (searchResults.Brands != null)
                    {
                        var brands = new List<SearchResult>();
                        foreach (var b in searchResults.Brands.Result)
                        {
                            Brand br = b.Brand;
                            var brand = new SearchResult(br.Id, br.Name, b.IsAccessible, b.Until);
                            brands.Add(brand);
                        }
                        // Each section found replaces searchResult, so if several come back, the
                        // last one in the order Brand to Firmware is returned.
                        searchResult = new SearchResults(ElementTypes.Brand, brands);
                    }
                    if (searchResults.Pcms != null)
                    {
                        var pcms = new List<SearchResult>();
                        foreach (var p in searchResults.Pcms.Result)
                        {
                            Pcm pc = p.Pcm;
                            var pcm = new SearchResult(pc.Id, pc.Name, p.IsAccessible, p.Until, pc.Brand.Id, pc.Brand.Name);
                            pcms.Add(pcm);
                        }
                        searchResult = new SearchResults(ElementTypes.Pcm, pcms);
                    }
                    if (searchResults.Models != null)
                    {
                        var models = new List<SearchResult>();
                        foreach (var m in searchResults.Models.Result)
                        {
                            Model md = m.Model;
                            var model = new SearchResult(md.Id, md.Name, md.UtilPcm, m.IsAccessible, m.Until,
                                md.Pcm.Brand.Id,
                                md.Pcm.Brand.Name,
                                md.Pcm.Id,
                                md.Pcm.Name);
                            models.Add(model);
                        }
                        searchResult = new SearchResults(ElementTypes.Model, models);
                    }
                    if (searchResults.Versions != null)
                    {
                        var versions = new List<SearchResult>();
                        foreach (var v in searchResults.Versions.Result)
                        {
                            Data.Entities.Catalog.Version vr = v.Version;
                            var version = new SearchResult(vr.Id, vr.Name, v.IsAccessible, v.Until,
                                vr.Model.Pcm.Brand.Id,
                                vr.Model.Pcm.Brand.Name,
                                vr.Model.Pcm.Id,
                                vr.Model.Pcm.Name,
                                vr.Model.Id,
                                vr.Model.Name,
                                vr.Model.UtilPcm)
                            { ShouldBeEncrypted = vr.ShouldBeEncrypted };
                            versions.Add(version);
                        }
                        searchResult = new SearchResults(ElementTypes.Version, versions);
                    }
                    // The firmware mapping matches GetFirstSearchResults, but here only the items
                    // are kept and the server's total count is not.
                    if (searchResults.Firmwares != null)
                    {
                        var firmwares = new List<SearchResult>();
                        foreach (var f in searchResults.Firmwares.Result)
                        {
                            Firmware fw = f.Firmware;
                            var firmware = new SearchResult(fw.Id, fw.FullName, f.IsAccessible, null,
                                fw.Price,
                                fw.Description,
                                fw.Version.Model.Pcm.Brand.Id,
                                fw.Version.Model.Pcm.Brand.Name,
                                fw.Version.Model.Pcm.Id,
                                fw.Version.Model.Pcm.Name,
                                fw.Version.Model.Id,
                                fw.Version.Model.Name,
                                fw.Version.Model.UtilPcm,
                                fw.Version.Id,
                                fw.Version.Name,
                                fw.File.Size,
                                fw.Extension,
                                fw.FirmwareSpecifications)
                                {
                                    Author = fw.Author,
                                    IsStock = fw.IsStock,
                                    HasEncryptedFirmwares = f.HasEncryptedFirmwares,
                                    CustomEncryptedFirmwareId = f.CustomEncryptedFirmwareId,
                                    CustomEncryptedFirmwareRequestId = f.CustomEncryptedFirmwareRequestId,
                                    CanBeDownloaded = f.CanBeDownloaded,
                                    FileUpdatedAt = fw.FileUpdatedAt
                                };
                            firmwares.Add(firmware);
                        }
                        searchResult = new SearchResults(ElementTypes.Firmware, firmwares);
                    }
                    // The value is whichever single section was assigned last, or null if none
                    // were.
                    return new ApiResult<SearchResults>(searchResult);
                }
                catch (Exception ex)
                {
                    return new ApiResult<SearchResults>(null, ex);
                }
            });
        }

        /// <summary>
        /// Looks up firmwares by a list of identifier strings and returns only the firmware section
        /// of the response.
        /// </summary>
        public Task<IApiResult<SearchResults>> SearchByIdentificators(IEnumerable<string> identificators)
        {
            return Task<IApiResult<SearchResults>>.Factory.StartNew(() =>
            {
                // Stays without a value unless the response holds a firmware section, so a
                // successful call without firmwares returns a result whose Result is null.
                IApiResult<SearchResults> results = new ApiResult<SearchResults>(null);
                try
                {
                    // The identifiers are sent as an indexed array so each keeps its own slot in
                    // the query.
                    var parameters = new List<string>();
                    int index = 0;
                    foreach (string identificator in identificators)
                    {
                        // HttpUtility.UrlEncode turns a space into "+" and other reserved
                        // characters into lowercase hex. For example, "AB 1" and "C/2" give
                        // "ids[0]=AB+1&ids[1]=C%2f2".
                        parameters.Add($"ids[{index}]={HttpUtility.UrlEncode(identificator)}");
                        index++;
                    }
                    // An empty identificators sequence sends the request with an empty query
                    // string.
                    string queryString = String.Join("&", parameters);
                    HttpResponseMessage response = HttpApiClient.GetAsync($"Search/SearchByIdentificators?{queryString}").Result;
                    CheckStatusCode(response);
                    var searchResults = response.Content.ReadAsStreamAsync().Result.Deserialize<PageableSearchResult>();
                    // A null body throws here and is turned into a failure result by the catch,
                    // unlike GetFirstSearchResults, which checks for null.
                    if (searchResults.Firmwares != null)
                    {
                        var firmwares = new List<SearchResult>();
                        foreach (var f in searchResults.Firmwares.Result)
                        {
                            Firmware fw = f.Firmware;
                            var firmware = new SearchResult(fw.Id, fw.FullName, f.IsAccessible, null,
                                fw.Price,
                                fw.Description,
                                fw.Version.Model.Pcm.Brand.Id,
                                fw.Version.Model.Pcm.Brand.Name,
                                fw.Version.Model.Pcm.Id,
                                fw.Version.Model.Pcm.Name,
                                fw.Version.Model.Id,
                                fw.Version.Model.Name,
                                fw.Version.Model.UtilPcm,
                                fw.Version.Id,
                                fw.Version.Name,
                                fw.File.Size,
                                fw.Extension,
                                fw.FirmwareSpecifications)
                                {
                                    IsStock = fw.IsStock,
                                    Author = fw.Author,
                                    HasEncryptedFirmwares = f.HasEncryptedFirmwares,
                                    CustomEncryptedFirmwareId = f.CustomEncryptedFirmwareId,
                                    CustomEncryptedFirmwareRequestId = f.CustomEncryptedFirmwareRequestId,
                                    CanBeDownloaded = f.CanBeDownloaded,
                                    FileUpdatedAt = fw.FileUpdatedAt
                                };
                            firmwares.Add(firmware);
                        }
                        results = new ApiResult<SearchResults>(new SearchResults(ElementTypes.Firmware, firmwares));
                    }
                }
                catch (Exception ex)
                {
                    // The failure result replaces whatever results held, so a partly built
                    // firmware list is never returned.
                    results = new ApiResult<SearchResults>(null, ex);
                }
                return results;
            });
        }

        /// <summary>
        /// Top level of packet browsing, listing the packets together with the rights data that the
        /// server returns for each.
        /// </summary>
        public Task<IApiResult<IEnumerable<PacketWithRights>>> GetPacketsWithRights()
        {
            return Task<IApiResult<IEnumerable<PacketWithRights>>>.Factory.StartNew(() =>
            {
                try
                {
                    HttpResponseMessage result = HttpApiClient.GetAsync("Packet/GetPacketsWithRights").Result;
                    CheckStatusCode(result);
                    var packets = result.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<PacketWithRights>>();
                    return new ApiResult<IEnumerable<PacketWithRights>>(packets);
                }
                catch (Exception ex)
                {
                    return new ApiResult<IEnumerable<PacketWithRights>>(null, ex);
                }
            });
        }

        /// <summary>
        /// Second level: the brands inside one packet, each with its rights.
        /// </summary>
        public Task<IApiResult<IEnumerable<BrandWithRights>>> GetPacketBrands(int packetId)
        {
            return Task<IApiResult<IEnumerable<BrandWithRights>>>.Factory.StartNew(() =>
            {
                try
                {
                    HttpResponseMessage result = HttpApiClient.GetAsync($"Packet/GetBrandsInPacket?packetId={packetId}").Result;
                    CheckStatusCode(result);
                    var brands = result.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<BrandWithRights>>();
                    return new ApiResult<IEnumerable<BrandWithRights>>(brands);
                }
                catch (Exception ex)
                {
                    return new ApiResult<IEnumerable<BrandWithRights>>(null, ex);
                }
            });
        }

        /// <summary>
        /// Third level: the PCMs of one brand within a packet. Both ids are sent, so the list stays
        /// limited to what that packet holds.
        /// </summary>
        public Task<IApiResult<IEnumerable<PcmWithRights>>> GetPcmsInPacketByBrand(int packetId, int brandId)
        {
            return Task<IApiResult<IEnumerable<PcmWithRights>>>.Factory.StartNew(() =>
            {
                try
                {
                    HttpResponseMessage result = HttpApiClient.GetAsync($"Packet/GetPcmsInPacketByBrand?brandId={brandId}&packetId={packetId}").Result;
                    CheckStatusCode(result);
                    var pcms = result.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<PcmWithRights>>();
                    return new ApiResult<IEnumerable<PcmWithRights>>(pcms);
                }
                catch (Exception ex)
                {
                    return new ApiResult<IEnumerable<PcmWithRights>>(null, ex);
                }
            });
        }

        /// <summary>
        /// Fourth level: the models under one PCM in the packet, chosen by the pcmId picked at the
        /// previous level.
        /// </summary>
        public Task<IApiResult<IEnumerable<ModelWithRights>>> GetModelsInPacketByPcm(int packetId, int pcmId)
        {
            return Task<IApiResult<IEnumerable<ModelWithRights>>>.Factory.StartNew(() =>
            {
                try
                {
                    HttpResponseMessage result = HttpApiClient.GetAsync($"Packet/GetModelsInPacketByPcm?pcmId={pcmId}&packetId={packetId}").Result;
                    CheckStatusCode(result);
                    var models = result.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<ModelWithRights>>();
                    return new ApiResult<IEnumerable<ModelWithRights>>(models);
                }
                catch (Exception ex)
                {
                    return new ApiResult<IEnumerable<ModelWithRights>>(null, ex);
                }
            });
        }

        /// <summary>
        /// Fifth level: the versions of one model in the packet, with the same packetId carried
        /// down from the top.
        /// </summary>
        public Task<IApiResult<IEnumerable<VersionWithRights>>> GetVersionsInPacketByModel(int packetId, int modelId)
        {
            return Task<IApiResult<IEnumerable<VersionWithRights>>>.Factory.StartNew(() =>
            {
                try
                {
                    HttpResponseMessage result = HttpApiClient.GetAsync($"Packet/GetVersionsInPacketByModel?modelId={modelId}&packetId={packetId}").Result;
                    CheckStatusCode(result);
                    var versions = result.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<VersionWithRights>>();
                    return new ApiResult<IEnumerable<VersionWithRights>>(versions);
                }
                catch (Exception ex)
                {
                    return new ApiResult<IEnumerable<VersionWithRights>>(null, ex);
                }
            });
        }

        /// <summary>
        /// Last level: the firmwares of one version in the packet, each with rights data that the
        /// caller can use to decide what the user may access.
        /// </summary>
        public Task<IApiResult<IEnumerable<FirmwareWithRights>>> GetFirmwaresInPacketByVersion(int packetId, int versionId)
        {
            return Task<IApiResult<IEnumerable<FirmwareWithRights>>>.Factory.StartNew(() =>
            {
                try
                {
                    HttpResponseMessage result = HttpApiClient.GetAsync($"Packet/GetFirmwaresInPacketByVersion?versionId={versionId}&packetId={packetId}").Result;
                    CheckStatusCode(result);
                    var firmwares = result.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<FirmwareWithRights>>();
                    return new ApiResult<IEnumerable<FirmwareWithRights>>(firmwares);
                }
                catch (Exception ex)
                {
                    return new ApiResult<IEnumerable<FirmwareWithRights>>(null, ex);
                }
            });
        }
    }
}
