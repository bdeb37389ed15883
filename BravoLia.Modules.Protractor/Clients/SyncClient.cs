/*
 * Pulls records from a remote service for a time window and writes them to the database in chunks.
 * The window starts at the stored timestamp for this account, or 30 days back on the first run,
 * and ends at the moment the sync starts. Each page from the service feeds five exporters, one per
 * record kind, and each exporter is seeded with the records the database already lists as
 * exported. The new timestamp is saved only after every exporter has been finalized.
 */
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.Protractor.Models;
using Microsoft.Extensions.Configuration;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BravoLia.Modules.Protractor.Clients
{
    internal class SyncClient : ISyncClient
    {
        public Action<string>? ReportProgress { get; set; }

        private readonly string _appName = "Protractor";

        /// <summary>
        /// Shared by all five exporters as their chunk size.
        /// </summary>
        private readonly int _chunkSize = 100;

        private readonly DatabaseClient _database;

        private readonly ServiceClient _service;

        private readonly CredentialsModel _item;

        public SyncClient(DatabaseClient database, CredentialsModel account, IConfiguration configuration)
        {
            _database = database;
            _service = new ServiceClient(configuration);
            _item = account;
        }

        public async Task SyncAsync(CancellationToken ct)
        {
            await SendDataAsync(ct);
        }

        private async Task SendDataAsync(CancellationToken ct)
        {
            ReportProgress?.Invoke("Sending data...");

            // Only the invoice table's timestamp is read and written, yet it sets the window for
            // all five record kinds.
            string tableName = "invoice";
            var start = await GetLastUpdatedOnAsync(tableName, ct);

            // Each set uses its type's comparer, so two records count as equal by that comparer's
            // rule rather than by reference.
            var contacts = await _database.GetExportedContactsAsync(_item, ct).ToHashSetAsync(new Models.ContactComparer(), ct);
            var invoices = await _database.GetExportedInvoicesAsync(_item, ct).ToHashSetAsync(new Models.InvoiceComparer(), ct);
            var packages = await _database.GetExportedPackagesAsync(_item, ct).ToHashSetAsync(new Models.ServicePackageComparer(), ct);
            var services = await _database.GetExportedServiceItemsAsync(_item, ct).ToHashSetAsync(new Models.ServiceItemComparer(), ct);
            var appointments = await _database.GetExportedAppointmentsAsync(_item, ct).ToHashSetAsync(new Models.AppointmentComparer(), ct);
            BatchExporter<ContactExportModel> contactExporter = new(contacts, _chunkSize) { ExportDataAsync = _database.ExportContactsAsync };
            BatchExporter<InvoiceExportModel> invoiceExporter = new(invoices, _chunkSize) { ExportDataAsync = _database.ExportInvoicesAsync };
            BatchExporter<ServicePackagesExportModel> packageExporter = new(packages, _chunkSize) { ExportDataAsync = _database.ExportPackagesAsync };
            BatchExporter<ServiceItemExportModel> serviceExporter = new(services, _chunkSize) { ExportDataAsync = _database.ExportServicesAsync };
            BatchExporter<AppointmentExportModel> appointmentExporter = new(appointments, _chunkSize) { ExportDataAsync = _database.ExportAppointmentsAsync };
            // Captured once before fetching, so it is both the window end and the next start, and
            // changes made after it fall into the next run's window.
            var now = DateTime.UtcNow;
            
            // A null start means no timestamp is stored, so the window opens 30 days before
            // today's date.
            await foreach (var xml in _service.GetDataAsync(_item, start ?? DateTime.Today.AddDays(-30), now, ct))
            {
                await contactExporter.AddRangeDataAsync(xml.Contacts, ct);
                await invoiceExporter.AddRangeDataAsync(xml.Invoices, ct);
                await packageExporter.AddRangeDataAsync(xml.ServicePackages, ct);
                await serviceExporter.AddRangeDataAsync(xml.ServiceItems, ct);
                await appointmentExporter.AddRangeDataAsync(xml.Appointments, ct);
            }
            // Finalized only after the service has returned its last page.
            await contactExporter.FinalAsync(ct);
            await invoiceExporter.FinalAsync(ct);
            await packageExporter.FinalAsync(ct);
            await serviceExporter.FinalAsync(ct);
            await appointmentExporter.FinalAsync(ct);

            // Saved last, so a failure or cancellation above keeps the old timestamp and the next
            // run repeats the same window.
            await SetLastUpdatedOnAsync(tableName, now, ct);
        }

        private Task<DateTime?> GetLastUpdatedOnAsync(string tableName, CancellationToken ct)
        {
            // The app name, account BigID and table name together identify the stored timestamp.
            return _database.GetLastUpdatedOnAsync(_appName, _item.BigID, tableName, ct);
        }

        private Task SetLastUpdatedOnAsync(string tableName, DateTime lastUpdated, CancellationToken ct)
        {
            return _database.SetLastUpdatedOnAsync(_appName, _item.BigID, tableName, lastUpdated, ct);
        }
    }
}
