/*
 * Reads an ApiError from a JSON stream without ever throwing: any read or parse failure leaves the
 * out value null.
 */
using System.IO;
using DALDARA.Data;
using Newtonsoft.Json;

namespace DALDARA.Service.Library
{
    public static class ApiErrorHelper
    {
        private static readonly JsonSerializer JsonSerializer = new JsonSerializer();

        public static void TryExtractApiError(this Stream stream, out ApiError apiError)
        {
            apiError = null;

            try
            {
                // Disposing the readers also disposes the caller's stream, so it cannot be read
                // again after this call.
                using (var sr = new StreamReader(stream))
                using (var jr = new JsonTextReader(sr))
                    apiError = JsonSerializer.Deserialize<ApiError>(jr);
            }
            catch
            {
                // ignored
            }
        }
    }
}
