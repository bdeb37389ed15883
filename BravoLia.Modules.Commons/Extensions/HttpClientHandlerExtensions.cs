using System.Net;

namespace BravoLia.Modules.Commons.Extensions;

public static class HttpClientHandlerExtensions
{
    /// <summary>
    /// Routes the handler through the proxy RestClientUtils uses when useProxy is set.
    /// </summary>
    public static HttpClientHandler UseProxy(this HttpClientHandler handler, bool useProxy)
    {
        if (useProxy)
        {
            handler.Proxy = new WebProxy("http://us-dc.proxymesh.com:31280", true) { Credentials = new NetworkCredential("<proxy-username>", "<proxy-password>") };
            handler.UseProxy = true;
        }
        return handler;
    }
}
