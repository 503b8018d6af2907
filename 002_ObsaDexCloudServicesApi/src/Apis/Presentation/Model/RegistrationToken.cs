/*
 * Token data returned by AccountApi; MaxUses and ExpirationDate are nullable, so they can be
 * absent.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
    public class RegistrationToken
    {
        public string Token { get; set; }
        public string ConsumptionUrl { get; set; }
        public int? MaxUses { get; set; }
        public DateTime? ExpirationDate { get; set; }
    }
}
