/*
 * Xamarin.Forms resource dictionary whose entries InitializeComponent loads from its paired XAML
 * markup.
 */
using Xamarin.Forms;

namespace FenbeLix
{
    public partial class DialogsResources : ResourceDictionary
    {
        public DialogsResources()
        {
            InitializeComponent();
        }
    }
}
