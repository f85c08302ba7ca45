// Stand-in for the UXDivers.Grial package (not served by NuGet): only the members FenbeLix uses.
// A grid of ColumnCount equal columns, one cell per item, filled row by row (at least RowCount rows).
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    public class GridView : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(GridView), null,
            propertyChanged: (b, o, n) => ItemViews.Watch(o, n, ((GridView)b).OnItemsChanged));
        public static readonly BindableProperty ItemTemplateProperty = ItemViews.Property<GridView, DataTemplate>(nameof(ItemTemplate), null, g => g.Refresh());
        public static readonly BindableProperty ColumnCountProperty = ItemViews.Property<GridView, int>(nameof(ColumnCount), 2, g => g.Refresh());
        public static readonly BindableProperty RowCountProperty = ItemViews.Property<GridView, int>(nameof(RowCount), 0, g => g.Refresh());

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public int ColumnCount { get => (int)GetValue(ColumnCountProperty); set => SetValue(ColumnCountProperty, value); }
        public int RowCount { get => (int)GetValue(RowCountProperty); set => SetValue(RowCountProperty, value); }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Refresh();

        void Refresh()
        {
            var columns = Math.Max(1, ColumnCount);
            var views = ItemViews.Create(ItemsSource, ItemTemplate).ToList();
            Children.Clear();
            ColumnDefinitions.Clear();
            RowDefinitions.Clear();
            for (var c = 0; c < columns; c++)
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            for (var r = Math.Max(RowCount, (views.Count + columns - 1) / columns); r > 0; r--)
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            for (var i = 0; i < views.Count; i++)
                Children.Add(views[i], i % columns, i / columns);
        }
    }
}
