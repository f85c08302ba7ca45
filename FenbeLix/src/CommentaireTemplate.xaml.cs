/*
 * Xamarin.Forms view whose content is defined in its paired XAML.
 */
using Xamarin.Forms;

namespace FenbeLix
{
	public partial class CommentaireTemplate : ContentView
	{
		public CommentaireTemplate()
		{
			// Builds the XAML-declared controls; skipping this leaves the view empty.
			InitializeComponent();
		}
	}
}
