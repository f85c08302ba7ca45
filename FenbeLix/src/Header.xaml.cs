/*
 * A reusable Xamarin.Forms view with a header label and an icon label, each fed from its own
 * bindable string property. Setting Text or IconText, in code or through a binding, stores the
 * value, and that property's change callback copies it into the matching XAML element.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Header : ContentView
    {
        /// <summary>
        /// Two-way by default, with an empty-string default, so the callback runs only once a
        /// different value arrives.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(Header), string.Empty,
                                                                                   BindingMode.TwoWay,
                                                                                   propertyChanged: (bindable, oldValue, newValue) =>
                                                                                   {
                                                                                       ((Header)bindable).HeaderLabel.Text = (string)newValue;
                                                                                   });

        public static readonly BindableProperty IconTextProperty = BindableProperty.Create("IconText", typeof(string), typeof(Header), string.Empty,
                                                                           BindingMode.TwoWay,
                                                                           propertyChanged: (bindable, oldValue, newValue) =>
                                                                           {
                                                                               ((Header)bindable).HeaderIcon.Text = (string)newValue;
                                                                           });

        /// <summary>
        /// Both wrappers go through GetValue and SetValue, so values set in code reach the
        /// callbacks just as bound values do.
        /// </summary>
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string IconText { get => (string)GetValue(IconTextProperty); set => SetValue(IconTextProperty, value); }
    
        public Header()
        {
            // Builds HeaderLabel and HeaderIcon from the XAML, which the property callbacks write
            // into.
            InitializeComponent ();
        }
    }
}
