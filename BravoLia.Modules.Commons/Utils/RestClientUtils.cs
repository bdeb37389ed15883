/*
 * Factory methods for RestSharp clients. All but the download client use Newtonsoft serialization
 * and request only JSON. Optional settings cover redirects, certificate checks, cookies, HTTP/2
 * and a fixed authenticated proxy. An extension method turns an unsuccessful response into an
 * exception that names the address.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using RestSharp;
using RestSharp.Authenticators;
using RestSharp.Interceptors;
using RestSharp.Serializers.NewtonsoftJson;
using System.Net;

namespace BravoLia.Modules.Commons.Utils;

public static class RestClientUtils
{
    public static RestClient CreateRestClient(string url, bool useProxy = false, bool followRedirects = true, bool validateCertificates = true, bool includeRestSharpCookieHandler = false, bool useHttp2 = false)
    {
        RestClientOptions options = new RestClientOptions(url)
        {
            FollowRedirects = followRedirects,
        };

        if (!validateCertificates)
        {
            // The callback returns true for every certificate, chain and error, so the TLS
            // handshake accepts any server certificate.
            options.RemoteCertificateValidationCallback = (_, _, _, _) => true;
        }

        if (includeRestSharpCookieHandler)
        {
            // Each client gets its own container, so cookies from one response are sent on this
            // client's later requests.
            options.CookieContainer = new CookieContainer();
        }

        if (useHttp2)
        {
            options.Interceptors.Add(new Http2Interceptor());
        }

        if (useProxy)
        {
            // The second argument bypasses the proxy for local addresses.
            options.Proxy = new WebProxy("http://us-dc.proxymesh.com:31280", true) { Credentials = new NetworkCredential("<proxy-username>", "<proxy-password>") };
        }
        RestClient client = new RestClient(options, configureSerialization: s => s.UseNewtonsoftJson());
        // This sets the Accept header to JSON only.
        client.AcceptedContentTypes = new string[] { ContentType.Json };
        return client;
    }

    /// <summary>
    /// Serializes with the default Newtonsoft settings and no contract resolver, as
    /// CreateRestClient does.
    /// </summary>
    public static RestClient CreateRestClientSnakeCase(string url, bool useProxy, bool followRedirect = true)
    {
        RestClientOptions options = new RestClientOptions(url)
        {
            FollowRedirects = followRedirect,
        };
        if (useProxy)
        {
            options.Proxy = new WebProxy("http://us-dc.proxymesh.com:31280", true) { Credentials = new NetworkCredential("<proxy-username>", "<proxy-password>") };
        }
        RestClient client = new RestClient(options, configureSerialization: s => s.UseNewtonsoftJson());
        client.AcceptedContentTypes = new string[] { ContentType.Json };
        return client;
    }

    /// <summary>
    /// The authenticator runs on every request. All other options keep RestSharp's defaults.
    /// </summary>
    public static RestClient CreateRestClient(string url, IAuthenticator authenticator)
    {
        RestClient client = new RestClient(new RestClientOptions(url)
        {
            Authenticator = authenticator
        }, configureSerialization: s => s.UseNewtonsoftJson());
        client.AcceptedContentTypes = new string[] { ContentType.Json };
        return client;
    }

    public static RestClient CreateRestClientCamelCase(RestClientOptions options)
    {
        // The camel-case resolver lowercases the first letter of each property name, so FirstName
        // is written as firstName. The caller's options are used as they are.
        RestClient client = new RestClient(options, configureSerialization: s => s.UseNewtonsoftJson(new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        }));
        client.AcceptedContentTypes = new string[] { ContentType.Json };
        return client;
    }

    public static RestClient CreateRestClientCamelCase(string url, IAuthenticator authenticator)
    {
        RestClient client = new RestClient(new RestClientOptions(url)
        {
            Authenticator = authenticator
        }, configureSerialization: s => s.UseNewtonsoftJson(new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        }));
        client.AcceptedContentTypes = new string[] { ContentType.Json };
        return client;
    }

    public static RestClient CreateRestClientForDownload(bool useProxy)
    {
        // With no base URL, each request needs an absolute address. Turning off redirects returns
        // 3xx responses to the caller instead of following them.
        RestClientOptions options = new RestClientOptions()
        {
            UserAgent = "Mozilla/5.0 (Windows NT 6.3; Win64; x64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/65.0.3325.162 Safari/537.36",
            FollowRedirects = false
        };
        if (useProxy)
        {
            options.Proxy = new WebProxy("http://us-dc.proxymesh.com:31280", true) { Credentials = new NetworkCredential("<proxy-username>", "<proxy-password>") };
        }
        // No serializer or accepted content types are set here; RestSharp's defaults apply.
        return new RestClient(options);
    }

    /// <summary>
    /// Throws unless the response is a success (2xx), naming the address and the status. Unlike
    /// ThrowIfError, a 404 throws too.
    /// </summary>
    public static void ThrowIfNotSuccessful(this RestResponse response, string url)
    {
        // IsSuccessful needs both a 2xx status and a completed transport. Any transport error is
        // kept as the inner exception.
        if (!response.IsSuccessful)
            throw new HttpRequestException($"{url} answered {response.StatusCode}", response.ErrorException);
    }

    /// <summary>
    /// Sends each request as HTTP/2.
    /// </summary>
    private sealed class Http2Interceptor : Interceptor
    {
        public override ValueTask BeforeHttpRequest(HttpRequestMessage requestMessage, CancellationToken cancellationToken)
        {
            // Only the message's version changes; the handler decides how the connection is made.
            requestMessage.Version = HttpVersion.Version20;
            return ValueTask.CompletedTask;
        }
    }
}
