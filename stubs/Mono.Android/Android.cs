// Stand-in for Mono.Android, the Android API of Xamarin.Android (a host: plain stand-in): only the types and members
// AdMobViewRenderer and its base renderer use.
using System.Collections.Generic;

namespace Android.Content
{
    public class Context
    {
    }
}

namespace Android.Views
{
    using Android.Content;

    public class View
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => children.Count;

        /// <summary>
        /// AddView only appends the child to the list. The child gets no parent and can be added
        /// twice, whereas Android throws IllegalStateException for a child that already has a
        /// parent.
        /// </summary>
        public void AddView(View child) => children.Add(child);

        public View GetChildAt(int index) => children[index];

        public class LayoutParams
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }
    }
}

namespace Android.Widget
{
    using Android.Content;
    using Android.Views;

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }
}
