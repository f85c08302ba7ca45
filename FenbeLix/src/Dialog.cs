/*
 * Shows popups through Rg.Plugins.Popup and returns a task that completes only when that same
 * popup is popped, not when it is pushed. Message dialogs receive their texts through a Message
 * object set as the binding context.
 */
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace FenbeLix
{
    /// <summary>
    /// Boîtes de dialogue de l'application (popups)
    /// </summary>
    public static class Dialog
    {
        public class Message
        {
            public string titre { get; set; }
            public string message { get; set; }
            public string bouton { get; set; }
        }

        /// <summary>
        /// Affiche un message et rend la main à sa fermeture
        /// </summary>
        public static Task ShowMessage(string titre, string message, string bouton)
        {
            return Show(new SimpleDialog { BindingContext = new Message { titre = titre, message = message, bouton = bouton } });
        }

        /// <summary>
        /// Affiche l'indice KP
        /// </summary>
        public static Task ShowKP()
        {
            return Show(new KPDialog());
        }

        private static async Task Show(PopupPage dialog)
        {
            // The handler is attached before the push so that an early pop is not missed. It
            // detaches itself only for its own page, so pops of other popups leave this task
            // pending, and TrySetResult tolerates a repeated signal.
            var closed = new TaskCompletionSource<bool>();
            void OnPopped(object sender, Rg.Plugins.Popup.Events.PopupNavigationEventArgs e)
            {
                if (e.Page == dialog)
                {
                    PopupNavigation.Instance.Popped -= OnPopped;
                    closed.TrySetResult(true);
                }
            }
            PopupNavigation.Instance.Popped += OnPopped;
            await PopupNavigation.Instance.PushAsync(dialog);
            await closed.Task;
        }
    }
}
