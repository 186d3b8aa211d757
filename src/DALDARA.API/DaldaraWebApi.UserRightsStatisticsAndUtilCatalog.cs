/*
 * Client-side wrappers for a remote HTTP API. They cover user rights over a pcm, model, version
 * and firmware hierarchy, statistics queries, a user serial-number change, packet operations, and
 * the util brand, pcm and function catalog. Each method runs on a started task, sends one request
 * through the shared HttpApiClient, hands the response to CheckStatusCode, then deserializes the
 * body stream. The data, or any exception caught along the way, is wrapped in an ApiResult, so
 * failures come back inside the result instead of being thrown. Every writing call except
 * TakeAwayPacketRights calls GetSecurityToken first. GetUtilBrands alone runs through
 * SingleTaskFactory and reports cancellation as its own outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using DALDARA.API.Result;
using DALDARA.Data.Entities.Catalog;
using DALDARA.Data.Entities.Common;
using DALDARA.Data.Entities.Payments;
using DALDARA.Data.Entities.Rights;
using DALDARA.Data.Entities.Statistics;
using DALDARA.Data.Entities.Users;
using DALDARA.Data.Entities.Utils.UtilBrand;
using DALDARA.Data.Entities.Utils.UtilPcm;
using DALDARA.Data.Entities.Utils.UtilPcmFunction;
using DALDARA.API.SingleTask;

namespace DALDARA.API
{
    public partial class DaldaraWebApi
    {
        #region GetRights
        /// <summary>
        /// Blocks its worker thread on .Result until the GET finishes, then returns the user's pcms
        /// for one brand. Both ids are ints placed straight into the query string by string.Format,
        /// so no URL escaping is involved.
        /// </summary>
        public Task<IApiResult<IEnumerable<PcmWithRights>>> GetUserPcmsWithRights(int userId, int brandId)
        {
            return Task.Factory.StartNew(() =>
                {
                    IApiResult<IEnumerable<PcmWithRights>> result;
                    try
                    {
                        //Get server response
                        HttpResponseMessage response =
                            HttpApiClient.GetAsync(string.Format("Pcm/GetUserPcmsWithRights?brandId={0}&userId={1}", brandId, userId)).Result;

                        // Runs before the body is read. Any exception raised here lands in the
                        // catch below, so on that path no deserialization happens and the result
                        // carries the exception.
                        CheckStatusCode(response);

                        //Get collection from server response
                        var data = response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<PcmWithRights>>();
                        // A successful call wraps whatever the deserializer produced. That may be
                        // an empty sequence if the server sent an empty list.
                        result = new ApiResult<IEnumerable<PcmWithRights>>(data);
                    }
                    catch (Exception e)
                    {
                        // Failure path: the data is null and the caught exception travels inside
                        // the result, so callers must inspect the result rather than wrap the
                        // awaited task in try/catch.
                        result = new ApiResult<IEnumerable<PcmWithRights>>(null, e);
                    }
                    return result;
                });
        }

        /// <summary>
        /// Same request, check and deserialize sequence as GetUserPcmsWithRights, one level down
        /// the hierarchy. Models are fetched for a pcm id and user id.
        /// </summary>
        public Task<IApiResult<IEnumerable<ModelWithRights>>> GetUserModelsWithRights(int userId, int pcmId)
        {
            return Task.Factory.StartNew(() =>
            {
                IApiResult<IEnumerable<ModelWithRights>> result;
                try
                {
                    //Get server response
                    HttpResponseMessage response =
                        HttpApiClient.GetAsync(string.Format("Model/GetUserModelsWithRights?pcmId={0}&userId={1}", pcmId, userId)).Result;

                    // Must precede the read so an error response is never deserialized as a model
                    // list.
                    CheckStatusCode(response);

                    //Get collection from server response
                    var data = response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<ModelWithRights>>();
                    result = new ApiResult<IEnumerable<ModelWithRights>>(data);
                }
                catch (Exception e)
                {
                    result = new ApiResult<IEnumerable<ModelWithRights>>(null, e);
                }
                return result;
            });
        }

        /// <summary>
        /// Fetches versions for one model and user. Its route differs from
        /// GetUserVersionsWithRightsAndAuthorInfo, but both return the same entity type.
        /// </summary>
        public Task<IApiResult<IEnumerable<VersionWithRights>>> GetUserVersionsWithRights(int userId, int modelId)
        {
            return Task.Factory.StartNew(() =>
                {
                    IApiResult<IEnumerable<VersionWithRights>> result;
                    try
                    {
                        //Get server response
                        HttpResponseMessage response =
                            HttpApiClient.GetAsync(string.Format("Version/GetUserVersionsWithRights?modelId={0}&userId={1}", modelId,userId)).Result;

                        CheckStatusCode(response);

                        //Get collection from server response
                        var data = response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<VersionWithRights>>();
                        result = new ApiResult<IEnumerable<VersionWithRights>>(data);
                    }
                    catch (Exception e)
                    {
                        result = new ApiResult<IEnumerable<VersionWithRights>>(null, e);
                    }
                    return result;
                });
        }

        /// <summary>
        /// Calls the AuthorInfo variant of the version route. It deserializes into the same
        /// VersionWithRights type, so any author fields are filled only if that type declares them
        /// and the server sends them.
        /// </summary>
        public Task<IApiResult<IEnumerable<VersionWithRights>>> GetUserVersionsWithRightsAndAuthorInfo(int userId, int modelId)
        {
            return Task.Factory.StartNew(() =>
            {
                IApiResult<IEnumerable<VersionWithRights>> result;
                try
                {
                    //Get server response
                    HttpResponseMessage response =
                        HttpApiClient.GetAsync(string.Format("Version/GetUserVersionsWithRightsAndAuthorInfo?modelId={0}&userId={1}", modelId, userId)).Result;

                    CheckStatusCode(response);

                    //Get collection from server response
                    var data = response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<VersionWithRights>>();
                    result = new ApiResult<IEnumerable<VersionWithRights>>(data);
                }
                catch (Exception e)
                {
                    result = new ApiResult<IEnumerable<VersionWithRights>>(null, e);
                }
                return result;
            });
        }

        /// <summary>
        /// Last level of the rights chain: firmwares for one version id and user id, using the same
        /// blocking GET and wrap pattern.
        /// </summary>
        public Task<IApiResult<IEnumerable<FirmwareWithRights>>> GetUserFirmwaresWithRights(int userId, int versionId)
        {
            return Task.Factory.StartNew(() =>
                {
                    IApiResult<IEnumerable<FirmwareWithRights>> result;
                    try
                    {
                        //Get server response
                        HttpResponseMessage response =
                            HttpApiClient.GetAsync(string.Format("Firmware/GetUserFirmwaresWithRights?versionId={0}&userId={1}", versionId, userId)).Result;

                        CheckStatusCode(response);

                        //Get collection from server response
                        var data = response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<FirmwareWithRights>>();
                        result = new ApiResult<IEnumerable<FirmwareWithRights>>(data);
                    }
                    catch (Exception e)
                    {
                        result = new ApiResult<IEnumerable<FirmwareWithRights>>(null, e);
                    }
                    return result;
                });
        }
        #endregion


        #region Statistics

        /// <summary>
        /// Sends the date range as a POST body rather than a query string. Only the date part is
        /// sent, so any time of day on startDate or endDate is dropped.
        /// </summary>
        public Task<IApiResult<IEnumerable<CommonStatisticsEntry>>> GetCommonStatistics(DateTime startDate, DateTime endDate)
        {
            return Task.Factory.StartNew(() =>
            {
                IApiResult<IEnumerable<CommonStatisticsEntry>> result = null;
                try
                {
                    // In .NET custom formats the '/' is the current culture's date separator, so
                    // the sent text follows the thread culture. The anonymous object,
                    // HttpApiClient and the route are passed to Extensions.Post, which performs
                    // the request synchronously and returns the response.
                    var response = Extensions.Post(new
                    {
                        startDate = startDate.ToString("yyyy/MM/dd"),
                        endDate = endDate.ToString("yyyy/MM/dd")
                    }, HttpApiClient, "Statistics/GetCommonStatistics");
                    
                    // Checked before deserializing, like every other method here.
                    CheckStatusCode(response);

                    var data = response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<CommonStatisticsEntry>>();
                    result = new ApiResult<IEnumerable<CommonStatisticsEntry>>(data);
                }
                catch (Exception e)
                {
                    result = new ApiResult<IEnumerable<CommonStatisticsEntry>>(null, e);
                }
                return result;
            });
        }

        /// <summary>
        /// Takes no parameters and returns the list of order types as plain named entities.
        /// </summary>
        public Task<IApiResult<IEnumerable<NamedEntity>>> GetStatisticsOrderTypes()
        {
            return Task.Factory.StartNew(() =>
            {
                IApiResult<IEnumerable<NamedEntity>> result = null;
                try
                {
                    // This GET is blocking as well, because .Result waits on the task returned by
                    // GetAsync.
                    var response = HttpApiClient.GetAsync("Order/GetStatisticsOrderTypes").Result;
                
                          CheckStatusCode(response);
                
                          var data = response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<NamedEntity>>();
                
                          result = new ApiResult<IEnumerable<NamedEntity>>(data);
                }
                catch (Exception e)
                {
                    result = new ApiResult<IEnumerable<NamedEntity>>(null, e);
                }
                return result;
            });
        }

        /// <summary>
        /// Every optional filter is nullable and goes into the body as-is. How a null is
        /// represented on the wire depends on the serializer behind Extensions.Post, not on this
        /// method.
        /// </summary>
        public Task<IApiResult<DetailedStatistics>> GetDetailedStatistics(
            DateTime startDate, DateTime endDate, string filter, OrderTypes? orderType, int? authorId, int? offset, int? count)
        {
            return Task.Factory.StartNew(() =>
            {
                IApiResult<DetailedStatistics> result = null;
                try
                {
                    // The property names of the anonymous object come from the parameter names
                    // (filter, orderType, authorId, offset, count). Renaming a parameter therefore
                    // changes the request field.
                    var response = Extensions.Post(new
                    {
                        startDate = startDate.ToString("yyyy/MM/dd"),
                        endDate = endDate.ToString("yyyy/MM/dd"),
                        filter,
                        orderType,
                        authorId,
                        offset,
                        count
                    }, HttpApiClient, "Statistics/GetDetailedStatistics");

                    CheckStatusCode(response);

                    // Unlike the other statistics calls, the body is a single DetailedStatistics
                    // object rather than a sequence.
                    var data = response.Content.ReadAsStreamAsync().Result.Deserialize<DetailedStatistics>();
                    result = new ApiResult<DetailedStatistics>(data);
                }
                catch (Exception e)
                {
                    result = new ApiResult<DetailedStatistics>(null, e);
                }
                return result;

            });
        }

        #endregion

        #region User

        /// <summary>
        /// Returns true only once CheckStatusCode has passed. No response body is read.
        /// </summary>
        public Task<IApiResult<bool>> ChangeSerialNumber(int daldaraUserId, string serialNumber)
        {
            return Task.Factory.StartNew(() =>
            {
                IApiResult<bool> result;
                try
                {
                    // Sits inside the try, so a failure while obtaining the token is reported as a
                    // false result with its exception, just like a failed request.
                    GetSecurityToken();

                    // The body field names daldaraUserId and serialNumber come from the parameter
                    // names and must match what the server expects.
                    var response = Extensions.Put(new
                        {
                            daldaraUserId,
                            serialNumber
                        },
                        HttpApiClient,
                        "DaldaraUser/ChangeSerialNumber");

                    CheckStatusCode(response);
                    result = new ApiResult<bool>(true);
                }
                catch (Exception e)
                {
                    // On failure the bool value is false and the exception is attached, so a false
                    // result always carries its cause.
                    result = new ApiResult<bool>(false, e);
                }
                return result;
            });
        }

        #endregion

        #region Packet

        /// <summary>
        /// Sends a PUT whose body holds only packetId. Unlike the other writing calls in this
        /// class, it does not call GetSecurityToken first.
        /// </summary>
        public Task<IApiResult<bool>> TakeAwayPacketRights(int packetId)
        {
            return Task.Factory.StartNew(() =>
            {
                IApiResult<bool> result;
                try
                {
                    var response = Extensions.Put(new
                    {
                        packetId
                    },
                    HttpApiClient,
                    "Packet/TakeAwayRights");

                    CheckStatusCode(response);

                    result = new ApiResult<bool>(true);
                }
                catch (Exception e)
                {
                    result = new ApiResult<bool>(false, e);
                }
                return result;
            });
        }

        /// <summary>
        /// Creates a packet split off from packetToSplitId and returns the caller's own newPacket
        /// instance once it has been given the server-assigned id.
        /// </summary>
        public Task<IApiResult<Packet>> SplitPacket(int packetToSplitId, Packet newPacket)
        {
            return Task.Factory.StartNew(() =>
            {
                IApiResult<Packet> result = null;
                try
                {
                    GetSecurityToken();

                    // Only the listed members of newPacket are sent, together with
                    // packetToSplitId. newPacket.Id is not part of the body.
                    var response = Extensions.Post(new
                    {
                        newPacket.Name,
                        newPacket.Description,
                        newPacket.Price,
                        newPacket.RenewalPrice,
                        newPacket.Author,
                        packetToSplitId,
                        newPacket.Brands,
                        newPacket.Pcms,
                        newPacket.Models,
                        newPacket.Versions,
                        newPacket.Firmwares
                    }, HttpApiClient, "Packet/SplitPacket");

                    CheckStatusCode(response);

                    // The server replies with a bare int id, which is written into the caller's
                    // object. The caller's Packet is therefore mutated even before the result is
                    // returned.
                    newPacket.Id = response.Content.ReadAsStreamAsync().Result.Deserialize<int>();

                    result = new ApiResult<Packet>(newPacket);
                }
                catch (Exception e)
                {
                    result = new ApiResult<Packet>(null, e);
                }
                return result;
            });
        }
        #endregion

        #region UtilBrand

        /// <summary>
        /// The only method here that goes through SingleTaskFactory. The lambda receives its state
        /// as an object and treats it as a cancellation token for both the request and the wait.
        /// </summary>
        public Task<IApiResult<IEnumerable<UtilBrand>>> GetUtilBrands()
        {
            return SingleTaskFactory<IApiResult<IEnumerable<UtilBrand>>>.StartNew(o =>
                {
                    // The state object must be a CancellationToken. The cast sits before the try,
                    // so it is not covered by the catch below.
                    var cancellationToken = (CancellationToken) o;
                    IApiResult<IEnumerable<UtilBrand>> result = null;
                    try
                    {
                        //Get server response
                        var responseTask = HttpApiClient.GetAsync("UtilBrand/GetUtilBrands", cancellationToken);

                        try
                        {
                            // Wait(token) throws OperationCanceledException when the token is
                            // cancelled before the request completes. If the request task itself
                            // ends faulted or cancelled, Wait throws AggregateException instead,
                            // which the outer catch reports as an error.
                            responseTask.Wait(cancellationToken);
                        }
                        catch (OperationCanceledException)
                        {
                            // Cancellation is reported through the overload that takes true
                            // instead of an exception. The result is now non-null, so the read
                            // below is skipped.
                            result = new ApiResult<IEnumerable<UtilBrand>>(null, true);
                        }

                        // The response is read whenever the wait finished, also when a cancellation
                        // arrives after the wait returns.
                        if (result == null)
                        {
                            // The wait has already completed here, so .Result does not block. It
                            // returns the response or rethrows the request's failure into the
                            // outer catch.
                            var response = responseTask.Result;
                            CheckStatusCode(response);

                            //Get collection from server response
                            var data = response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<UtilBrand>>();
                            result = new ApiResult<IEnumerable<UtilBrand>>(data);
                        }
                    }
                    catch (Exception e)
                    {
                        result = new ApiResult<IEnumerable<UtilBrand>>(null, e);
                    }
                    return result;
                });
        }

        /// <summary>
        /// Posts the whole UtilBrand entity and returns the same instance with its Id set from the
        /// server's reply.
        /// </summary>
        public Task<IApiResult<UtilBrand>> CreateUtilBrand(UtilBrand utilBrand)
        {
            return Task.Factory.StartNew(() =>
            {
                IApiResult<UtilBrand> result;
                try
                {
                    GetSecurityToken();

                    //Add utilBrand
                    var response = Extensions.Post(utilBrand, HttpApiClient, "UtilBrand/CreateUtilBrand");

                    CheckStatusCode(response);

                    // The body is expected to be a bare int. The caller's object is mutated, so
                    // the returned value and the argument are the same reference.
                    utilBrand.Id = response.Content.ReadAsStreamAsync().Result.Deserialize<int>();
                    result = new ApiResult<UtilBrand>(utilBrand);
                }
                catch (Exception e)
                {
                    result = new ApiResult<UtilBrand>(null, e);
                }
                return result;
            });
        }

        /// <summary>
        /// The result wraps the instance that was sent, unchanged. Nothing is read from the
        /// response, so server-side changes to the entity are not reflected.
        /// </summary>
        public Task<IApiResult<UtilBrand>> EditUtilBrand(UtilBrand utilBrand)
        {
            return Task.Factory.StartNew(() =>
            {
                IApiResult<UtilBrand> result;
                try
                {
                    GetSecurityToken();

                    var response = Extensions.Put(utilBrand, HttpApiClient, "UtilBrand/EditUtilBrand");

                    CheckStatusCode(response);

                    result = new ApiResult<UtilBrand>(utilBrand);
                }
                catch (Exception e)
                {
                    result = new ApiResult<UtilBrand>(null, e);
                }
                return result;
            });
        }

        /// <summary>
        /// Uses the HTTP DELETE verb with the id in the query string. A true result means only that
        /// CheckStatusCode accepted the response.
        /// </summary>
        public Task<IApiResult<bool>> DeleteUtilBrand(int id)
        {
            return Task.Factory.StartNew(() =>
            {
                IApiResult<bool> result;
                try
                {
                    GetSecurityToken();

                    // Blocks on .Result like the GET calls. The int id needs no escaping.
                    var response = HttpApiClient.DeleteAsync(string.Format("UtilBrand/DeleteUtilBrand?id={0}", id)).Result;

                    CheckStatusCode(response);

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

        #region UtilPcm

        /// <summary>
        /// Lists the util pcms belonging to one util brand, so a brand id from GetUtilBrands or
        /// CreateUtilBrand is the usual input.
        /// </summary>
        public Task<IApiResult<IEnumerable<UtilPcm>>> GetUtilPcms(int utilBrandId)
        {
            return Task.Factory.StartNew(() =>
            {
                IApiResult<IEnumerable<UtilPcm>> result;
                try
                {
                    //Get server response
                    HttpResponseMessage response = HttpApiClient.GetAsync(string.Format("UtilPcm/GetUtilPcmsByBrand?utilBrandId={0}", utilBrandId)).Result;

                    CheckStatusCode(response);

                    //Get collection from server response
                    var data = response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<UtilPcm>>();
                    result = new ApiResult<IEnumerable<UtilPcm>>(data);
                }
                catch (Exception e)
                {
                    result = new ApiResult<IEnumerable<UtilPcm>>(null, e);
                }
                return result;
            });
        }

        /// <summary>
        /// Mirrors CreateUtilBrand: it posts the entity, reads back an int id and writes it into
        /// the caller's UtilPcm before returning that same object.
        /// </summary>
        public Task<IApiResult<UtilPcm>> CreateUtilPcm(UtilPcm utilPcm)
        {
            return Task.Factory.StartNew(() =>
            {
                IApiResult<UtilPcm> result;
                try
                {
                    GetSecurityToken();

                    //Add utilPcm
                    var response = Extensions.Post(utilPcm, HttpApiClient, "UtilPcm/CreateUtilPcm");

                    CheckStatusCode(response);

                    // If this deserialization throws, the request has already succeeded on the
                    // server, but the caller gets a null result with the exception.
                    utilPcm.Id = response.Content.ReadAsStreamAsync().Result.Deserialize<int>();
                    result = new ApiResult<UtilPcm>(utilPcm);
                }
                catch (Exception e)
                {
                    result = new ApiResult<UtilPcm>(null, e);
                }
                return result;
            });
        }

        /// <summary>
        /// Sends the entity with PUT and echoes the caller's instance back on success, without
        /// reading the response body.
        /// </summary>
        public Task<IApiResult<UtilPcm>> EditUtilPcm(UtilPcm utilPcm)
        {
            return Task.Factory.StartNew(() =>
            {
                IApiResult<UtilPcm> result;
                try
                {
                    GetSecurityToken();

                    var response = Extensions.Put(utilPcm, HttpApiClient, "UtilPcm/EditUtilPcm");

                    CheckStatusCode(response);

                    result = new ApiResult<UtilPcm>(utilPcm);
                }
                catch (Exception e)
                {
                    result = new ApiResult<UtilPcm>(null, e);
                }
                return result;
            });
        }

        /// <summary>
        /// Deletes one util pcm by id through a DELETE request, returning true on an accepted
        /// status and false with the exception otherwise.
        /// </summary>
        public Task<IApiResult<bool>> DeleteUtilPcm(int id)
        {
            return Task.Factory.StartNew(() =>
            {
                IApiResult<bool> result;
                try
                {
                    GetSecurityToken();

                    var response = HttpApiClient.DeleteAsync(string.Format("UtilPcm/DeleteUtilPcm?id={0}", id)).Result;

                    CheckStatusCode(response);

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

        #region UtilPcmFunctions

        /// <summary>
        /// Takes no parameters and returns the list of util function names with the same blocking
        /// GET, check, deserialize and wrap sequence as the other read calls.
        /// </summary>
        public Task<IApiResult<IEnumerable<UtilPcmFunctionName>>> GetUtilFunctionNames()
        {
            return Task.Factory.StartNew(() =>
            {
                IApiResult<IEnumerable<UtilPcmFunctionName>> result;
                try
                {
                    //Get server response
                    HttpResponseMessage response = HttpApiClient.GetAsync("UtilPcmFunction/GetUtilFunctionNames").Result;

                    CheckStatusCode(response);

                    //Get collection from server response
                    var data = response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<UtilPcmFunctionName>>();
                    result = new ApiResult<IEnumerable<UtilPcmFunctionName>>(data);
                }
                catch (Exception e)
                {
                    result = new ApiResult<IEnumerable<UtilPcmFunctionName>>(null, e);
                }
                return result;
            });

        }
        #endregion
    }

}
