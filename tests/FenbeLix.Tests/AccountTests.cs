/*
 * Drives the account screens end to end through the Phone helper: signing in and out from the side
 * menu, asking for a forgotten password, and creating an account. Each test starts with
 * Phone.StartWithSpots. It then types into named fields, clicks buttons and taps labels or images.
 * It checks the alerts that appear, the account held in Settings, the menu entries, and what
 * Phone.Store recorded as sent. Alert checks first count the alerts already shown, so that only
 * alerts raised after the click are read.
 */
using System;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace FenbeLix.Tests
{
    public class AccountTests
    {
        static readonly string[] SignedIn = { "Mes spots", "Mes spots favoris", "Mon profil", "Me déconnecter" };
        static readonly string[] SignedOut = { "Me connecter", "Créer un compte" };

        /// <summary>
        /// Opens the Login page through the side menu's "Me connecter" entry and returns the
        /// instance Phone.Wait finds.
        /// </summary>
        static Login OpenLogin()
        {
            Phone.Menu("Me connecter");
            return Phone.Wait<Login>();
        }

        /// <summary>
        /// InputView is the common base of Entry and Editor, so this sets the text of whichever
        /// kind of field carries that name.
        /// </summary>
        static void Type(Page page, string entry, string text) => Phone.Named<InputView>(page, entry).Text = text;

        /// <summary>Signs in through the menu's Login page; returns the greeting.</summary>
        static string SignIn(string pseudo, string password)
        {
            // Phone.SignIn returns a tuple, and only its message part, the text of the resulting
            // alert, is kept.
            return Phone.SignIn(OpenLogin(), pseudo, password).message;
        }

        [Fact]
        public void SignInGreetsThePilotStoresTheAccountAndShowsTheSignedInMenu()
        {
            Phone.StartWithSpots();
            // The expected greeting contains a literal "\r\n" between its two sentences.
            Assert.Equal("Bonjour pilote1,\r\nVous êtes connecté !", SignIn("pilote1", "motdepasse1"));
            Phone.Wait<Carte>();
            // Checks the id, pseudo and email that Settings holds once the sign-in has succeeded.
            Assert.Equal((1, "pilote1", "pilote1@example.fr"), (Settings.PseudoID, Settings.Pseudo, Settings.Email));
            // Assert.Subset takes the superset first, so every signed-in entry must be present,
            // though the menu may hold other entries too.
            Assert.Subset(Phone.MenuEntries().ToHashSet(), SignedIn.ToHashSet());
            Assert.DoesNotContain("Me connecter", Phone.MenuEntries());
        }

        [Fact]
        public void SignOutClearsTheAccountAndShowsTheSignedOutMenu()
        {
            Phone.StartWithSpots();
            SignIn("AirLoic", "loicvole2025");
            Phone.Wait<Carte>();
            Phone.Menu("Me déconnecter");
            // Polls rather than asserting at once, so the menu has time to change after signing
            // out.
            Phone.Until(() => Phone.MenuEntries().Contains("Me connecter"), "the menu shows the signed-out entries");
            // A signed-out account is id 0 with empty strings, not nulls.
            Assert.Equal((0, "", ""), (Settings.PseudoID, Settings.Pseudo, Settings.Email));
            Assert.Empty(Phone.MenuEntries().Intersect(SignedIn));
            Assert.Subset(Phone.MenuEntries().ToHashSet(), SignedOut.ToHashSet());
        }

        [Fact]
        public void SignInRefusesAnEmptyFieldOrAWrongPassword()
        {
            Phone.StartWithSpots();
            var login = OpenLogin();
            // Only the pseudo is filled, so the empty password field gives the input-error alert
            // checked next.
            Type(login, "pseudo", "pilote1");
            Phone.Click(login, "Connexion");
            Assert.Equal("Erreur de saisie", Phone.Message().titre);
            Assert.Equal("Pseudo ou mot de passe incorrect", SignIn("pilote1", "mauvais"));
            // The current page must still be the very Login instance opened above, and the pilot
            // stays signed out.
            Assert.Same(login, Phone.Current);
            Assert.Equal(0, Settings.PseudoID);
            Assert.Contains("Me connecter", Phone.MenuEntries());
        }

        /// <summary>
        /// First throws if no label on the page has exactly this text.
        /// </summary>
        static void TapLabel(Page page, string text) => Phone.Tap(Phone.Find<Label>(page).First(l => l.Text == text));

        [Fact]
        public void ForgottenPasswordSendsTheMailForAKnownEmailAndTheTermsOpenTheLegalPage()
        {
            Phone.StartWithSpots();
            TapLabel(OpenLogin(), "J'ai oublié mon mot de passe");
            var page = Phone.Wait<OubliePasse>();
            TapLabel(page, "Conditions générales d'utilisation");
            // Tapping the terms records a launcher line for the legal page's URL; the list can
            // hold earlier lines, so the test checks with Contains.
            Assert.Contains("[launcher] " + Variables.URL_MENTIONS, Xamarin.Essentials.StandIn.Opened);
            Type(page, "email", "loic@example.fr");
            Phone.Click(page, "Demander");
            Assert.Equal("Un email vous a été adressé avec la procédure à suivre.", Phone.Message().message);
            Phone.Wait<Login>();
            // The Store's last password reset must be this email, and asking for one leaves the
            // pilot signed out (next line).
            Assert.Equal("loic@example.fr", Phone.Store.PasswordResets.Last());
            Assert.Equal((0, ""), (Settings.PseudoID, Settings.Pseudo));
        }

        [Fact]
        public void ForgottenPasswordRefusesAnEmptyOrUnknownEmail()
        {
            Phone.StartWithSpots();
            TapLabel(OpenLogin(), "J'ai oublié mon mot de passe");
            var page = Phone.Wait<OubliePasse>();
            // The count taken before both refused requests shows, at the end, that neither of them
            // reached the Store.
            int resets = Phone.Store.PasswordResets.Count;
            Phone.Click(page, "Demander");
            Assert.Equal("Votre email n'est pas renseigné.", Phone.Message().message);
            Type(page, "email", "inconnu@example.fr");
            Phone.Click(page, "Demander");
            Assert.Equal("Votre adresse email est incorrecte", Phone.Message().message);
            Assert.Same(page, Phone.Current);
            Assert.Equal(resets, Phone.Store.PasswordResets.Count);
        }

        static CreationCompte OpenCreation()
        {
            Phone.Menu("Créer un compte");
            return Phone.Wait<CreationCompte>();
        }

        /// <summary>
        /// Fills all seven fields with a matching password and confirmation, but leaves the
        /// conditions tick to the caller.
        /// </summary>
        static void Fill(CreationCompte page, string pseudo, string email)
        {
            foreach (var (entry, text) in new[] { ("pseudo", pseudo), ("prenom", "Anne"), ("nom", "Leroy"), ("email", email),
                ("pass", "envol2026"), ("confirmation", "envol2026"), ("drones", "DJI Mini 4") })
                Type(page, entry, text);
        }

        /// <summary>
        /// The image file name is the tick state, "check.png" or "uncheck.png"; the cast throws if
        /// the source is not a file image.
        /// </summary>
        static string Ticked(Image image) => ((FileImageSource)image.Source).File;

        /// <summary>The message of the first alert the page showed after the first count alerts.</summary>
        static string Alert(Page page, int count)
        {
            // Skip(count) ignores alerts shown before the action, and the wait lasts until this
            // page shows a new one.
            Phone.Until(() => Phone.Alerts.Skip(count).Any(a => a.Page == page), "an alert is shown");
            return Phone.Alerts.Skip(count).First(a => a.Page == page).Message;
        }

        [Fact]
        public void CreateAccountSendsTheFormWithTheAvatarClosesAndThePilotCanSignIn()
        {
            Phone.StartWithSpots();
            var album = Directory.CreateDirectory(Path.Combine(Phone.Home, "album")).FullName;
            // Eight bytes that only begin like a PNG are enough, because the test checks that they
            // are sent unchanged as base64.
            var photo = new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 1, 2, 3, 4 };
            File.WriteAllBytes(Path.Combine(album, "moi.png"), photo);
            // The variable is process-wide, so it is cleared in the finally block even when an
            // assertion fails.
            Environment.SetEnvironmentVariable("FENBELIX_PHOTOS", album);
            try
            {
                var page = OpenCreation();
                Fill(page, "NouvelleAnne", "Anne.Leroy@Example.fr ");
                Phone.Click(Phone.Named<Button>(page, "btavatar"));
                // The test waits for the avatar button's opacity to drop below 1, which it takes
                // as the sign that the photo was picked.
                Phone.Until(() => Phone.Named<Button>(page, "btavatar").Opacity < 1, "the avatar is picked");
                Phone.Tap(Phone.Named<Image>(page, "ck_conditions"));
                // Tapping the newsletter label ticks the newsletter box, which is why newletter is
                // expected true below.
                Phone.Tap(Phone.Named<Label>(page, "newsletter"));
                int n = Phone.Alerts.Count;
                Phone.Click(page, "Créer mon compte");
                Assert.Equal("Bienvenue NouvelleAnne, votre compte a été créé. Vous pouvez maintenant vous connecter.", Alert(page, n));
                Phone.Wait<Carte>();
                var sent = Phone.Store.AccountsCreated.Last();
                // The email was typed with capitals and a trailing space; it must be sent
                // lowercased and trimmed.
                Assert.Equal(("anne.leroy@example.fr", "Leroy", "Anne", "DJI Mini 4", true), (sent.email, sent.nom, sent.prenom, sent.drones, sent.newletter));
                // The file's bytes go out as base64, with the extension taken from "moi.png".
                Assert.Equal((Convert.ToBase64String(photo), ".png"), (sent.avatar, sent.avatar_extension));
                // The new account can sign in at once with the password given at creation.
                Assert.Equal("Bonjour NouvelleAnne,\r\nVous êtes connecté !", SignIn("NouvelleAnne", "envol2026"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("FENBELIX_PHOTOS", null);
            }
        }

        [Fact]
        public void CreateAccountChecksTheFormInOrderAndTheTicksToggle()
        {
            Phone.StartWithSpots();
            var page = OpenCreation();
            // Each row is one click: the expected alert, then the fix typed before the next click.
            // Together the rows fix the order of the checks. "court" passes the password-required
            // check, so the next alert is about the pseudo. It is only after the email format
            // check that the same five-character password fails the 8-character rule. The null row
            // ticks the conditions instead of typing.
            var expected = new[]
            {
                ("nom", "Leroy", "Le nom est obligatoire."), ("prenom", "Anne", "Le prénom est obligatoire."),
                ("pass", "court", "Le mot de passe est obligatoire."), ("pseudo", "Anne2", "Le pseudo est obligatoire."),
                ("email", "anne.example.fr", "L'email est obligatoire."), (null, null, "Vous n'avez pas accepté nos règles d'utilisation."),
                ("email", "anne@example.fr", "L'email est incorrect"), ("pass", "envol2026", "Le mot de passe doit faire au moins 8 caractères."),
                ("confirmation", "envol2026", "Le mot de passe et sa confirmation sont différents."),
            };
            var ck = Phone.Named<Image>(page, "ck_conditions");
            foreach (var (entry, text, message) in expected)
            {
                int count = Phone.Alerts.Count;
                Phone.Click(page, "Créer mon compte");
                Assert.Equal(message, Alert(page, count));
                if (entry == null)
                {
                    Phone.Tap(ck);
                    Assert.Equal("check.png", Ticked(ck));
                }
                else
                    Type(page, entry, text);
            }
            // A second tap unticks the conditions again.
            Phone.Tap(ck);
            Assert.Equal("uncheck.png", Ticked(ck));
            var news = Phone.Named<Image>(page, "ck_newsletter");
            Phone.Tap(news);
            Assert.Equal("check.png", Ticked(news));
            // Tapping the newsletter label toggles the same box as tapping its image.
            Phone.Tap(Phone.Named<Label>(page, "newsletter"));
            Assert.Equal("uncheck.png", Ticked(news));
            // The loop never clicks after typing the confirmation, so no account "Anne2" may
            // appear.
            Assert.DoesNotContain(Phone.Store.AccountsCreated, a => a.pseudo == "Anne2");
        }

        [Fact]
        public void CreateAccountRefusedByTheServerShowsItsAnswerAndStaysOpen()
        {
            Phone.StartWithSpots();
            var page = OpenCreation();
            // AirLoic is the pseudo signed in with above, so the form is complete but the pseudo
            // is already taken.
            Fill(page, "AirLoic", "autre@example.fr");
            Phone.Tap(Phone.Named<Image>(page, "ck_conditions"));
            int n = Phone.Alerts.Count;
            Phone.Click(page, "Créer mon compte");
            Assert.Equal("Ce pseudo est déjà utilisé.", Alert(page, n));
            // Phone.Idle runs before the check, so a late navigation would have shown by then.
            Phone.Idle();
            Assert.Same(page, Phone.Current);
        }
    }
}
