/*
 * Pages through a document's images one at a time. Each time the page appears, it restarts at the
 * first image. Each button click clamps the index into range, then one refresh updates the image,
 * both buttons and the page label together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeLix
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DocumentViewer : ContentPage
	{
        private int index;
        private List<string> pdfs;
		public DocumentViewer ()
		{
            InitializeComponent();
        }
        public DocumentViewer(FenbeLix.Documents d) : this()
        {
            Title = d.libelle;
            pdfs = d.ListImages();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            StartRendering();
        }
        private void StartRendering()
        {
            index = 0;
            UpdatePageState();
        }
        void OnNextClicked(object sender, EventArgs e)
        {
            // With three images, a click at index 2 computes Math.Min(2, 3) and stays at 2, so
            // repeated clicks never go past the last image.
            index = Math.Min(pdfs.Count - 1, index + 1);
            UpdatePageState();
        }
        void OnPreviousClicked(object sender, EventArgs e)
        {
            index = Math.Max(0, index - 1);
            UpdatePageState();
        }
        void UpdatePageState()
        {
            var count = pdfs.Count;
            pdf.Source = ImageSource.FromFile(pdfs[index]);

            precedent.IsEnabled = index > 0;
            // With a single image, index 0 makes both tests false, so both buttons are disabled.
            suivant.IsEnabled = index < count - 1;

            nb_page.Text = string.Format("{0} / {1}", index + 1, count);
        }
    }
}
