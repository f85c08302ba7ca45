using Xamarin.Essentials;
using Xamarin.Forms;

namespace FenbeLix
{
	/// <summary>
	/// Contract only; what opening the settings page does depends on the implementation.
	/// </summary>
	public interface IAppSettingsHelper
    {
		/// <summary>
		/// Opens My Application Settings page where you can enable or disable app capabilities like Network access or Location service access.
		/// </summary>
		void OpenAppSettings();
	}
}
