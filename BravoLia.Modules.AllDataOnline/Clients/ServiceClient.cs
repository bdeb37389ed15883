/*
 * Wraps a RestSharp client for a shop-management REST service. LoginAsync posts the account
 * credentials and then replaces Client with one that sends the session cookies from the login
 * response, so every other call needs LoginAsync first; LogoutAsync sets Client to null. The
 * listing methods request pages from zero and yield one page's collection at a time until the
 * pagination reports the last page. The repair-order listing can also stop once it reaches records
 * older than a given timestamp. The detail method fetches a single document by id.
 */
using System.Runtime.CompilerServices;
using System.Security.Authentication;

using BravoLia.Modules.AllDataOnline.Models;
using BravoLia.Modules.AllDataOnline.ResponseModels;
using BravoLia.Modules.Commons.Utils;

using RestSharp;
using RestSharp.Authenticators;

using Serilog;

namespace BravoLia.Modules.AllDataOnline.Clients;

internal sealed class ServiceClient(CredentialsModel account)
{
    readonly CredentialsModel _account = account;

    public RestClient Client { get; private set; }

    public async Task LoginAsync(CancellationToken ct)
    {
        Log.Debug("Logging in");

        // This first client is used only for the login request; its cookie handler lets the
        // session cookies in the response be read.
        Client = RestClientUtils.CreateRestClient(_account.URL, validateCertificates: true, includeRestSharpCookieHandler: true);

        RestRequest request = new RestRequest("/ADAG/sso/login", Method.Post)
            .AddJsonBody(new
            {
                username = _account.Username,
                password = _account.Password
            });

        RestResponse response = await Client.ExecutePostAsync(request, ct);

        if (!response.IsSuccessful)
        {
            // A non-success status throws with the response body as the message, and Client stays
            // the unauthenticated login client.
            throw new AuthenticationException(response.Content);
        }

        CookieAuthenticator authenticator = new CookieAuthenticator(response.Cookies!);

        // The authenticated client replaces the login client, so later requests carry the session
        // cookies.
        Client = RestClientUtils.CreateRestClient(_account.URL, authenticator);
    }

    public async Task LogoutAsync(CancellationToken ct)
    {
        Log.Debug("Logging out");

        RestRequest request = new RestRequest("/ADAG/sso/logout", Method.Get);

        Log.Debug((await Client.ExecuteGetAsync(request, ct)).Content!);

        // Any call made after this throws until LoginAsync runs again.
        Client = null;
    }

    #region Customers

    public async IAsyncEnumerable<IReadOnlyCollection<Customer>> GetCustomersAsync([EnumeratorCancellation] CancellationToken ct)
    {
        Log.Debug($"Getting customers");

        // The loop has no upper bound and ends only at the last page or when a request throws.
        for (int page = 0; ; page++)
        {
            RestRequest request = new RestRequest("/ADAG/shopmgr/customers")
                .AddQueryParameter("page", page)
                .AddQueryParameter("sort", "update date desc");

            GetCustomerResponseModel response = await Client.GetAsync<GetCustomerResponseModel>(request, ct);

            Pagination pg = response.Pagination;

            // The page number is logged one-based, while requests count from zero.
            Log.Debug("{0}/{1} page parsed. Total Count: {2}", pg.Page + 1, pg.PageCount, pg.TotalCount);

            yield return response.Customers;

            if (pg.IsLastPage)
            {
                break;
            }
        }
    }
    #endregion

    #region Repair orders

    public async IAsyncEnumerable<IReadOnlyCollection<Document>> GetRepairOrdersAsync(
        double? updatedAfter,
        [EnumeratorCancellation] CancellationToken ct)
    {
        Log.Debug($"Getting repair orders");

        for (int page = 0; ; page++)
        {
            RestRequest request = new RestRequest("/ADAG/shopmgr/documents")
                .AddQueryParameter("page", page)
                .AddQueryParameter("draft", true)
                .AddQueryParameter("estimate", true)
                .AddQueryParameter("repairOrder", true)
                .AddQueryParameter("invoice", true)
                .AddQueryParameter("open", true)
                .AddQueryParameter("voided", true)
                .AddQueryParameter("inProgress", true)
                .AddQueryParameter("notStarted", true)
                .AddQueryParameter("onHold", true)
                .AddQueryParameter("complete", true)
                .AddQueryParameter("sort", "update%20date%20desc", encode: false);

            RestResponse<GetRepairOrderResponseModel> response = await Client.ExecuteGetAsync<GetRepairOrderResponseModel>(request, ct);

            // A failed page throws, as in the customer listing, so the sync saves no checkpoint
            // past the pages it did not read.
            response.ThrowIfNotSuccessful(Client.BuildUri(request).ToString());

            Pagination pg = response.Data.Pagination;

            Log.Debug("{0}/{1} page parsed. Total Count: {2}", pg.Page + 1, pg.PageCount, pg.TotalCount);

            yield return response.Data!.Documents;

            if (pg.IsLastPage)
            {
                break;
            }

            // Pages are sorted by update date, newest first, so once a page's oldest document
            // predates updatedAfter, later pages hold only older ones. For example, with
            // updatedAfter 1000 and a page minimum of 900, the loop stops after yielding that
            // page, so the caller still gets its older documents. A null updatedAfter reads every
            // page.
            if (updatedAfter.HasValue && response.Data!.Documents.Min(x => x.UpdatedOn) < updatedAfter)
            {
                Log.Debug("Last updated page reached. {updatedAfter} > {updatedOn}",
                    updatedAfter.FromMillisTimestamp(),
                    ((double?)response.Data!.Documents.Min(x => x.UpdatedOn)).FromMillisTimestamp());

                break;
            }
        }
    }

    public async Task<GetRepairOrderDetailResponseModel> GetRepairOrderDetailsAsync(long id, CancellationToken ct)
    {
        Log.Debug("Getting repair orders detail for {id}", id);

        RestRequest request = new RestRequest($"/ADAG/shopmgr/documents/{id}");

        // No caching is done here; ServiceClientCached adds it.
        return await Client.GetAsync<GetRepairOrderDetailResponseModel>(request, ct);

    }
    #endregion
}
