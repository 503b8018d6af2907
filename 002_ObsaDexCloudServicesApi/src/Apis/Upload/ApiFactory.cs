/*
 * Hands out storage API instances through one private path, so the threading and non-threading
 * getters behave the same. Once a test instance has been set with SetObsaDexStorageApi, every
 * later call returns it and ignores the token provider and URL. Otherwise each call builds a new
 * ObsaDexStorageApi.
 */
using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	public static class ApiFactory
	{
		private static IObsaDexStorageApi _apiForTesting;

		public static void SetObsaDexStorageApi(IObsaDexStorageApi api)
		{
			_apiForTesting = api;
		}

        public static IObsaDexStorageApi GetObsaDexStorageApiWithThreading(IOauth2AccessTokenProvider oAuth2ClientInformation, string baseUrl)
		{
            return GetObsaDexStorageApi(oAuth2ClientInformation, baseUrl);
		}

        public static IObsaDexStorageApi GetObsaDexStorageApiWithoutThreading(IOauth2AccessTokenProvider oAuth2ClientInformation, string baseUrl)
		{
			return GetObsaDexStorageApi(oAuth2ClientInformation, baseUrl);
		}

        private static IObsaDexStorageApi GetObsaDexStorageApi(IOauth2AccessTokenProvider oauthClient, string baseUrl)
		{
			if (_apiForTesting != null)
			{
				return _apiForTesting;
			}
            
	        return new ObsaDexStorageApi(oauthClient, baseUrl);
		}
	}
}
