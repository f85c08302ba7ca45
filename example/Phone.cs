// The host's part, as the phone's head does it: the platform is set up, the platform services that
// the app asks DependencyService for are registered, then the App is created and shown.
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.StandIn;

namespace FenbeLix.Example
{
    public static class Phone
    {
        static bool ready;

        public static App Start()
        {
            // The thread that starts the app is the phone's main thread: the user's actions come on it.
            System.Threading.SynchronizationContext.SetSynchronizationContext(PhoneScreen.MainThread);
            if (!ready)
            {
                ready = true;
                PhoneScreen.Init();
                PopupNavigation.Instance.Pushed += (s, e) => PhoneScreen.PopupPushed(e.Page);
                PopupNavigation.Instance.Popped += (s, e) => PhoneScreen.PopupPopped(e.Page);
                DependencyService.Register<IPdfRasterizer, PdfRasterizer>();
                DependencyService.Register<IAppSettingsHelper, AppSettingsHelper>();
            }
            // The phone gives the app its documents folder (Materiels and Documents keep their files there).
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments, System.Environment.SpecialFolderOption.Create);
            var app = new App();
            PhoneScreen.LoadApplication(app);
            return app;
        }
    }
}
