/*
 * Talks to the AutoLeap web API over RestSharp. LoginAsync posts the stored credentials to /login
 * and, on success, swaps in a client that carries the returned token. GetEstimatesAsync then uses
 * that client to page through /estimates/orderList, yielding each page's records. LoginAsync must
 * run first, because Client is only assigned there.
 */
using System.Runtime.CompilerServices;
using BravoLia.Modules.AutoLeap.Models;
using BravoLia.Modules.AutoLeap.ResponseModels;
using BravoLia.Modules.Commons.Utils;
using RestSharp;
using RestSharp.Authenticators;

namespace BravoLia.Modules.AutoLeap.Clients;

internal class ServiceClient
{
    private readonly CredentialsModel _credentials;
    /// <summary>
    /// Replaced on each login, and null until LoginAsync has run.
    /// </summary>
    private RestClient Client { get; set; }

    public Action<int, string>? ReportProgress { get; set; }

    public ServiceClient(DatabaseClient database, CredentialsModel credentials)
    {
        _credentials = credentials;
    }

    public async Task LoginAsync(CancellationToken ct)
    {
        Client = RestClientUtils.CreateRestClient(_credentials.URL, useHttp2: false);

        var request = new RestRequest("/login").AddJsonBody(new
        {
            username = _credentials.Username,
            password = _credentials.Password,
            options = new object(),
        });
        
        var responseModel = await Client.PostAsync<LoginResponseModel>(request, ct);

        // A false Status ends the login with an exception carrying the server's Error text, so no
        // authenticated client is built.
        if (!responseModel.Status)
        {
            throw new Exception(responseModel.Error);
        }
        
        // The second client replaces the unauthenticated one used for the login call, and later
        // requests send the token through AutoLeapAuthenticator.
        Client = RestClientUtils.CreateRestClient(_credentials.URL, new AutoLeapAuthenticator(responseModel.Response!.Token));
    }

    public async IAsyncEnumerable<IReadOnlyCollection<Record>> GetEstimatesAsync(DateTime? start, [EnumeratorCancellation] CancellationToken ct)
    {
        RepairOrderResponseModel? response = default;

        const int chunkSize = 15;
        // Incremented before each request, so the first request asks for page 1.
        var page = 0;

        // Loops until a response marks its page as the last; a page whose Records is null yields
        // nothing, but paging still goes on.
        while (response == default || !response.Response!.MetaData.IsLastPage)
        {
            var baseRequest = new RestRequest("/estimates/orderList")
                .AddQueryParameter("page", ++page)
                .AddQueryParameter("limit", chunkSize)
                .AddQueryParameter("sortField", "invoiceDate")
                .AddQueryParameter("sortOrder", -1)
                .AddQueryParameter("isArchived", "false");

            if (start.HasValue)
            {
                // Only the date part is sent, so the time of day of the stored checkpoint is
                // dropped.
                baseRequest = baseRequest.AddQueryParameter("startDate", start.Value.ToString("yyyy-MM-dd"));
            }

            response = await Client.GetAsync<RepairOrderResponseModel>(baseRequest, ct);
            var records = response.Response?.Records;
            
            if (records is { })
            {
                yield return records;
            }
        }
    }
}
