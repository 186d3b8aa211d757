using DALDARA.Data;
using DALDARA.Data.Entities.Flashing;
using DALDARA.Data.Entities.Users;
using System;
using System.Configuration;
using System.Net.Http;

namespace DALDARA.API
{
	/// <summary>
	/// Client for key operations on the local security service; the response status is not checked,
	/// so an error body is parsed as the expected type.
	/// </summary>
	public class SenseLockProvider : ISenseLockProvider
	{
		private HttpClient _serviceHttpClient;

		public SenseLockProvider()
		{
			// Same port and scheme settings and defaults as SecurityProvider.
			var port = int.Parse(ConfigurationManager.AppSettings["servicePort"] ?? "16666");
			var useSsl = bool.Parse(ConfigurationManager.AppSettings["useSsl"] ?? "false");
			var protocol = useSsl ? "https" : "http";
			var serviceBaseUri = $"{protocol}://127.0.0.1:{port}/";
			_serviceHttpClient = new HttpClient { BaseAddress = new Uri(serviceBaseUri) };
		}

		public FlashingResult FlashKey(SecretInfo secretInfo)
		{
			var response = secretInfo.Post(_serviceHttpClient, "FlashAnotherSenseLock");
			return response.Content.ReadAsStreamAsync().Result.Deserialize<FlashingResult>();
		}

		public bool IsChipToolsSenseLock()
		{
			var response = _serviceHttpClient.GetAsync("IsChipToolsSenseLock");
			// Blocks until the response arrives; the body must be a JSON boolean.
			return response.Result.Content.ReadAsStreamAsync().Result.Deserialize<bool>();
		}

		public FlashingResult FlashChipToolsSenseLock(SecretInfo secretInfo)
		{
			var response = secretInfo.Post(_serviceHttpClient, "FlashChipToolsSenseLock");
			return response.Content.ReadAsStreamAsync().Result.Deserialize<FlashingResult>();
		}

		public byte[] Decrypt(byte[] encryptedBytes)
		{
			// Bytes are sent as a JSON string of hex text and come back the same way.
			var response = encryptedBytes.ToHexString().Post(_serviceHttpClient, "Decrypt");
			var result = response.Content.ReadAsStreamAsync().Result.Deserialize<string>();
			// Strips stray quotes, spaces and line breaks before converting the hex text back to
			// bytes.
			return result.Trim('\"', ' ', '\r', '\n').ToByteArray();
		}
	}

}
