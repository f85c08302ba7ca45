// Stand-in for the UXDivers.Grial package (not served by NuGet): only the members FenbeLix uses.
// {grial:Translate Key}: the text of Key in the app's AppResources (.resx), or Key when it has none.
using System;
using System.Linq;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UXDivers.Grial
{
    [ContentProperty(nameof(Text))]
    public class Translate : IMarkupExtension<string>
    {
        public string Text { get; set; }

        // Found in the assembly of the element being loaded (else the application's), unless set.
        public static ResourceManager ResourceManager { get; set; }

        public string ProvideValue(IServiceProvider serviceProvider)
        {
            var target = (serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget)?.TargetObject;
            ResourceManager = ResourceManager ?? Find(target?.GetType().Assembly) ?? Find(Application.Current?.GetType().Assembly);
            return (Text == null ? null : ResourceManager?.GetString(Text)) ?? Text;
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);

        static ResourceManager Find(Assembly assembly)
        {
            var name = assembly?.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("AppResources.resources"));
            return name == null ? null : new ResourceManager(name.Substring(0, name.Length - ".resources".Length), assembly);
        }
    }
}
