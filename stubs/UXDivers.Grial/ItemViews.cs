// Stand-in for the UXDivers.Grial package (not served by NuGet): only the members FenbeLix uses.
// What GridView and Repeater share: one view per item from the template, kept up with the collection.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    static class ItemViews
    {
        // Follows the items: drops the old collection's change events, takes the new one's, refreshes now.
        public static void Watch(object old, object now, NotifyCollectionChangedEventHandler changed)
        {
            if (old is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= changed;
            if (now is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += changed;
            changed(now, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public static BindableProperty Property<TOwner, T>(string name, T defaultValue, System.Action<TOwner> refresh) where TOwner : BindableObject =>
            BindableProperty.Create(name, typeof(T), typeof(TOwner), defaultValue, propertyChanged: (b, o, n) => refresh((TOwner)b));

        // Each item gets its own view, with the item as its binding context (a ViewCell gives its View).
        public static IEnumerable<View> Create(IEnumerable items, DataTemplate template)
        {
            if (items == null || template == null)
                yield break;
            foreach (var item in items)
            {
                var chosen = template is DataTemplateSelector selector ? selector.SelectTemplate(item, null) : template;
                var content = chosen.CreateContent();
                var view = content as View ?? (content as ViewCell)?.View;
                if (view == null)
                    continue;
                view.BindingContext = item;
                yield return view;
            }
        }
    }
}
