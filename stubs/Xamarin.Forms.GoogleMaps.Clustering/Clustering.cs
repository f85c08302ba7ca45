// Stand-in for the Xamarin.Forms.GoogleMaps.Clustering package (not served by NuGet): a renderer stand-in holding the
// clustered map's state, only the members FenbeLix uses. The clusters are drawn from the pins there at the last Cluster().
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.GoogleMaps;

namespace Xamarin.Forms.GoogleMaps.Clustering
{
    public class ClusterOptions
    {
        // Cluster size → colour of clusters from that size up.
        public IDictionary<int, Color> Buckets { get; private set; } = new Dictionary<int, Color>();

        // Clusters drawn as coloured circles with their count in this colour.
        public Color TextColor { get; private set; } = Color.Default;

        public void SetBuckets(Dictionary<int, Color> buckets) => Buckets = buckets;

        public void SetRenderUsingColors(Color textColor) => TextColor = textColor;
    }

    public class ClusteredMap : Map
    {
        public ClusterOptions ClusterOptions { get; } = new ClusterOptions();

        public IReadOnlyList<Pin> ClusteredPins { get; private set; } = new List<Pin>();

        public void Cluster() => ClusteredPins = Pins.ToList();
    }
}
