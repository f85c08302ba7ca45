/*
 * Looks up a key in the current application's resources and returns it as T, either directly or
 * from an OnPlatform<T> value converted to the running platform's value; a missing application,
 * key or other type gives default(T).
 */
using Xamarin.Forms;

namespace FenbeLix
{
    public static class ResourceHelper
    {
        public static T FindResource<T>(string resourceKey)
        {
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(resourceKey, out var resource))
            {
                if (resource is T tResource)
                {
                    return tResource;
                }
                if (resource is OnPlatform<T> tPlatformResource)
                {
                    return tPlatformResource;
                }
            }
            return default(T);
        }
    }
}
