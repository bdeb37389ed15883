// Stand-in for the remote services: dotnet run --project stubs/Services -- [port] [data.json]
using BravoLia.Stubs.Services;

var port = args.Length > 0 ? int.Parse(args[0]) : 5080;
var data = args.Length > 1 ? ServiceData.Load(args[1]) : new ServiceData();
await using var host = await ServicesHost.StartAsync(data, port);
Console.WriteLine($"Services listening on {host.Url}");
await Task.Delay(Timeout.Infinite);
