// Stand-in for the app's outside services on one local port: its web service (ws-3.5, photos, tiles, pages),
// the weather API (data/2.5) and the place-search API (v1). Start it in-process with StubServer.Start.
using System.Text.Encodings.Web;
using System.Text.Json;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace FenbeLix.Server;

public static class StubServer
{
    internal static readonly JsonSerializerOptions Json = new() { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    /// <summary>A 1x1 transparent PNG: photos, tiles and the empty photo.</summary>
    internal static readonly byte[] Png = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

    /// <summary>Starts a server on url (port 0 picks a free one) with a fresh store loaded from the data files.</summary>
    public static WebApplication Start(string url = "http://127.0.0.1:5080")
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls(url);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var store = Server.Store.Load();
        builder.Services.AddSingleton(store);
        var app = builder.Build();
        app.Use(async (context, next) =>
        {
            bool down;
            lock (store) down = store.Unavailable.Contains(context.Request.Path.Value.Split('/').Last());
            if (down) context.Response.StatusCode = 503;
            else await next();
        });
        WebService.Map(app, store);
        Weather.Map(app, store);
        Places.Map(app, store);
        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    /// <summary>The store of a started server: its data and what it received.</summary>
    public static Server.Store Store(this WebApplication app) => app.Services.GetRequiredService<Server.Store>();

    /// <summary>The bound address with a final slash, e.g. "http://127.0.0.1:41234/": the value of FENBELIX_SITE, _WEATHER and _PLACES.</summary>
    public static string BaseUrl(this WebApplication app) =>
        app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First().TrimEnd('/') + "/";

    internal static IResult Ok(object o, int status = 200) => Results.Json(o, Json, statusCode: status);
}
