/*
 * A bottom-menu entry: label and icon, a factory that creates its page, whether it opens modally,
 * and an action.
 */
using System;
using Xamarin.Forms;

/// <summary>
/// Entrée d'un menu bottom
/// </summary>
namespace FenbeLix
{
    public class MenuEntry
    {
        public string Name { get; set; }
        public string Icon { get; set; }
        public Func<Page> CreatePage { get; set; }
        public bool IsModal { get; set; }
        public Action Action { get; set; }
    }
}
