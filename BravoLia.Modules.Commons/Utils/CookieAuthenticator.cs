using System.Net;
using RestSharp;
using RestSharp.Authenticators;

namespace BravoLia.Modules.Commons.Utils;

/// <summary>
/// Sends the cookies a log-in returned with every request of the client.
/// </summary>
public class CookieAuthenticator(CookieCollection cookies) : IAuthenticator
{
    public ValueTask Authenticate(IRestClient client, RestRequest request)
    {
        var host = client.Options.BaseUrl?.Host ?? string.Empty;
        foreach (Cookie cookie in cookies)
        {
            request.AddCookie(cookie.Name, cookie.Value, "/", string.IsNullOrEmpty(cookie.Domain) ? host : cookie.Domain);
        }
        return ValueTask.CompletedTask;
    }
}
