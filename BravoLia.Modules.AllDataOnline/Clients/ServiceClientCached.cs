/*
 * Memoizes repair-order details by id over a ServiceClient, so once a detail is stored, later
 * calls with that id return it without a request.
 */
using BravoLia.Modules.AllDataOnline.ResponseModels;

namespace BravoLia.Modules.AllDataOnline.Clients;

internal sealed class ServiceClientCached(ServiceClient service)
{
    readonly ServiceClient _service = service;

    /// <summary>
    /// Entries are never removed.
    /// </summary>
    readonly Dictionary<long, GetRepairOrderDetailResponseModel> _dict = new();

    public async Task<GetRepairOrderDetailResponseModel> GetRepairOrderDetailsAsync(long id, CancellationToken ct)
    {
        if (_dict.ContainsKey(id))
        {
            return _dict[id];
        }

        GetRepairOrderDetailResponseModel detail = await _service.GetRepairOrderDetailsAsync(id, ct);

        // Storing happens only after the request succeeds, so a failed call caches nothing and a
        // retry requests again.
        _dict[id] = detail;

        return detail;
    }
}
