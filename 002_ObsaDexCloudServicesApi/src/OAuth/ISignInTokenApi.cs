namespace ObsaDex.CloudServices.Api.OAuth
{
    /// <summary>
    /// Trades the signed-in user's access token for a short-lived sign-in token.
    /// </summary>
    public interface ISignInTokenApi
    {
        ObsaDexSignInToken GetSignInToken();

        ObsaDexSignInToken GetDomainRestrictedSigninToken();

        ObsaDexSignInToken GetDomainRestrictedSigninToken(string sessionAuthorizationRestriction);
    }
}
