// Test harness: one stub server and one data folder per test run; each test starts the app as the phone does
// (example's Phone.Start) and acts on its pages as a user would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenbeLix.Server;
using Microsoft.AspNetCore.Builder;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FenbeLix.Tests
{
    public static class Phone
    {
        public static readonly string Home = Path.Combine(Path.GetTempPath(), "fenbelix-tests-" + Guid.NewGuid().ToString("N"));
        static WebApplication server;

        /// <summary>The stub server, started once; the app's settings point at it.</summary>
        public static WebApplication Server
        {
            get
            {
                if (server == null)
                {
                    Directory.CreateDirectory(Home);
                    Environment.SetEnvironmentVariable("HOME", Home);
                    server = StubServer.Start("http://127.0.0.1:0");
                    foreach (var name in new[] { "FENBELIX_SITE", "FENBELIX_WEATHER", "FENBELIX_PLACES" })
                        Environment.SetEnvironmentVariable(name, server.BaseUrl());
                }
                return server;
            }
        }

        public static Store Store => Server.Store();

        /// <summary>Takes a route of the stub server down (it answers 503) until the result is disposed.</summary>
        public static IDisposable Down(string route)
        {
            lock (Store) Store.Unavailable.Add(route);
            return new Up(route);
        }

        sealed class Up : IDisposable
        {
            readonly string route;
            public Up(string route) => this.route = route;
            public void Dispose() { lock (Store) Store.Unavailable.Remove(route); }
        }

        /// <summary>Starts the app on a fresh phone (no spots, no settings, no account), or keeps the data with fresh: false.</summary>
        public static App Start(bool fresh = true)
        {
            _ = Server;
            while (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync(false).Wait();
            Idle();                                     // the last app's work ends before the phone is reused
            if (fresh)
            {
                Xamarin.Essentials.Preferences.Clear();
                foreach (var folder in Directory.GetDirectories(Home))
                    Directory.Delete(folder, true);
                Directory.CreateDirectory(Path.Combine(Home, ".local", "share"));
            }
            PhoneScreen.Answer = PhoneScreen.DefaultAnswer;
            return FenbeLix.Example.Phone.Start();
        }

        /// <summary>Starts the app with the spots downloaded and waits for the map.</summary>
        public static App StartWithSpots()
        {
            var app = Start();
            Wait<Carte>();
            // The first start selects the map from Initialisation's own thread: let it finish.
            Until(() => Variables.menu.courant?.Name == "Carte", "the map entry is selected");
            return app;
        }

        public static Page Current => PhoneScreen.CurrentPage;

        /// <summary>Waits until a page of type T is on screen.</summary>
        public static T Wait<T>(int ms = 15000) where T : Page
        {
            Assert.True(PhoneScreen.WaitUntil(() => Current is T, ms), $"{typeof(T).Name} expected, {Current?.GetType().Name} on screen");
            return (T)Current;
        }

        public static void Until(Func<bool> condition, string what, int ms = 15000) =>
            Assert.True(PhoneScreen.WaitUntil(condition, ms), what);

        /// <summary>Waits until the work the app started (page appearings, handlers, downloads) has ended.</summary>
        public static void Idle() => Until(() => PhoneScreen.Idle, "the app's work ends");

        /// <summary>Picks an entry of the side menu.</summary>
        public static void Menu(string name)
        {
            var list = Find<ListView>(((MasterDetailPage)Application.Current.MainPage).Master).First();
            list.SelectedItem = ((List<MenuEntry>)list.ItemsSource).First(m => m.Name == name);
        }

        public static List<string> MenuEntries() =>
            ((List<MenuEntry>)Find<ListView>(((MasterDetailPage)Application.Current.MainPage).Master).First().ItemsSource).Select(m => m.Name).ToList();

        public static IEnumerable<T> Find<T>(Element element) where T : Element => FenbeLix.Example.Program.Find<T>(element);

        public static T Named<T>(Element page, string name) where T : Element => (T)page.FindByName(name);

        public static void Click(Button button) => ((IButtonController)button).SendClicked();

        public static void Click(Page page, string text) => Click(Find<Button>(page).First(b => b.Text == text));

        public static void Tap(View view) =>
            ((TapGestureRecognizer)view.GestureRecognizers.First()).SendTapped(view);

        /// <summary>Waits for the app's message dialog, reads it and closes it with its button.</summary>
        public static Dialog.Message Message(int ms = 15000)
        {
            Wait<SimpleDialog>(ms);
            var dialog = (SimpleDialog)Current;
            var message = (Dialog.Message)dialog.BindingContext;
            Click(Find<Button>(dialog).First());
            Until(() => Current != dialog, "the message closes");
            return message;
        }

        /// <summary>Signs in on the Login page as a user would; returns the app's answer.</summary>
        public static Dialog.Message SignIn(Login login, string pseudo, string password)
        {
            Named<Entry>(login, "pseudo").Text = pseudo;
            Named<Entry>(login, "passe").Text = password;
            Click(login, "Connexion");
            return Message();
        }

        /// <summary>Signs in through the menu's "Me connecter", back to the map.</summary>
        public static void SignIn(string pseudo, string password)
        {
            Menu("Me connecter");
            SignIn(Wait<Login>(), pseudo, password);
            Wait<Carte>();
        }

        /// <summary>The alerts, action sheets and prompts shown by the platform.</summary>
        public static List<Xamarin.Forms.Platform.StandIn.Dialog> Alerts
        {
            get { lock (PhoneScreen.Alerts) return PhoneScreen.Alerts.ToList(); }
        }
    }
}
