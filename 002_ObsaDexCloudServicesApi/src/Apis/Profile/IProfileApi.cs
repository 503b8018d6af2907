/*
 * Declares the profile service's reads and writes: one user's profiles by id and name, several
 * users' profiles looked up by id or by email address, each read with a blocking or Task form
 * where offered, and create, upsert and delete.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.Apis.Profile
{
    /// <summary>
    /// Named profiles of key/value items kept for each user.
    /// </summary>
    public interface IProfileApi
    {
        void CreateProfile(UserProfile userProfile);

        UserProfile GetProfile(string obsaDexId, string profileName);

        Task<UserProfile> GetProfileAsync(string obsaDexId, string profileName);

        /// <summary>
        /// Both filters default to null; the result maps a string key to one UserProfile, while the
        /// multi-user calls below map each key to a list of profiles.
        /// </summary>
        Dictionary<string, UserProfile> GetProfiles(string obsaDexId, IEnumerable<string> profileNames = null, IEnumerable<string> keys = null);

        Task<Dictionary<string, List<UserProfile>>> GetProfilesByObsaDexIdForMultipleUsersAsync(IEnumerable<string> obsaDexIds, IEnumerable<string> profileNames = null, IEnumerable<string> keys = null);

        Dictionary<string, List<UserProfile>> GetProfilesByObsaDexIdForMultipleUsers(IEnumerable<string> obsaDexIds, IEnumerable<string> profileNames = null, IEnumerable<string> keys = null);

        Task<Dictionary<string, List<UserProfile>>> GetProfilesByEmailAddressForMultipleUsersAsync(IEnumerable<string> emailAddresses, IEnumerable<string> profileNames = null, IEnumerable<string> keys = null);

        Dictionary<string, List<UserProfile>> GetProfilesByEmailAddressForMultipleUsers(IEnumerable<string> emailAddresses, IEnumerable<string> profileNames = null, IEnumerable<string> keys = null);

        void UpsertProfile(UserProfile userProfile);

        bool DeleteProfile(UserProfile userProfile);

        bool DeleteProfile(string obsaDexId, string profileName);
    }
}
