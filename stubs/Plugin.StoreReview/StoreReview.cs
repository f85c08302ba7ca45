// Stand-in for the Plugin.StoreReview package (not served by NuGet): only the members FenbeLix uses. Opening the store
// page prints "[store] listing <id>" and adds that line to StandIn.Opened for tests to read.
using System;
using System.Collections.Generic;

namespace Plugin.StoreReview
{
    public static class StandIn
    {
        public static List<string> Opened { get; } = new List<string>();
    }

    public class StoreReview
    {
        public void OpenStoreListing(string appId)
        {
            var line = "[store] listing " + appId;
            lock (StandIn.Opened) StandIn.Opened.Add(line);
            Console.WriteLine(line);
        }
    }

    public static class CrossStoreReview
    {
        public static StoreReview Current { get; } = new StoreReview();
    }
}
