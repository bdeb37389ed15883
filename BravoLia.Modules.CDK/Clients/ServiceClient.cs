using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using BravoLia.Modules.CDK.Extensions;
using BravoLia.Modules.CDK.Models;
using RestSharp;
using RestSharp.Authenticators;
using Serilog;

namespace BravoLia.Modules.CDK.Clients;

/// <summary>
/// Downloads a dealer's extracts from its BaseURL, signing in with its user name and password.
/// Each extract is GET pip-extract/{extract}/bulk?dealerId=.. the first time, and
/// pip-extract/{extract}/delta?dealerId=..&amp;deltaDate=.. (records changed since that time)
/// after. The text of each download is kept at its Paths file.
/// </summary>
internal class ServiceClient(CredentialsModel account)
{
    private readonly CredentialsModel _account = account;
    private readonly RestClient _client = new(new RestClientOptions(account.BaseURL)
    {
        Authenticator = new HttpBasicAuthenticator(account.Username, account.Password)
    });

    public async Task<IReadOnlyList<CustomerModel>> GetCustomersAsync(DateTime? since, CancellationToken ct)
    {
        var xml = await DownloadAsync("customer", since, since == null ? Paths.CustomerBulkTextPath : Paths.CustomerDeltaTextPath, ct);
        return Deserialize<CustomerModel>(xml);
    }

    public async Task<IReadOnlyList<HelpEmployeeModel>> GetHelpEmployeesAsync(DateTime? since, CancellationToken ct)
    {
        var xml = await DownloadAsync("help-employee", since, since == null ? Paths.EmployeeBulkTextPath : Paths.EmployeeDeltaTextPath, ct);
        return Deserialize<HelpEmployeeModel>(xml);
    }

    /// <summary>
    /// Closed repair orders first, then the repair order history.
    /// </summary>
    public async Task<IReadOnlyList<SRODModel>> GetRepairOrdersAsync(DateTime? since, CancellationToken ct)
    {
        var closed = SRODExtensions.ToSRODClosed(await DownloadAsync("servicerodetailclosed", since, Paths.RocBulkTextPath, ct));
        var history = SRODExtensions.ToSRODHistory(await DownloadAsync("servicerodetailhistory", since, Paths.RohBulkTextPath, ct));
        return closed.Concat(history).ToList();
    }

    private async Task<string> DownloadAsync(string extract, DateTime? since, string path, CancellationToken ct)
    {
        var request = new RestRequest($"pip-extract/{extract}/{(since == null ? "bulk" : "delta")}")
            .AddQueryParameter("dealerId", _account.DealerId);
        if (since != null)
            request.AddQueryParameter("deltaDate", since.Value.ToString("s", CultureInfo.InvariantCulture));
        Log.Debug("Downloading {Extract} for dealer {DealerId} since {Since}", extract, _account.DealerId, since);
        var response = await _client.ExecuteGetAsync(request, ct);
        // A refused log-in (401) or any other failure ends this dealer's sync.
        if (!response.IsSuccessful)
            throw new HttpRequestException($"CDK {extract} extract failed: {(int)response.StatusCode} {response.Content}");
        await File.WriteAllTextAsync(path, response.Content, ct);
        return response.Content!;
    }

    /// <summary>
    /// Reads every element named by T's XmlRoot, wherever it sits in the document.
    /// </summary>
    private static List<T> Deserialize<T>(string xml)
    {
        var root = typeof(T).GetCustomAttribute<XmlRootAttribute>()!;
        var serializer = new XmlSerializer(typeof(T));
        var items = new List<T>();
        using var reader = XmlReader.Create(new StringReader(xml));
        while (reader.ReadToFollowing(root.ElementName, root.Namespace))
        {
            using var subtree = reader.ReadSubtree();
            items.Add((T)serializer.Deserialize(subtree)!);
        }
        return items;
    }
}
