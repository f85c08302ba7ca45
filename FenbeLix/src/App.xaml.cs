/*
 * Sets up the application and gives it shared helpers. The constructor configures the
 * FFImageLoading cache, registers the string resources, opens the SQLite database into
 * Variables.db, starts version tracking and installs a new RootMasterDetailPage as the main page.
 * The static Initialize overloads create one shared offline-map database context on first call and
 * reuse it afterwards. The overload taking an action runs it between showing and closing a loading
 * popup, but only while GetStarted is true. DisplayPDF shows a Document page modally inside a
 * NavigationPage, from either a file path or a byte buffer.
 */
using FenbeLix.Resx;
using FFImageLoading;
using System;
using System.IO;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Rg.Plugins.Popup.Services;

namespace FenbeLix
{
    public partial class App : Xamarin.Forms.Application
    {
        /// <summary>
        /// Holds the page most recently built by GetMainPage; each call replaces it.
        /// </summary>
        private static RootMasterDetailPage root = null;

        public App()
        {
            InitializeComponent();

            ImageService.Instance.Config.FadeAnimationForCachedImages = true;
            // Settings.CacheImage is a number of days (set by Parametres).
            ImageService.Instance.Config.DiskCacheDuration = TimeSpan.FromDays(Settings.CacheImage);

            Resources["DefaultStringResources"] = new AppResources();

            // The database file sits in the local application data folder and is opened before the
            // main page is built.
            Variables.db = new SQLDb(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FenbeLix.db3"));

            VersionTracking.Track();

            MainPage = GetMainPage();
        }

        public static Page GetMainPage()
        {
            root = new RootMasterDetailPage();
            return root;
        }

        public void DisplayPDF(string path)
        {
            // The whole file is read into memory, and only its file name, not the full path, is
            // passed to the page as its name.
            byte[] bytes = File.ReadAllBytes(path);
            // PushModalAsync is not awaited, so this returns before the modal page is shown.
            MainPage.Navigation.PushModalAsync(new NavigationPage(new Document(bytes, Path.GetFileName(path))));
        }
        public void DisplayPDF(byte[] buf, string name)
        {
            MainPage.Navigation.PushModalAsync(new NavigationPage(new Document(buf, name)));
        }

        public static OfflineMap_Context Database { get; private set; }
        public static bool GetStarted { get; private set; }

        /// <summary>
        /// The action runs synchronously after the popup push is started, and the pop is started as
        /// soon as the action returns; neither call is awaited.
        /// </summary>
        public static void Initialize(Action action)
        {
            if (Database == null)
            {
                var documents = Xamarin.Essentials.FileSystem.AppDataDirectory;
                Database = new OfflineMap_Context(Path.Combine(documents, "Local_Map.db"));
            }

            if (GetStarted)
            {
                PopupNavigation.Instance.PushAsync(new LoadingMapPopupView());
                action.Invoke();
                PopupNavigation.Instance.PopAllAsync();
            }
        }

        public static void Initialize()
        {
            if (Database == null)
            {
                var documents = Xamarin.Essentials.FileSystem.AppDataDirectory;
                Database = new OfflineMap_Context(Path.Combine(documents, "Local_Map.db"));
            }
        }

        private void __InitComponentRuntime()
        {
            // Loads this class's XAML at run time.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(App));
        }

        private static Grid CreateCheckTemplateContent()
        {
            var root = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            var nameScope = new NameScope();
            // The name scope lets "Unchecked" be looked up by name within this template.
            NameScope.SetNameScope(root, nameScope);

            var uncheckedGrid = new Grid { StyleId = "Unchecked" };
            ((INameScope)nameScope).RegisterName("Unchecked", uncheckedGrid);
            Grid.SetColumn(uncheckedGrid, 0);

            // A corner radius of 13 on a 26 by 26 frame, which is half its size, makes the box a
            // circle.
            var box = new Frame
            {
                Padding = new Thickness(0),
                CornerRadius = 13f,
                WidthRequest = 26,
                HeightRequest = 26,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HasShadow = false
            };
            // These template bindings take the circle's fill and border colours from the templated
            // control's UncheckedBackgroundColor and UncheckedBorderColor properties.
            box.SetBinding(VisualElement.BackgroundColorProperty, new TemplateBinding("UncheckedBackgroundColor"));
            box.SetBinding(Frame.BorderColorProperty, new TemplateBinding("UncheckedBorderColor"));

            uncheckedGrid.Children.Add(box);
            root.Children.Add(uncheckedGrid);

            var presenter = new ContentPresenter
            {
                VerticalOptions = LayoutOptions.Center
            };
            // The second auto-sized column holds the control's own content, placed beside the
            // circle.
            Grid.SetColumn(presenter, 1);
            root.Children.Add(presenter);

            return root;
        }
    }
}
