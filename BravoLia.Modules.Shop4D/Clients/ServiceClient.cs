using BravoLia.Modules.Commons.Utils;
using BravoLia.Modules.Shop4D.Models;
using BravoLia.Modules.Shop4D.ResponseModels;
using RestSharp;
using Serilog;

namespace BravoLia.Modules.Shop4D.Clients;

/// <summary>
/// Reads one account's repair orders from the service at the account's URL, sending the shop's
/// id and API key with each request.
/// </summary>
internal class ServiceClient(CredentialsModel account)
{
    private readonly CredentialsModel _account = account;

    private RestClient Client { get; } = RestClientUtils.CreateRestClient(account.BaseURL);

    /// <summary>
    /// The orders dated from start up to, not including, end. A refused request (e.g. wrong keys)
    /// or a wrong address throws.
    /// </summary>
    public async Task<IReadOnlyCollection<RepairOrderInfo>> GetRepairOrdersAsync(DateTime start, DateTime end, CancellationToken ct)
    {
        var request = new RestRequest("api/repairorders")
            .AddHeader("ShopId", _account.ShopId)
            .AddHeader("ApiKey", _account.ApiKey)
            .AddQueryParameter("startDate", start.ToString("s"))
            .AddQueryParameter("endDate", end.ToString("s"));
        var response = await Client.ExecuteGetAsync<List<RepairOrderInfo>>(request, ct);
        response.ThrowIfNotSuccessful(Client.BuildUri(request).ToString());
        var orders = response.Data ?? new();
        Log.Debug("{Count} ro found from {Start} to {End}", orders.Count, start, end);
        return orders;
    }
}
