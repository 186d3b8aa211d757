using System;
using System.Configuration;
using System.Net;
using System.Net.Http;
using DALDARA.Data;

namespace DALDARA.API
{
	public class SecurityProvider : ISecurityProvider
	{
		private readonly string _serviceBaseUri;
		private readonly CookieContainer _cookieContainer;
		private HttpClient _serviceHttpClient;

		public SecurityProvider()
		{
			// Missing setting falls back to port 16666 over plain http; a non-numeric or
			// non-boolean value throws at construction.
			var port = int.Parse(ConfigurationManager.AppSettings["servicePort"] ?? "16666");
			var useSsl = bool.Parse(ConfigurationManager.AppSettings["useSsl"] ?? "false");
			var protocol = useSsl ? "https" : "http";

			_cookieContainer = new CookieContainer();
			var clientHandler = new HttpClientHandler { CookieContainer = _cookieContainer };

			_serviceBaseUri = $"{protocol}://127.0.0.1:{port}/";
			_serviceHttpClient = new HttpClient(clientHandler) { BaseAddress = new Uri(_serviceBaseUri) };
		}

		public Cookie GetAuthenticationCookie()
		{
			Cookie cookie = null;
			var authenticationResult = _serviceHttpClient.GetAsync("Authenticate").Result;
			if (authenticationResult.StatusCode == HttpStatusCode.OK)
			{
				var authenticationResponce = authenticationResult.Content.ReadAsStringAsync().Result;
				// Body is expected as name=value, for example "A=B" gives cookie A with value B;
				// without '=' indexing fails.
				var split = authenticationResponce.Split('=');
				cookie = new Cookie(split[0], split[1]);
				// Keeping the cookie in the container makes the security token call authenticated.
				_cookieContainer.Add(new Uri(_serviceBaseUri), cookie);
			}
			else if (authenticationResult.StatusCode == HttpStatusCode.Conflict)
			{
				ApiError error = null;
				try
				{
					// A body that cannot be read as ApiError is ignored and null is returned, just
					// as for any other non-OK status.
					error = authenticationResult.Content.ReadAsStreamAsync().Result.Deserialize<ApiError>();
				}
				catch (Exception)
				{
				}
				if (error != null)
				{
					throw new ApiException(error.Message);
				}
			}
			return cookie;
		}

		public Cookie GetSecurityTokenCookie()
		{
			Cookie cookie = null;
			var getSecurityTokenResult = _serviceHttpClient.GetAsync("GetSecurityToken").Result;
			if (getSecurityTokenResult.StatusCode == HttpStatusCode.OK)
			{
				var getSecurityTokenResponce = getSecurityTokenResult.Content.ReadAsStringAsync().Result;
				var split = getSecurityTokenResponce.Split('=');
				// The token cookie is only returned, not added to the container.
				cookie = new Cookie(split[0], split[1]);
			}

			return cookie;
		}
	}
}
