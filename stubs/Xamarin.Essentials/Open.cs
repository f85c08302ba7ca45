// Stand-in for the Xamarin.Essentials package (its netstandard build only throws): what the phone would open in another
// app, only the members FenbeLix uses. Each call prints one line ("[launcher] url", "[share] url", "[map] lat,lon name")
// and adds it to StandIn.Opened for tests to read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class StandIn
    {
        public static List<string> Opened { get; } = new List<string>();

        internal static Task Open(string line)
        {
            lock (Opened) Opened.Add(line);
            Console.WriteLine(line);
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri) => StandIn.Open("[launcher] " + uri);

        public static Task OpenAsync(Uri uri) => OpenAsync(uri.AbsoluteUri);

        public static async Task<bool> TryOpenAsync(string uri)
        {
            await OpenAsync(uri);
            return true;
        }
    }

    public class ShareTextRequest
    {
        public string Uri { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request) => StandIn.Open("[share] " + request.Uri);
    }

    public class MapLaunchOptions
    {
        public string Name { get; set; }
    }

    public static class Map
    {
        public static Task OpenAsync(Location location, MapLaunchOptions options) => StandIn.Open(
            string.Format(CultureInfo.InvariantCulture, "[map] {0},{1} {2}", location.Latitude, location.Longitude, options?.Name));
    }
}
