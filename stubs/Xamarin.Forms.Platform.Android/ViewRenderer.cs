// Stand-in for Xamarin.Forms.Platform.Android (the Android renderers, shipped in the Xamarin.Forms package for Android
// only; a host: plain stand-in): the base renderer AdMobViewRenderer derives from, and the platform's part of it,
// which the host or a test plays: create the renderer registered for an element and give it the element.
using System;
using System.ComponentModel;
using System.Linq;
using Android.Content;

namespace Xamarin.Forms
{
    // [assembly: ExportRenderer(typeof(view), typeof(renderer))]: the renderer the platform creates for that view type.
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }

        void SetElement(VisualElement element);
    }

    public abstract class ViewRenderer<TElement, TNativeView> : global::Android.Views.ViewGroup, IVisualElementRenderer
        where TElement : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        public TElement Element { get; private set; }

        public TNativeView Control { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        public event EventHandler<ElementChangedEventArgs<TElement>> ElementChanged;

        // What the platform does when the element is shown: from then on the renderer follows its property changes.
        public void SetElement(TElement element)
        {
            TElement oldElement = Element;
            if (oldElement != null)
                oldElement.PropertyChanged -= OnPropertyChanged;
            Element = element;
            if (element != null)
                element.PropertyChanged += OnPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, element));
        }

        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) => ElementChanged?.Invoke(this, e);

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            AddView(control);
        }

        void OnPropertyChanged(object sender, PropertyChangedEventArgs e) => OnElementPropertyChanged(sender, e);
    }

    public static class Platform
    {
        // Creates the renderer that an [assembly: ExportRenderer] in a loaded assembly names for the element's type (or
        // a base type), and gives it the element; null when none is registered.
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            var exports = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => a.GetCustomAttributesData())
                .Where(a => a.AttributeType == typeof(ExportRendererAttribute))
                .Select(a => (Target: (Type)a.ConstructorArguments[0].Value, Renderer: (Type)a.ConstructorArguments[1].Value))
                .ToList();
            for (Type type = element.GetType(); type != null; type = type.BaseType)
            {
                var export = exports.FirstOrDefault(e => e.Target == type);
                if (export.Renderer != null)
                {
                    var renderer = (IVisualElementRenderer)Activator.CreateInstance(export.Renderer, context);
                    renderer.SetElement(element);
                    return renderer;
                }
            }
            return null;
        }
    }
}
