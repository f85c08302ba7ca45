/*
 * Code-behind for a compiled XAML view whose constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeLix
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DocumentTemplate : ContentView
	{
        public DocumentTemplate()
		{
			InitializeComponent();
		}
	}
}
