using System.Linq;
using Xunit;

namespace FenbeLix.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartDownloadsTheSpotsThenShowsTheMap()
        {
            Phone.Start();
            var carte = Phone.Wait<Carte>();
            Assert.Equal(Phone.Store.Spots.Count, POI.NbSpots);
            Assert.Contains("Me connecter", Phone.MenuEntries());
        }
    }
}
