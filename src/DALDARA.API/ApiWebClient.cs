using System;
using System.Net;
using System.Net.Http;

namespace DALDARA.API
{
	/// <summary>
	/// WebClient that shares the cookie container of an HttpClientHandler, so cookies set through
	/// HttpClient calls are sent here too.
	/// </summary>
	public class ApiWebClient : WebClient
	{
		private readonly HttpClientHandler _clientHandler;

		public ApiWebClient(string baseUri, HttpClientHandler clientHandler)
		{
			_clientHandler = clientHandler;
			BaseAddress = baseUri;
		}

		protected override WebRequest GetWebRequest(Uri address)
		{
			var request = base.GetWebRequest(address);
			if (request is HttpWebRequest httpRequest)
			{
				// Only HttpWebRequest has a CookieContainer; other request types go out without
				// these cookies.
				httpRequest.CookieContainer = _clientHandler.CookieContainer;
			}
			return request;
		}
	}
}
