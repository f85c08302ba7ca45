// Stand-in for the Xamarin.FFImageLoading package (not served by NuGet): only the members FenbeLix uses.
// The loader's settings and its disk cache folder, which InvalidateDiskCacheAsync empties.
using System;
using System.IO;
using System.Threading.Tasks;

namespace FFImageLoading
{
    public class Configuration
    {
        public bool FadeAnimationForCachedImages { get; set; }
        public TimeSpan DiskCacheDuration { get; set; } = TimeSpan.FromDays(30);
        public string DiskCachePath { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "ffimageloading-cache");
    }

    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();

        public Configuration Config { get; private set; } = new Configuration();

        // Takes the settings and drops the cached files older than the disk cache duration.
        public void Initialize(Configuration config)
        {
            Config = config;
            if (!Directory.Exists(config.DiskCachePath))
                return;
            foreach (var file in Directory.GetFiles(config.DiskCachePath, "*", SearchOption.AllDirectories))
            {
                if (DateTime.UtcNow - File.GetLastWriteTimeUtc(file) > config.DiskCacheDuration)
                    File.Delete(file);
            }
        }

        public Task InvalidateDiskCacheAsync()
        {
            return Task.Run(() =>
            {
                if (Directory.Exists(Config.DiskCachePath))
                    Directory.Delete(Config.DiskCachePath, true);
                Directory.CreateDirectory(Config.DiskCachePath);
            });
        }
    }
}
