// Stand-in for the AiForms.Dialogs package (not served by NuGet): only the members FenbeLix uses.
// The loading overlay: its message goes to the console while the work runs.
using System;
using System.Threading.Tasks;
using AiForms.Dialogs.Abstractions;

namespace AiForms.Dialogs.Abstractions
{
    public class LoadingConfig
    {
        public string DefaultMessage { get; set; }
    }
}

namespace AiForms.Dialogs
{
    public static class Configurations
    {
        public static LoadingConfig LoadingConfig { get; } = new LoadingConfig();
    }

    public class Loading
    {
        public static Loading Instance { get; } = new Loading();

        // Shows DefaultMessage and runs the work; the overlay stays until the work ends.
        public async Task StartAsync(Func<IProgress<double>, Task> action)
        {
            Console.WriteLine("[loading] " + Configurations.LoadingConfig.DefaultMessage);
            await action(new Progress<double>());
        }
    }
}
