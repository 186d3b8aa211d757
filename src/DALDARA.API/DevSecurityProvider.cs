using DALDARA.Data;
using System;
using System.Net;
using System.Net.Http;

namespace DALDARA.API
{
	/// <summary>
	/// Security provider that asks a fixed remote address instead of the local service.
	/// </summary>
	public class DevSecurityProvider : ISecurityProvider
	{
		private readonly string _serviceBaseUri;
		private readonly CookieContainer _cookieContainer;
		private HttpClient _serviceHttpClient;

		public DevSecurityProvider()
		{
			_cookieContainer = new CookieContainer();
			var clientHandler = new HttpClientHandler { CookieContainer = _cookieContainer };

			_serviceBaseUri = System.Configuration.ConfigurationManager.AppSettings["devSecurityProviderUri"] ?? $"http://203.0.113.10:40000/Authenticate";
			// The base address ends with Authenticate and has no trailing slash, so relative paths
			// replace that last segment.
			_serviceHttpClient = new HttpClient(clientHandler) { BaseAddress = new Uri(_serviceBaseUri) };
		}

		public Cookie GetAuthenticationCookie()
		{
			Cookie cookie = null;
			// Blocks on the call; any status other than OK yields null.
			var result = _serviceHttpClient.GetAsync("Authenticate").Result;
			if (result.StatusCode == HttpStatusCode.OK)
			{
				var responce = result.Content.ReadAsStringAsync().Result;
				// Body is expected as name=value; text without '=' throws
				// IndexOutOfRangeException, and extra '=' parts are dropped.
				var split = responce.Split('=');
				cookie = new Cookie(split[0], split[1]);
				// Stored so later calls through this client send the authentication cookie.
				_cookieContainer.Add(new Uri(_serviceBaseUri), cookie);
			}

			return cookie;
		}

		public Cookie GetSecurityTokenCookie()
		{
			Cookie cookie = null;
			var result = _serviceHttpClient.GetAsync("GetSecurityToken").Result;
			if (result.StatusCode == HttpStatusCode.OK)
			{
				var responce = result.Content.ReadAsStringAsync().Result;
				var split = responce.Split('=');
				cookie = new Cookie(split[0], split[1]);
			}

			return cookie;
		}
	}
}
