/*
 * Hosts the main menu as master and shows each page it passes back as the detail, closing the
 * menu.
 */
using Xamarin.Forms;

namespace FenbeLix
{
	public partial class RootMasterDetailPage:MasterDetailPage
	{
		public RootMasterDetailPage()
		{
			InitializeComponent();
			Master = new MainMenuPage(LaunchPageInDetail);
		}

		public void LaunchPageInDetail(Page page)
		{
			Detail = page;
			IsPresented = false;
		}
	}
}
