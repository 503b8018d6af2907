/*
 * Declares four ways to get a registration token: with defaults, or limited by how long it stays
 * valid, how many times it can be used, or both.
 */
using System;
using ObsaDex.CloudServices.Api.Apis.Presentation.Model;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    /// <summary>
    /// Registration tokens of the presentation service's account.
    /// </summary>
    public interface IAccountApi
    {
        RegistrationToken GetRegistrationToken();

        RegistrationToken GetRegistrationToken(TimeSpan validFor);

        RegistrationToken GetRegistrationToken(uint maxUses);

        RegistrationToken GetRegistrationToken(TimeSpan validFor, uint maxUses);
    }
}
