using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Models;

namespace ObsaDex.CloudServices.Api.Clients.Account
{
    /// <summary>
    /// Looks users up by their id in the account service.
    /// </summary>
    public interface IAccountClient
    {
        ObsaDexUser GetUserForObsaDexId(string obsaDexId);

        Task<ObsaDexUser> GetUserForObsaDexIdAsync(string obsaDexId);
    }
}
