/*
 * Wraps HTTP calls for file download, admin catalog search, reference lists, price settings, price
 * changes and file upload in task-returning methods. Most public methods start a task that blocks
 * on HttpApiClient through .Result, passes the response to CheckStatusCode, deserializes the body
 * and returns an ApiResult holding either the value or the caught exception, so callers inspect
 * the result instead of catching. The two admin search methods build the same query string and map
 * server entities to SearchResult rows the same way. UploadFile instead runs on the calling
 * thread, turning WebClient's event-based upload into a blocking wait on a reset event.
 */
namespace DALDARA.API
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;
    using DALDARA.API.Result;
    using DALDARA.Data;
    using DALDARA.Data.Entities.Catalog.Prices;
    using DALDARA.Data.Entities.Catalog.Specifications;
    using DALDARA.Data.Entities.Common;
    using DALDARA.Data.Entities.File;
    using DALDARA.Data.Entities.Users;
    using DALDARA.API.SingleTask;
    using SearchResults = DALDARA.Data.Entities.Common.SearchResults;

    public partial class DaldaraWebApi
    {
        /// <summary>
        /// Downloads a file by id and returns its bytes, named from the response's "filename"
        /// header. The lambda runs through SingleTaskFactory, and the state it receives is used as
        /// the CancellationToken, so a wait can be abandoned; a cancelled wait yields a result
        /// built with true rather than with an exception.
        /// </summary>
        public Task<IApiResult<FileData>> GetPublicFile(int id)
        {
            return SingleTaskFactory<IApiResult<FileData>>.StartNew(o =>
            {
                // The cast sits before the try block, so a state object of another type faults the
                // task instead of producing an error result.
                var cancellationToken = (CancellationToken) o;
                IApiResult<FileData> result = null;
                try
                {
                    // The same token goes to both GetAsync and Wait, so cancelling can abort the
                    // request as well as the wait on it.
                    var task = HttpApiClient.GetAsync($"File/GetPublicFile/{id}", cancellationToken);
                    try
                    {
                        task.Wait(cancellationToken);
                    }
                    catch (OperationCanceledException)
                    {
                        // This result is the one returned because the check below skips reading
                        // the response once the wait was cancelled.
                        result = new ApiResult<FileData>(null, true);
                    }
                    // After a cancelled wait, task.Result would block or throw, so the response is
                    // read only when the wait finished.
                    if (result == null)
                    {
                        var response = task.Result;
                        CheckStatusCode(response);
                        // HttpHeaders.GetValues throws InvalidOperationException when the header
                        // is absent, so a response without "filename" ends in the catch below
                        // rather than in a file with a null name; FirstOrDefault keeps only the
                        // first value if the header repeats.
                        var fileName = response.Headers.GetValues("filename").FirstOrDefault();
                        // No token is passed here; with GetAsync's default completion option the
                        // body is already buffered when the wait above finishes.
                        var contents = response.Content.ReadAsByteArrayAsync().Result;
                        result = new ApiResult<FileData>(
                            new FileData
                            {
                                Contents = contents,
                                FileName = fileName
                            }, null);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception thrown after the wait, from CheckStatusCode, the header lookup
                    // or reading the body, ends here with a null value.
                    result = new ApiResult<FileData>(null, ex);
                }
                return result;
            });
        }

        /// <summary>
        /// Runs one admin catalog search over several element kinds at once and returns, for each
        /// kind the server answered, its rows and its total count.
        /// </summary>
        public Task<IApiResult<IEnumerable<FirstSearchResults>>> GetFirstAdminSearchResults(
            List<ElementTypes> elements,
            string searchString, bool? isStock, decimal? fromPrice, decimal? toPrice)
        {
            return Task<IApiResult<IEnumerable<FirstSearchResults>>>.Factory.StartNew(() =>
            {
                try
                {
                    // The filter parameter is always first and always present, so an empty search
                    // sends "filter="; Uri.EscapeDataString turns "a b&c" into "a%20b%26c" so the
                    // value cannot split the query.
                    var queryParams = new List<string>
                    {
                        !string.IsNullOrEmpty(searchString) ? "filter=" + Uri.EscapeDataString(searchString) : "filter="
                    };
                    // A bool interpolates through ToString, so this sends "isStock=True" or
                    // "isStock=False".
                    if (isStock.HasValue)
                        queryParams.Add($"isStock={isStock}");
                    // Invariant formatting keeps a decimal point whatever the current culture:
                    // 12.5 is sent as "priceFrom=12.5", never "12,5".
                    if (fromPrice.HasValue)
                        queryParams.Add(FormattableString.Invariant($"priceFrom={fromPrice}"));
                    if (toPrice.HasValue)
                        queryParams.Add(FormattableString.Invariant($"priceTo={toPrice}"));
                    // Each requested kind becomes a flag named after the enum value, so
                    // ElementTypes.Brand gives "byBrand=true"; elements {Brand, Model} with search
                    // "abc" and no stock or price give "filter=abc&byBrand=true&byModel=true". A
                    // null list throws and ends in the catch below.
                    foreach (var element in elements)
                    {
                        queryParams.Add($"by{element}=true");
                    }
                    var queryString = string.Join("&", queryParams);
                    // .Result blocks this task's thread; a failed request surfaces as an
                    // AggregateException, which the catch stores in the result as it is.
                    var response = HttpApiClient.GetAsync($"Search/SearchByAdminCatalog?{queryString}").Result;

                    CheckStatusCode(response);

                    // A null deserialized body skips all mapping and returns an empty list as a
                    // success, not an error.
                    var results = response.Content.ReadAsStreamAsync().Result.Deserialize<AdminPageableSearchResult>();
                    // Groups are appended in the fixed order Brand, Pcm, Model, Version, Firmware,
                    // and only for groups the server returned, so a list index does not identify a
                    // kind; read the ElementTypes stored in each FirstSearchResults.
                    var result = new List<FirstSearchResults>();
                    if (results != null)
                    {
                        if(results.Brands != null)
                        {
                            var brands = new List<SearchResult>();
                            foreach (var brand in results.Brands.Result)
                            {
                                brands.Add(new SearchResult(brand.Id, brand.Name, false, null));
                            }
                            result.Add(new FirstSearchResults(ElementTypes.Brand, brands, results.Brands.TotalCount));
                        }
                        if (results.Pcms != null)
                        {
                            var pcms = new List<SearchResult>();
                            foreach (var pcm in results.Pcms.Result)
                            {
                                // Each pcm row needs its Brand; a null Brand throws, and the whole
                                // call returns an error result rather than partial rows.
                                pcms.Add(new SearchResult(pcm.Id, pcm.Name, false, null, pcm.Brand.Id, pcm.Brand.Name));
                            }
                            result.Add(new FirstSearchResults(ElementTypes.Pcm, pcms, results.Pcms.TotalCount));
                        }
                        if (results.Models != null)
                        {
                            var models = new List<SearchResult>();
                            foreach (var model in results.Models.Result)
                            {
                                // Model rows add UtilPcm as the third argument, a different
                                // constructor overload from the brand and pcm rows.
                                models.Add(new SearchResult(model.Id, model.Name, model.UtilPcm, false, null,
                                    model.Pcm.Brand.Id, model.Pcm.Brand.Name, model.Pcm.Id, model.Pcm.Name));
                            }
                            result.Add(new FirstSearchResults(ElementTypes.Model, models, results.Models.TotalCount));
                        }
                        if (results.Versions != null)
                        {
                            var versions = new List<SearchResult>();
                            foreach (var version in results.Versions.Result)
                            {
                                // Version rows copy the whole Brand, Pcm and Model chain; Logo is
                                // the only link read with a null check, so a version without a
                                // logo gets a null LogoId while a missing Model or Pcm fails the
                                // whole call.
                                versions.Add(new SearchResult(version.Id, version.Name, false, null,
                                    version.Model.Pcm.Brand.Id, version.Model.Pcm.Brand.Name,
                                    version.Model.Pcm.Id, version.Model.Pcm.Name,
                                    version.Model.Id, version.Model.Name, version.Model.UtilPcm)
                                {
                                    LogoId = version.Logo?.Id,
                                    ShouldBeEncrypted = version.ShouldBeEncrypted
                                });
                            }
							result.Add(new FirstSearchResults(ElementTypes.Version, versions, results.Versions.TotalCount));
                        }
                        if (results.Firmwares != null)
                        {
                            var firmwares = new List<SearchResult>();
                            foreach (var firmware in results.Firmwares.Result)
                            {
                                // Firmware rows carry price, description, specifications and the
                                // chain down to Version, with two arguments passed as null; File
                                // is read without a null check for both FileId and FileName, which
                                // prefixes a fixed path string to the stored original name.
                                firmwares.Add(new SearchResult(firmware.Id, 
									firmware.Name, 
									false, null, firmware.Price, firmware.Description,
                                    firmware.Version.Model.Pcm.Brand.Id,
                                    firmware.Version.Model.Pcm.Brand.Name,
                                    firmware.Version.Model.Pcm.Id,
                                    firmware.Version.Model.Pcm.Name,
                                    firmware.Version.Model.Id, firmware.Version.Model.Name, firmware.Version.Model.UtilPcm,
                                    firmware.Version.Id, firmware.Version.Name,
                                    null, null,
                                    firmware.FirmwareSpecifications)
                                {
									Author = firmware.Author,
									IsStock = firmware.IsStock,
									Offset = firmware.Offset,
									FileId = firmware.File.Id,
									FileName = @"\\server\...\" + firmware.File.OriginalName,
									FileUpdatedAt = firmware.FileUpdatedAt
                                });
                            }
                            // The server's TotalCount is stored next to the rows; it is not
                            // computed from the rows' count.
                            result.Add(new FirstSearchResults(ElementTypes.Firmware, firmwares, results.Firmwares.TotalCount));
                        }
                    }
                    return new ApiResult<IEnumerable<FirstSearchResults>>(result, null);
                }
                catch (Exception ex)
                {
                    return new ApiResult<IEnumerable<FirstSearchResults>>(null, ex);
                }
            });
        }

		/// <summary>
		/// Fetches one page of a single element kind, paged by startIndex and onPageCount and
		/// optionally sorted; unlike the multi-kind search, no total count is carried into the
		/// returned SearchResults.
		/// </summary>
		public Task<IApiResult<SearchResults>> GetAdminSearchResults(ElementTypes element,
			string searchString, int startIndex, int onPageCount, bool? isStock, decimal? fromPrice, decimal? toPrice, SearchResultsSort sort)
		{
			return Task<IApiResult<SearchResults>>.Factory.StartNew(() =>
			{
				try
				{
					var queryParams = new List<string>
					{
						!string.IsNullOrEmpty(searchString) ? "filter=" + Uri.EscapeDataString(searchString) : "filter="
					};
					if (isStock.HasValue)
						queryParams.Add($"isStock={isStock}");
					if (fromPrice.HasValue)
						queryParams.Add(FormattableString.Invariant($"priceFrom={fromPrice}"));
					if (toPrice.HasValue)
						queryParams.Add(FormattableString.Invariant($"priceTo={toPrice}"));
					// For element Model, startIndex 40, onPageCount 20, no filters and no sort,
					// the query becomes "filter=&byModel=true&count=20&offset=40".
					queryParams.Add($"by{element}=true");
					queryParams.Add($"count={onPageCount}");
					// startIndex is sent unchanged as offset.
					queryParams.Add($"offset={startIndex}");
					// Sorting is sent only when a parameter is chosen; with None, neither sort nor
					// asc is sent. asc receives sort.Order's ToString as it is.
					if (sort.Parameter != SearchResultsSortParameter.None)
					{
						queryParams.Add($"sort={sort.Parameter}");
						queryParams.Add($"asc={sort.Order}");
					}
					var queryString = string.Join("&", queryParams);
					var response = HttpApiClient.GetAsync($"Search/SearchByAdminCatalog?{queryString}").Result;

					CheckStatusCode(response);

					var results = response.Content.ReadAsStreamAsync().Result.Deserialize<AdminPageableSearchResult>();
					// Stays null when the body deserializes to null or no group is present, and is
					// then returned as a success with a null value.
					SearchResults searchResultsCollection = null;
					if (results != null)
					{
						// Each present group overwrites searchResultsCollection, so if the server
						// returns more than one group, the last present one in the order Brand,
						// Pcm, Model, Version, Firmware is returned and the others are dropped.
						if (results.Brands != null)
						{
							var brands = new List<SearchResult>();
							foreach (var brand in results.Brands.Result)
							{
								brands.Add(new SearchResult(brand.Id, brand.Name, false, null));
							}
							searchResultsCollection = new SearchResults(ElementTypes.Brand, brands);
						}
						if (results.Pcms != null)
						{
							var pcms = new List<SearchResult>();
							foreach (var pcm in results.Pcms.Result)
							{
								pcms.Add(new SearchResult(pcm.Id, pcm.Name, false, null, pcm.Brand.Id, pcm.Brand.Name));
							}
							searchResultsCollection = new SearchResults(ElementTypes.Pcm, pcms);
						}
						if (results.Models != null)
						{
							var models = new List<SearchResult>();
							foreach (var model in results.Models.Result)
							{
								models.Add(new SearchResult(model.Id, model.Name, model.UtilPcm, false, null,
									model.Pcm.Brand.Id, model.Pcm.Brand.Name, model.Pcm.Id, model.Pcm.Name));
							}
							searchResultsCollection = new SearchResults(ElementTypes.Model, models);
						}
						if (results.Versions != null)
						{
							var versions = new List<SearchResult>();
							foreach (var version in results.Versions.Result)
							{
								versions.Add(new SearchResult(version.Id, version.Name, false, null,
									version.Model.Pcm.Brand.Id, version.Model.Pcm.Brand.Name,
									version.Model.Pcm.Id, version.Model.Pcm.Name,
									version.Model.Id, version.Model.Name, version.Model.UtilPcm)
								{
									LogoId = version.Logo?.Id,
									ShouldBeEncrypted = version.ShouldBeEncrypted
								});
							}
							searchResultsCollection = new SearchResults(ElementTypes.Version, versions);
						}
						if (results.Firmwares != null)
						{
							var firmwares = new List<SearchResult>();
							foreach (var firmware in results.Firmwares.Result)
							{
								firmwares.Add(new SearchResult(firmware.Id,
									firmware.Name,
									false, null, 
									firmware.Price, firmware.Description,
									firmware.Version.Model.Pcm.Brand.Id,
									firmware.Version.Model.Pcm.Brand.Name,
									firmware.Version.Model.Pcm.Id,
									firmware.Version.Model.Pcm.Name,
									firmware.Version.Model.Id, firmware.Version.Model.Name, firmware.Version.Model.UtilPcm,
									firmware.Version.Id, firmware.Version.Name,
									null, null,
									firmware.FirmwareSpecifications)
								{
									Author = firmware.Author,
									IsStock = firmware.IsStock,
									Offset = firmware.Offset,
									FileId = firmware.File.Id,
									FileName = @"\\server\...\" + firmware.File.OriginalName,
									FileUpdatedAt = firmware.FileUpdatedAt
								});
							}
							searchResultsCollection = new SearchResults(ElementTypes.Firmware, firmwares);
						}
					}
					return new ApiResult<SearchResults>(searchResultsCollection, null);
				}
				catch (Exception ex)
				{
					return new ApiResult<SearchResults>(null, ex);
				}
			});
		}

        /// <summary>
        /// Fetches the author info list; whatever the body deserializes to, null included, is
        /// returned as the value.
        /// </summary>
        public Task<IApiResult<IEnumerable<AuthorInfo>>> GetAuthorInfos()
        {
            return Task.Factory.StartNew<IApiResult<IEnumerable<AuthorInfo>>>(() =>
            {
                try
                {
                    var response = HttpApiClient.GetAsync("AuthorInfo/GetAuthorInfos").Result;
                    CheckStatusCode(response);
                    return new ApiResult<IEnumerable<AuthorInfo>>(
                        response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<AuthorInfo>>(), null);
                }
                catch (Exception ex)
                {
                    return new ApiResult<IEnumerable<AuthorInfo>>(null, ex);
                }
            });
        }

        /// <summary>
        /// Fetches the supported flasher list with the same request, check and deserialize steps as
        /// the other list getters.
        /// </summary>
        public Task<IApiResult<IEnumerable<SupportedFlasher>>> GetSupportedFlashers()
        {
			return Task.Factory.StartNew<IApiResult<IEnumerable<SupportedFlasher>>>(() =>
            {
                try
                {
                    var response = HttpApiClient.GetAsync("SupportedFlasher/GetSupportedFlashers").Result;
                    CheckStatusCode(response);
                    return new ApiResult<IEnumerable<SupportedFlasher>>(
                        response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<SupportedFlasher>>(), null);
                }
                catch (Exception ex)
                {
                    return new ApiResult<IEnumerable<SupportedFlasher>>(null, ex);
                }
            });
        }

        /// <summary>
        /// Posts the option and coefficient through the Post extension as an anonymous object; the
        /// result is true only when no exception occurred, otherwise false together with the
        /// exception.
        /// </summary>
        public Task<IApiResult<bool>> UpdatePriceSettings(PriceSettingsOptions option, decimal coefficient)
        {
            return Task.Factory.StartNew<IApiResult<bool>>(() =>
            {
                try
                {
                    var response = new { option, coefficient }.Post(HttpApiClient, "User/UpdatePriceSettings");
                    CheckStatusCode(response);
                    return new ApiResult<bool>(true, null);
                }
                catch (Exception ex)
                {
                    return new ApiResult<bool>(false, ex);
                }
            });
        }

        /// <summary>
        /// Fetches the disabled system list; a failure returns a null value with the exception.
        /// </summary>
        public Task<IApiResult<IEnumerable<DisabledSystem>>> GetDisabledSystems()
        {
			return Task.Factory.StartNew<IApiResult<IEnumerable<DisabledSystem>>>(() =>
            {
                try
                {
                    var response = HttpApiClient.GetAsync("DisabledSystem/GetDisabledSystems").Result;
                    CheckStatusCode(response);
                    return new ApiResult<IEnumerable<DisabledSystem>>(
                        response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<DisabledSystem>>(), null);
                }
                catch (Exception ex)
                {
                    return new ApiResult<IEnumerable<DisabledSystem>>(null, ex);
                }
            });
        }

        /// <summary>
        /// Fetches the removing connector list; a failure returns a null value with the exception.
        /// </summary>
        public Task<IApiResult<IEnumerable<RemovingConnector>>> GetRemovingConnectors()
        {
            return Task.Factory.StartNew<IApiResult<IEnumerable<RemovingConnector>>>(() =>
            {
                try
                {
                    var response = HttpApiClient.GetAsync("RemovingConnector/GetRemovingConnectors").Result;
                    CheckStatusCode(response);
                    return new ApiResult<IEnumerable<RemovingConnector>>(
                        response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<RemovingConnector>>(), null);
                }
                catch (Exception ex)
                {
                    return new ApiResult<IEnumerable<RemovingConnector>>(null, ex);
                }
            });
        }

        /// <summary>
        /// Posts the same anonymous payload as ChangePrices, property for property, and returns the
        /// per-firmware changes the server computes, so the same arguments describe the same
        /// selection in both calls. Unlike ChangePrices, it does not call GetSecurityToken first.
        /// </summary>
        public Task<IApiResult<IEnumerable<FirmwarePriceChange>>> CalculatePriceChanges(
            PriceChangeTypes type, decimal value, bool wholeCatalog,
            IEnumerable<PriceChangeBrand> brands, IEnumerable<PriceChangePcm> pcms,
            IEnumerable<PriceChangeModel> models, IEnumerable<PriceChangeVersion> versions,
            IEnumerable<PriceChangeFirmware> firmwares)
        {
            return Task.Factory.StartNew<IApiResult<IEnumerable<FirmwarePriceChange>>>(() =>
            {
                try
                {
                    var response = new { type, value, wholeCatalog, brands, pcms, models, versions, firmwares }
                        .Post(HttpApiClient, "PriceChange/CalculatePriceChanges");
                    CheckStatusCode(response);
                    return new ApiResult<IEnumerable<FirmwarePriceChange>>(
                            response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<FirmwarePriceChange>>(), null);
                }
                catch (Exception ex)
                {
                    return new ApiResult<IEnumerable<FirmwarePriceChange>>(null, ex);
                }
            });
        }

        public Task<IApiResult<bool>> ChangePrices(
            PriceChangeTypes type, decimal value, bool wholeCatalog,
            IEnumerable<PriceChangeBrand> brands, IEnumerable<PriceChangePcm> pcms,
            IEnumerable<PriceChangeModel> models, IEnumerable<PriceChangeVersion> versions,
            IEnumerable<PriceChangeFirmware> firmwares)
        {
            return Task.Factory.StartNew<IApiResult<bool>>(() =>
            {
                try
                {
                    // Runs before the post; if it throws, nothing is posted and the result is
                    // false with that exception.
                    GetSecurityToken();
                    var response = new { type, value, wholeCatalog, brands, pcms, models, versions, firmwares }
                        .Post(HttpApiClient, "PriceChange/ChangePrices");
                    CheckStatusCode(response);
                    return new ApiResult<bool>(true, null);
                }
                catch (Exception ex)
                {
                    return new ApiResult<bool>(false, ex);
                }
            });
        }

        /// <summary>
        /// Uploads the local file fileName to uri under _apiBaseUri on the calling thread,
        /// reporting progress and returning the int the server sends back. The WebClient handlers
        /// write the error and response bytes into locals captured by their closures, and the
        /// completion handler signals uploadCompleted, which releases the blocking wait.
        /// </summary>
        private IApiResult<int> UploadFile(string uri, string fileName, Action<long, long, int> notifyProgress, CancelOperationToken cancelOperationToken)
        {
            Exception error = null;
            var uploadCompleted = new System.Threading.ManualResetEventSlim();
            // Starts empty, and a cancelled upload without an error leaves it empty, so the body
            // read below is then an empty stream.
            var serverResponse = new byte[0];
            try
            {
                GetSecurityToken();
                using (var webClient = new ApiWebClient(_apiBaseUri, _httpClientHandler))
                {
                    // Links the caller's cancel token to WebClient.CancelAsync, which makes
                    // UploadFileCompleted fire with Cancelled set.
                    cancelOperationToken.OperationCanceled += (sender, args) =>
                    {
                        webClient.CancelAsync();
                    };
                    webClient.UploadProgressChanged += (sender, args) =>
                    {
                        // Forwards each progress report unchanged as bytes sent, total bytes to
                        // send and percentage.
                        notifyProgress(args.BytesSent, args.TotalBytesToSend, args.ProgressPercentage);
                    };
                    webClient.UploadFileCompleted += (sender, args) =>
                    {
                        // An error takes precedence: the response is cleared and the error kept
                        // for rethrow on the waiting thread.
                        if (args.Error != null)
                        {
                            serverResponse = new byte[0];
                            error = args.Error;
                        }
                        else
                        {
                            if(!args.Cancelled)
                                serverResponse = args.Result;
                        }
                        // Set on every path through the handler, so the wait below ends whenever
                        // the completion event fires.
                        uploadCompleted.Set();
                    };
                    // The event is reset before the upload starts, so the wait below blocks until
                    // this upload's completion handler runs.
                    uploadCompleted.Reset();
                    // The URL is the plain concatenation of _apiBaseUri and uri with no separator
                    // added, so the two must join correctly as given.
                    webClient.UploadFileAsync(new Uri($"{_apiBaseUri}{uri}"), fileName);
                    // No timeout: this blocks until UploadFileCompleted fires.
                    uploadCompleted.Wait();
                    // Rethrowing here moves the upload error onto this thread, where the catch
                    // below returns it inside the result.
                    if (error != null) throw error;
                    // The server's response bytes are read as a single int.
                    return new ApiResult<int>(new System.IO.MemoryStream(serverResponse).Deserialize<int>(), null);
                }
            }
            catch (Exception ex)
            {
                // -1 comes with the exception on every failure, including those from
                // GetSecurityToken, creating the client or reading the response.
                return new ApiResult<int>(-1, ex);
            }
        }
    }
}
