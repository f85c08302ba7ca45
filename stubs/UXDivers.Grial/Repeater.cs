// Stand-in for the UXDivers.Grial package (not served by NuGet): only the members FenbeLix uses.
// A scrolling row (or column) of item views, each ItemSize wide (or high), Spacing apart.
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    public enum RepeaterOrientation
    {
        Vertical,
        Horizontal
    }

    public class Repeater : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(Repeater), null,
            propertyChanged: (b, o, n) => ItemViews.Watch(o, n, ((Repeater)b).OnItemsChanged));
        public static readonly BindableProperty ItemTemplateProperty = ItemViews.Property<Repeater, DataTemplate>(nameof(ItemTemplate), null, r => r.Refresh());
        public static readonly BindableProperty OrientationProperty = ItemViews.Property<Repeater, RepeaterOrientation>(nameof(Orientation), RepeaterOrientation.Vertical, r => r.Refresh());
        public static readonly BindableProperty SpacingProperty = ItemViews.Property<Repeater, double>(nameof(Spacing), 6d, r => r.Refresh());
        public static readonly BindableProperty ItemSizeProperty = ItemViews.Property<Repeater, double>(nameof(ItemSize), -1d, r => r.Refresh());
        public static readonly BindableProperty ScrollPaddingProperty = ItemViews.Property<Repeater, Thickness>(nameof(ScrollPadding), default(Thickness), r => r.Refresh());
        public static readonly BindableProperty ScrollBarVisibilityProperty = ItemViews.Property<Repeater, ScrollBarVisibility>(nameof(ScrollBarVisibility), ScrollBarVisibility.Default, r => r.Refresh());

        readonly StackLayout stack = new StackLayout();
        readonly ScrollView scroll = new ScrollView();

        public Repeater()
        {
            scroll.Content = stack;
            Content = scroll;
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public RepeaterOrientation Orientation { get => (RepeaterOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public double Spacing { get => (double)GetValue(SpacingProperty); set => SetValue(SpacingProperty, value); }
        public double ItemSize { get => (double)GetValue(ItemSizeProperty); set => SetValue(ItemSizeProperty, value); }
        public Thickness ScrollPadding { get => (Thickness)GetValue(ScrollPaddingProperty); set => SetValue(ScrollPaddingProperty, value); }
        public ScrollBarVisibility ScrollBarVisibility { get => (ScrollBarVisibility)GetValue(ScrollBarVisibilityProperty); set => SetValue(ScrollBarVisibilityProperty, value); }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Refresh();

        void Refresh()
        {
            var horizontal = Orientation == RepeaterOrientation.Horizontal;
            scroll.Orientation = horizontal ? ScrollOrientation.Horizontal : ScrollOrientation.Vertical;
            scroll.HorizontalScrollBarVisibility = scroll.VerticalScrollBarVisibility = ScrollBarVisibility;
            stack.Orientation = horizontal ? StackOrientation.Horizontal : StackOrientation.Vertical;
            stack.Spacing = Spacing;
            stack.Padding = ScrollPadding;
            stack.Children.Clear();
            foreach (var view in ItemViews.Create(ItemsSource, ItemTemplate))
            {
                if (horizontal)
                    view.WidthRequest = ItemSize;
                else
                    view.HeightRequest = ItemSize;
                stack.Children.Add(view);
            }
        }
    }
}
