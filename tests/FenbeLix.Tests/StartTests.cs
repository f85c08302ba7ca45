/*
 * Checks the app's start and the two spot lists. The first start passes through the Initialisation
 * screen and downloads every spot, and a failed download is retried when the map appears again. A
 * later start shows the map at once and fetches spots only once the cache delay in Settings has
 * passed. The list tests read the POI collection bound to a page's first ListView and compare it
 * with the server Store.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.StandIn;
using Xunit;

namespace FenbeLix.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartDownloadsTheSpotsThenShowsTheMap()
        {
            Phone.Start();
            Phone.Wait<Carte>();
            // PhoneScreen.Shown records every page shown, so the first start must have gone
            // through Initialisation.
            Assert.Contains(PhoneScreen.Shown, p => p is Initialisation);
            Assert.Equal(Phone.Store.Spots.Count, POI.NbSpots);
            Assert.Equal(new[] { "Carte", "Les derniers spots", "Les spots autour", "Mes documents", "Mon matériel", "Outils",
                "Me connecter", "Créer un compte", "Paramètres", "Contactez-nous", "Informations" }, Phone.MenuEntries());
        }

        [Fact]
        public void AFailedFirstDownloadIsTriedAgainWhenTheMapNextAppears()
        {
            // With the spots handler down for the whole start, the map comes up empty.
            using (Phone.Down("spots.ashx"))
            {
                Phone.Start();
                Phone.Wait<Carte>();
                Phone.Idle();
                Assert.Equal(0, POI.NbSpots);
            }
            var map = Phone.Named<Xamarin.Forms.GoogleMaps.Map>(Phone.Current, "map");
            Phone.Menu("Paramètres");
            Phone.Wait<Parametres>();
            Phone.Menu("Carte");
            // Leaving the map and coming back triggers the download again; the count of pins must
            // reach the store's count.
            Phone.Until(() => map.Pins.Count == Phone.Store.Spots.Count, "the spots are fetched and pinned");
        }

        [Fact]
        public void SecondStartShowsTheMapAtOnceAndFetchesOnlyOnceTheDelayHasPassed()
        {
            Phone.StartWithSpots();
            var spot = Phone.Store.Spots[0];
            spot.lieu = "Lieu modifié";
            // Changes a store spot so the tests below can tell whether the app fetched again.
            spot.date = DateTime.Now;

            Phone.Start(fresh: false);
            Phone.Wait<Carte>();
            Assert.DoesNotContain(PhoneScreen.Shown, p => p is Initialisation);
            Phone.Idle();                                   // the map's start work, spot refresh included, has ended
            // Within the delay the restart keeps the local copy, so the change is not seen.
            Assert.NotEqual("Lieu modifié", POI.Select(spot.id).lieu);

            // Moves the last fetch one hour past the delay, e.g. 25 hours back for a 24-hour
            // delay, so the next start must fetch.
            Settings.CacheSpot = DateTime.Now.AddHours(-Settings.DelaisCacheSpot - 1);
            Phone.Start(fresh: false);
            Phone.Until(() => POI.Select(spot.id).lieu == "Lieu modifié", "the changed spot is fetched");
            Assert.Equal(Phone.Store.Spots.Count, POI.NbSpots);
        }

        [Fact]
        public void LatestSpotsListsTheTwentyNewestAndOpensOne()
        {
            Phone.StartWithSpots();
            Phone.Menu("Les derniers spots");
            var page = Phone.Wait<LesDerniersSpots>();
            var list = Phone.Find<ListView>(page).First();
            var spots = ((ObservableCollection<POI>)list.ItemsSource).ToList();
            // Expected order is the twenty newest store spots by date, newest first.
            var newest = Phone.Store.Spots.OrderByDescending(s => s.date).Take(20).Select(s => s.id).ToList();
            Assert.Equal(newest, spots.Select(p => p.reference).ToList());

            // Selecting the fourth item opens a sheet bound to that same POI object.
            list.SelectedItem = spots[3];
            var sheet = Phone.Wait<FicheSpot>();
            Phone.Until(() => sheet.BindingContext == spots[3], "the sheet shows the spot");
        }

        [Fact]
        public void SpotsAroundListsTheSpotsWithinTheDistanceNearestFirst()
        {
            var near = Phone.Store.Spots[0];
            try
            {
                // The location is given as invariant "lat,lon"; 0.05 degree north of the first
                // spot is about 5.6 km, which the list labels as under 6 km.
                Environment.SetEnvironmentVariable("FENBELIX_LOCATION", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1}", near.lat + 0.05, near.lon));
                Phone.StartWithSpots();
                Phone.Until(() => Variables.Location != null, "the map finds the pilot");
                Phone.Menu("Les spots autour");
                var page = Phone.Wait<SpotsAround>();
                var list = Phone.Find<ListView>(page).First();
                Phone.Until(() => list.ItemsSource != null, "the spots are listed");
                var spots = ((ObservableCollection<POI>)list.ItemsSource).ToList();
                Assert.Equal(near.id, spots[0].reference);
                Assert.Equal("à moins de 6 km.", spots[0].Acces);
                // Every listed spot is within Settings.Autour, and the list is in ascending
                // distance.
                Assert.All(spots, p => Assert.True(p.distance <= Settings.Autour));
                Assert.Equal(spots.OrderBy(p => p.distance).Select(p => p.reference), spots.Select(p => p.reference));
            }
            finally
            {
                Environment.SetEnvironmentVariable("FENBELIX_LOCATION", null);
            }
        }

        [Fact]
        public void SpotsAroundWithNoLocationListsNothing()
        {
            Phone.StartWithSpots();
            // Waits for Variables.Location to be set before opening the list.
            Phone.Until(() => Variables.Location != null, "the map gives up on the location");
            Phone.Menu("Les spots autour");
            var page = Phone.Wait<SpotsAround>();
            Phone.Idle();
            var spots = Phone.Find<ListView>(page).First().ItemsSource as ObservableCollection<POI>;
            // No source or an empty collection both count as listing nothing.
            Assert.True(spots == null || spots.Count == 0);
        }
    }
}
