using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.GoogleMaps.Clustering;

using Xamarin.Essentials;

using Plugin.Media;
using Plugin.Media.Abstractions;

using Plugin.StoreReview;

namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Carte : ContentPage
    {
        private readonly Position centre = new Position(46.22764, 2.21375);

        private const double MAX_ZOOM = 16;

        private double zoom   = 0;
        private bool permission = false;
        private bool showTile = false;
        private bool bFindLocation = false;

        private Position position_cible;

        private Pin pin_select = null;
        private TileLayer tile;

        private List<BitmapDescriptor> bitmaps;

        public Carte()
        {
            InitializeComponent();
  
            // zones pour les clusters
            Dictionary<int, Color> buckets = new Dictionary<int, Color>();
            // Bucket keys are cluster sizes; as the size grows the cluster colour gets darker,
            // from light blue at 10 to dark blue at 1000.
            buckets.Add(10, Color.FromHex("#C5C5FC"));
            buckets.Add(50, Color.FromHex("#918FFA"));
            buckets.Add(100, Color.FromHex("#615EF7"));
            buckets.Add(250, Color.FromHex("#231FF4"));
            buckets.Add(1000, Color.FromHex("#0C09C3"));

            // icones des pins
            bitmaps = new List<BitmapDescriptor>() {
                BitmapDescriptorFactory.FromBundle("fenbelix_small.png"),
                BitmapDescriptorFactory.FromBundle("fenbelix_small_select.png"),
            };

            map.ClusterOptions.SetBuckets(buckets);
            map.ClusterOptions.SetRenderUsingColors(Color.White);

            // style de la carte de base
            map.MapStyle = MapStyle.FromJson(JsonHelper.Load(Settings.StyleMap));

            // rajout des POIs
            tile = TileLayer.FromTileUri(
                (x, y, z) => new Uri(string.Format(Variables.URL_CACHE, x, y, z)),256 );
           
            // The overlay starts shown, so showTile must begin true to stay in step with
            // btnTile_Clicked.
            map.TileLayers.Add(tile);
            showTile = true;

            // type de carte
            SetCarte(Settings.TypeMap);

            // caractéristiques de la carte
            map.UiSettings.RotateGesturesEnabled = false;
            map.UiSettings.TiltGesturesEnabled = false;

            // position initiale au centre de la France
            map.InitialCameraUpdate = CameraUpdateFactory.NewPositionZoom(centre, 5);

            // evenements de la carte
            map.CameraIdled += Map_CameraIdled;
            map.PinClicked += Map_PinClicked;
            map.MapClicked += Map_MapClicked;

            // OS sensor compass
            Compass.ReadingChanged += Compass_ReadingChanged;
            // Compass.Start throws where there is no sensor; the compass image then stays hidden.
            try
            {
                Compass.Start(SensorSpeed.UI);
                compass.IsVisible = true;
                if (Device.RuntimePlatform == Device.Android)
                {
                    // On Android the compass is moved lower, to y 0.1 instead of 0.01.
                    AbsoluteLayout.SetLayoutBounds(compass, new Rectangle(0.98f, 0.1f, 40f, 40f));
                }
            }
            catch
            {
                // compas non disponible
            }

            // ajout des messages
            MajPois();
            SetMessagingCenter();

            // Each exclusion polygon shows its Tag as text when tapped, so every polygon needs a
            // non-null Tag.
            foreach(Polygon polygon in Exclusions.GetExclusions())
            {
                polygon.IsClickable = true;
                polygon.Clicked += exclusion_Clicked;
                map.Polygons.Add(polygon);
            }


            // incrément du nombre d'utilisation
            Settings.Utilisation++;

        }

        private async void exclusion_Clicked(object sender, EventArgs e)
        {
            Polygon polygon = sender as Polygon;

            await Dialog.ShowMessage("Informations", polygon.Tag.ToString(), "OK");
        }


        private void Compass_ReadingChanged(object sender, CompassChangedEventArgs e)
        {
            CompassData data = e.Reading;
            compass.Rotation = data.HeadingMagneticNorth;
        }

        protected override async void OnAppearing()
        {
            MessagingCenter.Send(this, "menu");

            base.OnAppearing();

            // lance le traitement que l'on voit l'application
            await Task.Delay(1000 );

            // maj des pois
            await UpdatePOIS();

            // proposition d'évaluation
            if (Settings.Utilisation == 20) {
                bool noter = true;

                // pas pour l'iphone
                if (DeviceInfo.Platform == DevicePlatform.Android) {

                    // On Android the user is asked first; on other platforms the store page opens
                    // without asking. A refusal skips the store page, not the location below.
                    noter = await DisplayAlert("Evaluer FenbeLix", "Voulez-vous noter l'application ?", "Oui", "Non");
                }
                if (noter)
                    CrossStoreReview.Current.OpenStoreListing(AppInfo.PackageName);
            }

            // demande la localisation
            if (! this.permission)
            {
                // permission de la localisation
                 PermissionStatus pStatus = await UtilsPermissions.PermissionLocalisation( this);
                if (pStatus == PermissionStatus.Granted)
                {
                    try
                    {
                        map.IsShowingUser = true;
                        map.MyLocationEnabled = true;

                        map.UiSettings.MyLocationButtonEnabled = true;
                        map.MyLocationButtonClicked += Map_MyLocationButtonClicked;

                        //  recherche position du pilote
                        Variables.Location = await Geolocation.GetLocationAsync(
                                new GeolocationRequest(GeolocationAccuracy.Medium));


                    }
                    catch
                    {
                        // localisation désactivée
                        Variables.Location = new Location(0, 0);
                        await DisplayAlert("Localisation", "La localisation ne semble pas être activée ! ", "OK");
                    }
                }
                else
                {
                    map.IsShowingUser = false;
                    map.MyLocationEnabled = false;
                    map.UiSettings.MyLocationButtonEnabled = false;
                    map.MyLocationButtonClicked -= Map_MyLocationButtonClicked;
                 }
                this.permission = true;
            }

        }

        // choix type de carte
        private void btnTile_Clicked(object sender, EventArgs e)
        {
            if (showTile)
            {
                map.TileLayers.Remove(tile);
                showTile = false;           
            } else
            {
                map.TileLayers.Add(tile);
                showTile = true;
            }
        }


        private async void BtnLayers_Clicked(object sender, EventArgs e)
        {
            SetCarte(await DisplayActionSheet("Choix du type de carte", "Annuler", null, new string[] {
                "Carte routière",
                "Carte satellite",
                "Carte hybride",
                "Carte terrain" }));
        }

        private async void BtnPlus_Clicked(object sender, EventArgs e)
        {
            // il faut être inscrit pour rajouter 
            if (Settings.PseudoID == 0)
            {
                if (!await DisplayAlert("Ajout d'un spot", "Merci de vous connecter avant de pouvoir ajouter un spot.", "Fermer", "Me connecter"))
                {
                    await Navigation.PushModalAsync(new Login());
                }
                return;
            }
            

            // déclanche l'affichage de la cible
            if (await DisplayAlert("Ajout d'un spot", "Faite glisser la carte afin de positionner la cible sur le point voulu puis cliquer sur la cible.", "OK", "Annuler"))
            {
                cible.IsVisible = true;
                cible_del.IsVisible = true;
            }
        }

        private async void BtnGeocoder_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new Search());
        }

        private void BtnIGN_Clicked(object sender, EventArgs e)
        {
            Launcher.OpenAsync(new Uri("http://www.ign.fr"));
        }

        // demande l'ajout d'un spot
        private async void Cible_Clicked(object sender, EventArgs e)
        {
            cible.IsVisible = false;
            cible_del.IsVisible = false;

            // The spot is created at the last idle camera target, which is the point under the
            // centred crosshair.
            await Navigation.PushModalAsync(new AjoutSpot(position_cible), true);
 
        }

        // abandon de l'ajout
        private void cible_del_Clicked(object sender, EventArgs e)
        {
            cible.IsVisible = false;
            cible_del.IsVisible = false;
        }


        private async void Map_PinClicked(object sender, PinClickedEventArgs e)
        {
            // Marking the event handled suppresses the default pin behaviour, so only the InfoSpot
            // panel is shown.
            e.Handled = true;

            // Only one pin is highlighted at a time: the previous one goes back to the normal icon
            // (bitmaps[0]) before the new one gets bitmaps[1].
            if (pin_select != null)
            {
                pin_select.Icon = bitmaps[0];
            }

            // Opacity is set to 0 before the panel is made visible so the fade starts from
            // transparent instead of flashing.
            info.Opacity = 0;
            info.IsVisible = true;
            await info.FadeTo(0.9, 200);

            pin_select = e.Pin;
            pin_select.Icon = bitmaps[1];  // changement de couleur

            // affiche les informations sur le pin
            info.Binding(uint.Parse(e.Pin.Tag.ToString()));

            // centre la carte sur le pin
            MapSpan span = new MapSpan(e.Pin.Position, 1, 1);
            map.MoveToRegion(span );
 
        }

        private async void Map_MapClicked(object sender, MapClickedEventArgs e)
        {
            // test si on a déjà affiché la popup
            if (info.IsVisible)
            {
                info.IsVisible = false;
                if (pin_select != null)
                {
                    pin_select.Icon = bitmaps[0];
                }
                return;
            }

            // recherche le pays et la hauteur maximale
            Placemark place = await GeocodingHelper.GetPlace(e.Point.Longitude, e.Point.Latitude);
            if (place == null)
            {
                return;
            }

            // surveille le country code
            if (StringUtils.IsEmpty(place.CountryCode))
            {
                return;
            }

            // recherche l'information
            int z = (int)this.zoom;
           
            // regarde sur la structure utf-grid
            HTTP_RESPONSE hr = await HttpUtils.LoadString(
                string.Format(Variables.URL_UTF_GRID,
                    e.Point.Latitude.ToString().Replace(',', '.'),
                    e.Point.Longitude.ToString().Replace(',', '.'),
                    z,
                    place.CountryCode.ToLower()
                ),
                "Chargement en cours..."  // commentaire de chargement
            );
            // A failed request, or an empty reply meaning no limit, ends the tap silently.
            if (!hr.result)
            {
                return;
            }

            // pas de limite
            if (StringUtils.IsEmpty(hr.message))
            {
                return;
            }

            // pour Fenbelix le titre est entre deux #
            string message = "";
            // Replies starting with # have every # removed, not only the ones around the title.
            if (hr.message.StartsWith("#"))
            {
                message = hr.message.Replace("#", "");
            }
            else
            {
                message = hr.message;
            }

            // complément de la hauteur
            if (place != null)
            {
                if (StringUtils.IsEmpty(place.SubAdminArea))
                {
                    message = message + "\r\n\r\n " + place.Locality + " " + place.CountryName;
                }
                else
                {
                    message = message + "\r\n\r\n " + place.Locality +  " (" + place.SubAdminArea + ") - " + place.CountryName;
                }
            }
          
           await Dialog.ShowMessage("Hauteur de vol", message, "OK");


        }

        // mise à jour de la localisation
        private void Map_MyLocationButtonClicked(object sender, MyLocationButtonClickedEventArgs e)
        {
            // on suit la position du pilote
           bFindLocation = true;

            // MoveToRegion triggers CameraIdled, which resets bFindLocation to false again.
            if (Variables.Location != null)
                map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(Variables.Location.Latitude, Variables.Location.Longitude), Distance.FromKilometers(Settings.Autour)), true);
        }

        private void SetMessagingCenter()
        {
            // récupération des messages
            MessagingCenter.Subscribe<Parametres, string>(this, "style", (sender, arg) =>
            {
                // traitement du chargement
                map.MapStyle = MapStyle.FromJson(JsonHelper.Load(arg));
            });

            // sélection d'un pin
            MessagingCenter.Subscribe<InfoSpot, POI>(this, "spot", (sender, arg) =>
            {
                // affiche la fiche
                Navigation.PushAsync(new FicheSpot(arg));
            });

            // recherche d'un lieu géographique
            MessagingCenter.Subscribe<Search, Position>(this, "lieu", (sender, arg) =>
            {
                // déplace le centre de la carte
                map.MoveCamera(CameraUpdateFactory.NewPositionZoom(arg, 14));
            });
        }

        private void MajPois()
        {
            // remplissage de la carte
            foreach (POI poi in POI.List())
            {
                map.Pins.Add(AddPin(poi));
            }

            map.Cluster();
        }

        private Pin AddPin(POI it)
        {
            return new Pin()
            {
                Icon = bitmaps[0],   // icone de base
                Label = " ",
                Position = it.Position,   
                Tag = it.reference,

                Anchor = new Point(0.5, 1)

            };
        }

        // mise à jour des pins à partir de la db
        private async Task UpdatePOIS()
        {
            List<POI> lst = await POI.GetPinsAsync(true);
            // A null list means the load failed; pins already on the map are kept as they are.
            if (lst == null)
            {
                return;
            }

            // The loop is matched against a snapshot of the current pins, so pins added inside it
            // are not searched again for later POIs with the same reference.
            List<Pin> pins = map.Pins.ToList();

            // regarde les pins sauvegardé
            foreach (POI poi in lst)
            {
                // recherche si le pin est dans la list
                Pin pn = pins.Where(c => poi.reference == (uint)c.Tag).FirstOrDefault();

                // rajout si besoin
                if (pn == null)
                {
                    map.Pins.Add(AddPin(poi));
                }
                else
                {
                    // maj des paramètres du pin
                    pn.Position = poi.Position;
                    pn.Label = " ";  
                    pn.Tag = poi.reference;
                }
            }

            map.Cluster();
        }

        // changement de position de la carte
        private async void Map_CameraIdled(object sender, CameraIdledEventArgs e)
        {
            // echappement du changement de position
            if (position_cible.Equals(e.Position.Target))
            {
                return;
            }

            // enregistrement de la position
            position_cible = e.Position.Target;

            // arrêt du suivi de position
            if (bFindLocation)
            {
                // Any camera movement, whether from the user or from the my-location button, ends
                // location following.
                bFindLocation = false;
            }

            // enregistrement du niveau de zoom de base
            zoom = e.Position.Zoom;

            // correction du facteur zoom sur les tiles
            // correction du niveau de zoo car la carte est en 256
            CameraUpdate cu;
            // Zoom is capped at MAX_ZOOM and otherwise rounded to a whole level, so the 256-pixel
            // overlay tiles are drawn at their native scale; for example 12.6 snaps to 13 and 17.2
            // falls back to 16.
            if (zoom > MAX_ZOOM)
            {
                cu = CameraUpdateFactory.NewCameraPosition(new CameraPosition(e.Position.Target, MAX_ZOOM));
                // InitialCameraUpdate is kept equal to the last snapped camera.
                map.InitialCameraUpdate = cu;
                await map.AnimateCamera(cu);

            }
            else
            {              
                cu = CameraUpdateFactory.NewCameraPosition(new CameraPosition(e.Position.Target, Math.Round(zoom)));
                map.InitialCameraUpdate = cu;
                await map.AnimateCamera(cu);
            }
        }

        private void SetCarte(string choix )
        {
            // A choice that matches no case leaves MapType.None and is still saved to
            // Settings.TypeMap.
            MapType mt = MapType.None;

            switch(choix)
            {
                // Cancel, or the action sheet dismissed (null), returns before saving, so the
                // stored map type is left unchanged.
                case "Annuler":
                case null:
                    return;

                case "Carte routière":
                    mt = MapType.Street;
                    break;

                case "Carte satellite":
                    mt = MapType.Satellite;
                    break;

                case "Carte hybride":
                    mt = MapType.Hybrid;
                    break;

                case "Carte terrain":
                    mt = MapType.Terrain;
                    break;                
            }

            // enregistrement du type de carte
            Settings.TypeMap = choix;

            // déclenche le changement de style
            map.MapType = mt;

        }

    }
}
