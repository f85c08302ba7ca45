/*
 * Drives the app through the Phone harness to check the spot sheet, the pages it opens and pilot
 * profiles. Each test starts the app with spots and opens a sheet through Open: first the map pin,
 * then the info panel, then a tap. It then acts on the sheet's buttons and checks screens, alerts,
 * the lines recorded in StandIn.Opened and the fake server's Store. Tests that change shared Store
 * data (spots, pilots, comments, favourites, evaluation) put it back in a finally block, so later
 * tests see the same data. BackToSheet empties the KP table before an action, so waiting for six
 * rows proves that the sheet reloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeLix.Server;
using FFImageLoading.Forms;
using UXDivers.Grial;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace FenbeLix.Tests
{
    /// <summary>The spot sheet (FicheSpot) and the pages it opens, and the pilot's profile.</summary>
    public class SpotSheetTests
    {
        /// <summary>
        /// Base address of the fake server; expected photo and page addresses are built from it,
        /// e.g. Site + "photos/normal/" + a photo's file name.
        /// </summary>
        static string Site => Phone.Server.BaseUrl();

        /// <summary>Opens a spot's sheet from its map pin and the info panel; waits until the whole sheet shows it
        /// (filled: false, a sheet that fails to load: returns at the tap, before its error message).</summary>
        static FicheSpot Open(uint id, bool filled = true)
        {
            var carte = Phone.Wait<Carte>();
            var map = Phone.Named<Xamarin.Forms.GoogleMaps.Map>(carte, "map");
            // Pins carry the spot id as a uint Tag; waiting here avoids clicking before the spots
            // have been pinned.
            Phone.Until(() => map.Pins.Any(p => (uint)p.Tag == id), "the spot's pin is on the map");
            var info = Phone.Named<InfoSpot>(carte, "info");
            // Keeps the panel's current context so the wait below needs a new context object, not
            // just a panel that already happened to show this spot.
            var shown = info.BindingContext;
            map.SendPinClicked(map.Pins.First(p => (uint)p.Tag == id));
            Phone.Until(() => info.BindingContext != shown && (info.BindingContext as POI)?.reference == id, "the info panel shows the spot");
            Phone.Tap(info);
            // When filled is false the caller expects the sheet's load to fail, so it returns null
            // right after the tap and checks the error message itself.
            if (!filled)
                return null;
            var sheet = Phone.Wait<FicheSpot>();
            // The sheet counts as filled once its last label is bound to a POI.
            Phone.Until(() => Phone.Find<Label>(sheet).Last().BindingContext is POI, "the sheet shows the spot");
            return sheet;
        }

        static bool Opened(string line)
        {
            // Locks on the list itself while reading; tests match whole lines exactly, such as
            // "[launcher] " followed by an address.
            lock (StandIn.Opened) return StandIn.Opened.Contains(line);
        }

        /// <summary>
        /// Message of the newest alert, or null when no alert has been shown.
        /// </summary>
        static string LastAlert() => Phone.Alerts.LastOrDefault()?.Message;

        /// <summary>The phone's back button.</summary>
        static void Back(Page page) => page.Navigation.PopAsync();

        /// <summary>Does what brings the sheet back on screen and waits for the reload it then makes (it rewrites the KP table).</summary>
        static void BackToSheet(Action action)
        {
            // Emptying KP first means a count of six can only come from a reload caused by the
            // action, not from the rows written when the sheet first opened.
            Variables.db.DeleteAll<KP>();
            action();
            Phone.Wait<FicheSpot>();
            // Six rows are today and the five following days, as the first test checks.
            Phone.Until(() => Variables.db.Table<KP>().Count() == 6, "the sheet is reloaded");
        }

        [Fact]
        public void OpeningShowsTheSpotItsPhotosItsCommentsAndReplacesTheKpTable()
        {
            Phone.StartWithSpots();
            // An old row dated a year back with index 9; the later check that only the six days
            // from today remain shows that opening replaced the table rather than adding to it.
            Variables.db.Insert(new KP { date = DateTime.Today.AddYears(-1), indice = 9 });
            var spot = Phone.Store.Spot(1);
            var sheet = Open(1);

            // Today and the next five days, e.g. D, D+1 … D+5, compared in date order.
            var days = Enumerable.Range(0, 6).Select(d => DateTime.Today.AddDays(d)).ToList();
            Assert.Equal(days, Variables.db.Table<KP>().OrderBy(k => k.date).Select(k => k.date).ToList());
            // Each day's stored indice must equal the server's KpOf value for that day, compared
            // as double.
            Assert.Equal(days.Select(d => (double)Phone.Store.KpOf(d)), days.Select(d => KP.Select(d).indice));

            var texts = Phone.Find<Label>(sheet).Select(l => l.Text).ToList();
            // Expected labels: the date as dd/MM/yyyy, the place with its country in brackets, the
            // pilot, fixed text for this spot's fields, its notes and the comment count.
            var shown = new[] { spot.date.ToString("dd/MM/yyyy"), $"{spot.lieu} ({spot.pays})", spot.pilote, "Eau", "Accès direct en voiture", "120 m. max.", spot.notes, $"{spot.comments.Count} commentaire(s)" };
            foreach (var text in shown)
                Assert.Contains(text, texts);
            var photos = spot.photos.Select(p => Site + "photos/normal/" + p).ToList();
            // The first photo is the sheet's first CachedImage; the remaining photos sit in the
            // single Repeater, in their stored order.
            Assert.Equal(photos[0], ((UriImageSource)Phone.Find<CachedImage>(sheet).First().Source).Uri.AbsoluteUri);
            Assert.Equal(photos.Skip(1), Phone.Find<CachedImage>(Phone.Find<Repeater>(sheet).Single()).Select(i => ((UriImageSource)i.Source).Uri.AbsoluteUri));

            var list = Phone.Find<ListView>(sheet).Single();
            Assert.True(list.IsVisible);
            var comments = ((IEnumerable<COMMENTAIRE>)list.ItemsSource).ToList();
            // Store comments are arrays of date, pseudo and text; joining them with | compares
            // both lists field by field and in order.
            Assert.Equal(spot.comments.Select(c => c[0] + "|" + c[1] + "|" + c[2]), comments.Select(c => c.date + "|" + c.pseudo + "|" + c.texte));
            // A pilot with a non-empty avatar gets it under photos/normal/; an unknown pilot or an
            // empty avatar gets the blank image.
            string Avatar(string pseudo) => Phone.Store.Pilot(pseudo)?.avatar is string a && a != "" ? Site + "photos/normal/" + a : Site + "img/photo-vide.png";
            Assert.Equal(spot.comments.Select(c => Avatar(c[1])), comments.Select(c => c.avatar));
        }

        [Fact]
        public void ASpotWithNoCommentHidesTheListAndAServerErrorIsShown()
        {
            Phone.StartWithSpots();
            var sheet = Open(4);
            // Spot 4 has no comments, so the list is hidden while the count label still reads
            // zero.
            Assert.False(Phone.Find<ListView>(sheet).Single().IsVisible);
            Assert.Contains("0 commentaire(s)", Phone.Find<Label>(sheet).Select(l => l.Text));
            Back(sheet);

            var spot = Phone.Store.Spot(2);
            // Removing spot 2 from the store makes the server answer 404 for its sheet; the
            // finally block reinserts it at index 1.
            lock (Phone.Store) Phone.Store.Spots.Remove(spot);
            try
            {
                Open(2, filled: false);
                var message = Phone.Message();
                Assert.Equal("Erreur Fiche spots.", message.titre);
                Assert.StartsWith("Une erreur est intervenue : ", message.message);
                Assert.Contains("404", message.message);
                // After the error the sheet stays on screen with no binding context.
                Assert.Null(Phone.Wait<FicheSpot>().BindingContext);
            }
            finally
            {
                lock (Phone.Store) Phone.Store.Spots.Insert(1, spot);
            }
        }

        [Fact]
        public void PhotoZoomDoublesAndBackThenCloses()
        {
            Phone.StartWithSpots();
            var photos = Phone.Store.Spot(1).photos;
            var sheet = Open(1);
            Phone.Tap(Phone.Find<CachedImage>(sheet).First());
            var preview = Phone.Wait<ImagePreview>();
            var img = Phone.Named<CachedImage>(preview, "img");
            Assert.Equal(Site + "photos/normal/" + photos[0], ((UriImageSource)img.Source).Uri.AbsoluteUri);
            Phone.Tap(img);
            // Each tap on the preview image toggles its scale between 1 and 2.
            Phone.Until(() => img.Scale == 2, "the photo is zoomed 2x");
            Phone.Tap(img);
            Phone.Until(() => img.Scale == 1, "the photo is back to its size");
            // The preview's single label closes it, which returns to the sheet and makes it
            // reload.
            BackToSheet(() => Phone.Tap(Phone.Find<Label>(preview).Single()));

            // The last image in the Repeater must open the preview on the spot's last photo.
            Phone.Tap(Phone.Find<CachedImage>(Phone.Find<Repeater>(sheet).Single()).Last());
            preview = Phone.Wait<ImagePreview>();
            Assert.Equal(Site + "photos/normal/" + photos.Last(), ((UriImageSource)Phone.Named<CachedImage>(preview, "img").Source).Uri.AbsoluteUri);
        }

        [Fact]
        public void AYouTubeVideoPlaysInTheSheetAndClosesBackToIt()
        {
            Phone.StartWithSpots();
            var sheet = Open(2);
            // Keeps only visible buttons with that glyph; a sheet can hold that button hidden, as
            // the later test shows for a spot without a video.
            Phone.Click(Phone.Find<Button>(sheet).First(b => b.IsVisible && b.Text == "\uE9C5"));
            var video = Phone.Wait<VideoPreview>();
            // The video page's HTML must embed the spot's YouTube id with autoplay turned on.
            Assert.Contains("src='https://www.youtube.com/embed/FbxSpot0002?autoplay=1'", ((HtmlWebViewSource)Phone.Named<WebView>(video, "video").Source).Html);
            BackToSheet(() => Phone.Tap(Phone.Find<Label>(video).Single()));
        }

        [Fact]
        public void AnotherVideoLinkGoesToTheLauncherAndASpotWithoutVideoHidesTheButton()
        {
            // The video address is changed before the app starts, so the download picks it up; the
            // finally block empties it again.
            var spot = Phone.Store.Spot(3);
            spot.video = "https://vimeo.com/76979871";
            try
            {
                Phone.StartWithSpots();
                var sheet = Open(3);
                Phone.Click(sheet, "\uE9C5");
                // An address that is not YouTube goes to the launcher, and the sheet stays the
                // current page.
                Phone.Until(() => Opened("[launcher] https://vimeo.com/76979871"), "the link is opened");
                Assert.IsType<FicheSpot>(Phone.Current);
                Back(sheet);
                // Spot 4 has no video, so its button with that glyph is hidden.
                Assert.False(Phone.Find<Button>(Open(4)).First(b => b.Text == "\uE9C5").IsVisible);
            }
            finally
            {
                spot.video = "";
            }
        }

        [Fact]
        public void KpButtonShowsTheKpDialogAndFermerClosesIt()
        {
            Phone.StartWithSpots();
            var sheet = Open(1);
            Phone.Click(sheet, "\uEE23");
            var dialog = Phone.Wait<KPDialog>();
            Phone.Click(dialog, "Fermer");
            Phone.Wait<FicheSpot>();
            // After Fermer the popup stack must be empty, not merely the sheet shown again.
            Assert.Empty(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack);
        }

        [Fact]
        public void ItineraryOpensTheMapAtTheSpotAndShareSendsItsPage()
        {
            Phone.StartWithSpots();
            var spot = Phone.Store.Spot(1);
            var sheet = Open(1);
            Phone.Click(sheet, "\uE96B");
            // Invariant formatting keeps a dot as the decimal separator in lat,lon whatever the
            // culture, e.g. 48.85,2.35 followed by the place and country.
            Phone.Until(() => Opened(FormattableString.Invariant($"[map] {spot.lat},{spot.lon} {spot.lieu} ({spot.pays})")), "the itinerary is opened");
            Phone.Click(sheet, "\uE9AD");
            // Sharing sends the spot's public page with its id as the query.
            Phone.Until(() => Opened("[share] " + Site + "fiche-spot.aspx?id=1"), "the spot's page is shared");
        }

        [Fact]
        public void FavouritesAddsTheSpotForTheSignedInPilot()
        {
            Phone.StartWithSpots();
            Phone.SignIn("pilote1", "motdepasse1");
            var sheet = Open(1);
            try
            {
                // While the using block lasts the named handler fails; the shown message holds 503
                // and no favourite is stored.
                using (Phone.Down("add-my-favorite.ashx"))
                {
                    Phone.Click(sheet, "\uEB1C");
                    Assert.Contains("503", Phone.Message().message);
                }
                Assert.DoesNotContain(1u, Phone.Store.Pilot(1).favorites);

                Phone.Click(sheet, "\uEB1C");
                var message = Phone.Message();
                Assert.Equal("Le spot a été ajouté à vos favoris.", message.message);
                // Reads the pilot's favourites back through the server's own handler with a fresh
                // HttpClient, expecting the spot as a reference record.
                var favourites = new System.Net.Http.HttpClient().GetStringAsync(Site + "ws-3.5/my-favorites.ashx?u=1").Result;
                Assert.Contains("{\"reference\":1}", favourites);
            }
            finally
            {
                // Removes the favourite so the next run starts without it.
                lock (Phone.Store) Phone.Store.Pilot(1).favorites.Remove(1);
            }
        }

        [Fact]
        public void SignedOutFavouritesAndCommentAskToSignIn()
        {
            Phone.StartWithSpots();
            var sheet = Open(1);
            Phone.Click(sheet, "\uEB1C");
            // Signed out, both actions answer with a sign-in message and leave the sheet current.
            Assert.Equal("Merci de vous connecter avant de pouvoir ajouter ce spot à vos favoris.", Phone.Message().message);
            Phone.Click(sheet, "Ajouter un commentaire");
            Assert.Equal("Merci de vous connecter avant de pouvoir ajouter un commentaire.", Phone.Message().message);
            Assert.IsType<FicheSpot>(Phone.Current);
        }

        [Fact]
        public void LikeRaisesTheEvaluationByOne()
        {
            Phone.StartWithSpots();
            var spot = Phone.Store.Spot(1);
            // Evaluation before the tap; the like must raise the store, the local POI row and the
            // shown label by exactly one each.
            int before = spot.evaluation;
            var sheet = Open(1);
            try
            {
                Phone.Click(sheet, "\uEBCF");
                Assert.Equal("Votre avis a été pris en compte.", Phone.Message().message);
                Assert.Equal(before + 1, spot.evaluation);
                Assert.Equal(before + 1, POI.Select(1).evaluation);
                Assert.Contains((before + 1).ToString(), Phone.Find<Label>(sheet).Select(l => l.Text));
            }
            finally
            {
                spot.evaluation = before;
            }
        }

        [Fact]
        public void AddCommentChecksTheTextPostsItAndTheSheetShowsItNextTime()
        {
            Phone.StartWithSpots();
            Phone.SignIn("pilote1", "motdepasse1");
            var spot = Phone.Store.Spot(4);
            var sheet = Open(4);
            try
            {
                Phone.Click(sheet, "Ajouter un commentaire");
                var page = Phone.Wait<AjoutCommentaire>();
                Phone.Click(page, "Ajouter");
                // Empty text is refused with an alert and nothing is posted; the store keeps spot
                // ids as strings.
                Phone.Until(() => LastAlert() == "Le commentaire n'est pas renseigné", "the empty text is refused");
                Assert.DoesNotContain(Phone.Store.Comments, c => c.spot == "4");

                Phone.Named<Editor>(page, "commentaire").Text = "Belle vue sur le pont.";
                using (Phone.Down("add-commentaire.ashx"))
                {
                    Phone.Click(page, "Ajouter");
                    // With the handler down, the alert on this page carries 503; after Idle the
                    // page is still current, so a failed post does not close it.
                    Phone.Until(() => Phone.Alerts.Any(a => a.Page == page && a.Message.Contains("503")), "the failed post is shown");
                    Phone.Idle();
                    Assert.Same(page, Phone.Current);
                }

                // A successful post closes the page back to the sheet, which reloads.
                BackToSheet(() => Phone.Click(page, "Ajouter"));
                Assert.Equal("Le commentaire a été ajouté. Il sera visible lors de la mise à jour de la fiche.", LastAlert());
                var posted = Phone.Store.Comments.Last();
                Assert.Equal(("1", "4", "Belle vue sur le pont."), (posted.id, posted.spot, posted.texte));

                Back(sheet);
                // Reopening the sheet downloads the new comment, now shown with the pilot's
                // pseudo.
                var comment = ((IEnumerable<COMMENTAIRE>)Phone.Find<ListView>(Open(4)).Single().ItemsSource).Single();
                Assert.Equal(("pilote1", "Belle vue sur le pont."), (comment.pseudo, comment.texte));
            }
            finally
            {
                // Clears spot 4's comments so later tests still see it with none.
                lock (Phone.Store) spot.comments.Clear();
            }
        }

        [Fact]
        public void ReportIsPrefilledForTheSignedInPilotAndPostedToContact()
        {
            Phone.StartWithSpots();
            Phone.SignIn("pilote1", "motdepasse1");
            var sheet = Open(1);
            Phone.Click(sheet, "\uED25");
            var page = Phone.Wait<SpotInterdit>();
            // Signed in, the name and email fields come prefilled from the pilot's account.
            Assert.Equal(("pilote1", "pilote1@example.fr"), (Phone.Named<Entry>(page, "nom").Text, Phone.Named<Entry>(page, "email").Text));
            Phone.Named<Editor>(page, "demande").Text = "Spot dans une zone interdite.";
            BackToSheet(() => Phone.Click(page, "Envoyer"));
            var report = Phone.Store.Contacts.Last();
            // Only the fixed start of the subject and the spot number are checked; the text after
            // the mobile version label is not.
            Assert.StartsWith("Le contenu du spot n° 1 est inapproprié. Version mobile : ", report.sujet);
            Assert.Equal(("pilote1", "pilote1@example.fr", "Spot dans une zone interdite."), (report.nom, report.email, report.demande));
            Assert.Equal("Nous avons pris en compte votre demande. Nous reviendrons vers vous dans les meilleurs délais.", LastAlert());
        }

        [Fact]
        public void ReportChecksNameRequestAndEmail()
        {
            Phone.StartWithSpots();
            Phone.Click(Open(1), "\uED25");
            var page = Phone.Wait<SpotInterdit>();
            int sent = Phone.Store.Contacts.Count;
            // Counts alerts before the click so the wait needs a new one; fields are then filled
            // one at a time so each click hits the next check: name, request, email present, email
            // format.
            void Expect(string message)
            {
                int before = Phone.Alerts.Count;
                Phone.Click(page, "Envoyer");
                Phone.Until(() => Phone.Alerts.Count > before, "an alert");
                Assert.Equal(message, LastAlert());
            }
            Expect("Votre nom est obligatoire");
            Phone.Named<Entry>(page, "nom").Text = "Jean";
            Expect("La demande n'est pas renseignée");
            Phone.Named<Editor>(page, "demande").Text = "Propriété privée.";
            Expect("Votre email est obligatoire");
            Phone.Named<Entry>(page, "email").Text = "jean.example.fr";
            Expect("L'email est incorrect");
            // While any check fails, no report reaches the store and the form stays open.
            Assert.Equal(sent, Phone.Store.Contacts.Count);
            Assert.IsType<SpotInterdit>(Phone.Current);
        }

        [Fact]
        public void TappingThePilotOpensTheProfileWithSpotsAndLinks()
        {
            Phone.StartWithSpots();
            var sheet = Open(1);
            Phone.Tap(Phone.Find<Label>(sheet).First(l => l.Text == "SkyMarie"));
            var page = Phone.Wait<FichePublicUtilisateurPage>();
            Phone.Idle();                               // the page has filled itself from its download
            var texts = Phone.Find<Label>(page).Select(l => l.Text).ToList();
            foreach (var text in new[] { "SkyMarie", "Membre depuis le 20/03/2025", "Autel EVO Lite+", "Filtres ND", "4" })
                Assert.Contains(text, texts);
            // The profile grid lists this pilot's spots newest first, matching the store ordered
            // by descending date.
            var mine = Phone.Store.Spots.Where(s => s.pilote == "SkyMarie").OrderByDescending(s => s.date).Select(s => s.id);
            Assert.Equal(mine, ((IEnumerable<POI>)Phone.Find<GridView>(page).Single().ItemsSource).Select(p => p.reference));

            var reseau = Phone.Find<Reseau>(page).Single();
            // Only network labels that have an address are visible; this pilot has exactly two.
            var shown = new[] { "youtube", "facebook", "instagramm", "twitter", "web" }.Where(n => Phone.Named<Label>(reseau, n).IsVisible);
            Assert.Equal(new[] { "youtube", "instagramm" }, shown);
            Assert.False(Phone.Named<Badge>(page, "badge").IsVisible);
            Phone.Tap(Phone.Named<Label>(reseau, "instagramm"));
            Phone.Until(() => Opened("[launcher] https://www.instagram.com/skymarie/"), "the member's link is opened");

            // The first photo tile opens a sheet on the pilot's newest spot.
            Phone.Tap(Phone.Find<Photos>(page).First());
            var sheet2 = Phone.Wait<FicheSpot>();
            Phone.Until(() => (sheet2.BindingContext as POI)?.reference == mine.First(), "the pilot's spot opens");
        }

        [Fact]
        public void AFormerMemberOpensNoProfileAndAProfileErrorIsShown()
        {
            Phone.StartWithSpots();
            var sheet = Open(4);
            // A pilot who is no longer in the store opens no profile, and the sheet stays current.
            Phone.Tap(Phone.Find<Label>(sheet).First(l => l.Text == "ancien_pilote"));
            Phone.Idle();
            Assert.IsType<FicheSpot>(Phone.Current);
            Back(sheet);

            var pilot = Phone.Store.Pilot("SkyMarie");
            sheet = Open(1);
            // Removing the pilot after the sheet opened makes the profile download fail, shown
            // with an error title and an empty profile; finally reinserts it at index 2.
            lock (Phone.Store) Phone.Store.Pilots.Remove(pilot);
            try
            {
                Phone.Tap(Phone.Find<Label>(sheet).First(l => l.Text == "SkyMarie"));
                Assert.Equal("Erreur sur la fiche du télé-pilote.", Phone.Message().titre);
                Assert.Null(Phone.Wait<FichePublicUtilisateurPage>().BindingContext);
            }
            finally
            {
                lock (Phone.Store) Phone.Store.Pilots.Insert(2, pilot);
            }
        }

        [Fact]
        public void MyProfileShowsTheSignedInPilot()
        {
            Phone.StartWithSpots();
            Phone.SignIn("pilote1", "motdepasse1");
            Phone.Menu("Mon profil");
            var page = Phone.Wait<FichePublicUtilisateurPage>();
            Phone.Idle();                               // the page has filled itself from its download
            // My profile is bound to the signed-in pilot's MEMBRE record, and the badge is
            // visible.
            Assert.Equal("pilote1", ((MEMBRE)page.BindingContext).pseudo);
            Assert.True(Phone.Named<Badge>(page, "badge").IsVisible);
            var reseau = Phone.Find<Reseau>(page).Single();
            var links = new Dictionary<string, string>
            {
                ["youtube"] = "https://www.youtube.com/@pilote1", ["facebook"] = "https://www.facebook.com/pilote1",
                ["instagramm"] = "https://www.instagram.com/pilote1/", ["twitter"] = "https://twitter.com/pilote1", ["web"] = "https://pilote1.example.fr",
            };
            // Every network label is visible for this pilot, and each tap sends its own address to
            // the launcher.
            foreach (var link in links)
            {
                Assert.True(Phone.Named<Label>(reseau, link.Key).IsVisible);
                Phone.Tap(Phone.Named<Label>(reseau, link.Key));
                Phone.Until(() => Opened("[launcher] " + link.Value), link.Key + " opens the pilot's address");
            }
        }

        [Fact]
        public void ThePartnerBannerOpensThePartnersPage()
        {
            Phone.StartWithSpots();
            // The sheet holds one partner banner whose single image opens the partners page.
            var pub = Phone.Find<Pub>(Open(1)).Single();
            Phone.Tap(Phone.Find<Image>(pub).Single());
            Phone.Until(() => Opened("[launcher] " + Site + "partenaire.aspx"), "the partner's page is opened");
        }
    }
}
