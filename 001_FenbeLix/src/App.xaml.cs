using FenbeLix.Resx;
using FFImageLoading;
using System;
using System.IO;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FenbeLix
{
    public partial class App : Xamarin.Forms.Application
    {
        private static RootMasterDetailPage root = null;

        public App()
        {
            InitializeComponent();

            ImageService.Instance.Config.FadeAnimationForCachedImages = true;
            // TimeSpan(long) takes ticks of 100 ns, so Settings.CacheImage is read as a tick
            // count; a value of 864000000000 gives one day.
            ImageService.Instance.Config.DiskCacheDuration = new TimeSpan((long)Settings.CacheImage);

            Resources["DefaultStringResources"] = new AppResources();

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
            // The whole file is read into memory before the viewer opens; a missing path throws
            // here.
            byte[] bytes = File.ReadAllBytes(path);
            // PushModalAsync is not awaited, so this returns before the viewer is shown, and a
            // failure in the push is not seen here.
            MainPage.Navigation.PushModalAsync(new NavigationPage(new Document(bytes, Path.GetFileName(path))));
        }
        public void DisplayPDF(byte[] buf, string name)
        {
            MainPage.Navigation.PushModalAsync(new NavigationPage(new Document(buf, name)));
        }
    }
}
