using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using BravoLia.Modules.Commons.Utils;
using BravoLia.Modules.Protractor.Models;
using BravoLia.Modules.Protractor.ResponseModels;
using Microsoft.Extensions.Configuration;
using RestSharp;
using Serilog;

namespace BravoLia.Modules.Protractor.Clients;

/// <summary>
/// Reads the service at "Protractor:Url" with the integrator key "Protractor:ApiKey"; each account
/// is reached through its connection id.
/// </summary>
internal class ServiceClient
{
    private static readonly XmlSerializer _serializer = new(typeof(CRMDataSet));

    private readonly string _apiKey;

    private RestClient Client { get; }

    public ServiceClient(IConfiguration configuration)
    {
        Client = RestClientUtils.CreateRestClient(configuration["Protractor:Url"] ?? throw new InvalidOperationException("Protractor:Url is not configured"));
        _apiKey = configuration["Protractor:ApiKey"];
    }

    /// <summary>
    /// Asks for the records changed between start and end one day at a time and yields each reply,
    /// its records stamped with the account's BigID. A refused request (e.g. a wrong key) throws.
    /// </summary>
    public async IAsyncEnumerable<CRMDataSet> GetDataAsync(CredentialsModel account, DateTime start, DateTime end, [EnumeratorCancellation] CancellationToken ct)
    {
        foreach (var range in DateTimeUtils.GetRangeByDay(start, end))
        {
            var request = new RestRequest("GetCRMData")
                .AddQueryParameter("connectionId", account.ConnectionId)
                .AddQueryParameter("apiKey", _apiKey)
                .AddQueryParameter("syncTime", range.Start.ToString("s"))
                .AddQueryParameter("durationMinutes", (int)Math.Ceiling((range.End - range.Start).TotalMinutes));
            var response = await Client.GetAsync(request, ct);
            var data = (CRMDataSet)_serializer.Deserialize(new StringReader(response.Content!))!;
            data.Contacts.ForEach(x => x.BigID = account.BigID);
            data.Invoices.ForEach(x => x.BigID = account.BigID);
            data.ServicePackages.ForEach(x => x.BigID = account.BigID);
            data.ServiceItems.ForEach(x => x.BigID = account.BigID);
            data.Appointments.ForEach(x => x.BigID = account.BigID);
            Log.Debug("{Start}: {Contacts} contacts, {Invoices} invoices, {Packages} packages, {Items} service items, {Appointments} appointments",
                range.Start, data.Contacts.Count, data.Invoices.Count, data.ServicePackages.Count, data.ServiceItems.Count, data.Appointments.Count);
            yield return data;
        }
    }
}
