// Stand-in for the Xamarin.FFImageLoading.Transformations package (not served by NuGet).
// No file of FenbeLix names a transformation; this one is for the app's round CachedImage (avatars),
// which the platform would crop: here it only describes the crop.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
        public double BorderSize { get; set; }
        public string BorderHexColor { get; set; }
    }
}
