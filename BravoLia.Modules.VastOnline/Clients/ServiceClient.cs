/*
 * Holds one account's HTTP session with the remote service through RestSharp. LoginAsync must run
 * first: it posts the credentials without following redirects, takes the session cookies from the
 * reply, and rebuilds Client with a cookie authenticator. Every later call uses that Client until
 * LogoutAsync sets it to null. GetRepairOrdersAsync looks up the user's branch, asks for the page
 * count, then yields one page of repair orders at a time.
 */
using BravoLia.Modules.Commons.Utils;
using BravoLia.Modules.VastOnline.Models;
using BravoLia.Modules.VastOnline.ResponseModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using RestSharp.Authenticators;
using Serilog;
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Authentication;
using System.Threading;
using System.Threading.Tasks;

namespace BravoLia.Modules.VastOnline.Clients;

internal class ServiceClient(CredentialsModel account)
{
    private readonly CredentialsModel _account = account;
    /// <summary>
    /// Null until LoginAsync runs and again after LogoutAsync, so any request made outside that
    /// window dereferences null.
    /// </summary>
    public RestClient Client { get; private set; } = null!;
    private readonly CookieContainer _cookieContainer = new();

    public async Task LoginAsync(CancellationToken ct)
    {
        Log.Debug("Logging in");
        // Redirects are turned off so that a 302 Found reply carrying the session cookies is seen
        // directly instead of being followed.
        Client = RestClientUtils.CreateRestClient(_account.BaseURL, followRedirects: false);
        var loginRequestModel = new LoginRequestModel(_account.Username!, _account.Password!);
        string requestBody = JsonConvert.SerializeObject(loginRequestModel);
        var loginRequest = new RestRequest("/auth/authenticate/auth")
            .AddQueryParameter("source", "client")
            .AddHeader("Content-Type", "application/json")
            .AddStringBody(requestBody, ContentType.Json);
        // Attaching the container lets RestSharp collect the cookies the login reply sets.
        loginRequest.CookieContainer = _cookieContainer;
        RestResponse response = await Client.ExecutePostAsync(loginRequest, ct);
        // A 302 Found counts as success, as does any 2xx status; any other status throws, with the
        // reply body as the message.
        if (response.StatusCode != HttpStatusCode.Found && !response.IsSuccessful)
            throw new AuthenticationException(response.Content);
        var authenticator = new CookieAuthenticator(response.Cookies!);
        // This authenticated client replaces the redirect-less login client for all later
        // requests.
        Client = RestClientUtils.CreateRestClient(_account.BaseURL, authenticator);
    }

    public async Task LogoutAsync(CancellationToken ct)
    {
        Log.Debug("Logging out");
        var request = new RestRequest("/auth/authenticate/logout/");
        RestResponse response = await Client.ExecuteGetAsync(request, ct);
        Log.Debug(response.Content);
        // Because the client is cleared here, LoginAsync must run again before any further
        // request.
        Client = null!;
    }

    public async Task<int> GetPageCountAsync(DateTime? updatedAfter, string? branchId, CancellationToken ct)
    {
        var paginationRestRequest = new RestRequest("/blue/data/api/job/getpaginginfo")
            .AddJsonBody(new GetPaginationRequestModel(branchId, updatedAfter, 1));
        PaginationResponseModel? paginationResponse = await Client.PostAsync<PaginationResponseModel>(paginationRestRequest, ct);

        // A null or undeserializable reply makes this line throw a NullReferenceException.
        return paginationResponse!.Data;
    }

    public async Task<string> GetMyDetailsAsync(CancellationToken ct)
    {
        var request = new RestRequest("/blue/data/api/user/account/NapaHouse");
        RestResponse<JToken> response = await Client.ExecuteGetAsync<JToken>(request, ct);
        // The branch is read from a fixed nested JSON path; if any step of that path is missing,
        // the `!` operators let a NullReferenceException through.
        var branch = response.Data!.SelectToken("data.employee.branch.branch")!.ToObject<string>();
        return branch!;
    }

    public async IAsyncEnumerable<IReadOnlyCollection<RoModel>> GetRepairOrdersAsync(DateTime? updatedAfter,
        [EnumeratorCancellation] CancellationToken ct)
    {
        Log.Debug("Getting repair orders");
        var branchId = await GetMyDetailsAsync(ct);
        var paginationCount = await GetPageCountAsync(updatedAfter, branchId, ct);
        // Pages are numbered from 1. For example, a count of 3 requests pages 1, 2 and 3, and a
        // count of 0 yields nothing.
        for (int activePage = 1; activePage <= paginationCount; activePage++)
        {
            var roRestRequest = new RestRequest("/blue/data/api/job/search")
                .AddJsonBody(new GetPaginationRequestModel(branchId, updatedAfter, activePage));
            RestResponse<List<RoModel>> roResponse = await Client.ExecutePostAsync<List<RoModel>>(roRestRequest, ct);

            // This runs before the success check, so a failed page is still logged as parsed.
            Log.Debug("{0}/{1} page parsed", activePage, paginationCount);

            // A failed page throws, so the caller stores no sync mark past the pages it did not read.
            roResponse.ThrowIfNotSuccessful(Client.BuildUri(roRestRequest).ToString());

            // Each page is yielded before the next request is sent, so the caller processes a page
            // before the next one is fetched.
            yield return roResponse.Data!;
        }
    }


    public async Task<JobFullResponse> GetRepairOrderDetailsAsync(string id, CancellationToken ct)
    {
        var request = new RestRequest("/blue/data/api/job/full")
            .AddQueryParameter("acquireLock", false)
            .AddQueryParameter("document", id);
        var result = await Client.GetAsync<JobFullResponse>(request, ct);
        return result!;
    }
}
