using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeLix
{
    /// <summary>
    /// Permet d'afficher des images de documents en s'en servant comme une galerie d'image
    /// </summary>
	public partial class DocumentSlide : ContentPage
    {
        /// <summary>
        /// Constructeur du composant contenant la fonction qui permet récupérer les éléments dans le xaml
        /// </summary>
        public DocumentSlide ()
		{
			InitializeComponent ();
        }

        /// <summary>
        /// Constructeur permettant de lier des images à un document et de charger le composant avec les images associées
        /// </summary>
        /// <param name="d"></param>
        public DocumentSlide(Documents d) : this()
        {
            Title = d.libelle;
            // The XAML binds ItemsSource to the whole context, and each item is used directly as
            // an Image Source.
            BindingContext = d.ListImages();
        }

        /// <summary>
        /// Permet de déclencher l'événement de zoom de l'image
        /// </summary>
        /// <param name="sender">Image</param>
        /// <param name="args">args</param>
        private async void OnImagePreviewDoubleTapped(object sender, EventArgs args)
        {
            // The sender must be an Image, or image is null and reading Scale throws. The (int) cast
            // truncates, so any scale from 1 up to just under 2 counts as unzoomed: a tap at 1.5
            // during an animation zooms to 2, and a tap at 2 returns to 1.
            Image image = sender as Image;

            //Dans le cas où l'image n'est pas zoomée
            if ((int)image.Scale == 1)
            {
                //On zoom l'image
                await image.ScaleTo(2, 100, Easing.SinInOut);
            }
            else
            {
                //Sinon, on dé zoom l'image
                await image.ScaleTo(1, 100, Easing.SinInOut);
            }

        }

    }
}
