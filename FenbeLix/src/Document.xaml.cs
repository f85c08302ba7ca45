/*
 * Shows a PDF one page at a time. The bytes come from the constructor or are downloaded from a URL
 * built from the POI reference, then written to a temporary cache file. The platform
 * IPdfRasterizer service turns that file into page images, and the temporary file is deleted
 * afterwards. Previous and next move an index, which UpdatePageState turns into the shown image,
 * the button states and the counter. Unless Save_Clicked stored the rendered directory under a
 * label, it is deleted when the page disappears.
 */
using System;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Document : ContentPage
    {
        /// <summary>
        /// Zero-based page position, kept within 0 to count-1 by the navigation handlers.
        /// </summary>
        private int index;
        private PdfDocument document;
        private string file_tmp;
        private POI poi;
        /// <summary>
        /// Set only after a successful save, so OnDisappearing keeps the page directory.
        /// </summary>
        private bool save;
        private byte[] bytes;
        private string filename;
        private string url;

        public Document()
        {
            InitializeComponent();
            DependencyService.Get<IPdfRasterizer>().RasterizationCacheDirectory = "/pdf";
        }

        public Document(byte[] bytes, string name) : this()
        {
            this.bytes = bytes;
            this.filename = "document.pdf";
            this.Title = Path.GetFileNameWithoutExtension(name);
        }

        public Document(POI p):this()
        {
            this.poi = p;
            this.url = String.Format(Variables.URL_FICHE_VOL,poi.reference);
            // The reference also goes into the cache file name, so each fiche gets its own
            // temporary file.
            this.filename = String.Format("fiche{0}.pdf",poi.reference);
            this.Title = String.Format("Fiche de vol n°{0}",poi.reference);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (poi != null)
            {
                var resp = await HttpUtils.LoadFile(this.url,"Chargement en cours...");
                if (!resp.result)
                {
                    await Dialog.ShowMessage("Erreur au chargement",resp.message,"OK");
                    // Nothing is written or rendered, so document stays null and both saving and
                    // cleanup do nothing.
                    return;
                }
                // Both branches write to the same cache path, which StartRendering deletes once
                // rasterization ends.
                file_tmp = FileSystem.CacheDirectory + "/" + filename;
                File.WriteAllBytes(file_tmp,resp.buffer);
            }
            else
            {
                file_tmp = FileSystem.CacheDirectory + "/" + filename;
                File.WriteAllBytes(file_tmp,bytes);
            }
            StartRendering();
        }

        private void StartRendering()
        {
            // Rendering is skipped while the indicator already shows a render in progress.
            if (!activite.IsRunning)
            {
                pdf.Source = null;

                // Called while document is still null or from an earlier render, to reset the
                // image, buttons and counter before rasterizing.
                UpdatePageState();

                activite.IsRunning = true;
                activite.IsVisible = true;

                erreur.IsVisible = false;
                erreur.Text = string.Empty;

                try
                {
                    pdf.Source = null;
                    document = DependencyService.Get<IPdfRasterizer>().Rasterize(file_tmp);
                    // Falls back to the rasterizer's name only when no constructor set a title.
                    if (StringUtils.IsEmpty(Title))
                    {
                        Title = document.nom;
                    }
                    pdf.Source = ImageSource.FromFile(document.Pages.First().Path);
                    index = 0;
                    UpdatePageState();
                }
                catch (Exception e)
                {
                    erreur.Text = e.Message;
                    erreur.IsVisible = true;
                }
                finally
                {
                    activite.IsRunning = false;
                    activite.IsVisible = false;
                    // Runs after success or failure, so the temporary PDF is removed either way;
                    // the page images stay in document.directory.
                    File.Delete(file_tmp);
                }
            }
        }

        void OnNextClicked(object sender, EventArgs e)
        {
            // Clamped at the last page: with 3 pages and index 2, Min(2, 3) keeps the index at 2.
            index = Math.Min(document.Pages.Count() - 1, index + 1);
            UpdatePageState();
        }

        void OnPreviousClicked(object sender, EventArgs e)
        {
            index = Math.Max(0, index - 1);
            UpdatePageState();
        }

        void UpdatePageState()
        {
            if(document == null)
            {
                pdf.Source = null;
                precedent.IsEnabled = false;
                suivant.IsEnabled = false;
                nb_page.Text = String.Empty;
                return;
            }

            var page_nb = document.Pages.Count();
            pdf.Source = ImageSource.FromFile(document.Pages.ElementAt(index).Path);
            // A button is enabled only where moving would change the index; at index 0 of 3 pages,
            // previous is off, next is on and the label reads "1 / 3".
            precedent.IsEnabled = index > 0;
            suivant.IsEnabled = index < page_nb - 1;
            nb_page.Text = string.Format("{0} / {1}", index + 1, page_nb );
        }

        protected override void OnDisappearing()
        {
            if(!save && document != null)
            {
                Documents.DeleteDocuments(document.directory);
            }
            base.OnDisappearing();
        }

        async void Save_Clicked(object sender,EventArgs e)
        {
            // Nothing was rendered (failed download or rasterization): there is nothing to save.
            if (document == null)
                return;
            // The label is limited to 25 characters and prefilled with the current title;
            // cancelling or leaving it empty saves nothing.
            var libelle = await DisplayPromptAsync("Sauvegarder le document","Libellé","Enregistrer","Annuler",null,25,null,this.Title);
            if (StringUtils.IsNotEmpty(libelle))
            {
                Documents.Save(document.directory,libelle);
                save = true;
                // save is already true here, so the OnDisappearing triggered by closing keeps the
                // saved directory.
                Close_Clicked(null,null);
            }
        }

        async void Close_Clicked(object sender,EventArgs e)
        {
            // Pages built from bytes close with PopModalAsync; POI pages close with PopAsync.
            if (poi == null)
            {
                await Navigation.PopModalAsync();
            }
            else
            {
                await Navigation.PopAsync();
            }   
        }
    }
}
