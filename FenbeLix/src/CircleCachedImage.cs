using FFImageLoading.Forms;
using FFImageLoading.Transformations;

namespace FenbeLix
{
    /// <summary>
    /// Image en cache découpée en cercle (avatars)
    /// </summary>
    public class CircleCachedImage : CachedImage
    {
        public CircleCachedImage()
        {
            Transformations.Add(new CircleTransformation());
        }
    }
}
