// Stand-in for the Rg.Plugins.Popup package (not served by NuGet): only the members FenbeLix uses.
// The popup stack. Pushed and Popped tell the host's platform, which sends Appearing/Disappearing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Pages;

namespace Rg.Plugins.Popup.Events
{
    public class PopupNavigationEventArgs : EventArgs
    {
        public PopupNavigationEventArgs(PopupPage page, bool isAnimated)
        {
            Page = page;
            IsAnimated = isAnimated;
        }

        public PopupPage Page { get; }
        public bool IsAnimated { get; }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        readonly List<PopupPage> stack = new List<PopupPage>();

        PopupNavigation()
        {
        }

        public static PopupNavigation Instance { get; } = new PopupNavigation();

        // Bottom first; the last one is on top.
        public IReadOnlyList<PopupPage> PopupStack => stack.ToList();

        public event EventHandler<PopupNavigationEventArgs> Pushed;
        public event EventHandler<PopupNavigationEventArgs> Popped;

        /// <summary>
        /// PushAsync completes at once: it adds the page and raises Pushed synchronously, and
        /// animate only travels in the event arguments. The library finishes its task only after
        /// the platform has shown the page.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (stack.Contains(page))
                return Task.FromException(new InvalidOperationException("This page is already in the popup stack."));
            stack.Add(page);
            Pushed?.Invoke(this, new PopupNavigationEventArgs(page, animate));
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            if (stack.Count == 0)
                return Task.FromException(new InvalidOperationException("The popup stack is empty."));
            Remove(stack[stack.Count - 1], animate);
            return Task.CompletedTask;
        }

        public Task PopAllAsync(bool animate = true)
        {
            while (stack.Count > 0)
                Remove(stack[stack.Count - 1], animate);
            return Task.CompletedTask;
        }

        void Remove(PopupPage page, bool animate)
        {
            stack.Remove(page);
            Popped?.Invoke(this, new PopupNavigationEventArgs(page, animate));
        }
    }
}
