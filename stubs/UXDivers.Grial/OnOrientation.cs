// Stand-in for the UXDivers.Grial package (not served by NuGet): only the members FenbeLix uses.
// Values by orientation and idiom, given as a binding. The stand-in device is held upright, so the
// portrait value for the current idiom applies (then Portrait); with none, the property's default.
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UXDivers.Grial
{
    public abstract class OnOrientation<T> : IMarkupExtension<Binding> where T : struct
    {
        T? portrait, landscape, portraitPhone, landscapePhone, portraitTablet, landscapeTablet;

        public T Portrait { get => portrait.GetValueOrDefault(); set => portrait = value; }
        public T Landscape { get => landscape.GetValueOrDefault(); set => landscape = value; }
        public T PortraitPhone { get => portraitPhone.GetValueOrDefault(); set => portraitPhone = value; }
        public T LandscapePhone { get => landscapePhone.GetValueOrDefault(); set => landscapePhone = value; }
        public T PortraitTablet { get => portraitTablet.GetValueOrDefault(); set => portraitTablet = value; }
        public T LandscapeTablet { get => landscapeTablet.GetValueOrDefault(); set => landscapeTablet = value; }

        // Null when nothing is given for portrait: the target then gets its property's default.
        public object Value => (Device.Idiom == TargetIdiom.Tablet ? portraitTablet : portraitPhone) ?? portrait;

        public Binding ProvideValue(IServiceProvider serviceProvider)
        {
            var target = serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            return new Binding(nameof(Value), BindingMode.OneWay, source: this)
            {
                TargetNullValue = (target?.TargetProperty as BindableProperty)?.DefaultValue
            };
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    public class OnOrientationDouble : OnOrientation<double>
    {
    }

    public class OnOrientationLayoutOptions : OnOrientation<LayoutOptions>
    {
    }

    public class OnOrientationThickness : OnOrientation<Thickness>
    {
    }
}
