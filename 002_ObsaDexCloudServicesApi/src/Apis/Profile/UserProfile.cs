/*
 * Holds one named profile of key/value items for an ObsaDex id and turns it into JSON. The
 * constructor copies the given pairs into a new Dictionary. DataAsJson turns each ProfileItem into
 * a plain string or string sequence, then Json.NET writes the result as a single JSON object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace ObsaDex.CloudServices.Api.Apis.Profile
{
    public class UserProfile
    {
        public static readonly string DefaultProfileName = "default";
        public static class DefaultKeys
        {
            public static readonly string Email = "_email";
            public static readonly string IsActivated = "_isActivated";
            public static readonly string TwitterId = "twitterId";
            public static readonly string DisplayName = "displayName";
            public static readonly string FirstName = "firstName";
            public static readonly string LastName = "lastName";
            public static readonly string ProfilePictureUrl = "profilePictureUrl";
        }

        public string ObsaDexId { get; private set; }
        public string ProfileName { get; private set; }

        public IDictionary<string, ProfileItem> Data { get; set; }

        public UserProfile(string obsaDexId, string profileName)
            : this(obsaDexId, profileName, new Dictionary<string, ProfileItem>()) { }

        /// <summary>
        /// ToDictionary throws ArgumentException on a repeated key and ArgumentNullException on
        /// null data, so the input must have unique keys.
        /// </summary>
        public UserProfile(string obsaDexId, string profileName, IEnumerable<KeyValuePair<string, ProfileItem>> data)
        {
            ObsaDexId = obsaDexId;
            ProfileName = profileName;

            Data = data.ToDictionary(i => i.Key, i => i.Value);
        }

        public string DataAsJson()
        {
            var kvpProjection = Data.ToDictionary(kvp => kvp.Key, kvp => GetValueAsRawType(kvp));

            return JsonConvert.SerializeObject(kvpProjection);
        }

        /// <summary>
        /// Only the String and Array item types are handled; any other ProfileItemType throws
        /// InvalidOperationException, which aborts the whole DataAsJson call.
        /// </summary>
        private static object GetValueAsRawType(KeyValuePair<string, ProfileItem> kvp)
        {
            switch (kvp.Value.Type)
            {
                case ProfileItemType.String:
                    return kvp.Value.AsType<string>();
                case ProfileItemType.Array:
                    return kvp.Value.AsType<IEnumerable<string>>();

                default:
                    throw new InvalidOperationException(string.Format("Encountered unexpected ProfileItemType of {0}", kvp.Value.Type));
            }
        }
    }
}
