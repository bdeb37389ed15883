/*
 * Builds a Serilog configuration that keeps every level from Verbose up and sends events to a Seq
 * server read from configuration.
 */
using System;
using Microsoft.Extensions.Configuration;
using Serilog;
using System.Reflection;

namespace BravoLia.Modules.Commons.Utils;

public static class LogUtils
{
    public static LoggerConfiguration GetAlriVanConfiguration(IConfiguration configuration)
    {
        // Version is the version of the assembly holding this code, not of the host application.
        // The configuration is returned unbuilt, so the caller must still call CreateLogger.
        var loggerConfiguration = new LoggerConfiguration()
                                    .MinimumLevel.Verbose()
                                    .Enrich.FromLogContext()
                                    .Enrich.WithEnvironmentUserName()
                                    .Enrich.WithMachineName()
                                    .Enrich.WithProperty("Version", Assembly.GetExecutingAssembly().GetName().Version ?? new Version(-1, -1, -1))
                                    .WriteTo.Seq(configuration["Seq:ServerUrl"], apiKey: configuration["Seq:ApiKey"]);

        return loggerConfiguration;
    }
}
