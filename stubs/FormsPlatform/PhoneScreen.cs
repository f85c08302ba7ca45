// Stand-in for the Xamarin.Forms Android platform (Xamarin.Forms.Platform.Android, not served by NuGet): a phone's
// screen with no drawing. It keeps track of the pages on screen (main page, flyout and detail, navigation and modal
// stacks, popups), sends them Appearing/Disappearing as the phone would, prints each page that comes on screen, and
// prints and answers the alerts, action sheets and prompts. Like the image renderer, an image on screen loads the
// stream source it is given. Its main thread counts the app's work in progress (PhoneScreen.Idle).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.StandIn
{
    // An alert ("alert"), action sheet ("actionsheet") or prompt ("prompt") shown by a page, and the answer it got.
    public class Dialog
    {
        public string Kind { get; internal set; }
        public Page Page { get; internal set; }
        public string Title { get; internal set; }
        public string Message { get; internal set; }
        // Alert: accept then cancel; action sheet: the buttons, then destruction and cancel; prompt: accept then cancel.
        public string[] Buttons { get; internal set; }
        // A prompt's initial value.
        public string InitialValue { get; internal set; }
        // The button pressed, or for a prompt the text typed (null: cancelled).
        public string Answer { get; internal set; }
    }

    // The phone's main thread as the app's awaits see it: what they post back runs on the thread pool under it, and each
    // async void method started under it (an OnAppearing, an event handler) is counted until it ends.
    public sealed class MainThread : SynchronizationContext
    {
        int running;

        public int Running => Volatile.Read(ref running);

        public override void OperationStarted() => Interlocked.Increment(ref running);

        public override void OperationCompleted() => Interlocked.Decrement(ref running);

        public override void Post(SendOrPostCallback callback, object state) => ThreadPool.QueueUserWorkItem(_ => Run(() => callback(state)));

        public override SynchronizationContext CreateCopy() => this;

        // Runs action on the calling thread as main-thread work.
        public void Run(Action action)
        {
            var previous = Current;
            SetSynchronizationContext(this);
            try
            {
                action();
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }
    }

    public static class PhoneScreen
    {
        static readonly object gate = new object();
        static readonly List<Page> popups = new List<Page>();
        static readonly ConditionalWeakTable<Page, object> watched = new ConditionalWeakTable<Page, object>();
        static List<Page> visible = new List<Page>();
        static Page current;
        static Application application;
        static bool initialized, refreshing, again;

        // What the user answers: the button pressed, or for a prompt the text typed (null cancels). Default: the
        // first button (the accept button of an alert, the first choice of an action sheet), a prompt's initial
        // value or "ok".
        public static Func<Dialog, string> Answer = DefaultAnswer;

        // The alerts, action sheets and prompts shown since LoadApplication, oldest first.
        public static readonly List<Dialog> Alerts = new List<Dialog>();

        // The pages (other than navigation, flyout and tabbed containers) that came on screen since LoadApplication.
        public static readonly List<Page> Shown = new List<Page>();

        // The phone's main thread; the host sets it on the thread that starts the app.
        public static readonly MainThread MainThread = new MainThread();

        // True when no work that the app started on its main thread is still running.
        public static bool Idle => MainThread.Running == 0;

        // Set when the app asked to quit.
        public static bool QuitRequested { get; internal set; }

        public static string DefaultAnswer(Dialog dialog) =>
            dialog.Kind == "prompt" ? dialog.InitialValue ?? "ok" : dialog.Buttons.FirstOrDefault();

        // Does what Forms.Init does on the phone. storageFolder holds Forms' isolated storage (default: under
        // LocalApplicationData).
        public static void Init(string storageFolder = null)
        {
            if (initialized)
                return;
            initialized = true;
            var services = new PlatformServices(storageFolder);
            Device.PlatformServices = services;
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(new string[0]);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(services);
            MessagingCenter.Subscribe<Page, AlertArguments>(gate, Page.AlertSignalName, OnAlert);
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(gate, Page.ActionSheetSignalName, OnActionSheet);
            MessagingCenter.Subscribe<Page, PromptArguments>(gate, Page.PromptSignalName, OnPrompt);
        }

        // Does what the phone's activity does with the app: shows its main page and follows its pages from then on.
        public static void LoadApplication(Application app)
        {
            Init();
            lock (gate)
            {
                if (application != null)
                {
                    application.PropertyChanged -= OnChanged;
                    application.ModalPushed -= OnModal;
                    application.ModalPopped -= OnModal;
                }
                application = app;
                visible = new List<Page>();
                popups.Clear();
                Shown.Clear();
                lock (Alerts)
                    Alerts.Clear();
                QuitRequested = false;
                app.PropertyChanged += OnChanged;
                app.ModalPushed += OnModal;
                app.ModalPopped += OnModal;
            }
            app.SendStart();
            Refresh();
        }

        // For the Rg.Plugins.Popup stand-in: a popup page was pushed on, or popped off, the popup stack.
        public static void PopupPushed(Page page)
        {
            lock (gate)
                popups.Add(page);
            Refresh();
        }

        public static void PopupPopped(Page page)
        {
            lock (gate)
                popups.Remove(page);
            Refresh();
        }

        // The popups on screen, bottom first.
        public static IReadOnlyList<Page> Popups
        {
            get
            {
                lock (gate)
                    return popups.ToList();
            }
        }

        // The page the user sees, once it has appeared: the top popup, else the top modal page or the main page, looking
        // through navigation pages (their current page), flyout pages (the flyout when presented, else the detail) and tabs.
        public static Page CurrentPage
        {
            get
            {
                lock (gate)
                    return current;
            }
        }

        static Page OnTop()
        {
            if (popups.Count > 0)
                return popups[popups.Count - 1];
            Page page = Root();
            while (true)
            {
                Page inner = page is FlyoutPage flyout ? (flyout.IsPresented ? flyout.Flyout : flyout.Detail)
                    : (page as IPageContainer<Page>)?.CurrentPage;
                if (inner == null)
                    return page;
                page = inner;
            }
        }

        // Waits until condition holds (checked every 20 ms) or the time is out; returns the condition.
        public static bool WaitUntil(Func<bool> condition, int timeoutMilliseconds = 10000)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.ElapsedMilliseconds > timeoutMilliseconds)
                    return false;
                Thread.Sleep(20);
            }
            return true;
        }

        static Page Root()
        {
            Page main = application?.MainPage;
            if (main == null)
                return null;
            var modals = main.Navigation.ModalStack;
            return modals.Count > 0 ? modals[modals.Count - 1] : main;
        }

        // The pages on screen, each container before the pages it shows.
        static void AddOnScreen(List<Page> pages, Page page)
        {
            if (page == null || pages.Contains(page))
                return;
            pages.Add(page);
            if (page is FlyoutPage flyout)
            {
                AddOnScreen(pages, flyout.Flyout);
                AddOnScreen(pages, flyout.Detail);
            }
            else if (page is IPageContainer<Page> container)
                AddOnScreen(pages, container.CurrentPage);
        }

        static bool IsContainer(Page page) => page is FlyoutPage || page is IPageContainer<Page>;

        // Brings the pages on screen up to date: Disappearing for those that went, then Appearing for those that came.
        // A change made by an Appearing handler on this thread is taken in by another pass.
        static void Refresh()
        {
            lock (gate)
            {
                if (refreshing)
                {
                    again = true;
                    return;
                }
                refreshing = true;
                try
                {
                    do
                    {
                        again = false;
                        var now = new List<Page>();
                        AddOnScreen(now, Root());
                        foreach (var popup in popups)
                            AddOnScreen(now, popup);
                        var gone = visible.Where(p => !now.Contains(p)).ToList();
                        var come = now.Where(p => !visible.Contains(p)).ToList();
                        visible = now;
                        current = OnTop();
                        foreach (var page in gone)
                            MainThread.Run(page.SendDisappearing);
                        foreach (var page in come)
                        {
                            Watch(page);
                            // Alerts a page sends wait for this; pending ones go out now.
                            page.IsPlatformEnabled = true;
                            if (!IsContainer(page))
                            {
                                WatchImages(page);
                                Shown.Add(page);
                                string name = page.GetType().Name;
                                Console.WriteLine("[page] " + name + (string.IsNullOrEmpty(page.Title) || page.Title == name ? "" : " \"" + page.Title + "\""));
                            }
                        }
                        foreach (var page in come)
                            MainThread.Run(page.SendAppearing);
                    }
                    while (again);
                }
                finally
                {
                    refreshing = false;
                }
            }
        }

        static void WatchImages(Element element)
        {
            if (element is Image image)
            {
                image.PropertyChanged -= OnImageChanged;
                image.PropertyChanged += OnImageChanged;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                WatchImages(child);
        }

        // A new stream source is opened (its factory runs), IsLoading telling while it loads.
        static async void OnImageChanged(object sender, PropertyChangedEventArgs e)
        {
            var image = (Image)sender;
            if (e.PropertyName != Image.SourceProperty.PropertyName || !(image.Source is IStreamImageSource source))
                return;
            ((IImageController)image).SetIsLoading(true);
            try
            {
                using (await source.GetStreamAsync()) { }
            }
            catch (Exception)
            {
                // as on the phone, an image that fails to load stays blank
            }
            finally
            {
                ((IImageController)image).SetIsLoading(false);
            }
        }

        static void Watch(Page page)
        {
            if (!IsContainer(page) || watched.TryGetValue(page, out _))
                return;
            watched.Add(page, null);
            page.PropertyChanged += OnChanged;
            if (page is NavigationPage navigation)
            {
                navigation.Pushed += OnNavigation;
                navigation.Popped += OnNavigation;
                navigation.PoppedToRoot += OnNavigation;
            }
        }

        static void OnChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "MainPage":
                case "CurrentPage":
                case "Detail":
                case "Flyout":
                case "Master":
                case "IsPresented":
                    Refresh();
                    break;
            }
        }

        static void OnModal(object sender, EventArgs e) => Refresh();

        static void OnNavigation(object sender, NavigationEventArgs e) => Refresh();

        static void OnAlert(Page page, AlertArguments args)
        {
            var dialog = new Dialog { Kind = "alert", Page = page, Title = args.Title, Message = args.Message, Buttons = Present(args.Accept, args.Cancel) };
            string answer = Ask(dialog);
            args.SetResult(answer != null && answer == args.Accept);
        }

        static void OnActionSheet(Page page, ActionSheetArguments args)
        {
            var buttons = (args.Buttons ?? Enumerable.Empty<string>()).Concat(Present(args.Destruction, args.Cancel));
            args.SetResult(Ask(new Dialog { Kind = "actionsheet", Page = page, Title = args.Title, Buttons = Present(buttons.ToArray()) }));
        }

        static void OnPrompt(Page page, PromptArguments args)
        {
            args.SetResult(Ask(new Dialog
            {
                Kind = "prompt", Page = page, Title = args.Title, Message = args.Message, Buttons = Present(args.Accept, args.Cancel), InitialValue = args.InitialValue
            }));
        }

        static string[] Present(params string[] buttons) => buttons.Where(b => b != null).ToArray();

        static string Ask(Dialog dialog)
        {
            dialog.Answer = Answer(dialog);
            lock (Alerts)
                Alerts.Add(dialog);
            Console.WriteLine("[" + dialog.Kind + "] " + dialog.Title + (dialog.Message == null ? "" : ": " + dialog.Message)
                + " [" + string.Join(" | ", dialog.Buttons) + "] -> " + (dialog.Answer ?? "(cancel)"));
            return dialog.Answer;
        }
    }
}
