/*
 * Popup dialog page whose close handler dismisses the topmost popup through the shared
 * Rg.Plugins.Popup navigation service.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using UXDivers.Grial;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimpleDialog : PopupPage
	{
		public SimpleDialog()
		{
			InitializeComponent();
		}

		void OnClose(object sender, EventArgs e)
		{
			// The returned task is not awaited, so the handler returns before the pop finishes.
			PopupNavigation.Instance.PopAsync();
		}
	}
}
