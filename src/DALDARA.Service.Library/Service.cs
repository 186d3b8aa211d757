using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using DALDARA.Data;
using DALDARA.Data.Entities.Flashing;
using DALDARA.Data.Entities.Users;
using DALDARA.SenseLock;
using Newtonsoft.Json;

namespace DALDARA.Service.Library
{
    /// <summary>
    /// The local HTTP service over the USB keys: an HttpListener on 127.0.0.1:port that answers one
    /// request at a time on a background thread.
    /// </summary>
    public class Service
    {
        private readonly HttpListener _listener = new HttpListener();
        private Thread _thread;

        public Service(int port)
        {
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public void Start()
        {
            _listener.Start();
            _thread = new Thread(Listen) { IsBackground = true };
            _thread.Start();
        }

        public void Stop()
        {
            _listener.Close();
            _thread?.Join(5000);
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    // The listener was stopped.
                    return;
                }

                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Answer(context, 500, JsonConvert.SerializeObject(new ApiError { Message = e.Message }));
                }
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            var route = context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath.Trim('/');
            switch (route)
            {
                case "GET Authenticate":
                    AnswerCookie(context, "DaldaraKey");
                    break;
                case "GET GetSecurityToken":
                    AnswerCookie(context, "DaldaraToken");
                    break;
                case "GET IsChipToolsSenseLock":
                    Answer(context, 200, JsonConvert.SerializeObject(ReplacerSenseLockController.GetSenseLock(out _)));
                    break;
                case "POST FlashChipToolsSenseLock":
                    Answer(context, 200, JsonConvert.SerializeObject(Flash(context, true)));
                    break;
                case "POST FlashAnotherSenseLock":
                    Answer(context, 200, JsonConvert.SerializeObject(Flash(context, false)));
                    break;
                case "POST Decrypt":
                    var encryptedData = context.Request.InputStream.Deserialize<string>().ToByteArray();
                    if (!ReplacerSenseLockController.GetSenseLock(out var senseLock))
                        Answer(context, 409, JsonConvert.SerializeObject(new ApiError { Message = "Ключ ChipTools не найден" }));
                    else if (!ReplacerSenseLockController.Decrypt(senseLock, encryptedData, out var decryptedData))
                        Answer(context, 409, JsonConvert.SerializeObject(new ApiError { Message = "Не удалось расшифровать данные" }));
                    else
                        Answer(context, 200, JsonConvert.SerializeObject(decryptedData.ToHexString()));
                    break;
                default:
                    Answer(context, 404, JsonConvert.SerializeObject(new ApiError { Message = "Not found: " + route }));
                    break;
            }
        }

        /// <summary>
        /// name=value, the value being the serial number of the one DALDARA key attached.
        /// </summary>
        private static void AnswerCookie(HttpListenerContext context, string name)
        {
            byte[] serialNumber = null;
            if (DaldaraSenseLockController.GetSenseLock(out var senseLock))
                serialNumber = CommonSenseLockController.GetSerialNumber(senseLock);

            if (serialNumber == null)
                Answer(context, 409, JsonConvert.SerializeObject(new ApiError { Message = "Ключ DALDARA не найден" }));
            else
                Answer(context, 200, name + "=" + serialNumber.ToHexString(), "text/plain");
        }

        /// <summary>
        /// Flashes the second key beside the DALDARA key. SecretInfo holds hex: SecretKey (16 bytes),
        /// Iv (8 bytes), CustomAdminPassword (24 bytes) and each of Functions.
        /// </summary>
        private static FlashingResult Flash(HttpListenerContext context, bool chipTools)
        {
            SecretInfo secretInfo;
            try
            {
                secretInfo = context.Request.InputStream.Deserialize<SecretInfo>();
            }
            catch (Exception e)
            {
                return new FlashingResult { Result = FlashingResults.Error, ErrorMessage = e.Message };
            }

            if (!DaldaraSenseLockController.GetSenseLock(out _))
                return new FlashingResult { Result = FlashingResults.NoSenseLock, ErrorMessage = "Ключ DALDARA не найден" };
            if (!DaldaraSenseLockController.GetSecondSenseLock(out var second))
                return new FlashingResult { Result = FlashingResults.NoSenseLock, ErrorMessage = "Второй ключ не найден" };

            var serialNumber = CommonSenseLockController.GetSerialNumber(second);
            bool flashed, programDirAuthorizationError, rootAuthorizationError;
            string errorMessage;
            try
            {
                var functions = (secretInfo.Functions ?? Enumerable.Empty<string>()).Select(f => f.ToByteArray()).ToArray();
                flashed = chipTools
                    ? ReplacerSenseLockController.InitializeChipToolsSenseLock(second, secretInfo.SecretKey.ToByteArray(), secretInfo.Iv.ToByteArray(), secretInfo.CustomAdminPassword.ToByteArray(), secretInfo.ProgramDir, (uint)secretInfo.ProgramDirSize, out programDirAuthorizationError, out rootAuthorizationError, out errorMessage, functions.FirstOrDefault())
                    : DaldaraSenseLockController.InitializeSecondSenseLock(second, secretInfo.SecretKey.ToByteArray(), secretInfo.Iv.ToByteArray(), secretInfo.CustomAdminPassword.ToByteArray(), secretInfo.ProgramDir, (uint)secretInfo.ProgramDirSize, out programDirAuthorizationError, out rootAuthorizationError, out errorMessage, functions);
            }
            catch (Exception e)
            {
                return new FlashingResult { Result = FlashingResults.Error, ErrorMessage = e.Message };
            }

            var result = new FlashingResult { SerialNumber = serialNumber?.ToHexString(), ErrorMessage = errorMessage };
            if (flashed) result.Result = FlashingResults.Success;
            else if (rootAuthorizationError) result.Result = FlashingResults.RootAuthorizationError;
            else if (programDirAuthorizationError) result.Result = FlashingResults.ProgramDirectoryAuthorizationError;
            else result.Result = FlashingResults.Error;
            return result;
        }

        private static void Answer(HttpListenerContext context, int statusCode, string body, string contentType = "application/json")
        {
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = statusCode;
            context.Response.ContentType = contentType + "; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.OutputStream.Close();
        }
    }
}
