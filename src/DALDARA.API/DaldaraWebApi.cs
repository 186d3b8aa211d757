/*
 * Wraps a remote HTTP API as task-returning calls. Each call runs on a pool thread, blocks on one
 * request, and returns an ApiResult that holds either the deserialized value or the caught
 * exception. The constructor builds one HttpClient over a handler with a shared CookieContainer,
 * and every request goes through it. So cookies added by Authenticate and GetSecurityToken, and
 * any the server sets, go out on later calls. Most calls pass their response through
 * CheckStatusCode, which turns a failed status into an exception and, on 403, starts Authenticate
 * again. The lookup calls walk a chain of ids from brand to pcm, model, version and firmware, with
 * a parallel Bought chain, and firmware is then prepared, described and downloaded by
 * firmwareDownloadId.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Security;
using System.Threading.Tasks;
using DALDARA.API.Result;
using DALDARA.Data;
using DALDARA.Data.Entities.Certificates;
using DALDARA.Data.Entities.File;
using DALDARA.Data.Entities.Location;
using DALDARA.Data.Entities.Rights;
using DALDARA.Data.Entities.Software;
using DALDARA.Data.Entities.Users;
using Newtonsoft.Json;


namespace DALDARA.API
{
    public partial class DaldaraWebApi
    {
        /// <summary>
        /// Source of both cookies this class adds: the authentication cookie read in Authenticate
        /// and the security token cookie read in GetSecurityToken.
        /// </summary>
        private readonly ISecurityProvider _securityProvider;

        /// <summary>
        /// Read once from the apiBaseUri app setting, and also the Uri every cookie is added
        /// against, so added cookies match requests under this address.
        /// </summary>
        private readonly string _apiBaseUri;
        /// <summary>
        /// Shared by every request through _httpClientHandler, so a cookie added here affects all
        /// later calls, not just the one that added it.
        /// </summary>
        private readonly CookieContainer _cookieContainer;
        private readonly HttpClient _httpApiClient;
        private readonly JsonSerializer _jsonSerializer;
        private readonly HttpClientHandler _httpClientHandler;
        private readonly ISenseLockProvider _senseLockProvider;

        /// <summary>
        /// Only a successful Authenticate sets this, to true; nothing in this class sets it back to
        /// false, not even a 403 seen by CheckStatusCode.
        /// </summary>
        public bool IsAuthenticated { get; set; } = false;

        /// <summary>
        /// Exposes the single client, with its cookie container and base address, to the rest of
        /// the assembly; every call below sends through this property.
        /// </summary>
        internal HttpClient HttpApiClient
        {
            get
            {
                return _httpApiClient;
            }
        }

        /// <summary>
        /// Builds the whole HTTP stack once, and a missing apiBaseUri setting makes new Uri throw
        /// here. Relative paths resolve against BaseAddress by standard Uri rules: with a base path
        /// ending "/api/", "User/CurrentUser" becomes ".../api/User/CurrentUser", but with one
        /// ending "/api" the last segment is dropped, giving ".../User/CurrentUser".
        /// </summary>
        public DaldaraWebApi(ISecurityProvider securityProvider)
        {
            _securityProvider = securityProvider;
            _senseLockProvider = new SenseLockProvider();
            _apiBaseUri = ConfigurationManager.AppSettings["apiBaseUri"];
            _cookieContainer = new CookieContainer();
            // The handler owns the cookie container, so cookies reach requests only because the
            // client below is built over this handler.
            _httpClientHandler = new HttpClientHandler { CookieContainer = _cookieContainer };
            _httpApiClient = new HttpClient(_httpClientHandler) { BaseAddress = new Uri(_apiBaseUri) };
            _jsonSerializer = JsonSerializer.Create();
        }

        /// <summary>
        /// Adds the provider's security token cookie to the shared container, and is called only by
        /// the two prepare calls and DownloadFirmware. A null cookie is skipped, and the request
        /// then goes out with whatever cookies the container already holds.
        /// </summary>
        private void GetSecurityToken()
        {
            Cookie securityTokenCookie = _securityProvider.GetSecurityTokenCookie();
            // CookieContainer.Add rejects a null cookie, hence the check; a cookie with the same
            // name, domain and path replaces the earlier one instead of piling up.
            if (securityTokenCookie != null)
                _cookieContainer.Add(new Uri(_apiBaseUri), securityTokenCookie);
        }

         /// <summary>
         /// Returns quietly on a 2xx status and otherwise always throws, so callers read the body
         /// only after a success. The exception type shows which branch ran: SecurityException for
         /// 403, ApiException for a body that parses as ApiError, and a plain Exception otherwise.
         /// </summary>
         public void CheckStatusCode(HttpResponseMessage response)
         {
            if (response.IsSuccessStatusCode) { return; }

            if (response.StatusCode == HttpStatusCode.Forbidden)
            {
                // The task from Authenticate is not awaited. The new authentication cookie is
                // added on a pool thread while this SecurityException is already going up, and
                // this code does not order it before the caller's next request.
                Authenticate();
                throw new SecurityException();
            }

            // Becomes the whole body when the body is not an ApiError, for the plain Exception
            // thrown below.
            string message = string.Empty;
            // Reads the body synchronously; in the calls below this already runs inside their
            // StartNew lambdas.
            string body = response.Content.ReadAsStringAsync().Result;
            bool isApiError = false;
            // Any JSON object body gets through this step, and members it lacks keep their
            // defaults, so isApiError can be true with a null Message. A non-JSON body throws
            // inside DeserializeObject, and a body that deserializes to null throws at
            // apiError.Message; both end in the catch.
            try
            {
                // The body is read once above, so the catch below can still see all of it.
                ApiError apiError = JsonConvert.DeserializeObject<ApiError>(body);
                message = apiError.Message;
                isApiError = true;
            }
            catch
            {
                message = body;
            }

            // Example: a 500 whose body is plain text fails to parse, so it ends here as new
            // Exception(text) with the full text as message.
            throw isApiError ? new ApiException(message) : new Exception(message);
         }

        /// <summary>
        /// Its task never faults: any exception becomes a false result carrying it, including the
        /// ArgumentNullException that CookieContainer.Add raises for a null cookie. Unlike
        /// GetSecurityToken there is no null check, so a null authentication cookie counts as a
        /// failure.
        /// </summary>
        public Task<IApiResult<bool>> Authenticate() 
        {
            return Task<IApiResult<bool>>.Factory.StartNew(() => 
            {
                try
                {
                    Cookie securityTokenCookie = _securityProvider.GetAuthenticationCookie();
                    _cookieContainer.Add(new Uri(_apiBaseUri), securityTokenCookie);
                    // Set only after the Add has returned, so a true value means the cookie is in
                    // the container.
                    IsAuthenticated = true;
                    return new ApiResult<bool>(true);
                }
                catch (Exception ex)
                {
                   
                    return new ApiResult<bool>(false, ex);
                }
            });
        }

        /// <summary>
        /// Shape shared by the calls below: StartNew runs the lambda on a pool thread, .Result
        /// blocks on the request, CheckStatusCode throws on failure, and the catch turns any
        /// exception into a result with a null or false value.
        /// </summary>
        public Task<IApiResult<DaldaraUser>> GetCurrentUser()
        {
            return Task<IApiResult<DaldaraUser>>.Factory.StartNew(() =>
            {
                try
                {
                    // An exception surfacing through .Result comes wrapped in AggregateException,
                    // while those thrown by CheckStatusCode come unwrapped. So the exception
                    // stored in the result differs by where the failure happened.
                    HttpResponseMessage response = HttpApiClient.GetAsync("User/CurrentUser").Result;

                    CheckStatusCode(response);

                    // Deserialize is an extension on the response stream; the body is read only
                    // after CheckStatusCode has passed, so it holds the success payload.
                    DaldaraUser result = response.Content.ReadAsStreamAsync().Result.Deserialize<DaldaraUser>();

                    return new ApiResult<DaldaraUser>(result);
                }
                catch (Exception ex)
                {
                    return new ApiResult<DaldaraUser>(null, ex);
                }
            });
        }

        public Task<IApiResult<IEnumerable<Country>>> GetCountries()
        {
            return Task<IApiResult<IEnumerable<Country>>>.Factory.StartNew(() =>
            {
                try
                {
                    // A fixed path with no query string; the shape otherwise matches
                    // GetCurrentUser.
                    HttpResponseMessage response = HttpApiClient.GetAsync("Country/GetCountries").Result;

                    CheckStatusCode(response);

                    IEnumerable<Country> countries = response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<Country>>();

                    return new ApiResult<IEnumerable<Country>>(countries);
                }
                catch (Exception ex)
                {
                    return new ApiResult<IEnumerable<Country>>(null, ex);
                }
            });
        }

        /// <summary>
        /// Keyed by the same firmwareDownloadId that CompleteCertificateConfirmation later sends
        /// together with the code.
        /// </summary>
        public Task<IApiResult<BeginCertificateConfirmationResult>> BeginCertificateConfirmation(int firmwareDownloadId, Country country, string phoneNumber, bool isClientAgreed)
        {
            return Task<IApiResult<BeginCertificateConfirmationResult>>.Factory.StartNew(() =>
            {
                try
                {
                    // The anonymous object nests country and phoneNumber under
                    // userCountryPhoneNumber, beside firmwareDownloadId and isClientAgreed, in
                    // what goes to Post. Member names come from the variable names, so renaming a
                    // parameter renames that member.
                    HttpResponseMessage response = 
                        new
                        {
                            firmwareDownloadId,
                            userCountryPhoneNumber = new
                            {
                                country,
                                phoneNumber
                            },
                            isClientAgreed
                        }.Post(HttpApiClient, "Certificate/BeginConfirmation");

                    CheckStatusCode(response);

                    BeginCertificateConfirmationResult result = response.Content.ReadAsStreamAsync().Result.Deserialize<BeginCertificateConfirmationResult>();

                    return new ApiResult<BeginCertificateConfirmationResult>(result);
                }
                catch (Exception ex)
                {
                    return new ApiResult<BeginCertificateConfirmationResult>(null, ex);
                }
            });
        }

        /// <summary>
        /// A false read from the response and a false paired with a caught exception look the same
        /// by value; only the exception in the result tells them apart.
        /// </summary>
        public Task<IApiResult<bool>> CompleteCertificateConfirmation(int firmwareDownloadId, string code)
        {
            return Task<IApiResult<bool>>.Factory.StartNew(() =>
            {
                try
                {
                    HttpResponseMessage response =
                        new
                        {
                             firmwareDownloadId,
                             code                            
                        }.Post(HttpApiClient, "Certificate/CompleteConfirmation");

                    CheckStatusCode(response);

                    bool result = response.Content.ReadAsStreamAsync().Result.Deserialize<bool>();

                    return new ApiResult<bool>(result);
                }
                catch (Exception ex)
                {
                    return new ApiResult<bool> (false, ex);
                }
            });
        }

        /// <summary>
        /// Top of the lookup chain, taking no id; the following levels take brandId, pcmId, modelId
        /// and versionId in turn.
        /// </summary>
        public Task<IApiResult<IEnumerable<BrandWithRights>>> GetBrandsWithRights()
        {
            return Task<IApiResult<IEnumerable<BrandWithRights>>>.Factory.StartNew(() =>
            {
                try
                {
                    HttpResponseMessage response = HttpApiClient.GetAsync("Brand/GetBrandsWithRights").Result;

                    CheckStatusCode(response);

                    IEnumerable<BrandWithRights> result = response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<BrandWithRights>>();

                    return new ApiResult<IEnumerable<BrandWithRights>>(result);
                }
                catch (Exception ex)
                {
                    return new ApiResult<IEnumerable<BrandWithRights>>(null, ex);
                }
            });
        }

        public Task<IApiResult<IEnumerable<PcmWithRights>>> GetPcmsWithRights(int brandId)
        {
            return Task<IApiResult<IEnumerable<PcmWithRights>>>.Factory.StartNew(() =>
            {
                try
                {
                    // brandId is an int, so it needs no escaping; for example 42 gives
                    // Pcm/GetPcmsWithRights?brandId=42.
                    HttpResponseMessage response = HttpApiClient.GetAsync($"Pcm/GetPcmsWithRights?brandId={brandId}").Result;

                    CheckStatusCode(response);

                    IEnumerable<PcmWithRights> result = response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<PcmWithRights>>();

                    return new ApiResult<IEnumerable<PcmWithRights>>(result);
                }
                catch (Exception ex)
                {
                    return new ApiResult<IEnumerable<PcmWithRights>>(null, ex);
                }
            });
        }

        public Task<IApiResult<IEnumerable<ModelWithRights>>> GetModelsWithRights(int pcmId)
        {
            return Task<IApiResult<IEnumerable<ModelWithRights>>>.Factory.StartNew(() =>
            {
                try
                {
                    // One level below GetPcmsWithRights, keyed by pcmId, with the same request and
                    // result pattern.
                    HttpResponseMessage response = HttpApiClient.GetAsync($"Model/GetModelsWithRights?pcmId={pcmId}").Result;

                    CheckStatusCode(response);

                    IEnumerable<ModelWithRights> result = response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<ModelWithRights>>();

                    return new ApiResult<IEnumerable<ModelWithRights>>(result);
                }
                catch (Exception ex)
                {
                    return new ApiResult<IEnumerable<ModelWithRights>>(null, ex);
                }
            });
        }

        public Task<IApiResult<IEnumerable<VersionWithRights>>> GetVersionsWithRights(int modelId)
        {
            return Task<IApiResult<IEnumerable<VersionWithRights>>>.Factory.StartNew(() =>
            {
                try
                {
                    // Keyed by modelId from the model level; same pattern as the levels above.
                    HttpResponseMessage response = HttpApiClient.GetAsync($"Version/GetVersionsWithRights?modelId={modelId}").Result;

                    CheckStatusCode(response);

                    IEnumerable<VersionWithRights> result = response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<VersionWithRights>>();

                    return new ApiResult<IEnumerable<VersionWithRights>>(result);
                }
                catch (Exception ex)
                {
                    return new ApiResult<IEnumerable<VersionWithRights>>(null, ex);
                }
            });
        }

        public Task<IApiResult<IEnumerable<FirmwareWithRights>>> GetFirmwaresWithRights(int versionId)
        {
            return Task<IApiResult<IEnumerable<FirmwareWithRights>>>.Factory.StartNew(() =>
            {
                try
                {
                    // Last level of the chain, keyed by versionId; the firmware ids it yields are
                    // what PrepareFirmware and PrepareFirmwareNoCertificate take.
                    HttpResponseMessage response = HttpApiClient.GetAsync($"Firmware/GetFirmwaresWithRights?versionId={versionId}").Result;

                    CheckStatusCode(response);

                    IEnumerable<FirmwareWithRights> result = response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<FirmwareWithRights>>();

                    return new ApiResult<IEnumerable<FirmwareWithRights>>(result);
                }
                catch (Exception ex)
                {
                    return new ApiResult<IEnumerable<FirmwareWithRights>>(null, ex);
                }
            });
        }
        
        /// <summary>
        /// A null certificate throws NullReferenceException while the anonymous object is built,
        /// before any request is sent, and ends as a failure result.
        /// </summary>
        public Task<IApiResult<FirmwareDownloadInfo>> PrepareFirmware(int firmwareId, Certificate certificate, int? customEncryptedFirmwareId)
        {
            return Task<IApiResult<FirmwareDownloadInfo>>.Factory.StartNew(() =>
            {
                try
                {
                    // Must come before the POST so the security token cookie travels with it; only
                    // this call, PrepareFirmwareNoCertificate and DownloadFirmware add it.
                    GetSecurityToken();

                    // Projected members keep the certificate's own property names, such as Brand
                    // and Year, and customEncryptedFirmwareId is included as a member even when it
                    // is null.
                    HttpResponseMessage response = 
                        new
                        {
                            firmwareId,
                            customEncryptedFirmwareId,
                            certificate.Brand,
                            certificate.Model,
                            certificate.EngineVolume,
                            certificate.Year,
                            certificate.FirstName,
                            certificate.LastName,
                            certificate.Patronymic,
                            certificate.ContactPhone,
                            certificate.LicenseProAddress,
                            certificate.Comment
                        }.Post(HttpApiClient, "File/PrepareFirmware");

                    CheckStatusCode(response);

                    FirmwareDownloadInfo result = response.Content.ReadAsStreamAsync().Result.Deserialize<FirmwareDownloadInfo>();

                    return new ApiResult<FirmwareDownloadInfo>(result);
                }
                catch (Exception ex)
                {
                    return new ApiResult<FirmwareDownloadInfo>(null, ex);
                }
            });
        }

        public Task<IApiResult<FirmwareDownloadInfo>> PrepareFirmwareNoCertificate(int firmwareId, int? customEncryptedFirmwareId)
        {
            return Task<IApiResult<FirmwareDownloadInfo>>.Factory.StartNew(() =>
            {
                try
                {
                    GetSecurityToken();

                    // Same two ids as PrepareFirmware without the certificate fields, posted to
                    // its own endpoint.
                    HttpResponseMessage response = new
                    {
                        firmwareId,
                        customEncryptedFirmwareId,
                    }.Post(HttpApiClient, "File/PrepareFirmwareNoCertificate");

                    CheckStatusCode(response);

                    FirmwareDownloadInfo result = response.Content.ReadAsStreamAsync().Result.Deserialize<FirmwareDownloadInfo>();

                    return new ApiResult<FirmwareDownloadInfo>(result);
                }
                catch (Exception ex)
                {
                    return new ApiResult<FirmwareDownloadInfo>(null, ex);
                }
            });
        }

        public Task<IApiResult<FirmwareFileInfo>> GetFirmwareFileInfo(int firmwareDownloadId)
        {
            return Task<IApiResult<FirmwareFileInfo>>.Factory.StartNew(() =>
            {
                try
                {
                    // Goes through CheckStatusCode and adds no security token cookie, unlike
                    // DownloadFirmware, which fetches by the same firmwareDownloadId.
                    HttpResponseMessage response = HttpApiClient.GetAsync($"File/GetFirmwareFileInfo?firmwareDownloadId={firmwareDownloadId}").Result;

                    CheckStatusCode(response);

                    FirmwareFileInfo result = response.Content.ReadAsStreamAsync().Result.Deserialize<FirmwareFileInfo>();

                    return new ApiResult<FirmwareFileInfo>(result);
                }
                catch (Exception ex)
                {
                    return new ApiResult<FirmwareFileInfo>(null, ex);
                }
            });
        }

        public Task<IApiResult<Stream>> DownloadFirmware(int firmwareDownloadId)
        {
            return Task<IApiResult<Stream>>.Factory.StartNew(() =>
            {
                try
                {
                    GetSecurityToken();

                    // CheckStatusCode is skipped here: GetStreamAsync itself throws
                    // HttpRequestException on a non-success status. So a 403 here does not start
                    // Authenticate, and the error arrives wrapped in AggregateException.
                    Stream result = HttpApiClient.GetStreamAsync($"File/GetFirmwareFile?firmwareDownloadId={firmwareDownloadId}").Result;
                    
                    return new ApiResult<Stream>(result);
                }
                catch (Exception ex)
                {
                    return new ApiResult<Stream>(null, ex);
                }
            });
        }

        public Task<IApiResult<IEnumerable<BrandWithRights>>> GetBoughtBrandsWithRights()
        {
            return Task<IApiResult<IEnumerable<BrandWithRights>>>.Factory.StartNew(() =>
            {
                try
                {
                    // Start of the Bought chain, which runs parallel to GetBrandsWithRights
                    // through GetFirmwaresWithRights and uses the same result types.
                    HttpResponseMessage response = HttpApiClient.GetAsync("Brand/GetBoughtBrandsWithRights").Result;

                    CheckStatusCode(response);

                    IEnumerable<BrandWithRights> result = response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<BrandWithRights>>();

                    return new ApiResult<IEnumerable<BrandWithRights>>(result);
                }
                catch (Exception ex)
                {
                    return new ApiResult<IEnumerable<BrandWithRights>>(null, ex);
                }
            });
        }

        public Task<IApiResult<IEnumerable<PcmWithRights>>> GetBoughtPcmsWithRights(int brandId)
        {
            return Task<IApiResult<IEnumerable<PcmWithRights>>>.Factory.StartNew(() =>
            {
                try
                {
                    // Bought counterpart of GetPcmsWithRights, keyed by brandId.
                    HttpResponseMessage response = HttpApiClient.GetAsync($"Pcm/GetBoughtPcmsWithRights?brandId={brandId}").Result;

                    CheckStatusCode(response);

                    IEnumerable<PcmWithRights> result = response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<PcmWithRights>>();

                    return new ApiResult<IEnumerable<PcmWithRights>>(result);
                }
                catch (Exception ex)
                {
                    return new ApiResult<IEnumerable<PcmWithRights>>(null, ex);
                }
            });
        }

        public Task<IApiResult<IEnumerable<ModelWithRights>>> GetBoughtModelsWithRights(int pcmId)
        {
            return Task<IApiResult<IEnumerable<ModelWithRights>>>.Factory.StartNew(() =>
            {
                try
                {
                    // Bought counterpart of GetModelsWithRights, keyed by pcmId.
                    HttpResponseMessage response = HttpApiClient.GetAsync($"Model/GetBoughtModelsWithRights?pcmId={pcmId}").Result;

                    CheckStatusCode(response);

                    IEnumerable<ModelWithRights> result = response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<ModelWithRights>>();

                    return new ApiResult<IEnumerable<ModelWithRights>>(result);
                }
                catch (Exception ex)
                {
                    return new ApiResult<IEnumerable<ModelWithRights>>(null, ex);
                }
            });
        }

        public Task<IApiResult<IEnumerable<VersionWithRights>>> GetBoughtVersionsWithRights(int modelId)
        {
            return Task<IApiResult<IEnumerable<VersionWithRights>>>.Factory.StartNew(() =>
            {
                try
                {
                    // Bought counterpart of GetVersionsWithRights, keyed by modelId.
                    HttpResponseMessage response = HttpApiClient.GetAsync($"Version/GetBoughtVersionsWithRights?modelId={modelId}").Result;

                    CheckStatusCode(response);

                    IEnumerable<VersionWithRights> result = response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<VersionWithRights>>();

                    return new ApiResult<IEnumerable<VersionWithRights>>(result);
                }
                catch (Exception ex)
                {
                    return new ApiResult<IEnumerable<VersionWithRights>>(null, ex);
                }
            });
        }

        public Task<IApiResult<IEnumerable<FirmwareWithRights>>> GetBoughtFirmwaresWithRights(int versionId)
        {
            return Task<IApiResult<IEnumerable<FirmwareWithRights>>>.Factory.StartNew(() =>
            {
                try
                {
                    // Bought counterpart of GetFirmwaresWithRights, keyed by versionId.
                    HttpResponseMessage response = HttpApiClient.GetAsync($"Firmware/GetBoughtFirmwaresWithRights?versionId={versionId}").Result;

                    CheckStatusCode(response);

                    IEnumerable<FirmwareWithRights> result = response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<FirmwareWithRights>>();

                    return new ApiResult<IEnumerable<FirmwareWithRights>>(result);
                }
                catch (Exception ex)
                {
                    return new ApiResult<IEnumerable<FirmwareWithRights>>(null, ex);
                }
            });
        }

        public Task<IApiResult<bool>> IsPro(int userId)
        {
            return Task<IApiResult<bool>>.Factory.StartNew(() =>
            {
                try
                {
                    // userId goes into the query as a plain int. A failure yields false, the same
                    // value as a real false, so callers must check the exception in the result.
                    HttpResponseMessage response = HttpApiClient.GetAsync($"User/IsPro?userId={userId}").Result;

                    CheckStatusCode(response);

                    bool result = response.Content.ReadAsStreamAsync().Result.Deserialize<bool>();

                    return new ApiResult<bool>(result);
                }
                catch (Exception ex)
                {
                    return new ApiResult<bool>(false, ex);
                }
            });
        }

        public Task<IApiResult<IEnumerable<LicenseProAddress>>> GetMyActiveLicenseProAddresses()
        {
            return Task<IApiResult<IEnumerable<LicenseProAddress>>>.Factory.StartNew(() =>
            {
                try
                {
                    // A fixed path with no parameters; the request carries only the shared
                    // container's cookies besides the path.
                    HttpResponseMessage response = HttpApiClient.GetAsync("LicensePro/GetMyActiveAddresses").Result;

                    CheckStatusCode(response);

                    IEnumerable<LicenseProAddress> result = response.Content.ReadAsStreamAsync().Result.Deserialize<IEnumerable<LicenseProAddress>>();

                    return new ApiResult<IEnumerable<LicenseProAddress>>(result);
                }
                catch (Exception ex)
                {
                    return new ApiResult<IEnumerable<LicenseProAddress>>(null, ex);
                }
            });
        }

        public Task<IApiResult<bool>> SendCertificate(int firmwareDownloadId, string email)
        {
            return Task<IApiResult<bool>>.Factory.StartNew(() =>
            {
                try
                {
                    // The response body is never read; any 2xx passes CheckStatusCode and gives
                    // true.
                    HttpResponseMessage response =
                        new
                        {
                            firmwareDownloadId,
                            email
                        }.Post(HttpApiClient, "Certificate/SendCertificate");

                    CheckStatusCode(response);

                    return new ApiResult<bool>(true);
                }
                catch (Exception ex)
                {
                    return new ApiResult<bool>(false, ex);
                }
            });
        }

        /// <summary>
        /// Null when the call fails, so the caller can tell a failure from an outdated version.
        /// </summary>
        public Task<IApiResult<bool?>> CheckSoftwareIsUpToDate(string version, SoftwareTypes type)
        {
            return Task<IApiResult<bool?>>.Factory.StartNew(() =>
            {
                try
                {
                    // EscapeDataString keeps spaces, & and = in version from breaking the query;
                    // for example "1.2 beta" is sent as "1.2%20beta". type goes through the enum's
                    // ToString, so a defined member is sent by name. A null version makes
                    // EscapeDataString throw ArgumentNullException, which the catch turns into a
                    // null result.
                    HttpResponseMessage response = HttpApiClient.GetAsync($"Software/CheckSoftwareIsUpToDate?version={Uri.EscapeDataString(version)}&type={type}").Result;

                    CheckStatusCode(response);

                    bool result = response.Content.ReadAsStreamAsync().Result.Deserialize<bool>();

                    // The bool converts implicitly to bool?, so a null value can only come from
                    // the catch.
                    return new ApiResult<bool?>(result);
                }
                catch (Exception ex)
                {
                    return new ApiResult<bool?>(null, ex);
                }
            });
        }

        public Task<IApiResult<Software>> GetCurrentSoftwareInfo(SoftwareTypes type)
        {
            return Task<IApiResult<Software>>.Factory.StartNew(() =>
            {
                try
                {
                    // type is sent by enum name, as in CheckSoftwareIsUpToDate.
                    HttpResponseMessage response = HttpApiClient.GetAsync($"Software/GetCurrentSoftwareInfo?type={type}").Result;

                    CheckStatusCode(response);

                    Software result = response.Content.ReadAsStreamAsync().Result.Deserialize<Software>();

                    return new ApiResult<Software>(result);
                }
                catch (Exception ex)
                {
                    return new ApiResult<Software>(null, ex);
                }
            });
        }

        public Task<IApiResult<SoftwareFileInfo>> GetCurrentSoftwareFileInfo(SoftwareTypes type)
        {
            return Task<IApiResult<SoftwareFileInfo>>.Factory.StartNew(() =>
            {
                try
                {
                    // Same type parameter and query shape as GetCurrentSoftwareInfo and
                    // DownloadCurrentSoftwareFile.
                    HttpResponseMessage response = HttpApiClient.GetAsync($"Software/GetCurrentSoftwareFileInfo?type={type}").Result;

                    CheckStatusCode(response);

                    SoftwareFileInfo result = response.Content.ReadAsStreamAsync().Result.Deserialize<SoftwareFileInfo>();

                    return new ApiResult<SoftwareFileInfo>(result);
                }
                catch (Exception ex)
                {
                    return new ApiResult<SoftwareFileInfo>(null, ex);
                }
            });
        }

        /// <summary>
        /// Like DownloadFirmware, the caller owns the returned stream and must dispose it.
        /// </summary>
        public Task<IApiResult<Stream>> DownloadCurrentSoftwareFile(SoftwareTypes type)
        {
            return Task<IApiResult<Stream>>.Factory.StartNew(() =>
            {
                try
                {
                    // Adds no security token cookie and skips CheckStatusCode, since
                    // GetStreamAsync throws on a non-success status itself. A 403 here therefore
                    // never starts Authenticate.
                    Stream result = HttpApiClient.GetStreamAsync($"Software/GetCurrentSoftwareFile?type={type}").Result;

                    return new ApiResult<Stream>(result);
                }
                catch (Exception ex)
                {
                    return new ApiResult<Stream>(null, ex);
                }
            });
        }

    }
}
