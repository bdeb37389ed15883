/*
 * Talks to the VIN decoding web service at the account's Url over one HttpClient that keeps
 * cookies. LoginAsync reads a CSRF token from the login page, adds it as a default header and
 * posts the credentials. DecodeVinAsync then sends its requests over the same client, with those
 * cookies and that header. LoginAsync must therefore run before any decode. Dispose releases both
 * the client and its handler.
 */
using BravoLia.Modules.Commons.Extensions;
using BravoLia.Modules.VinDecoder.Models;
using BravoLia.Modules.VinDecoder.Requests;
using BravoLia.Modules.VinDecoder.Responses;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Net;
using System.Net.Http.Headers;
using System.Security.Authentication;
using System.Text.RegularExpressions;

namespace BravoLia.Modules.VinDecoder.Clients
{
	internal partial class ServiceClient : IDisposable
    {
        public const string BASE_URL = "https://rsp.national.aaa.com";

        private readonly CredentialsModel _account;
        private readonly HttpClientHandler _handler;
        private readonly HttpClient _client;
        private readonly JsonSerializerSettings _serializerSettings;

        public ServiceClient(CredentialsModel account, bool useProxy)
        {
            _account = account;

            // The cookie container keeps the session cookies set during login, so later requests
            // reuse that session; UseProxy applies the proxy choice.
            _handler = new HttpClientHandler { CookieContainer = new() }.UseProxy(useProxy);
            _client = new HttpClient(_handler);
            _serializerSettings = new()
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver()
            };
        }

        /// <summary>
        /// Plain concatenation: endpoints begin with "/", so Url is expected without a trailing
        /// slash.
        /// </summary>
        private string GetUrl(string endpoint)
        {
            return $"{_account.Url}{endpoint}";
        }

        public async Task<bool> LoginAsync(CancellationToken ct)
        {
            var username = _account.Username;
            var password = _account.Password;

            // Missing credentials return false without sending any request, whereas a rejected
            // login throws instead.
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
            {
                Serilog.Log.Debug("Username|Password is empty");
                return false;
            }

            // The password is logged only as asterisks of the same length.
            Serilog.Log.Debug("Logging in to RSP as {0}, Password: {1}", username, new string('*', password?.Length ?? 0));

            var token = await GetCsrfTokenAsync(ct);

            // Because it is a default header, the token goes with the login POST and every later
            // request.
            _client.DefaultRequestHeaders.Add("CSRF-Token", token);

            // The camel-case resolver writes the request's property names in camelCase in the JSON
            // body.
            var content = new StringContent(JsonConvert.SerializeObject(new LoginRequest(username, password), _serializerSettings));
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            var response = await _client.PostAsync(GetUrl("/login"), content, ct);

            if (!response.IsSuccessStatusCode)
            {
                // The response body becomes the exception message.
                throw new AuthenticationException(await response.Content.ReadAsStringAsync(ct));
            }

            return true;
        }

        private async Task<string> GetCsrfTokenAsync(CancellationToken ct)
        {
            var response = await _client.GetStringAsync(GetUrl("/login"), ct);

            var match = GetCsrfToken().Match(response);

            // Returns the first capture group, or an empty string when the tag is absent; that
            // empty value is still sent as the header.
            return match.Success ? match.Groups[1].Value : "";
        }

        /// <summary>
        /// Matches only this exact attribute order and quoting; the lazy group stops at the first
        /// closing quote and bracket.
        /// </summary>
        [GeneratedRegex("<meta name=\"csrf-token\" content=\"(.*?)\">")]
        private static partial Regex GetCsrfToken();

        public async Task<VehicleResponse?> DecodeVinAsync(string vin, CancellationToken ct)
        {
            // The VIN is inserted into the path unescaped.
            var response = await _client.GetAsync(GetUrl($"/vehicles/vinDecoder/{vin}"), ct);
            var content = await response.Content.ReadAsStringAsync(ct);

            if (response.IsSuccessStatusCode)
            {
                // Deserialised with default settings rather than _serializerSettings.
                return JsonConvert.DeserializeObject<VehicleResponse>(content);
            }

            Serilog.Log.Warning("Status: {Status}, Message: {Message}", response.StatusCode, content);
            // A failed status is logged with its body and returns null instead of throwing.
            return null;
        }

        public void Dispose()
        {
            _client?.Dispose();
            _handler?.Dispose();
        }
    }
}
