using System.Runtime.CompilerServices;
using BravoLia.Modules.Commons.Utils;
using BravoLia.Modules.Shopware.Models;
using BravoLia.Modules.Shopware.Responses;
using RestSharp;

namespace BravoLia.Modules.Shopware.Clients;

/// <summary>
/// Reads a shop's lists from the service, page by page, each filtered to the records updated after
/// the given time (all of them when it is null).
/// </summary>
internal class ServiceClient(CredentialsModel account)
{
	private readonly RestClient _client = RestClientUtils.CreateRestClientSnakeCase(account.URL, false);

	public IAsyncEnumerable<PageableResponse<CustomerModel>> GetCustomersAsync(DateTime? updatedAfter, CancellationToken ct)
		=> GetPagesAsync<CustomerModel>("customers", updatedAfter, ct);

	public IAsyncEnumerable<PageableResponse<RepairOrderResponse>> GetRepairOrdersAsync(DateTime? updatedAfter, CancellationToken ct)
		=> GetPagesAsync<RepairOrderResponse>("repair_orders", updatedAfter, ct);

	public IAsyncEnumerable<PageableResponse<PastRecomendationModel>> GetPastRecomendationsAsync(DateTime? updatedAfter, CancellationToken ct)
		=> GetPagesAsync<PastRecomendationModel>("past_recommendations", updatedAfter, ct);

	public IAsyncEnumerable<PageableResponse<PaymentModel>> GetPaymentsAsync(DateTime? updatedAfter, CancellationToken ct)
		=> GetPagesAsync<PaymentModel>("payments", updatedAfter, ct);

	public IAsyncEnumerable<PageableResponse<VehicleModel>> GetVehiclesAsync(DateTime? updatedAfter, CancellationToken ct)
		=> GetPagesAsync<VehicleModel>("vehicles", updatedAfter, ct);

	private async IAsyncEnumerable<PageableResponse<T>> GetPagesAsync<T>(string resource, DateTime? updatedAfter, [EnumeratorCancellation] CancellationToken ct)
	{
		for (int page = 1; ; page++)
		{
			var request = new RestRequest($"/api/v1/tenants/{account.TenantID}/shops/{account.ShopID}/{resource}")
				.AddHeader("X-Api-Partner-Id", account.PartnerID)
				.AddHeader("X-Api-Secret", account.Secret)
				.AddQueryParameter("page", page);
			if (updatedAfter is not null)
				request.AddQueryParameter("updated_after", updatedAfter.Value.ToString("yyyy-MM-ddTHH:mm:ssZ"));

			var response = await _client.ExecuteGetAsync<PageableResponse<T>>(request, ct);
			response.ThrowIfNotSuccessful(_client.BuildUri(request).ToString());
			yield return response.Data!;

			if (page >= response.Data!.TotalPages)
				yield break;
		}
	}
}
