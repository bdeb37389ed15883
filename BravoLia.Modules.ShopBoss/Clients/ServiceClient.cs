/*
 * Fetches repair orders for one shop from the ShopBoss invoices API. It walks a date range in
 * 15-day windows and yields one batch per window as an async stream. Each request carries the shop
 * ID and key from the CredentialsModel given at construction and asks for XML. A window whose body
 * reports that no invoices were found is logged and skipped rather than yielded.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using BravoLia.Modules.Commons.Utils;
using BravoLia.Modules.ShopBoss.Models;
using RestSharp;
using Serilog;
using Serilog.Context;

namespace BravoLia.Modules.ShopBoss.Clients;

internal partial class ServiceClient
{
    private readonly CredentialsModel _item;

    private RestClient Client { get; }

    public ServiceClient(CredentialsModel item, string? baseUrl = null)
    {
        _item = item;
        // Without a base URL, the public ShopBoss host is used.
        Client = RestClientUtils.CreateRestClient(baseUrl ?? "https://www.shopbosspro.com", false, true);
    }

    public async IAsyncEnumerable<IReadOnlyCollection<Repairorder>> GetInvoiceAsync(DateTime? startDate, DateTime endDate, [EnumeratorCancellation]CancellationToken ct)
    {
        // The scan starts one day before startDate, or 60 days back from today when none is given.
        // A start later than endDate is pulled back to it, which gives a single window that starts
        // and ends on endDate.
        var current = startDate?.AddDays(-1) ?? DateTime.Today.AddDays(-60);
        if (current > endDate) current = endDate;
        while (true)
        {
            // Windows share their boundary day. With a start on day 9 and an end on day 40, the
            // requests cover days 9–24, 24–39 and 39–40; current then reaches endDate and the loop
            // stops.
            var end = current.AddDays(15);
            if (end > endDate) end = endDate;
            // Start and End are attached to every log event written while this window is handled.
            using var _ = LogContext.PushProperty("Start", current);
            using var __ = LogContext.PushProperty("End", end);
            var request = new RestRequest("/sbp/api/invoices/")
                          .AddQueryParameter("shopid", _item.ShopID)
                          .AddQueryParameter("key", _item.Key)
                          .AddQueryParameter("startdate", current.ToString("yyyy-MM-dd"))
                          .AddQueryParameter("enddate", end.ToString("yyyy-MM-dd"));
            request.RequestFormat = DataFormat.Xml;
            var invoice = await Client.ExecuteGetAsync<InvoiceResponseModel>(request, ct);
            var n = invoice.Data?.Repairorders?.Repairorder?.Count ?? 0;
            // This check reads the raw body, not the parsed data. The captured response message,
            // if there is one, is logged before moving on to the next window.
            if (invoice.Content.Contains("NO INVOICES FOUND"))
            {
                var match = RegexNoInvoiceFound().Match(invoice.Content);
                if (match.Success)
                {
                    Log.Debug(match.Groups[1].Value);
                }
                current = end;
                if (current < endDate) continue;
                yield break;
            }
            
            Log.Debug("{Count} ro found", n);
            yield return invoice.Data.Repairorders.Repairorder;
            current = end;
            // An empty window without that message is passed on, and the scan goes on.
            if (current >= endDate) yield break;
        }
    }

    /// <summary>
    /// Captures the text between the responsemessage tags on a single line; group 1 is what gets
    /// logged.
    /// </summary>
    [GeneratedRegex("<responsemessage>(.*)</responsemessage>")]
    private static partial Regex RegexNoInvoiceFound();
}
