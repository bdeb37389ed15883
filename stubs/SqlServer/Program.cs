// Stand-in for Microsoft SQL Server: console host. Usage: dotnet run --project stubs/SqlServer -- [port] [dataDir] [schemaDir]
using BravoLia.Stubs.SqlServer;

int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
string dataDir = args.Length > 1 ? args[1] : Path.Combine(Directory.GetCurrentDirectory(), "sqlserver-data");
string? schemaDir = args.Length > 2 ? args[2] : null;

using var stub = new SqlServerStub(dataDir, schemaDir, port);
stub.Start();
Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1,{stub.Port} (data: {Path.GetFullPath(dataDir)})");
Console.WriteLine(stub.ConnectionString("master"));
using var done = new ManualResetEventSlim();
Console.CancelKeyPress += (_, e) => { e.Cancel = true; done.Set(); };
AppDomain.CurrentDomain.ProcessExit += (_, _) => done.Set();
done.Wait();
