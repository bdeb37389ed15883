using System;
using System.IO;

namespace BravoLia.Modules.CDK.Models;

/// <summary>
/// Provides paths to the directories and files used for data, logs, and configuration settings 
/// within the CDK module.
/// </summary>
/// <remarks>This static class centralizes the paths to the directories used by the CDK module, including data
/// directories, log directories, and configuration settings. Developers can use these paths to access or manage
/// resources related to the CDK module.</remarks>
public static class Paths
{
    /// <summary>
    /// Lazy defers the lookup and the folder creation until the first read of Value. Every static
    /// path below reads Value while the class initializes, so the first touch of any member of
    /// Paths creates the folder. CreateDirectory also returns normally if the folder already
    /// exists, so the Exists check only skips a redundant call.
    /// </summary>
    public static Lazy<string> DataDirectory { get; } = new(() =>
    {
        string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "AlriVan", "CDK");
        if (!Directory.Exists(path))
        {
            _ = Directory.CreateDirectory(path);
        }
        return path;
    });

    /// <summary>
    /// Only the data folder is created here; Logs is just a path, and whatever writes the log files
    /// has to create it or cope with its absence.
    /// </summary>
    public static string LogsDirectory { get; } = Path.Combine(DataDirectory.Value, "Logs");

    /// <summary>
    /// The trailing hyphen before the extension leaves room for a rolling suffix to be inserted by
    /// the logger that uses these names, for example servicelogs-20240101.txt. The same pattern
    /// applies to the other log paths.
    /// </summary>
    public static string ServiceLogsPath { get; } = Path.Combine(LogsDirectory, "servicelogs-.txt");

    public static string WindowsServiceLogsPath { get; } = Path.Combine(LogsDirectory, "logs-.txt");

    public static string AppLogsPath { get; } = Path.Combine(LogsDirectory, "applogs-.txt");

    public static string RequestLogsPath { get; } = Path.Combine(LogsDirectory, "requestlog-.txt");

    public static string ResponseLogsPath { get; } = Path.Combine(LogsDirectory, "responselog-.txt");

    /// <summary>
    /// This is a relative path, so it resolves against the process working directory, not against
    /// the data folder or the executable folder.
    /// </summary>
    public static string SettingsPath { get; } = "appsettings.json";

    /// <summary>
    /// Bulk and delta extracts for customers and employees each get a fixed file name in the data
    /// folder, so a later extract of the same kind reuses the same path.
    /// </summary>
    public static string CustomerBulkTextPath { get; } = Path.Combine(DataDirectory.Value, "cust-bulk.txt");

    public static string CustomerDeltaTextPath { get; } = Path.Combine(DataDirectory.Value, "cust-delta.txt");

    public static string EmployeeBulkTextPath { get; } = Path.Combine(DataDirectory.Value, "emp-bulk.txt");

    public static string EmployeeDeltaTextPath { get; } = Path.Combine(DataDirectory.Value, "emp-delta.txt");

    public static string RohBulkTextPath { get; } = Path.Combine(DataDirectory.Value, "roh-bulk.txt");

    public static string RocBulkTextPath { get; } = Path.Combine(DataDirectory.Value, "roc-bulk.txt");

}
