/*
 * Wraps a REST profile service: each operation builds a RestRequest against the base URL fixed in
 * the constructor, sends it either synchronously through the client's authenticator or
 * asynchronously with the token provider passed explicitly, and hands the response to
 * HandleErrorResponses before any body is parsed. Single-profile reads turn a JSON object into one
 * UserProfile. Multi-user queries POST comma-joined lists and regroup the array reply per user in
 * ParseProfileQueryResponse. AsProfileItem converts every JSON value into a ProfileItem, and a
 * "me" id is replaced by the id found in the response.
 */
namespace ObsaDex.CloudServices.Api.Apis.Profile {
	using System;
	using System.Collections.Generic;
	using System.Dynamic;
	using System.Linq;
	using System.Net;
	using System.Threading.Tasks;

	using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;

	using global::RestSharp;

	using ObsaDex.CloudServices.Api.Apis.Errors;
	using ObsaDex.CloudServices.Api.OAuth;
	using ObsaDex.CloudServices.Api.RestSharp;
	using ObsaDex.CloudServices.Sdk.Common;
	using ObsaDex.CloudServices.Sdk.Common.RestSharp;

	public class ProfileApi : IProfileApi {
		/// <summary>
		/// Appended to the site's scheme, host and port, so the path of the site URL never reaches
		/// request URLs.
		/// </summary>
		public static readonly string ProfileApiVersionPath = "/api/v1";
		public static readonly string DefaultProfileName = "default";

		/// <summary>
		/// Assigned only by the two-argument constructor; the async methods pass it to
		/// AuthenticateAndExecuteTaskAsync rather than relying on the client's authenticator.
		/// </summary>
		private readonly IOauth2AccessTokenProvider _accessTokenProvider;
		private readonly string                     _profileApiBaseUrl;
		private readonly RestClient _restClient;

		public ProfileApi(string accountSiteUrl) {
			var uri = new Uri(accountSiteUrl);
			_profileApiBaseUrl = uri.GetLeftPart(UriPartial.Authority);
			_restClient        = new RestClient($"{_profileApiBaseUrl}{ProfileApiVersionPath}");
		}

		public ProfileApi(IOauth2AccessTokenProvider accessTokenProvider, string accountSiteUrl) : this(accountSiteUrl) {
			_accessTokenProvider = accessTokenProvider;
			// Runs after the chained constructor has created the client, so synchronous Execute
			// calls carry the token from this authenticator.
			_restClient.Authenticator = new ObsaDexOAuthAuthenticator(accessTokenProvider);
		}

		public void CreateProfile(UserProfile userProfile) {
			var request = new RestRequest {
				Resource = "profiles/{ObsaDexId}/{ProfileName}",
				Method = Method.POST,
				RequestFormat = DataFormat.Json
			};

			request.AddUrlSegment("ObsaDexId", userProfile.ObsaDexId);
			request.AddUrlSegment("ProfileName", userProfile.ProfileName);
			// The profile data is sent as a ready-made JSON string rather than serialized by
			// RestSharp.
			request.AddParameter("application/json", userProfile.DataAsJson(), ParameterType.RequestBody);
			IRestResponse response = _restClient.Execute(request);
			// Only 201 counts as success here; a 409 surfaces as ProfileAlreadyExistsException and
			// a 200 as ProfileApiException.
			HandleErrorResponses(response, HttpStatusCode.Created);
		}

		public UserProfile GetProfile(string obsaDexId, string profileName) {
			if (string.IsNullOrWhiteSpace(obsaDexId))
				throw new ArgumentException("ObsaDex ID cannot be null or empty", nameof(obsaDexId));
			if (string.IsNullOrWhiteSpace(profileName))
				throw new ArgumentException("Profile name cannot be null or empty", nameof(profileName));

			var request = new RestRequest {
				Resource = "profiles/{ObsaDexId}/{ProfileName}",
				Method = Method.GET,
				RequestFormat = DataFormat.Json
			};

			request.AddUrlSegment("ObsaDexId", obsaDexId);
			request.AddUrlSegment("ProfileName", profileName);

			var response = _restClient.Execute(request);
			HandleErrorResponses(response, HttpStatusCode.OK);

			// Each top-level property of the returned object becomes one Data entry, including
			// "obsaDexId" if present, since no key is skipped here.
			var json = JObject.Parse(response.Content);

			// For "me" request, actual obsaDexId is in the returned object[obsaDexId]
			var actualObsaDexId = obsaDexId;
			// The "me" id can't name the profile's owner, so the owner's id is read from the body;
			// a body without "obsaDexId" makes this line throw.
			if (obsaDexId == "me")
				actualObsaDexId = json["obsaDexId"].Value<string>();
			var p = new UserProfile(actualObsaDexId, profileName);
			foreach (KeyValuePair<string, JToken> pair in json) {
				string key   = pair.Key;
				ProfileItem value = AsProfileItem(pair.Value);
				p.Data.Add(key, value);
			}

			return p;
		}

		public Task<UserProfile> GetProfileAsync(string obsaDexId, string profileName) {
			if (string.IsNullOrWhiteSpace(obsaDexId))
				throw new ArgumentException("ObsaDex ID cannot be null or empty", nameof(obsaDexId));
			if (string.IsNullOrWhiteSpace(profileName))
				throw new ArgumentException("Profile name cannot be null or empty", nameof(profileName));

			var request = new RestRequest {
				Resource = "profiles/{ObsaDexId}/{ProfileName}",
				Method = Method.GET,
				RequestFormat = DataFormat.Json
			};

			request.AddUrlSegment("ObsaDexId", obsaDexId);
			request.AddUrlSegment("ProfileName", profileName);

			// The continuation below repeats GetProfile's status check, "me" resolution and
			// property loop on the response.
			var task = _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider);

			return task.ContinueAndPropagateExceptions(response =>
		    {
			    HandleErrorResponses(response, HttpStatusCode.OK);

			    var json = JObject.Parse(response.Content);

			    // For "me" request, actual obsaDexId is in the returned object[obsaDexId]
			    var actualObsaDexId = obsaDexId;
			    if (obsaDexId == "me")
				    actualObsaDexId = json["obsaDexId"].Value<string>();
			    var userProfile = new UserProfile(actualObsaDexId, profileName);
			    foreach (KeyValuePair<string, JToken> pair in json) {
				    string key   = pair.Key;
				    ProfileItem value = AsProfileItem(pair.Value);
				    userProfile.Data.Add(key, value);
			    }

			    return userProfile;
		    });
		}

		/// <summary>
		/// Filters travel as query parameters; null or empty filters are left out of the URL
		/// entirely.
		/// </summary>
		public Dictionary<string, UserProfile> GetProfiles(string obsaDexId, IEnumerable<string> profileNames = null, IEnumerable<string> keys = null) {
			if (string.IsNullOrWhiteSpace(obsaDexId))
				throw new ArgumentException("ObsaDex ID cannot be null or empty", nameof(obsaDexId));

			var request = new RestRequest {
				Resource = "profiles/{ObsaDexId}",
				Method = Method.GET,
				RequestFormat = DataFormat.Json
			};

			request.AddUrlSegment("ObsaDexId", obsaDexId);
			AddQueryParameter("profiles", profileNames, request);
			AddQueryParameter("keys", keys, request);
			var response = _restClient.Execute(request);

			HandleErrorResponses(response, HttpStatusCode.OK);

			var profilesByObsaDexId = ParseProfileQueryResponse(response);

			// Handle the "me" request as a special case since we don't know the obsaDexID in advance.
			if (obsaDexId == "me")
				obsaDexId = profilesByObsaDexId.Keys.Single();

			// For "me", Single above throws unless the reply holds exactly one user; a missing id
			// is reported as ProfileNotFoundException rather than a KeyNotFoundException.
			if (!profilesByObsaDexId.ContainsKey(obsaDexId)) {
				throw new ProfileNotFoundException($"No profile found for obsaDexId {obsaDexId}");
			}

			// Profile names are unique per user because ParseProfileQueryResponse merges entries
			// by name, so ToDictionary cannot hit a duplicate key.
			return profilesByObsaDexId[obsaDexId].ToDictionary(p => p.ProfileName, p => p);
		}

		public Task<Dictionary<string, List<UserProfile>>> GetProfilesByObsaDexIdForMultipleUsersAsync(IEnumerable<string> obsaDexIds, IEnumerable<string> profileNames = null, IEnumerable<string> keys = null) {
			var request = GetRequestForProfilesByObsaDexIds(obsaDexIds, profileNames, keys);
			var task    = _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider);

			return task.ContinueAndPropagateExceptions(response => {
				// 206 is accepted alongside 200 and parsed the same way.
				HandleErrorResponses(response, HttpStatusCode.OK, HttpStatusCode.PartialContent);
				return ParseProfileQueryResponse(response);
			});
		}

		public Dictionary<string, List<UserProfile>> GetProfilesByObsaDexIdForMultipleUsers(IEnumerable<string> obsaDexIds, IEnumerable<string> profileNames = null, IEnumerable<string> keys = null) {
			var request = GetRequestForProfilesByObsaDexIds(obsaDexIds, profileNames, keys);
			var response    = _restClient.Execute(request);

			HandleErrorResponses(response, HttpStatusCode.OK, HttpStatusCode.PartialContent);

			return ParseProfileQueryResponse(response);
		}

		private static RestRequest GetRequestForProfilesByObsaDexIds(IEnumerable<string> obsaDexIds, IEnumerable<string> profileNames, IEnumerable<string> keys) {
			// Each sequence is materialized once so that Any and string.Join below don't enumerate
			// it twice.
			var keyList         = keys == null ? null : keys.ToList();
			var profileNameList = profileNames == null ? null : profileNames.ToList();
			var obsaDexIdList = obsaDexIds == null ? null : obsaDexIds.ToList();

			// An empty id list is rejected locally since the body would otherwise carry an empty
			// obsaDexIds value.
			if (obsaDexIdList == null || !obsaDexIdList.Any())
				throw new ArgumentException("must specify at least one obsaDexId to look up", nameof(obsaDexIds));

			var request = new RestRequest {
				Resource      = "profiles",
				Method        = Method.POST,
				RequestFormat = DataFormat.Json
			};

			dynamic body = new ExpandoObject();
			// Ids go out as one comma-joined string, not a JSON array: ["a","b"] becomes "a,b".
			body.obsaDexIds = string.Join(",", obsaDexIdList);

			// An absent filter omits the property rather than sending an empty string.
			if (profileNameList != null && profileNameList.Any()) {
				body.profiles = string.Join(",", profileNameList);
			}

			if (keyList != null && keyList.Any()) {
				body.keys = string.Join(",", keyList);
			}

			// The dynamic properties become JSON fields, e.g. obsaDexIds "a,b" with keys "theme"
			// and no profiles field.
			request.AddBody(body);
			return request;
		}

		public Task<Dictionary<string, List<UserProfile>>> GetProfilesByEmailAddressForMultipleUsersAsync(IEnumerable<string> emailAddresses, IEnumerable<string> profileNames = null, IEnumerable<string> keys = null) {
			var request = GetRequestForProfilesByEmailAddress(emailAddresses, profileNames, keys);
			var task    = _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider);

			return task.ContinueAndPropagateExceptions(response => {
				HandleErrorResponses(response, HttpStatusCode.OK, HttpStatusCode.PartialContent);
				return ParseProfileQueryResponse(response);
			});
		}

		public Dictionary<string, List<UserProfile>> GetProfilesByEmailAddressForMultipleUsers(IEnumerable<string> emailAddresses, IEnumerable<string> profileNames = null, IEnumerable<string> keys = null) {
			var request = GetRequestForProfilesByEmailAddress(emailAddresses, profileNames, keys);
			var response    = _restClient.Execute(request);

			HandleErrorResponses(response, HttpStatusCode.OK, HttpStatusCode.PartialContent);

			return ParseProfileQueryResponse(response);
		}

		private static RestRequest GetRequestForProfilesByEmailAddress(IEnumerable<string> emailAddresses, IEnumerable<string> profileNames, IEnumerable<string> keys) {
			var keyList          = keys == null ? null : keys.ToList();
			var profileNameList  = profileNames == null ? null : profileNames.ToList();
			var emailAddressList = emailAddresses == null ? null : emailAddresses.ToList();

			// Same rule as the id lookup: an empty or null list fails before any request is built.
			if (emailAddressList == null || !emailAddressList.Any())
				throw new ArgumentException("must specify at least one emailAddress to look up", nameof(emailAddresses));

			var request = new RestRequest {
				Resource      = "profiles",
				Method        = Method.POST,
				RequestFormat = DataFormat.Json
			};

			dynamic body = new ExpandoObject();
			body.emailAddresses = string.Join(",", emailAddressList);

			if (profileNameList != null && profileNameList.Any()) {
				body.profiles = string.Join(",", profileNameList);
			}

			if (keyList != null && keyList.Any()) {
				body.keys = string.Join(",", keyList);
			}

			request.AddBody(body);
			return request;
		}

		private static void AddQueryParameter(string queryParam, IEnumerable<string> values, RestRequest request) {
			// A null sequence is treated as empty; only a non-empty one adds a parameter, e.g.
			// ["default","work"] gives profiles=default,work on the GET.
			if (values == null) values = new List<string>();
			var valueList = values.ToList();
			if (valueList.Any()) {
				request.AddParameter(queryParam, string.Join(",", valueList));
			}
		}

		/// <summary>
		/// The body is normally a JSON array with one object per user, each holding "obsaDexId"
		/// plus one property per key whose value is a list of {profile, value} entries. The result
		/// regroups these per user into one UserProfile per profile name, e.g. key "theme" with
		/// entries for "default" and "work" yields two profiles each holding "theme".
		/// </summary>
		private static Dictionary<string, List<UserProfile>> ParseProfileQueryResponse(IRestResponse response) {
			JArray array;
			try
			{
				// A body that isn't an array makes JArray.Parse throw JsonReaderException, and the
				// single object is then wrapped as a one-element array; a body that is neither
				// still throws from JObject.Parse.
				array = JArray.Parse(response.Content);
			}
			catch (JsonReaderException)
			{
				array = new JArray {JObject.Parse(response.Content)};
			}

			var profilesByObsaDexId = new Dictionary<string, List<UserProfile>>();

			// The cast requires every array element to be an object; any other element throws
			// InvalidCastException.
			foreach (JObject json in array) {
				string obsaDexIdKey = json["obsaDexId"].Value<string>();
				// Assigning rather than adding means a repeated obsaDexId in the array replaces
				// the earlier entry instead of throwing.
				profilesByObsaDexId[obsaDexIdKey] = new List<UserProfile>();
				foreach (var pair in json) {
					string key = pair.Key;
					if (key == "obsaDexId") continue; // We don't want this as its own key. It goes in the {obsaDexId} segment
					// Every other property is expected to hold a list of {profile, value} objects.
					IEnumerable<JToken> values = pair.Value;

					foreach (JObject jsonObj in values) {
						string profileName = jsonObj["profile"].Value<string>();
						var   profileItem  = AsProfileItem(jsonObj["value"]);

						// Find-or-create by profile name keeps at most one UserProfile per name
						// for this user.
						var userProfile = profilesByObsaDexId[obsaDexIdKey].SingleOrDefault(p => p.ProfileName == profileName);
						if (userProfile == null) {
							userProfile = new UserProfile(obsaDexIdKey, profileName);
							profilesByObsaDexId[obsaDexIdKey].Add(userProfile);
						}
						userProfile.Data.Add(key, profileItem);
					}
				}
			}

			return profilesByObsaDexId;
		}

		public void UpsertProfile(UserProfile userProfile) {
			var request = new RestRequest {
				Resource = "profiles/{ObsaDexId}/{ProfileName}",
				Method = Method.PATCH,
				RequestFormat = DataFormat.Json
			};

			request.AddUrlSegment("ObsaDexId", userProfile.ObsaDexId);
			request.AddUrlSegment("ProfileName", userProfile.ProfileName);
			request.AddParameter("application/json", userProfile.DataAsJson(), ParameterType.RequestBody);
			var response = _restClient.Execute(request);

			HandleErrorResponses(response, HttpStatusCode.OK, HttpStatusCode.NoContent);
		}

		public bool DeleteProfile(UserProfile userProfile) {
			return DeleteProfile(userProfile.ObsaDexId, userProfile.ProfileName);
		}

		public bool DeleteProfile(string obsaDexId, string profileName) {
			var request = new RestRequest {
				Resource = "profiles/{ObsaDexId}/{ProfileName}",
				Method = Method.DELETE,
				RequestFormat = DataFormat.Json
			};

			request.AddUrlSegment("ObsaDexId", obsaDexId);
			request.AddUrlSegment("ProfileName", profileName);
			IRestResponse response;
			// Sent through the client's authenticator like the other synchronous calls.
			response = _restClient.Execute(request);
			// 204 means deleted and 404 means nothing to delete; any other status, including 200,
			// still throws.
			try {
				HandleErrorResponses(response, HttpStatusCode.NoContent);
				return true;
			} catch (ProfileNotFoundException) {
				return false;
			}
		}
		
		/// <summary>
		/// Arrays are kept as compact JSON text and tagged Array; every other token is read as a
		/// string, objects as compact JSON text and numbers via Value&lt;string&gt; converting them.
		/// </summary>
		private static ProfileItem AsProfileItem(JToken itemValue) {
			string  itemValueAsString;
			ProfileItemType itemType;

			// [1,2] becomes "[1,2]" tagged Array, {"a":1} becomes the text {"a":1} tagged String,
			// and 42 becomes "42" tagged String.
			if (itemValue.Type == JTokenType.Array) {
				itemType          = ProfileItemType.Array;
				itemValueAsString = itemValue.ToString(Formatting.None);
			} else {
				itemType          = ProfileItemType.String;
				itemValueAsString = itemValue.Type == JTokenType.Object
					? itemValue.ToString(Formatting.None)
					: itemValue.Value<string>();
			}

			var item = new ProfileItem(itemValueAsString, itemType);
			return item;
		}

		private static void HandleErrorResponses(IRestResponse response, params HttpStatusCode[] expected) {
			// The switch runs before the expected list is checked, so these statuses always throw
			// their mapped exception even if listed as expected, e.g. a 404 is always
			// ProfileNotFoundException.
			switch (response.StatusCode) {
				case HttpStatusCode.NotFound:
					throw new ProfileNotFoundException(response.ToErrorString());
				case HttpStatusCode.BadRequest:
				case HttpStatusCode.Forbidden:
					throw new ProfileApiException(response.ToErrorString());
				case HttpStatusCode.Conflict:
					throw new ProfileAlreadyExistsException(response.ToErrorString());
				case HttpStatusCode.Unauthorized:
					throw new UnauthorizedException(response.ToErrorString());
			}
			// Any remaining status not listed counts as failure, e.g. a 500, or a 200 where only
			// 201 is expected.
			if (!expected.Contains(response.StatusCode))
				throw new ProfileApiException(response.ToErrorString());
		}
	}
}
