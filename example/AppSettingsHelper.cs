// The phone head's settings opener: on a phone it opens the app's system settings; here it prints it.
using System;
using FenbeLix;

namespace FenbeLix.Example
{
    public class AppSettingsHelper : IAppSettingsHelper
    {
        public void OpenAppSettings()
        {
            Console.WriteLine("[settings] app settings");
        }
    }
}
