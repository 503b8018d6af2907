/*
 * Version path prefix shared by the token and sign-in token URLs.
 */
namespace ObsaDex.CloudServices.Api.OAuth
{
	static class OAuthConstants
	{
		public static readonly string OAuthVersionPath = "/OAuth/2/31/";
	}
}
