// Stand-in for the Xam.Plugin.Media package (not served by NuGet): the photo album, only the members FenbeLix uses.
// The album is the folder $FENBELIX_PHOTOS and the user picks its first image by name (.jpg, .jpeg, .png); no folder
// or no image there: the user cancelled (null). The photo is handed on as it is, whatever PhotoSize asks.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Small, Medium, Large, Full }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
    }

    public class MediaFile : IDisposable
    {
        bool disposed;

        public MediaFile(string path) => Path = path;

        public string Path { get; }

        // A new stream on the file at each call.
        public Stream GetStream()
        {
            if (disposed)
            {
                throw new ObjectDisposedException(nameof(MediaFile));
            }
            return File.OpenRead(Path);
        }

        public void Dispose() => disposed = true;
    }

    public interface IMedia
    {
        bool IsPickPhotoSupported { get; }

        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new Album();

        class Album : IMedia
        {
            static readonly string[] extensions = { ".jpg", ".jpeg", ".png" };

            public bool IsPickPhotoSupported => true;

            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
            {
                var folder = Environment.GetEnvironmentVariable("FENBELIX_PHOTOS");
                var photo = string.IsNullOrEmpty(folder) || !Directory.Exists(folder) ? null : Directory.GetFiles(folder)
                    .Where(f => extensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
                    .OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal)
                    .FirstOrDefault();
                return Task.FromResult(photo == null ? null : new MediaFile(photo));
            }
        }
    }
}
