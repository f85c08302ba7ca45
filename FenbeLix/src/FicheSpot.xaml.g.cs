namespace FenbeLix {
    using Xamarin.Forms;
    using FFImageLoading.Forms;
    using UXDivers.Grial;
    using Xamarin.Forms.Xaml;
    using System;
    
    
    public partial class FicheSpot : global::Xamarin.Forms.ContentPage {
        
        private global::FFImageLoading.Forms.CachedImage pPrincipale;
        
        private global::Xamarin.Forms.Label evaluation;
        
        private global::Xamarin.Forms.ListView lsCom;
        
        private global::Xamarin.Forms.DataTemplate CreatePhotoTemplate() {
            // The items are the other photos' URLs (UrlAutresPhoto): each is shown and zoomed like the main photo.
            return new global::Xamarin.Forms.DataTemplate(() => {
                CachedImage photo = new CachedImage { Aspect = Aspect.AspectFill };
                photo.SetBinding(CachedImage.SourceProperty, ".");
                TapGestureRecognizer zoomTap = new TapGestureRecognizer();
                zoomTap.Tapped += Zoom_Tapped;
                photo.GestureRecognizers.Add(zoomTap);
                return photo;
            });
        }
        
        private global::Xamarin.Forms.DataTemplate CreateCommentTemplate() {
            return new global::Xamarin.Forms.DataTemplate(() => {
                CommentaireTemplate comment = new global::FenbeLix.CommentaireTemplate();
                comment.Padding = (global::Xamarin.Forms.Thickness)this.FindStaticResource("MainWrapperPadding");
                global::Xamarin.Forms.ViewCell cell = new global::Xamarin.Forms.ViewCell();
                cell.View = comment;
                return cell;
            });
        }
        
        private object FindStaticResource(string key) {
            object value;
            if (this.Resources != null && this.Resources.TryGetValue(key, out value)) {
                return value;
            }
            if (global::Xamarin.Forms.Application.Current != null && global::Xamarin.Forms.Application.Current.Resources.TryGetValue(key, out value)) {
                return value;
            }
            throw new global::Xamarin.Forms.Xaml.XamlParseException("StaticResource not found for key " + key);
        }
        
        private void InitializeComponent()
        {
            object Resource(string key) => Application.Current.Resources[key];

            BackgroundColor = (Color)Resource("MainWrapperBackgroundColor");
            this.SetBinding(TitleProperty, "Titre");

            var grid = new Grid
            {
                Padding = new Thickness(20),
                RowSpacing = 0
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = 280 });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = 55 });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Photo principale
            pPrincipale = new CachedImage
            {
                Margin = new Thickness(-20, -20, -20, 0),
                HeightRequest = 367,
                VerticalOptions = LayoutOptions.Start,
                Aspect = Aspect.AspectFill
            };
            pPrincipale.SetBinding(CachedImage.SourceProperty, "PhotoPrincipale");
            var zoomTap = new TapGestureRecognizer();
            zoomTap.Tapped += Zoom_Tapped;
            pPrincipale.GestureRecognizers.Add(zoomTap);
            Grid.SetRow(pPrincipale, 0);
            Grid.SetRowSpan(pPrincipale, 2);
            grid.Children.Add(pPrincipale);

            // Vidéo
            var videoButton = new Button
            {
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 160,
                HeightRequest = 160,
                CornerRadius = 30,
                Margin = new Thickness(0),
                FontSize = 150,
                BorderWidth = 0,
                Text = "\uE9C5",
                TextColor = (Color)Resource("OverImageTextColor"),
                FontFamily = "ThinIcons",
                BorderColor = (Color)Resource("OverImageTextColor"),
                Padding = new Thickness(5, 0, 0, 0)
            };
            videoButton.Clicked += Video_Clicked;
            videoButton.SetBinding(IsVisibleProperty, "HasVideo");
            grid.Children.Add(videoButton);

            // Fiche
            var card = new CardView();
            card.SetValue(CardView.CornerRadiusProperty, 5d);
            card.SetValue(CardView.RowSpacingProperty, 0d);
            card.SetValue(CardView.PaddingProperty, new Thickness(20, 16));
            card.SetValue(UXDivers.Grial.Effects.ApplyIOSSafeAreaAsPaddingProperty, IOSSafeArea.Left | IOSSafeArea.Right);
            Grid.SetRow(card, 1);

            var content = new StackLayout { Spacing = 10 };

            var dateLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = 12,
                Opacity = 0.5
            };
            dateLabel.SetBinding(Label.TextProperty, "Date");
            content.Children.Add(dateLabel);

            var titreLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = 20,
                Style = (Style)Resource("LabelBoldStyle")
            };
            titreLabel.SetBinding(Label.TextProperty, "TitreFiche");
            content.Children.Add(titreLabel);

            var piloteGrid = new Grid();

            var piloteLabel = new Label
            {
                TextColor = (Color)Resource("AccentColor"),
                FontSize = 16,
                VerticalOptions = LayoutOptions.Center
            };
            piloteLabel.SetBinding(Label.TextProperty, "pilote");
            var piloteTap = new TapGestureRecognizer();
            piloteTap.Tapped += FicheTelePilote_Tapped;
            piloteLabel.GestureRecognizers.Add(piloteTap);
            piloteGrid.Children.Add(piloteLabel);

            Label StatIcon(string icon) => new Label
            {
                FontSize = 14,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = icon,
                FontFamily = "ThinIcons",
                TextColor = (Color)Resource("AccentColor")
            };

            Label StatValue(string path)
            {
                var label = new Label
                {
                    FontSize = 16,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)Resource("AccentColor")
                };
                label.SetBinding(Label.TextProperty, path);
                return label;
            }

            var stats = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Orientation = StackOrientation.Horizontal
            };
            stats.Children.Add(StatIcon("\uEBC6"));
            stats.Children.Add(StatValue("nb_vues"));
            stats.Children.Add(StatIcon("\uEBCF"));
            evaluation = StatValue("evaluation");
            stats.Children.Add(evaluation);
            stats.Children.Add(StatIcon("\uEB02"));
            stats.Children.Add(StatValue("NbCommentaires"));
            piloteGrid.Children.Add(stats);

            content.Children.Add(piloteGrid);

            content.Children.Add(new BoxView
            {
                Margin = new Thickness(0, 5),
                Style = (Style)Resource("Horizontal1ptLineStyle")
            });

            var infoGrid = new Grid { HorizontalOptions = LayoutOptions.Start };
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            void AddInfo(int row, string icon, string path)
            {
                var iconLabel = new Label
                {
                    FontSize = 22,
                    FontFamily = "ThinIcons",
                    Text = icon,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(iconLabel, row);
                Grid.SetColumn(iconLabel, 0);
                infoGrid.Children.Add(iconLabel);

                var valueLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                };
                valueLabel.SetBinding(Label.TextProperty, path);
                Grid.SetRow(valueLabel, row);
                Grid.SetColumn(valueLabel, 1);
                infoGrid.Children.Add(valueLabel);
            }

            AddInfo(0, "\uEF9E", "Type");
            AddInfo(1, "\uE980", "Acces");
            AddInfo(2, "\uED36", "Plafond");
            content.Children.Add(infoGrid);

            var notesLabel = new Label { FontSize = 18 };
            notesLabel.SetBinding(Label.TextProperty, "notes");
            content.Children.Add(notesLabel);

            // Autres photos
            var photosGrid = new Grid { Margin = new Thickness(-20, 0) };
            photosGrid.SetBinding(IsVisibleProperty, "HasPhotos");

            var photosRepeater = new Repeater();
            photosRepeater.SetBinding(Repeater.ItemsSourceProperty, "UrlAutresPhoto");
            photosRepeater.SetValue(Repeater.OrientationProperty, RepeaterOrientation.Horizontal);
            photosRepeater.HeightRequest = 160;
            photosRepeater.SetValue(Repeater.SpacingProperty, 15d);
            photosRepeater.SetValue(Repeater.ItemSizeProperty, 250d);
            photosRepeater.SetValue(Repeater.ScrollPaddingProperty, new Thickness(20, 0));
            photosRepeater.SetValue(Repeater.ScrollBarVisibilityProperty, ScrollBarVisibility.Never);
            photosRepeater.SetValue(Repeater.ItemTemplateProperty, CreatePhotoTemplate());
            photosGrid.Children.Add(photosRepeater);
            content.Children.Add(photosGrid);

            card.Children.Add(content);
            grid.Children.Add(card);

            // Publicité
            var adMob = new AdMobView
            {
                Margin = new Thickness(0, 20, 0, 20),
                WidthRequest = 360,
                HeightRequest = 60
            };
            Grid.SetRow(adMob, 2);
            grid.Children.Add(adMob);

            // Actions
            var actions = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 0, 0, 20),
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(actions, 3);

            void AddAction(string icon, EventHandler clicked, string style)
            {
                var button = new Button
                {
                    Text = icon,
                    FontFamily = "ThinIcons",
                    Style = (Style)Resource(style)
                };
                button.Clicked += clicked;
                actions.Children.Add(button);
            }

            AddAction("\uEC5F", Meteo_Clicked, "PrimaryCircleActionButtonStyle");
            AddAction("\uEE23", KP_Clicked, "PrimaryCircleActionButtonStyle");
            AddAction("\uE96B", Itineraire_Clicked, "PrimaryCircleActionButtonStyle");
            AddAction("\uEB1C", Favoris_Clicked, "PrimaryCircleActionButtonStyle");
            AddAction("\uE9AD", Partager_Clicked, "PrimaryCircleActionButtonStyle");
            AddAction("\uEBCF", Like_Clicked, "PrimaryCircleActionButtonStyle");
            AddAction("\uEE95", PDF_Clicked, "PrimaryCircleActionButtonStyle");
            AddAction("\uED25", Signal_Clicked, "PrimaryCircleActionButtonStyle2");
            grid.Children.Add(actions);

            var pub = new Pub { Margin = new Thickness(0, 0, 0, 10) };
            Grid.SetRow(pub, 4);
            grid.Children.Add(pub);

            // Commentaires
            var nbCommentairesLabel = new Label { Style = (Style)Resource("LabelBoldStyle") };
            nbCommentairesLabel.SetBinding(Label.TextProperty, new Binding("NbCommentaires", stringFormat: "{0:F0} commentaire(s)"));
            Grid.SetRow(nbCommentairesLabel, 5);
            grid.Children.Add(nbCommentairesLabel);

            lsCom = new ListView
            {
                Margin = new Thickness(0),
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                TranslationY = -2,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                ItemTemplate = CreateCommentTemplate()
            };
            lsCom.SetBinding(ListView.ItemsSourceProperty, "Commentaires");
            Grid.SetRow(lsCom, 6);
            grid.Children.Add(lsCom);

            var addCommentaireButton = new Button
            {
                Margin = new Thickness(20, 10, 0, 0),
                HeightRequest = 44,
                VerticalOptions = LayoutOptions.Start,
                Text = "Ajouter un commentaire",
                Style = (Style)Resource("PrimaryActionButtonStyle")
            };
            addCommentaireButton.Clicked += AddCommentaire_Clicked;
            var horizontalOptions = new OnOrientationLayoutOptions
            {
                PortraitPhone = LayoutOptions.Fill,
                LandscapePhone = LayoutOptions.Center,
                PortraitTablet = LayoutOptions.Fill,
                LandscapeTablet = LayoutOptions.Center
            };
            addCommentaireButton.SetBinding(View.HorizontalOptionsProperty, ((IMarkupExtension<Binding>)horizontalOptions).ProvideValue(null));
            var widthRequest = new OnOrientationDouble
            {
                LandscapePhone = 200,
                LandscapeTablet = 400
            };
            addCommentaireButton.SetBinding(WidthRequestProperty, ((IMarkupExtension<Binding>)widthRequest).ProvideValue(null));
            Grid.SetRow(addCommentaireButton, 7);
            grid.Children.Add(addCommentaireButton);

            // Avertissement
            var avertissementLabel = new Label
            {
                Margin = new Thickness(0, 20, 0, 0),
                FontAttributes = FontAttributes.Italic,
                FontSize = 10,
                Text = "Les informations affichées sont publiées à titre indicatif. Le télé-pilote sera entièrement responsable de sa pratique et devra,  au delà des infromations trouvées dans cette application, s'informer sur d'éventuelles restrictions liées au spôt concerné. FenbeLix se dégage de toute responsabilité."
            };
            Grid.SetRow(avertissementLabel, 8);
            grid.Children.Add(avertissementLabel);

            Content = new ScrollView { Content = grid };
        }
    }
}
