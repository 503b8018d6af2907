/*
 * Client for the assessment REST service. It can fetch an assessment, fetch its analytics report,
 * create an assessment and delete one, each in a blocking form and a Task-returning form. Every
 * call builds a RestRequest from a resource template and fills its placeholders with
 * AddUrlSegment. The request then runs against a client rooted at baseUrl plus "/api/v1". The
 * status code goes through HandleErrorResponses, which throws on failure, and otherwise the
 * deserialized Data is returned. The delete calls also treat a 404 carrying a service error code
 * as a plain false result.
 */
using Newtonsoft.Json.Linq;
using System.Net;
using System.Linq;
using System.Threading.Tasks;
using RestSharp;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;
using ObsaDex.CloudServices.Sdk.Common;
using ObsaDex.CloudServices.Sdk.Common.RestSharp;
using ObsaDex.CloudServices.Api.Apis.Assessment;
using System;
using System.Globalization;

namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
	public class AssessmentApi : IAssessmentApi
	{
		private readonly IOauth2AccessTokenProvider _accessTokenProvider;
		private readonly RestClient _restClient;
		private readonly string _apiVersionPath = "/api/v1";

		public AssessmentApi(IOauth2AccessTokenProvider accessTokenProvider, string baseUrl)
		{
			_accessTokenProvider = accessTokenProvider;

			// The OAuth authenticator serves the blocking Execute calls; the async calls also hand
			// the token provider to AuthenticateAndExecuteTaskAsync.
			_restClient = new RestClient(baseUrl + _apiVersionPath)
			{
				Authenticator = new ObsaDexOAuthAuthenticator(accessTokenProvider)
			};

			// Set JSON.NET as the deserializer
			var jsonDeserializer = new NewtonSoftJsonDeserializer();
			// One Json.NET deserializer instance is registered for all three JSON content types,
			// so response.Data is filled the same way whichever one the server labels its reply
			// with.
			_restClient.AddHandler("application/json", jsonDeserializer);
			_restClient.AddHandler("text/json", jsonDeserializer);
			_restClient.AddHandler("text/x-json", jsonDeserializer);
		}

		public AssessmentResponseModel GetAssessment(string assessmentId)
		{
			var restRequest = new RestRequest
			{
				Resource = "assessment/{assessmentId}",
				Method = Method.GET,
				RequestFormat = DataFormat.Json
			};

			// Replaces the {assessmentId} placeholder in the resource template.
			restRequest.AddUrlSegment("assessmentId", assessmentId);

			var response = _restClient.Execute<AssessmentResponseModel>(restRequest);

			// Only 200 counts as success; 401 and 404 map to their own exceptions before the
			// expected-status check runs.
			HandleErrorResponses(response,
				HttpStatusCode.OK);

			return response.Data;
		}

		public Task<AssessmentResponseModel> GetAssessmentAsync(string assessmentId)
		{
			var restRequest = new RestRequest
			{
				Resource = "assessment/{assessmentId}",
				Method = Method.GET,
				RequestFormat = DataFormat.Json
			};

			restRequest.AddUrlSegment("assessmentId", assessmentId);

			// Async twin of GetAssessment; the request shape is identical.
			var task = _restClient.AuthenticateAndExecuteTaskAsync<AssessmentResponseModel>(restRequest, _accessTokenProvider);

			// The status checks run only after the response arrives, inside the continuation, and
			// not when this method returns.
			return task.ContinueAndPropagateExceptions(response =>
			{
				HandleErrorResponses(response,
					  HttpStatusCode.OK);

				return response.Data;
			});
		}

		public AnalyticsReportResponse GetAnalyticsReport(string id)
		{
			var restRequest = new RestRequest
			{
				Resource = "assessment/{id}/reports/analytics",
				Method = Method.GET,
				RequestFormat = DataFormat.Json
			};

			restRequest.AddUrlSegment("id", id);

			var response = _restClient.Execute<AnalyticsReportResponse>(restRequest);

			// Like GetAssessment, only 200 is accepted, and a 404 surfaces as
			// AssessmentNotFoundException.
			HandleErrorResponses(response,
				HttpStatusCode.OK);

			return response.Data;
		}

		public Task<AnalyticsReportResponse> GetAnalyticsReportAsync(string id)
		{
			var restRequest = new RestRequest
			{
				Resource = "assessment/{id}/reports/analytics",
				Method = Method.GET,
				RequestFormat = DataFormat.Json
			};

			restRequest.AddUrlSegment("id", id);

			var task = _restClient.AuthenticateAndExecuteTaskAsync<AnalyticsReportResponse>(restRequest, _accessTokenProvider);

			return task.ContinueAndPropagateExceptions(response =>
			{
				HandleErrorResponses(response,
					HttpStatusCode.OK);

				return response.Data;
			});
		}

		/// <summary>
		/// mediaId is sent as StorageMediaId; all other arguments map one-to-one onto
		/// CreateAssessmentRequest.
		/// </summary>
		public CreateAssessmentResponseModel CreateAssessment(string mediaId, string title, string email, bool gatherViewersIdentity, string shareUrl, string embedUrl)
		{
			var requestObject = new CreateAssessmentRequest()
			{
				StorageMediaId = mediaId,
				Title = title,
				Email = email,
				GatherViewersIdentity = gatherViewersIdentity,
				ShareUrl = shareUrl,
				EmbedUrl = embedUrl
			};

			var restRequest = new RestRequest
			{
				Resource = "assessment",
				Method = Method.POST,
				RequestFormat = DataFormat.Json
			};

			// The request object is serialized as the JSON body, as RequestFormat specifies.
			restRequest.AddBody(requestObject);

			var response = _restClient.Execute<CreateAssessmentResponseModel>(restRequest);

			// Creation expects 201 Created; any other 2xx, including 200, throws
			// AssessmentApiException.
			HandleErrorResponses(response,
				HttpStatusCode.Created);

			return response.Data;
		}

		public Task<CreateAssessmentResponseModel> CreateAssessmentAsync(string mediaId, string title, string email, bool gatherViewersIdentity, string shareUrl, string embedUrl)
		{
			var requestObject = new CreateAssessmentRequest()
			{
				StorageMediaId = mediaId,
				Title = title,
				Email = email,
				GatherViewersIdentity = gatherViewersIdentity,
				ShareUrl = shareUrl,
				EmbedUrl = embedUrl
			};

			var restRequest = new RestRequest
			{
				Resource = "assessment",
				Method = Method.POST,
				RequestFormat = DataFormat.Json
			};

			restRequest.AddBody(requestObject);

			var task = _restClient.AuthenticateAndExecuteTaskAsync<CreateAssessmentResponseModel>(restRequest, _accessTokenProvider);

			return task.ContinueAndPropagateExceptions(response =>
			{
				HandleErrorResponses(response,
					  HttpStatusCode.Created);

				return response.Data;
			});
		}

		public bool DeleteAssessment(string assessmentId, bool keepAnalytics)
		{
			// The query string sits inside the resource template, so both placeholders are filled
			// by AddUrlSegment.
			var restRequest = new RestRequest
			{
				Resource = "assessment/{assessmentId}?keepAnalytics={keepAnalytics}",
				Method = Method.DELETE,
				RequestFormat = DataFormat.Json
			};

			restRequest.AddUrlSegment("assessmentId", assessmentId);
			// InvariantCulture gives "True" or "False" whatever the thread culture is.
			restRequest.AddUrlSegment("keepAnalytics", keepAnalytics.ToString(CultureInfo.InvariantCulture));

			var response = _restClient.Execute(restRequest);

			// This 404 check must come before HandleErrorResponses, which would throw. A 404 whose
			// JSON body has a non-empty "code" returns false. A 404 without one falls through and
			// throws AssessmentNotFoundException. A non-JSON body makes JObject.Parse throw.
			if (response.StatusCode == HttpStatusCode.NotFound)
			{
				var result = JObject.Parse(response.Content);

				// the Assessment API returns our internal status codes for failed requests
				var code = result.Value<string>("code");

				if (!string.IsNullOrEmpty(code)) // error code
				{
					return false;
				}
			}

			// A successful delete is expected to answer 204 No Content.
			HandleErrorResponses(response,
				HttpStatusCode.NoContent);

			return true;
		}

		public Task<bool> DeleteAssessmentAsync(string assessmentId, bool keepAnalytics)
		{
			var restRequest = new RestRequest
			{
				Resource = "assessment/{assessmentId}?keepAnalytics={keepAnalytics}",
				Method = Method.DELETE,
				RequestFormat = DataFormat.Json
			};

			restRequest.AddUrlSegment("assessmentId", assessmentId);
			restRequest.AddUrlSegment("keepAnalytics", keepAnalytics.ToString(CultureInfo.InvariantCulture));

			// The non-generic execution is used because nothing is deserialized; only status and
			// raw content are inspected.
			var task = _restClient.AuthenticateAndExecuteTaskAsync(restRequest, _accessTokenProvider);

			return task.ContinueAndPropagateExceptions(response =>
			{
				if (response.StatusCode == HttpStatusCode.NotFound)
				{
					var result = JObject.Parse(response.Content);

					// the Assessment API returns our internal status codes for failed requests
					var code = result.Value<string>("code");

					if (!string.IsNullOrEmpty(code)) // error code
					{
						return false;
					}
				}

				HandleErrorResponses(response,
					  HttpStatusCode.NoContent);

				return true;
			});
		}

		/// <summary>
		/// Maps a response status to an exception or lets it pass. 401 always throws
		/// UnauthorizedException and 404 always throws AssessmentNotFoundException, even if a
		/// caller listed them as expected. Any other status not in expected throws
		/// AssessmentApiException. For example, 500 with expected {OK} throws, while 200 returns
		/// normally.
		/// </summary>
		static void HandleErrorResponses(IRestResponse response, params HttpStatusCode[] expected)
		{
			switch (response.StatusCode)
			{
				case HttpStatusCode.Unauthorized:
					throw new UnauthorizedException(response.ToErrorString());
				case HttpStatusCode.NotFound:
					throw new AssessmentNotFoundException(response.ToErrorString());
				default:
					if (!expected.ToList().Contains(response.StatusCode))
					{
						throw new AssessmentApiException(response.ToErrorString());
					}

					break;
			}
		}
	}
}
