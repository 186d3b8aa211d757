/*
 * Exposes the remote service's util PCM function, brand and model content, measurement graph and
 * file upload endpoints, plus local sense-lock flashing and decryption, as Task-returning methods
 * on the partial client class. Each method runs its work inside Task.Factory.StartNew, and the
 * HTTP methods block on .Result within that worker, so the caller awaits a Task while a pool
 * thread waits on the network. A typical call builds a relative URL or serializes an entity,
 * passes the response to CheckStatusCode, then deserializes the body. Any exception in that chain
 * is caught and returned inside an ApiResult rather than thrown. Calls share HttpApiClient (or
 * _httpApiClient) and _senseLockProvider.
 */
namespace DALDARA.API
{
    using System;
    using System.Net.Http;
    using System.Collections.Generic;
    using System.Net.Http.Headers;
    using Newtonsoft.Json;    
    using System.Threading.Tasks;
    using Result;
    using Data.Entities.Users;
    using Data.Entities.Rights;
    using Data.Entities.ContentCatalog;
    using Data.Entities.Graph;
    using Data.Entities.Catalog;
    using Data.Entities.Utils.UtilPcmFunction;

    public partial class DaldaraWebApi
    {
        #region Util Pcm Function
        /// <summary>
        /// Sends the entity and returns that same instance with the server-assigned Id filled in,
        /// so the caller's object is changed in place.
        /// </summary>
        public Task<IApiResult<UtilPcmFunction>> CreateUtilPcmFunction(UtilPcmFunction utilPcmFunction)
        {
            return Task.Factory.StartNew<IApiResult<UtilPcmFunction>>(() =>
            {
                IApiResult<UtilPcmFunction> result = null;
                try
                {
                    // GetSecurityToken runs before the request in this region's create, edit and
                    // delete methods and in GetChipToolsSecretInfo. The read methods here, the
                    // brand, model and measurement graph methods, and UploadLogo do not call it.
                    GetSecurityToken();

                    var httpResponse = utilPcmFunction.Post(HttpApiClient, "UtilPcmFunction/CreateUtilPcmFunction");
                    CheckStatusCode(httpResponse);
                    // The response body is read as a bare JSON int and written into the caller's
                    // object. For example, a body of 42 returns the passed instance with Id 42
                    // rather than a new object.
                    utilPcmFunction.Id = httpResponse.Content.ReadAsStreamAsync().Result.Deserialize<int>();
                    result = new ApiResult<UtilPcmFunction>(utilPcmFunction);
                }
                catch (Exception e)
                {
                    // Task.Result wraps failures in AggregateException, so e is often that wrapper
                    // rather than the inner HTTP or JSON error. The result carries a null value in
                    // that case.
                    result = new ApiResult<UtilPcmFunction>(null, e);
                }

                return result;
            });
        }

        /// <summary>
        /// Read-only query with no GetSecurityToken call. Any exception from the request, status
        /// check or deserialization turns into a failed ApiResult with a null list.
        /// </summary>
        public Task<IApiResult<IEnumerable<UtilPcmFunction>>> GetUtilPcmFunctions(int utilPcmId)
        {
            return Task.Factory.StartNew<IApiResult<IEnumerable<UtilPcmFunction>>>(() =>
            {
                IApiResult<IEnumerable<UtilPcmFunction>> result;
                try
                {
                    // The path is relative, so HttpClient resolves it against the client's base
                    // address. For example, utilPcmId 7 requests
                    // UtilPcmFunction/GetUtilPcmFunctionsByPcm?utilPcmId=7.
                    var httpResponse = HttpApiClient.GetAsync(string.Format("UtilPcmFunction/GetUtilPcmFunctionsByPcm?utilPcmId={0}", utilPcmId)).Result;
                    CheckStatusCode(httpResponse);
                    var functions = httpResponse.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<UtilPcmFunction>>();
                    result = new ApiResult<IEnumerable<UtilPcmFunction>>(functions);
                }
                catch (Exception e)
                {
                    result = new ApiResult<IEnumerable<UtilPcmFunction>>(null, e);
                }
                return result;
            });
        }

        /// <summary>
        /// Uses PUT with the whole entity. The response body is never read, so the result wraps the
        /// caller's own instance and any values the server changed are not reflected in it.
        /// </summary>
        public Task<IApiResult<UtilPcmFunction>> EditUtilPcmFunction(UtilPcmFunction utilPcmFunction)
        {
            return Task.Factory.StartNew<IApiResult<UtilPcmFunction>>(() =>
            {
                IApiResult<UtilPcmFunction> result = null;
                try
                {
                    GetSecurityToken();

                    var httpResponse = utilPcmFunction.Put(HttpApiClient, "UtilPcmFunction/EditUtilPcmFunction");
                    CheckStatusCode(httpResponse);
                    result = new ApiResult<UtilPcmFunction>(utilPcmFunction);
                }
                catch (Exception e)
                {
                    result = new ApiResult<UtilPcmFunction>(null, e);
                }

                return result;
            });
        }

        /// <summary>
        /// Returns true only when the request and the status check both complete without an
        /// exception. Otherwise it returns false with the exception attached, so the exception, not
        /// the bool, explains the failure.
        /// </summary>
        public Task<IApiResult<bool>> DeleteUtilPcmFunction(int id)
        {
            return Task.Factory.StartNew<IApiResult<bool>>(() =>
            {
                IApiResult<bool> result;
                try
                {
                    GetSecurityToken();

                    // Sends the id as a query parameter. For example, id 12 sends DELETE
                    // UtilPcmFunction/DeleteUtilPcmFunction?id=12.
                    var httpResponse = HttpApiClient.DeleteAsync(string.Format("UtilPcmFunction/DeleteUtilPcmFunction?id={0}", id)).Result;
                    CheckStatusCode(httpResponse);
                    result = new ApiResult<bool>(true, null);
                }
                catch (Exception e)
                {
                    result = new ApiResult<bool>(false, e);
                }
                return result;
            });
        }

        /// <summary>
        /// Combines two query parameters in a fixed order. For example, utilPcmId 7 and userId 3
        /// request UtilPcmFunction/GetUserUtilPcmFunctionsWithRights?utilPcmId=7&amp;userId=3.
        /// </summary>
        public Task<IApiResult<IEnumerable<UtilPcmFunctionWithRights>>> GetUserUtilPcmFunctionsWithRights(int utilPcmId, int userId)
        {
            return Task.Factory.StartNew<IApiResult<IEnumerable<UtilPcmFunctionWithRights>>>(() =>
            {
                IApiResult<IEnumerable<UtilPcmFunctionWithRights>> result = null;
                try
                {
                    var httpResponse = HttpApiClient.GetAsync(string.Format("UtilPcmFunction/GetUserUtilPcmFunctionsWithRights?utilPcmId={0}&userId={1}", utilPcmId, userId)).Result;
                    CheckStatusCode(httpResponse);
                    var functions = httpResponse.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<UtilPcmFunctionWithRights>>();
                    result = new ApiResult<IEnumerable<UtilPcmFunctionWithRights>>(functions);
                }
                catch (Exception e)
                {
                    result = new ApiResult<IEnumerable<UtilPcmFunctionWithRights>>(null, e);
                }

                return result;
            });
        }
        #endregion

        #region Flashing
        /// <summary>
        /// Asks the local sense-lock provider directly, with no HTTP request or token step. The
        /// nullable bool keeps a failure (null plus the exception) distinct from a real false
        /// answer.
        /// </summary>
        public Task<IApiResult<bool?>> IsChipToolsSenseLock()
        {
            return Task.Factory.StartNew<IApiResult<bool?>>(() =>
            {
                IApiResult<bool?> result;
                try
                {
                    var isChipToolsSenseLock = _senseLockProvider.IsChipToolsSenseLock();
                    result = new ApiResult<bool?>(isChipToolsSenseLock);
                }
                catch (Exception e)
                {
                    result = new ApiResult<bool?>(null, e);
                }
                return result;
            });
        }

        /// <summary>
        /// Fetches the SecretInfo from the User controller after GetSecurityToken. This is the same
        /// type that FlashChipToolsKey takes as input.
        /// </summary>
        public Task<IApiResult<SecretInfo>> GetChipToolsSecretInfo()
        {
            return Task.Factory.StartNew<IApiResult<SecretInfo>>(() =>
            {
                IApiResult<SecretInfo> result = null;
                try
                {
                    GetSecurityToken();

                    // This path has no query string, so the request depends only on the client's
                    // base address and headers.
                    var httpResponse = HttpApiClient.GetAsync("User/GetChipToolsSecretInfo").Result;
                    CheckStatusCode(httpResponse);
                    var model = httpResponse.Content.ReadAsStreamAsync().Result.Deserialize<SecretInfo>();
                    result = new ApiResult<SecretInfo>(model);
                }
                catch (Exception e)
                {
                    result = new ApiResult<SecretInfo>(null, e);
                }
                return result;
            });
        }

        /// <summary>
        /// Passes secretInfo unchanged to the local provider and wraps whatever FlashingResult it
        /// returns. If the provider throws, the result has a null value plus the exception.
        /// </summary>
        public Task<IApiResult<Data.Entities.Flashing.FlashingResult>> FlashChipToolsKey(SecretInfo secretInfo)
        {
            return Task.Factory.StartNew<IApiResult<Data.Entities.Flashing.FlashingResult>>(() =>
            {
                IApiResult<Data.Entities.Flashing.FlashingResult> result;
                try
                {
                    result = new ApiResult<Data.Entities.Flashing.FlashingResult>(_senseLockProvider.FlashChipToolsSenseLock(secretInfo), null);
                }
                catch (Exception e)
                {
                    result = new ApiResult<Data.Entities.Flashing.FlashingResult>(null, e);
                }
                return result;
            });
        }
        #endregion

        #region Decrypt
        /// <summary>
        /// Decryption runs through _senseLockProvider on the worker thread rather than over HTTP.
        /// The decrypted bytes are returned as-is, and any provider exception yields a null array.
        /// </summary>
        public Task<IApiResult<byte[]>> Decrypt(byte[] encryptedData)
        {
            return Task.Factory.StartNew<IApiResult<byte[]>>(() =>
            {
                IApiResult<byte[]> result;
                try
                {
                    result = new ApiResult<byte[]>(_senseLockProvider.Decrypt(encryptedData), null);
                }
                catch (Exception e)
                {
                    result = new ApiResult<byte[]>(null, e);
                }
                return result;
            });
        }
        #endregion

        #region Brand Contents
        /// <summary>
        /// Lists all brand contents with no parameters. GetBrandContentsWithPlot has the same shape
        /// and differs only in the endpoint path.
        /// </summary>
        public Task<IApiResult<IEnumerable<BrandContent>>> GetBrandContents()
        {
            return Task.Factory.StartNew<IApiResult<IEnumerable<BrandContent>>>(() =>
            {
                IApiResult<IEnumerable<BrandContent>> result = null;
                try
                {
                    var httpResponse = HttpApiClient.GetAsync("BrandContent/GetBrandContents").Result;
                    CheckStatusCode(httpResponse);
                    var brandContents = httpResponse.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<BrandContent>>();
                    result = new ApiResult<IEnumerable<BrandContent>>(brandContents);
                }
                catch (Exception e)
                {
                    result = new ApiResult<IEnumerable<BrandContent>>(null, e);
                }
                return result;
            });
        }
        
        public Task<IApiResult<IEnumerable<ModelContent>>> GetModelContentsByBrand(int brandId)
        {
            return Task.Factory.StartNew<IApiResult<IEnumerable<ModelContent>>>(() =>
            {
                IApiResult<IEnumerable<ModelContent>> result;
                try
                {
                    // For example, brandId 5 requests
                    // ModelContent/GetModelContentsByBrand?brandId=5. The WithPlot variant below
                    // changes only the action name.
                    var httpResponse = HttpApiClient.GetAsync(string.Format("ModelContent/GetModelContentsByBrand?brandId={0}", brandId)).Result;
                    CheckStatusCode(httpResponse);
                    var modelContents = httpResponse.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<ModelContent>>();
                    result = new ApiResult<IEnumerable<ModelContent>>(modelContents);
                }
                catch (Exception e)
                {
                    result = new ApiResult<IEnumerable<ModelContent>>(null, e);
                }
                return result;
            });
        }

        /// <summary>
        /// Same request and error handling as GetBrandContents, but calls the WithPlot endpoint of
        /// BrandContent.
        /// </summary>
        public Task<IApiResult<IEnumerable<BrandContent>>> GetBrandContentsWithPlot()
        {
            return Task.Factory.StartNew<IApiResult<IEnumerable<BrandContent>>>(() =>
            {
                IApiResult<IEnumerable<BrandContent>> result;
                try
                {
                    var httpResponse = HttpApiClient.GetAsync("BrandContent/GetBrandContentsWithPlot").Result;
                    CheckStatusCode(httpResponse);
                    var brandContents = httpResponse.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<BrandContent>>();
                    result = new ApiResult<IEnumerable<BrandContent>>(brandContents);
                }
                catch (Exception e)
                {
                    result = new ApiResult<IEnumerable<BrandContent>>(null, e);
                }

                return result;
            });
        }

        /// <summary>
        /// Mirrors GetModelContentsByBrand against the WithPlot action, and its failure results are
        /// built the same way.
        /// </summary>
        public Task<IApiResult<IEnumerable<ModelContent>>> GetModelContentsByBrandWithPlot(int brandId)
        {
            return Task.Factory.StartNew<IApiResult<IEnumerable<ModelContent>>>(() =>
            {
                IApiResult<IEnumerable<ModelContent>> result;
                try
                {
                    var httpResponse = HttpApiClient.GetAsync(string.Format("ModelContent/GetModelContentsByBrandWithPlot?brandId={0}", brandId)).Result;
                    CheckStatusCode(httpResponse);
                    var modelContents = httpResponse.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<ModelContent>>();
                    result = new ApiResult<IEnumerable<ModelContent>>(modelContents);
                }
                catch (Exception e)
                {
                    result = new ApiResult<IEnumerable<ModelContent>>(null, e);
                }
                return result;
            });
        }    
        #endregion

        #region Graph Preview
        /// <summary>
        /// Returns the preview graphs for one model, keyed by modelId. The series and placeholder
        /// calls below take the id of a single graph instead.
        /// </summary>
        public Task<IApiResult<IEnumerable<MeasurementGraph>>> GetMeasurementGraphPreviewByModel(int modelId)
        {
            return Task.Factory.StartNew<IApiResult<IEnumerable<MeasurementGraph>>>(() =>
            {
                IApiResult<IEnumerable<MeasurementGraph>> result;
                try
                {
                    var httpResponse = HttpApiClient.GetAsync(string.Format("MeasurementGraph/GetMeasurementGraphPreviewByModel?modelId={0}", modelId)).Result;
                    CheckStatusCode(httpResponse);
                    var graphs = httpResponse.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<MeasurementGraph>>();
                    result = new ApiResult<IEnumerable<MeasurementGraph>>(graphs);
                }
                catch (Exception e)
                {
                    result = new ApiResult<IEnumerable<MeasurementGraph>>(null, e);
                }
                return result;
            });
        }

        /// <summary>
        /// Loads the series of one measurement graph by its id. For example, id 9 requests
        /// MeasurementGraph/GetMeasurementGraphSeries?id=9.
        /// </summary>
        public Task<IApiResult<IEnumerable<GraphSeries>>> GetMeasurementGraphSeries(int id)
        {
            return Task.Factory.StartNew<IApiResult<IEnumerable<GraphSeries>>>(() =>
            {
                IApiResult<IEnumerable<GraphSeries>> result;
                try
                {
                    var httpResponse = HttpApiClient.GetAsync(string.Format("MeasurementGraph/GetMeasurementGraphSeries?id={0}", id)).Result;
                    CheckStatusCode(httpResponse);
                    var series = httpResponse.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<GraphSeries>>();
                    result = new ApiResult<IEnumerable<GraphSeries>>(series);
                }
                catch (Exception e)
                {
                    result = new ApiResult<IEnumerable<GraphSeries>>(null, e);
                }
                return result;
            });
        }

        /// <summary>
        /// Same pattern as GetMeasurementGraphSeries but deserializes GraphPlaceholder items for
        /// the given graph id.
        /// </summary>
        public Task<IApiResult<IEnumerable<GraphPlaceholder>>> GetMeasurementGraphPlaceholders(int id)
        {
            return Task.Factory.StartNew<IApiResult<IEnumerable<GraphPlaceholder>>>(() =>
            {
                IApiResult<IEnumerable<GraphPlaceholder>> result;
                try
                {
                    var httpResponse = HttpApiClient.GetAsync(string.Format("MeasurementGraph/GetMeasurementGraphPlaceholders?id={0}", id)).Result;
                    CheckStatusCode(httpResponse);
                    var placeholders = httpResponse.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<GraphPlaceholder>>();
                    result = new ApiResult<IEnumerable<GraphPlaceholder>>(placeholders);
                }
                catch (Exception e)
                {
                    result = new ApiResult<IEnumerable<GraphPlaceholder>>(null, e);
                }
                return result;
            });
        }
        #endregion

        #region Measurement Graph
        /// <summary>
        /// Works like CreateUtilPcmFunction but without a GetSecurityToken step. The int body
        /// becomes measurementGraph.Id on the caller's instance.
        /// </summary>
        public Task<IApiResult<MeasurementGraph>> CreateMeasurementGraph(MeasurementGraph measurementGraph)
        {
            return Task.Factory.StartNew<IApiResult<MeasurementGraph>>(() =>
            {
                IApiResult<MeasurementGraph> result = null;
                try
                {
                    var httpResponse = measurementGraph.Post(HttpApiClient, "MeasurementGraph/CreateMeasurementGraph");
                    CheckStatusCode(httpResponse);
                    measurementGraph.Id = httpResponse.Content.ReadAsStreamAsync().Result.Deserialize<int>();
                    result = new ApiResult<MeasurementGraph>(measurementGraph);
                }
                catch (Exception e)
                {
                    result = new ApiResult<MeasurementGraph>(null, e);
                }
                return result;
            });
        }

        /// <summary>
        /// The response body is not read, so the returned result is the instance the caller passed
        /// in.
        /// </summary>
        public Task<IApiResult<MeasurementGraph>> EditMeasurementGraph(MeasurementGraph measurementGraph)
        {
            return Task.Factory.StartNew<IApiResult<MeasurementGraph>>(() =>
            {
                IApiResult<MeasurementGraph> result = null;
                try
                {
                    var httpResponse = measurementGraph.Put(HttpApiClient, "MeasurementGraph/EditMeasurementGraph");
                    CheckStatusCode(httpResponse);
                    result = new ApiResult<MeasurementGraph>(measurementGraph);
                }
                catch (Exception e)
                {
                    result = new ApiResult<MeasurementGraph>(null, e);
                }
                return result;
            });
        }

        /// <summary>
        /// Returns a single graph by its own id, unlike GetMeasurementGraphPreviewByModel, which
        /// returns a list for a model.
        /// </summary>
        public Task<IApiResult<MeasurementGraph>> GetMeasurementGraphPreview(int id)
        {
            return Task.Factory.StartNew<IApiResult<MeasurementGraph>>(() =>
            {
                IApiResult<MeasurementGraph> result;
                try
                {
                    var httpResponse = HttpApiClient.GetAsync(string.Format("MeasurementGraph/GetMeasurementGraphPreview?id={0}", id)).Result;
                    CheckStatusCode(httpResponse);
                    var graph = httpResponse.Content.ReadAsStreamAsync().Result.Deserialize<MeasurementGraph>();
                    result = new ApiResult<MeasurementGraph>(graph);
                }
                catch (Exception e)
                {
                    result = new ApiResult<MeasurementGraph>(null, e);
                }
                return result;
            });
        }

        /// <summary>
        /// The server returns the image as a JSON string of base64 text, which is decoded here into
        /// raw bytes.
        /// </summary>
        public Task<IApiResult<byte[]>> GetMeasurementGraphImage(int id)
        {
            return Task.Factory.StartNew<IApiResult<byte[]>>(() =>
            {
                IApiResult<byte[]> result;
                try
                {
                    var httpResponse = HttpApiClient.GetAsync(string.Format("MeasurementGraph/GetMeasurementGraphImage?id={0}", id)).Result;
                    CheckStatusCode(httpResponse);
                    // Convert.FromBase64String throws FormatException on malformed text and
                    // ArgumentNullException if the body deserializes to null. Both are caught and
                    // produce a null byte array.
                    var base64 = httpResponse.Content.ReadAsStreamAsync().Result.Deserialize<string>();
                    result = new ApiResult<byte[]>(Convert.FromBase64String(base64));
                }
                catch (Exception e)
                {
                    result = new ApiResult<byte[]>(null, e);
                }
                return result;
            });
        }

        /// <summary>
        /// Uses the same true/false convention as DeleteUtilPcmFunction: true after a completed
        /// request and status check, false with the exception otherwise.
        /// </summary>
        public Task<IApiResult<bool>> DeleteMeasurementGraph(int id)
        {
            return Task.Factory.StartNew<IApiResult<bool>>(() =>
            {
                IApiResult<bool> result;
                try
                {
                    var httpResponse = HttpApiClient.DeleteAsync(string.Format("MeasurementGraph/DeleteMeasurementGraph?id={0}", id)).Result;
                    CheckStatusCode(httpResponse);
                    result = new ApiResult<bool>(true);
                }
                catch (Exception e)
                {
                    result = new ApiResult<bool>(false, e);
                }
                return result;
            });
        }
        #endregion

        /// <summary>
        /// Uploads raw file bytes and returns a Logo that holds only the Id the server assigned. No
        /// other Logo field is filled from the response.
        /// </summary>
        public Task<IApiResult<Logo>> UploadLogo(string originFileName, byte[] fileBody)
        {
            return Task.Factory.StartNew<IApiResult<Logo>>(() =>
            {
                IApiResult<Logo> result;
                try
                {
                    // The anonymous object carries the file as a base64 string in Body.
                    // Convert.ToBase64String throws ArgumentNullException for a null fileBody,
                    // which the catch turns into a failed result before any request is sent.
                    var httpResponse = new { Format = 1, OriginFileName = originFileName, Body = Convert.ToBase64String(fileBody) }.Post(_httpApiClient, "File/UploadFile");
                    CheckStatusCode(httpResponse);
                    // The response body is read as an int and becomes Logo.Id. For example, a body
                    // of 17 gives a Logo with Id 17.
                    var logo = new Logo
                    {
                        Id = httpResponse.Content.ReadAsStreamAsync().Result.Deserialize<int>()
                    };
                    result = new ApiResult<Logo>(logo, null);
                }

                catch (Exception e)
                {
                    result = new ApiResult<Logo>(null, e);
                }

                return result;
            });
        }
    }
}
