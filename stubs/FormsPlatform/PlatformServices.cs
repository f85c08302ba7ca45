// Stand-in for the Xamarin.Forms Android platform (Xamarin.Forms.Platform.Android, not served by NuGet): the services
// Device.PlatformServices gives the shared code, for a console or test process with no UI thread.
// Main-thread work runs at once on the calling thread (IsInvokeRequired is false), as PhoneScreen.MainThread; timers and the animation ticker run
// on thread-pool timers.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.StandIn
{
    class PlatformServices : IPlatformServices, ISystemResourcesProvider
    {
        static readonly HttpClient http = new HttpClient();
        readonly string storageFolder;

        public PlatformServices(string storageFolder)
        {
            this.storageFolder = storageFolder ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IsolatedStorage");
        }

        public bool IsInvokeRequired => false;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// RequestedTheme is always Light in this stub, whereas Xamarin.Forms on Android reads the
        /// night mode from the device's UI configuration.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => PhoneScreen.MainThread.Run(action);

        public Ticker CreateTicker() => new TimerTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        // Android's sizes in dp.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default:
                    return typeof(InputView).IsAssignableFrom(targetElementType) || targetElementType == typeof(SearchBar) ? 18 : 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await http.GetAsync(uri, cancellationToken);
            // A failed status throws HttpRequestException here, where Xamarin.Forms on Android
            // logs a warning and returns a null stream.
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStreamAsync();
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStorage(storageFolder);

        /// <summary>
        /// This only prints the address, where Xamarin.Forms on Android starts an ACTION_VIEW
        /// intent.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine("[open] " + uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                bool again = false;
                try
                {
                    again = callback();
                }
                catch (Exception e)
                {
                    // On a phone this would crash the app; here the timer stops and the error is printed.
                    Console.Error.WriteLine("[timer] " + e);
                }
                if (again)
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    timer.Dispose();
            }, null, Timeout.Infinite, Timeout.Infinite);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication()
        {
            Console.WriteLine("[quit]");
            PhoneScreen.QuitRequested = true;
        }

        // Rough text metrics, used only for views whose IsPlatformEnabled is set.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string text = view.GetType().GetProperty("Text")?.GetValue(view) as string ?? "";
            double font = view.GetType().GetProperty("FontSize")?.GetValue(view) as double? ?? 14;
            // This is a guess, not a native measurement. For example, 5 characters at font 14 give
            // a width of 54.5. With a width constraint of 40 that becomes 2 lines, width 40 and
            // height 2 × 14 × 1.3 + 16 = 52.4, capped by heightConstraint.
            double width = text.Length * font * 0.55 + 16;
            double lines = 1;
            if (width > widthConstraint && widthConstraint > 16)
            {
                lines = Math.Ceiling(width / widthConstraint);
                width = widthConstraint;
            }
            return new SizeRequest(new Size(width, Math.Min(lines * font * 1.3 + 16, heightConstraint)));
        }

        /// <summary>
        /// This is empty, whereas Xamarin.Forms on Android fills it with the styles that
        /// Device.Styles names.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    // Animations: signals the ticks every 16 ms with the time elapsed since the last tick.
    class TimerTicker : Ticker
    {
        readonly object gate = new object();
        readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        Timer timer;
        long last;

        protected override void EnableTimer()
        {
            last = clock.ElapsedMilliseconds;
            timer = new Timer(_ => Tick(), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }

        void Tick()
        {
            lock (gate)
            {
                if (timer == null)
                    return;
                long now = clock.ElapsedMilliseconds;
                long step = now - last;
                last = now;
                SendSignals(step);
            }
        }

        public override int Insert(Func<long, bool> timeout)
        {
            lock (gate)
                return base.Insert(timeout);
        }

        public override void Remove(int handle)
        {
            lock (gate)
                base.Remove(handle);
        }
    }

    // Isolated storage as a plain folder.
    class FolderStorage : IIsolatedStorageFile
    {
        readonly string root;

        public FolderStorage(string root)
        {
            this.root = root;
            Directory.CreateDirectory(root);
        }

        string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    // A portrait phone: 360 x 640 dp at 3 pixels per dp.
    class PhoneInfo : DeviceInfo
    {
        public PhoneInfo()
        {
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }
}
