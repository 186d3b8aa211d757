using System.Net;

namespace DALDARA.API
{
	/// <summary>
	/// Source of the cookies used to sign in against the server.
	/// </summary>
	public interface ISecurityProvider
	{
		Cookie GetAuthenticationCookie();

		Cookie GetSecurityTokenCookie();
	}
}
