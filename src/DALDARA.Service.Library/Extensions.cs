/*
 * Deserializes a T from a JSON stream through one shared serializer and disposes the stream;
 * unlike ApiErrorHelper, parse errors reach the caller.
 */
using System.IO;
using Newtonsoft.Json;

namespace DALDARA.Service.Library
{
    public static class Extensions
    {
        private static readonly JsonSerializer JsonSerializer = JsonSerializer.Create();

        public static T Deserialize<T>(this Stream stream)
        {
            using (var sr = new StreamReader(stream))
            using (var jr = new JsonTextReader(sr))
                return JsonSerializer.Deserialize<T>(jr);
        }
    }
}
