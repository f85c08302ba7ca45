// Stand-in for the app's web service, weather API and place-search API: runs them on one port until stopped.
// dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080
using FenbeLix.Server;

int i = Array.IndexOf(args, "--urls");
string url = i >= 0 && i + 1 < args.Length ? args[i + 1] : args.FirstOrDefault(a => a.StartsWith("--urls="))?.Substring(7) ?? "http://127.0.0.1:5080";
var app = StubServer.Start(url);
Console.WriteLine($"FenbeLix stub server on {app.BaseUrl()} (FENBELIX_SITE, FENBELIX_WEATHER, FENBELIX_PLACES)");
app.WaitForShutdown();
