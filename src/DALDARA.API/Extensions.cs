using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using DALDARA.Data;
using DALDARA.Data.Entities.Graph;
using Newtonsoft.Json;
using DALDARA.API.Converters;
using DALDARA.Data.Entities.Utils.UtilPcmFunction;

namespace DALDARA.API
{
	public static class Extensions
	{
		private static readonly JsonSerializer JsonSerializer = JsonSerializer.Create();

		private static readonly UtilPcmFunctionConverter UtilPcmFunctionConverter = new UtilPcmFunctionConverter();

		private static readonly GraphConverter GraphConverter = new GraphConverter();

		/// <summary>
		/// Reads JSON from the stream and disposes it. Graph and util function types need their
		/// converters to pick the concrete subclass; everything else uses the shared serializer.
		/// </summary>
		public static T Deserialize<T>(this Stream stream)
		{
			using (var sr = new StreamReader(stream))
			{
				// Type checks compare exact types, so a List<MeasurementGraph> request falls
				// through to the plain serializer without the converter.
				if (typeof(T) == typeof(MeasurementGraph))
				{
					return (T)(object)JsonConvert.DeserializeObject<MeasurementGraph>(sr.ReadToEnd(), GraphConverter);
				}
                if (typeof(T) == typeof(IEnumerable<MeasurementGraph>))
                {
                    return (T)(object)JsonConvert.DeserializeObject<IEnumerable<MeasurementGraph>>(sr.ReadToEnd(), GraphConverter);
                }
                if (typeof(T) == typeof(IEnumerable<UtilPcmFunction>))
                {
                    return (T)(object)JsonConvert.DeserializeObject<IEnumerable<UtilPcmFunction>>(sr.ReadToEnd(), UtilPcmFunctionConverter);
                }
                using (var jsonTextReader = new JsonTextReader(sr))
				{
					return JsonSerializer.Deserialize<T>(jsonTextReader);
				}
			}
		}

		/// <summary>
		/// Serializes the object as JSON and posts it, blocking on the result. The response is
		/// returned undisposed and its status is not checked here.
		/// </summary>
		public static HttpResponseMessage Post(this object obj, HttpClient httpClient, string uri)
		{
			using (var ms = new MemoryStream())
			{
				// AutoFlush pushes every write into the memory stream, so the length read for the
				// content header is complete.
				JsonSerializer.Serialize(new StreamWriter(ms) { AutoFlush = true }, obj);
				// Rewind so the content is sent from the first byte.
				ms.Seek(0, SeekOrigin.Begin);

				using (var content = ms.GetStreamContent())
				{
					return httpClient.PostAsync(uri, content).Result;
				}
			}
		}

		public static HttpResponseMessage Put(this object obj, HttpClient httpClient, string uri)
		{
			using (var ms = new MemoryStream())
			{
				JsonSerializer.Serialize(new StreamWriter(ms) { AutoFlush = true }, obj);
				ms.Seek(0, SeekOrigin.Begin);

				using (var content = ms.GetStreamContent())
				{
					return httpClient.PutAsync(uri, content).Result;
				}
			}
		}

		/// <summary>
		/// Content length is taken from the whole stream, so the stream must be positioned at its
		/// start.
		/// </summary>
		public static HttpContent GetStreamContent(this Stream stream)
		{
			var content = new StreamContent(stream);
			content.Headers.ContentLength = stream.Length;
			content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
			return content;
		}
	}
}
