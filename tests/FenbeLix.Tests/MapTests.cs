/*
 * Drives the map page Carte through its ClusteredMap named map. The tests press image buttons by
 * name and send pin taps, map taps, camera moves and my-location clicks straight to the map. OnMap
 * starts the app and waits until the my-location button is enabled, which marks the end of the
 * map's start work, so each test begins with pins in place. Tests share Phone.Store, Settings,
 * environment variables and the current culture with the app. Those that change the store,
 * variables or culture put them back, in finally blocks or by removing the spots they added.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using FenbeLix.Server;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.GoogleMaps.Clustering;
using Xamarin.Forms.Platform.StandIn;
using Xunit;

namespace FenbeLix.Tests
{
    public class MapTests
    {
        /// <summary>Starts with the spots and waits for the map's own start work (spot refresh, location) to end.</summary>
        static Carte OnMap(bool fresh = true)
        {
            // The tests pass fresh: false to restart over the same saved settings, as the map type
            // and rating checks need.
            Phone.Start(fresh);
            var carte = Phone.Wait<Carte>();
            Phone.Until(() => MapOf(carte).UiSettings.MyLocationButtonEnabled, "the map has started");
            return carte;
        }

        static ClusteredMap MapOf(Carte carte) => Phone.Named<ClusteredMap>(carte, "map");

        /// <summary>
        /// SendClicked raises the button's Clicked handler directly, without a tap.
        /// </summary>
        static void Press(Carte carte, string name) => ((IButtonController)Phone.Named<ImageButton>(carte, name)).SendClicked();

        /// <summary>
        /// Each pin's Tag holds its spot id as a uint; Single throws if a spot has no pin or more
        /// than one.
        /// </summary>
        static Pin PinOf(Carte carte, uint reference) => MapOf(carte).Pins.Single(p => (uint)p.Tag == reference);

        [Fact]
        public void PinsOnePerStoredSpotClusteredAndTaggedWithItsReference()
        {
            var carte = OnMap();
            var map = MapOf(carte);
            var ids = Phone.Store.Spots.Select(s => s.id).OrderBy(i => i).ToList();
            // The sorted store ids must equal the sorted pin tags: one pin per spot and none
            // extra.
            Assert.Equal(ids, map.Pins.Select(p => (uint)p.Tag).OrderBy(i => i).ToList());
            // Every pin is also handed to the clustering.
            Assert.Equal(map.Pins, map.ClusteredPins);
            var spot = Phone.Store.Spots[0];
            Assert.Equal(new Position(spot.lat, spot.lon), PinOf(carte, spot.id).Position);
        }

        [Fact]
        public void AfterTheCacheDelayTheMapAddsNewSpotsAndMovesChangedOnesKeepingTheRest()
        {
            var carte = OnMap();
            var map = MapOf(carte);
            var store = Phone.Store;
            // One spot is moved and given a new date, one is left untouched, and one is added; the
            // changes are made under a lock on the store.
            Spot moved = store.Spots[1], kept = store.Spots[2];
            var keptPin = PinOf(carte, kept.id);
            // An id 100 above the largest existing one cannot clash with any stored spot.
            var added = new Spot { id = store.Spots.Max(s => s.id) + 100, lat = 47.5, lon = 1.5, lieu = "Nouveau", pays = "FR", pilote = "AirLoic", date = DateTime.Now, notes = "", video = "" };
            lock (store)
            {
                store.Spots.Add(added);
                moved.lat += 0.25;
                moved.date = DateTime.Now;
            }
            try
            {
                // Setting CacheSpot one hour beyond the cache delay makes the spot cache stale:
                // with a delay of N hours, the last fetch is placed N+1 hours ago. The map then
                // refetches when it reappears.
                Settings.CacheSpot = DateTime.Now.AddHours(-Settings.DelaisCacheSpot - 1);
                Press(carte, "geocoder");                      // the map goes away and comes back
                Phone.Click(Phone.Wait<Search>(), "Fermer");
                // The map is done once the pin count matches the store again.
                Phone.Until(() => map.Pins.Count == store.Spots.Count, "the new spot gets a pin");
                Assert.Equal(new Position(47.5, 1.5), PinOf(carte, added.id).Position);
                Assert.Equal(moved.lat, PinOf(carte, moved.id).Position.Latitude);
                // The unchanged spot keeps its very same Pin object, so the refresh updates pins
                // in place; the moved spot's pin takes its new latitude.
                Assert.Same(keptPin, PinOf(carte, kept.id));
                Assert.Contains(PinOf(carte, added.id), map.ClusteredPins);
            }
            finally
            {
                // The store is restored under the same lock so other tests see the original spots.
                lock (store)
                {
                    store.Spots.Remove(added);
                    moved.lat -= 0.25;
                }
            }
        }

        [Fact]
        public void LayersSetsTheMapTypeAndSavesItCancelChangesNothing()
        {
            var carte = OnMap();
            string answer = "Carte satellite";
            // The lambda reads answer each time an action sheet appears, so reassigning it in the
            // loop changes the next choice.
            PhoneScreen.Answer = d => d.Kind == "actionsheet" ? answer : PhoneScreen.DefaultAnswer(d);
            Press(carte, "layers");
            Phone.Until(() => MapOf(carte).MapType == MapType.Satellite, "the map turns to satellite");
            // The choice is saved by its label.
            Assert.Equal("Carte satellite", Settings.TypeMap);

            foreach (var cancel in new[] { "Annuler", null })   // the cancel button, or the sheet dismissed
            {
                answer = cancel;
                Press(carte, "layers");
                // Cancelling changes nothing observable, so the test waits for idle rather than
                // for a condition.
                Phone.Idle();
                Assert.Equal(MapType.Satellite, MapOf(carte).MapType);
                Assert.Equal("Carte satellite", Settings.TypeMap);
            }

            // A restart without fresh reloads the saved satellite type.
            Assert.Equal(MapType.Satellite, MapOf(OnMap(fresh: false)).MapType);
        }

        [Fact]
        public void TileButtonTakesTheSiteOverlayOffAndPutsItBack()
        {
            var carte = OnMap();
            var map = MapOf(carte);
            var tile = map.TileLayers.Single();
            // The site overlay builds tile URLs as cache/zoom/x/y.png under Variables.SITE: x 64,
            // y 45 at zoom 7 gives cache/7/64/45.png.
            Assert.Equal(Variables.SITE + "cache/7/64/45.png", tile.TileUri(64, 45, 7).AbsoluteUri);
            // Variables.SITE must start with the FENBELIX_SITE variable's value.
            Assert.StartsWith(Environment.GetEnvironmentVariable("FENBELIX_SITE"), Variables.SITE);
            Press(carte, "tiles");
            Assert.Empty(map.TileLayers);
            Press(carte, "tiles");
            // Putting the overlay back reuses the same layer object.
            Assert.Same(tile, map.TileLayers.Single());
        }

        [Fact]
        public void StyleComesFromTheSettingsAndParametresReplacesIt()
        {
            var map = MapOf(OnMap());
            // At start the style JSON is the normal.json file.
            Assert.Equal(JsonHelper.Load("normal.json"), map.MapStyle.JsonStyle);

            Phone.Menu("Paramètres");
            var picker = Phone.Named<Picker>(Phone.Wait<Parametres>(), "style");
            // Picking a style in Paramètres restyles the live map at once, before it is shown
            // again.
            picker.SelectedItem = ((IEnumerable<StyleMap>)picker.ItemsSource).First(s => s.fichier == "retro.json");
            Assert.Equal(JsonHelper.Load("retro.json"), map.MapStyle.JsonStyle);

            Phone.Menu("Carte");
            var carte = Phone.Wait<Carte>();
            // Coming back to the map keeps the retro style.
            Assert.Equal(JsonHelper.Load("retro.json"), MapOf(carte).MapStyle.JsonStyle);
            // Waiting for the start work again leaves no map task running when the test ends.
            Phone.Until(() => MapOf(carte).UiSettings.MyLocationButtonEnabled, "the map has started");
        }

        [Fact]
        public void ExclusionZonesAreOnTheMapAndATapShowsTheirDescription()
        {
            var map = MapOf(OnMap());
            // The map carries three exclusion polygons, and every one of them reacts to taps.
            Assert.Equal(3, map.Polygons.Count);
            Assert.All(map.Polygons, p => Assert.True(p.IsClickable));
            // A tap inside the Paris zone shows its name and rule, joined by CRLF, under
            // Informations.
            map.SendMapClicked(new Position(48.8566, 2.3522));
            var message = Phone.Message();
            Assert.Equal("Informations", message.titre);
            Assert.Equal("Paris intra-muros\r\nVol interdit (zone P 23).", message.message);
        }

        [Fact]
        public void PinTapShowsTheSpotPanelWhichOpensItsSheetAndAMapTapClosesIt()
        {
            var carte = OnMap();
            var map = MapOf(carte);
            var info = Phone.Named<InfoSpot>(carte, "info");
            Spot first = Phone.Store.Spot(1), second = Phone.Store.Spot(2);   // a mountain spot
            Pin pin1 = PinOf(carte, first.id), pin2 = PinOf(carte, second.id);

            // Selecting a pin swaps its icon to the select image. Selecting another pin puts the
            // first icon back, centres the camera on the new pin and binds the panel to that spot.
            map.SendPinClicked(pin1);
            Phone.Until(() => pin1.Icon.BundleName == "fenbelix_small_select.png", "the pin is selected");
            map.SendPinClicked(pin2);
            Phone.Until(() => map.CameraPosition.Target == pin2.Position, "the map centres on the other pin");
            Assert.Equal(("fenbelix_small.png", "fenbelix_small_select.png"), (pin1.Icon.BundleName, pin2.Icon.BundleName));
            Assert.True(info.IsVisible);
            Assert.Equal(second.id, ((POI)info.BindingContext).reference);
            Assert.Contains("Montagne", Phone.Find<Label>(info).Select(l => l.Text));

            // A map tap away from the pins hides the panel and restores the selected pin's icon.
            map.SendMapClicked(new Position(46.5, 2.5));
            Assert.False(info.IsVisible);
            Assert.Equal("fenbelix_small.png", pin2.Icon.BundleName);

            map.SendPinClicked(pin1);
            Phone.Until(() => info.IsVisible && ((POI)info.BindingContext)?.reference == first.id, "the panel shows the spot");
            // Tapping the panel opens that spot's sheet, whose binding context is set
            // asynchronously.
            Phone.Tap(info);
            var sheet = Phone.Wait<FicheSpot>();
            Phone.Until(() => (sheet.BindingContext as POI)?.reference == first.id, "the sheet shows the spot");
        }

        [Fact]
        public void MapTapShowsTheFlightCeilingAndThePlace()
        {
            // The point lies in a zone with a flight ceiling. The message joins the zone name and
            // maximum height with the place: town, department in parentheses, then country.
            MapOf(OnMap()).SendMapClicked(new Position(45.92, 6.87));
            var message = Phone.Message();
            Assert.Equal("Hauteur de vol", message.titre);
            Assert.Equal("Massif du Mont-Blanc\nHauteur de vol maximale : 150 m\r\n\r\n Chamonix-Mont-Blanc (Haute-Savoie) - France", message.message);
        }

        [Fact]
        public void MapTapWithNoCeilingOrNoCountryShowsNothing()
        {
            var map = MapOf(OnMap());
            map.SendMapClicked(new Position(45.83, 1.26));   // Limoges: no zone
            map.SendMapClicked(new Position(46.0, -9.0));    // open sea: no place
            // Idle lets both taps finish: a point with no zone and one with no place must both
            // open no SimpleDialog.
            Phone.Idle();
            Assert.DoesNotContain(PhoneScreen.Shown, p => p is SimpleDialog);
        }

        [Fact]
        public void CameraMovesSnapTheZoomToAWholeLevelAtMostSixteen()
        {
            var map = MapOf(OnMap());
            // Zoom 12.6 snaps to 13, and 18.2 is capped at 16, while the target position is kept.
            map.MoveCamera(CameraUpdateFactory.NewPositionZoom(new Position(45.5, 6.5), 12.6));
            Assert.Equal(13, map.CameraPosition.Zoom);
            map.MoveCamera(CameraUpdateFactory.NewPositionZoom(new Position(45.6, 6.5), 18.2));
            Assert.Equal(16, map.CameraPosition.Zoom);
            Assert.Equal(new Position(45.6, 6.5), map.CameraPosition.Target);
        }

        [Fact]
        public void MyLocationButtonCentresOnThePilot()
        {
            try
            {
                // FENBELIX_LOCATION gives the phone's position as latitude,longitude; it is set
                // before OnMap so the start work locates the pilot.
                Environment.SetEnvironmentVariable("FENBELIX_LOCATION", "45.9,6.12");
                var map = MapOf(OnMap());
                Phone.Until(() => map.UiSettings.MyLocationButtonEnabled && Variables.Location?.Latitude == 45.9, "the pilot is located");
                var targets = new List<Position>();
                // Recording each idle target shows whether the camera passed through any other
                // position on its way.
                map.CameraIdled += (sender, e) => targets.Add(e.Position.Target);
                map.SendMyLocationClicked();
                Assert.NotEmpty(targets);
                Assert.All(targets, target => Assert.Equal(new Position(45.9, 6.12), target));   // straight to the pilot
                Assert.Equal(new Position(45.9, 6.12), map.CameraPosition.Target);
                // The zoom after the move is a whole level, like every other camera move.
                Assert.Equal(Math.Round(map.CameraPosition.Zoom), map.CameraPosition.Zoom);
            }
            finally
            {
                Environment.SetEnvironmentVariable("FENBELIX_LOCATION", null);
            }
        }

        [Fact]
        public void PlaceSearchListsPlacesFromThreeLettersAndMovesTheMapToThePickedOne()
        {
            var carte = OnMap();
            Press(carte, "geocoder");
            var search = Phone.Wait<Search>();
            var list = Phone.Named<ListView>(search, "result");
            // With two letters no search runs and ItemsSource stays null.
            Phone.Named<SearchBar>(search, "localite").Text = "Gr";
            Phone.Idle();
            Assert.Null(list.ItemsSource);

            // From three letters on the search runs; here it returns a single Grenoble place.
            Phone.Named<SearchBar>(search, "localite").Text = "Gren";
            Phone.Until(() => list.ItemsSource != null, "the places are listed");
            var places = ((IEnumerable<LocationIQ>)list.ItemsSource).ToList();
            Assert.StartsWith("Grenoble", places.Single().lieu);
            list.SelectedItem = places[0];
            Phone.Wait<Carte>();
            // Picking a place centres the map on it at zoom 14.
            Assert.Equal(new Position(45.1885, 5.7245), MapOf(carte).CameraPosition.Target);
            Assert.Equal(14, MapOf(carte).CameraPosition.Zoom);
        }

        static AjoutSpot AddSpotForm(Carte carte, Position target)
        {
            // The plus button shows the cible target; pressing cible then opens the form for the
            // camera's target position.
            Press(carte, "plus");
            Phone.Until(() => Phone.Named<ImageButton>(carte, "cible").IsVisible, "the target appears");
            MapOf(carte).MoveCamera(CameraUpdateFactory.NewPositionZoom(target, 12));   // the user drags the map under the target
            Press(carte, "cible");
            return Phone.Wait<AjoutSpot>();
        }

        [Fact]
        public void AddSpotSignsInThenPostsTheSpotAtTheTargetWithItsPhoto()
        {
            var carte = OnMap();
            // The album holds one PNG, which FENBELIX_PHOTOS offers as the phone's photo library.
            var album = Directory.CreateDirectory(Path.Combine(Phone.Home, "album")).FullName;
            // The image is kept as base64 so the posted image can be compared with the same text.
            const string png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==";
            File.WriteAllBytes(Path.Combine(album, "lac.png"), Convert.FromBase64String(png));
            Environment.SetEnvironmentVariable("FENBELIX_PHOTOS", album);
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("fr-FR");   // a French phone writes 45,3
            try
            {
                // Adding a spot while signed out shows a dialog offering Me connecter, which opens
                // Login.
                PhoneScreen.Answer = d => d.Buttons.Contains("Me connecter") ? "Me connecter" : PhoneScreen.DefaultAnswer(d);
                Press(carte, "plus");
                Phone.SignIn(Phone.Wait<Login>(), "pilote1", "motdepasse1");
                Phone.Wait<Carte>();
                Phone.Idle();                           // the map's return work is done before the cache delay is passed

                var form = AddSpotForm(carte, new Position(45.3, 5.9));
                Phone.Named<Entry>(form, "lieu").Text = "Lac de Paladru";
                Phone.Named<Editor>(form, "description").Text = "Plage au sud du lac.";
                var image = Phone.Named<Image>(form, "image");
                Phone.Tap(image);
                Phone.Until(() => image.Source is StreamImageSource && !image.IsLoading, "the photo is shown");
                // Making the spot cache stale before submitting makes the map refetch and show the
                // new spot.
                Settings.CacheSpot = DateTime.Now.AddHours(-Settings.DelaisCacheSpot - 1);
                Phone.Click(form, "Soumettre");

                Phone.Wait<Carte>();
                var sent = Phone.Store.SpotsAdded.Last();
                // All posted fields are strings, and latitude and longitude keep a dot even under
                // fr-FR, where 45.3 would format as 45,3.
                Assert.Equal(("1", "45.3", "5.9", png, ".png"), (sent.id, sent.latitude, sent.longitude, sent.image, sent.extension));
                var added = Phone.Store.Spots.Single(s => s.lieu == "Lac de Paladru");
                Assert.Equal($"Merci ! Votre spot n° {added.id} a été ajouté.", Phone.Alerts.Last().Message);
                Assert.NotEmpty(added.photos);
                Phone.Until(() => MapOf(carte).Pins.Any(p => (uint)p.Tag == added.id), "the new spot is on the map");
            }
            finally
            {
                Environment.SetEnvironmentVariable("FENBELIX_PHOTOS", null);
                // The culture returns to invariant and the added spot leaves the store, even if an
                // assertion failed.
                CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
                lock (Phone.Store) Phone.Store.Spots.RemoveAll(s => s.lieu == "Lac de Paladru");
            }
        }

        [Fact]
        public void AddSpotFormWantsPlaceDescriptionAndPhotoOrVideo()
        {
            var carte = OnMap();
            // PseudoID 1 counts as signed in, so no login dialog comes before the form.
            Settings.PseudoID = 1;
            var form = AddSpotForm(carte, new Position(45.31, 5.91));
            var checks = new List<string>();
            // Every validation dialog's message is recorded, then dismissed with the default
            // answer.
            PhoneScreen.Answer = d => { checks.Add(d.Message); return PhoneScreen.DefaultAnswer(d); };
            Phone.Click(form, "Soumettre");
            Phone.Named<Entry>(form, "lieu").Text = "Lac";
            Phone.Click(form, "Soumettre");
            Phone.Named<Editor>(form, "description").Text = "Plage.";
            Phone.Click(form, "Soumettre");
            // The three submits report the missing fields in order: place, then description, then
            // photo or video.
            Phone.Until(() => checks.Count == 3, "three checks");
            Assert.Equal(new[] { "Le lieu est obligatoire.", "La description est obligatoire.",
                "Une photo et/ou un lien vidéo doivent être renseignés." }, checks);
            // Nothing was posted while a check failed.
            Assert.Empty(Phone.Store.SpotsAdded.Where(s => s.latitude == "45.31"));

            // A video link alone satisfies the photo-or-video rule.
            Phone.Named<Entry>(form, "video").Text = "https://www.youtube.com/watch?v=lac";
            Phone.Click(form, "Soumettre");
            Phone.Wait<Carte>();
            Assert.Equal("https://www.youtube.com/watch?v=lac", Phone.Store.SpotsAdded.Single(s => s.latitude == "45.31").video);
            // The spot added here is removed so other tests see the original store.
            lock (Phone.Store) Phone.Store.Spots.RemoveAll(s => s.lieu == "Lac");
        }

        [Fact]
        public void CompassIsHiddenWithNoSensorAndIgnOpensTheirSite()
        {
            var carte = OnMap();
            // With no compass sensor the compass image stays hidden.
            Assert.False(Phone.Named<Image>(carte, "compass").IsVisible);
            // The ign button opens its site through the launcher.
            Press(carte, "ign");
            Assert.Contains("[launcher] http://www.ign.fr/", Xamarin.Essentials.StandIn.Opened);
        }

        [Fact]
        public void TheTwentiethUseProposesToRateTheApp()
        {
            OnMap();
            Assert.DoesNotContain(Phone.Alerts, a => a.Title == "Evaluer FenbeLix");
            // With Utilisation at 19 the next start is the twentieth use, which shows the rating
            // prompt exactly once; answering Oui opens the store review.
            Settings.Utilisation = 19;
            OnMap(fresh: false);
            Assert.Equal("Oui", Phone.Alerts.Single(a => a.Title == "Evaluer FenbeLix").Answer);
            Assert.Contains("[store] listing FenbeLix", Plugin.StoreReview.StandIn.Opened);
        }
    }
}
