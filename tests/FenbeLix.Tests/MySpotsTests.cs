/*
 * Signs in as pilote1 and checks the pilot's pages against the stub server's store: the list of
 * the pilot's own spots, the spot editor and the favourites. SignInAndOpen restarts the app before
 * signing in. SignInAndOpenOnly keeps the phone's data, so a test can change that data first.
 * Choose must be set before a list item is selected, because the selection raises the action sheet
 * it answers.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.StandIn;
using Xunit;

namespace FenbeLix.Tests
{
    public class MySpotsTests
    {
        /// <summary>Starts with the spots, signs in as pilote1 through the menu and opens a menu entry.</summary>
        static ListView SignInAndOpen<T>(string entry) where T : Page
        {
            Phone.StartWithSpots();
            return SignInAndOpenOnly<T>(entry);
        }

        static ListView SignInAndOpenOnly<T>(string entry) where T : Page
        {
            Phone.SignIn("pilote1", "motdepasse1");
            Phone.Menu(entry);
            return Phone.Named<ListView>(Phone.Wait<T>(), "ls");
        }

        /// <summary>
        /// A list not yet filled has a null ItemsSource and gives an empty list.
        /// </summary>
        static List<POI> Items(ListView list) => ((ObservableCollection<POI>)list.ItemsSource)?.ToList() ?? new List<POI>();

        static void Choose(string choice) =>
            PhoneScreen.Answer = d => d.Kind == "actionsheet" ? choice : PhoneScreen.DefaultAnswer(d);

        static ModifSpot OpenModif(out POI spot)
        {
            var list = SignInAndOpen<MesSpots>("Mes spots");
            spot = Items(list)[0];
            Choose("Modifier le spot");
            list.SelectedItem = spot;
            var page = Phone.Wait<ModifSpot>();
            Phone.Idle();                               // the spot is loaded into every field
            return page;
        }

        [Fact]
        public void MySpotsListsThePilotsSpotsNewestFirstAndShowsOne()
        {
            var list = SignInAndOpen<MesSpots>("Mes spots");
            // The list must hold exactly the pilot's spots from the server, newest first.
            var mine = Phone.Store.Spots.Where(s => s.pilote == "pilote1").OrderByDescending(s => s.date).Select(s => s.id);
            Assert.Equal(mine, Items(list).Select(p => p.reference));
            Choose("Voir le spot");
            // The list needs at least three spots, and the sheet must then show the third.
            list.SelectedItem = Items(list)[2];
            var sheet = Phone.Wait<FicheSpot>();
            Phone.Until(() => sheet.BindingContext == Items(list)[2], "the sheet shows the spot");
        }

        [Fact]
        public void ModifySpotLoadsTheSpotPostsTheChangeAndTheServerHasIt()
        {
            var page = OpenModif(out POI spot);
            var x = Phone.Store.Spot(spot.reference);
            // The store's spot is shared with other tests, so its place and date are saved here
            // and put back in finally.
            var (lieu, date, type) = (x.lieu, x.date, x.type);
            try
            {
                Assert.Equal(EnumHelper<tTypeSpot>.GetDisplayValue(spot.type_spot), Phone.Named<Picker>(page, "type").SelectedItem);
                Assert.Equal(EnumHelper<tAccessibilité>.GetDisplayValue(spot.acces), Phone.Named<Picker>(page, "acces").SelectedItem);
                Assert.Equal("France", Phone.Named<Picker>(page, "pays").SelectedItem);
                Assert.Equal((x.lieu, x.notes, x.video), (Phone.Named<Entry>(page, "lieu").Text, Phone.Named<Editor>(page, "description").Text, Phone.Named<Entry>(page, "video").Text));
                Assert.Equal(spot.ImageUri, ((UriImageSource)Phone.Named<Image>(page, "image").Source).Uri);

                Phone.Named<Entry>(page, "lieu").Text = "Carrière de Volvic - front nord";
                // Only alerts shown after this count are searched, so an older alert from this
                // page can't match.
                int n = Phone.Alerts.Count;
                Phone.Click(page, "Soumettre");
                Phone.Wait<MesSpots>();
                Assert.Equal("Votre spot a été modifié.", Phone.Alerts.Skip(n).First(a => a.Page == page).Message);
                var sent = Phone.Store.SpotsModified.Last();
                // The last posted change carries id 1, the spot's reference, the country code
                // rather than the name the picker showed, and the unchanged notes.
                Assert.Equal(("1", spot.reference.ToString(), "FR", x.notes), (sent.id, sent.reference, sent.pays, sent.description));
                Assert.Equal("Carrière de Volvic - front nord", x.lieu);
                // The edit changes the place on the server without touching the type.
                Assert.Equal(type, x.type);
            }
            finally
            {
                (x.lieu, x.date) = (lieu, date);
            }
        }

        [Fact]
        public void ModifySpotRequiresThePlaceAndTheDescription()
        {
            var page = OpenModif(out _);
            int posted = Phone.Store.SpotsModified.Count;
            foreach (var (entry, message) in new[] { ("lieu", "Le lieu est obligatoire."), ("description", "La description est obligatoire.") })
            {
                var input = (InputView)page.FindByName(entry);
                var text = input.Text;
                // A single space must be refused just like an empty field.
                input.Text = " ";
                int n = Phone.Alerts.Count;
                Phone.Click(page, "Soumettre");
                Assert.Equal(message, Phone.Alerts.Skip(n).First(a => a.Page == page).Message);
                // Putting the text back leaves only the next field empty in the next round.
                input.Text = text;
            }
            Assert.Same(page, Phone.Current);
            Assert.Equal(posted, Phone.Store.SpotsModified.Count);
        }

        [Fact]
        public void MyFavouritesListsThemRemovesOneOnTheServerAndOpensOne()
        {
            var list = SignInAndOpen<MesFavoris>("Mes spots favoris");
            var favorites = Phone.Store.Pilot(1).favorites;
            var before = favorites.ToList();
            try
            {
                // The favourites arrive after the page is shown, so this waits for ItemsSource.
                Phone.Until(() => list.ItemsSource != null, "the favourites are listed");
                // Unlike Mes spots, favourites are listed oldest first by the spot's date.
                Assert.Equal(before.OrderBy(f => Phone.Store.Spot(f).date), Items(list).Select(p => p.reference));

                var removed = Items(list)[1];
                var cell = ((ITemplatedItemsView<Cell>)list).TemplatedItems[1];
                ((IMenuItemController)cell.ContextActions.Single(m => m.Text == "Supprimer")).Activate();
                Phone.Until(() => !Items(list).Contains(removed), "the favourite leaves the list");
                // The server's own favourite list loses exactly that spot.
                Assert.DoesNotContain(removed.reference, favorites);
                Assert.Equal(before.Count - 1, favorites.Count);

                // After the removal, item 1 is the spot that was third.
                list.SelectedItem = Items(list)[1];
                var sheet = Phone.Wait<FicheSpot>();
                Phone.Until(() => sheet.BindingContext == Items(list)[1], "the sheet shows the spot");
            }
            finally
            {
                // The list is refilled in place, because the store keeps this same list object.
                favorites.Clear();
                favorites.AddRange(before);
            }
        }

        [Fact]
        public void MyFavouritesSkipsTheSpotsNotStoredOnThePhone()
        {
            Phone.StartWithSpots();
            var gone = Phone.Store.Pilot(1).favorites[0];
            // The first favourite is deleted from the phone's spots after the start. The sign-in
            // below does not restart the app, so the deletion stays.
            POI.Select(gone).Delete();
            var list = SignInAndOpenOnly<MesFavoris>("Mes spots favoris");
            Phone.Until(() => list.ItemsSource != null, "the favourites are listed");
            // Both sides are sorted by reference, so the check covers which favourites are listed,
            // not their order.
            Assert.Equal(Phone.Store.Pilot(1).favorites.Skip(1).OrderBy(f => f), Items(list).Select(p => p.reference).OrderBy(f => f));
        }
    }
}
