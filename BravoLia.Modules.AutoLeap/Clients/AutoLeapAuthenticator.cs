using RestSharp;
using RestSharp.Authenticators;

namespace BravoLia.Modules.AutoLeap.Clients;

/// <summary>
/// Sends the log-in token, as it is, in the Authorization header of each request.
/// </summary>
internal class AutoLeapAuthenticator(string token) : AuthenticatorBase(token)
{
    protected override ValueTask<Parameter> GetAuthenticationParameter(string accessToken)
        => new(new HeaderParameter(KnownHeaders.Authorization, accessToken));
}
