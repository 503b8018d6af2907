/*
 * Plain holder pairing a sign-in token string with its expiration time.
 */
using System;

namespace ObsaDex.CloudServices.Api.OAuth
{
	public class ObsaDexSignInToken
	{
		public string Token { get; set; }
		public DateTime Expiration { get; set; }
	}
}
