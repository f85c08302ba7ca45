/*
 * A flying spot, stored in the SQLite table behind Variables.db and received from
 * Variables.URL_SPOTS as JSON whose keys are the one-letter names set by JsonProperty. Instance
 * properties turn the raw columns into display values: photo URLs from the Variables.URL_PHOTO
 * format, labels for the enums, point-separated coordinates and a comment list parsed from one
 * packed string. Static methods fetch the server list, merge it into the table by reference and
 * date_maj, and query the table by date, distance, owner or favorites. Settings.CacheSpot plus
 * Settings.DelaisCacheSpot hours decide when GetPinsAsync fetches again.
 */
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using System.ComponentModel.DataAnnotations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using System.Collections.ObjectModel;
using Xamarin.Forms.GoogleMaps.Clustering;
using Newtonsoft.Json;

/// <summary>
/// Acces à la base des spots
/// </summary>
namespace FenbeLix
{
    public class POI
    {

        /// <summary>
        /// Parsed comments, built on the first read of Commentaires and then returned as is, so a
        /// later change to commentaires on the same instance is not reflected.
        /// </summary>
        private List<COMMENTAIRE> _cmts = null;

        /// <summary>
        /// The server's spot number is the primary key: Select, Update and Delete find the row by
        /// it.
        /// </summary>
        [SQLite.PrimaryKey]
        [JsonProperty("a")]
        public uint reference { get; set; }     // numéro du spot
        [JsonProperty("b")]
        public double latitude { get; set; }    // latitude du spot
        [JsonProperty("c")]
        public double longitude { get; set; }   // longitude du spot
        [JsonProperty("d")]
        public tTypeSpot type_spot { get; set; } // typologie du spot
        [JsonProperty("e")]
        public string photo1 { get; set; }       // photo principale du spot
        [JsonProperty("f")]
        public string photo2 { get; set; }       // photo #2 du spot
        [JsonProperty("g")]
        public string photo3 { get; set; }       // photo #3 du spot
        [JsonProperty("h")]
        public string photo4 { get; set; }       // photo #4 du spot
        [JsonProperty("i")]
        public string photo5 { get; set; }       // photo #5 du spot
        [JsonProperty("j")]
        public tPlafondVol plafond { get; set; }    // plafond dépôt
        [JsonProperty("k")]
        public tAccessibilité acces { get; set; }   // accessibilité du spot
        /// <summary>
        /// notes and commentaires carry no JsonProperty, so their JSON keys are their own names.
        /// </summary>
        public string notes { get; set; }       // notes
        [JsonProperty("m")]
        public string lieu { get; set; }     // nom du lieu
        [JsonProperty("n")]
        public string video { get; set; }       // url de la vidéo
        [JsonProperty("o")]
        public string pays { get; set; }      // Pays FR, ES, IT...
        /// <summary>
        /// date_maj drives change detection in Update(List) and the ordering of the list queries.
        /// </summary>
        [JsonProperty("p")]
        [Indexed]
        public DateTime date_maj { get; set; }      // Date d'ajout du spot

        [Indexed]
        [JsonProperty("q")]
        public string pilote { get; set; }   // nom du propriétaire
        [JsonProperty("r")]
        public Int32 evaluation { get; set; }   // evaluation à 5 niveaux
        [JsonProperty("s")]
        public Int32 nb_vues { get; set; }      // on incrémente chaque vue
        [JsonProperty("t")]
        public string type { get; set; }    // même typologie mais libellé vraiment pour l'affichage
        [JsonProperty("u")]
        public bool membre { get; set; }    // Renvoyé pour savoir s'il est toujours inscrit (non renvoyé sur la liste seule, seulement sur l'acces à la fiche spot)
        public string commentaires { get; set; }   // commentaires sur ce spot 

        /// <summary>
        /// Calcul d'accès
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public double distance { get; set; } = 0;

        public Position Position
        {
            get
            {
                return new Position(latitude, longitude);
            }
        }

        /// <summary>
        /// Only photo2 is checked: the extra photos fill photo2 to photo5 in order, as
        /// UrlAutresPhoto also assumes.
        /// </summary>
        public bool HasPhotos
        {
            get { return photo2.IsNotEmpty(); }
        }

        public bool HasCommentaires
        {
            // Reading the count parses and caches the comments on first use.
            get { return NbCommentaires > 0; }
        }

        public Uri ImageUri
        {
            get
            {
                // URL_PHOTO is a format string taking the photo name as {0}; an empty main photo
                // gives the fixed placeholder address instead.
                if (photo1.IsEmpty())
                    return new Uri(Variables.URL_PHOTO_VIDE);
                else
                    return new Uri(string.Format(Variables.URL_PHOTO, photo1));
            }
        }

        public string Date
        {
            get
            {
                return String.Format("{0:dd/MM/yyyy}", date_maj);
            }
        }

        public string Type
        {
            get
            {
                return EnumHelper<tTypeSpot>.GetDisplayValue(type_spot);
            }
        }

        public string Acces
        {
            get
            {
                // distance is set only by POIAutour, so elsewhere it is 0 and the accessibility
                // label shows; N0 rounds, e.g. 11.6 gives "à moins de 12 km.", while a spot found
                // at exactly 0 keeps the label.
                if (distance != 0)
                    return string.Format("à moins de {0} km.", distance.ToString("N0"));
                else
                    return EnumHelper<tAccessibilité>.GetDisplayValue(acces);
            }
        }

        public string Plafond
        {
            get
            {
                return EnumHelper<tPlafondVol>.GetDisplayValue(plafond);
            }
        }

        public string TypeCours
        {
            get
            {
                // Short labels chosen here, independent of the Display names read by Type; any
                // type not listed gives "NC".
                switch (type_spot)
                {
                    case tTypeSpot.MONTAGNE:
                        return "Montagne";
                    case tTypeSpot.EAU:
                        return "Eau";
                    case tTypeSpot.INSOLITE:
                        return "Insolite";
                    case tTypeSpot.PATRIMOINE:
                        return "Patrimoine";
                    case tTypeSpot.RACING:
                        return "FPV";
                    case tTypeSpot.INDOOR:
                        return "Indoor";
                    case tTypeSpot.PHOTOGRAMMETRIE:
                        return "Photogrammétrie";
                    default:
                        return "NC";
                }
            }
        }

        public string AccesCours
        {
            get
            {
                switch (acces)
                {
                    case tAccessibilité.NON_PRECIS:
                        return "NC";
                    case tAccessibilité.VOITURE:
                        return "Voiture";
                    case tAccessibilité.PIED:
                        return "< 1 000 m.";
                    case tAccessibilité.PIED1000:
                        return "> 1 000 m.";
                    default:
                        return "NC";
                }
            }
        }

        public string PlafondCours
        {
            get
            {
                // Any value not listed in the cases, including an undefined number, gives "30 m.".
                switch (plafond)
                {
                    case tPlafondVol.V50:
                        return "50 m.";
                    case tPlafondVol.V60:
                        return "60 m.";
                    case tPlafondVol.V100:
                        return "100 m.";
                    case tPlafondVol.V150:
                        return "150 m.";
                    case tPlafondVol.V10:
                        return "10 m.";
                    case tPlafondVol.V120:
                        return "120 m.";
                    case tPlafondVol.V90:
                        return "90 m.";
                    case tPlafondVol.V70:
                        return "70 m.";
                    case tPlafondVol.V122:
                        return "122 m.";
                    default:
                        return "30 m.";
                }
            }
        }

        /// <summary>
        /// Retourne la liste des commentaires associés
        /// </summary>
        public List<COMMENTAIRE> Commentaires
        {
            get
            {
                // Cached after the first call; an empty or null commentaires gives an empty list,
                // not null.
                if (_cmts != null) return _cmts;
                _cmts = new List<COMMENTAIRE>();
                if (commentaires.IsNotEmpty())
                {
                    // Records are separated by '$' and fields by '#' in the order date, pseudo,
                    // avatar, text; e.g. "d#pilote1#a.png#Vue#haute$" splits into that record and
                    // an empty string, which is skipped, and its text field is "Vue#haute".
                    string[] cmts = commentaires.Split('$');
                    foreach(string cmt in cmts)
                    {
                        if (cmt.IsEmpty()) continue;
                        // The text is the last field and may itself hold a '#'.
                        string[] champs = cmt.Split(new[] { '#' }, 4);
                        // A record with fewer than three '#' leaves champs shorter than four and
                        // the index throws IndexOutOfRangeException.
                        COMMENTAIRE cmtr = new COMMENTAIRE
                        {
                            date = champs[0],
                            pseudo = champs[1],
                            avatar = champs[2],
                            texte = champs[3]
                        };
                        _cmts.Add(cmtr);
                    }
                }
                return _cmts;
            }
        }

        public string PhotoPrincipale
        {
            get
            {
                // Index 0 falls to the default branch, so this formats photo1 into URL_PHOTO.
                return UrlPhoto(0);
            }
        }

        public string Latitude
        {
            // double.ToString uses the current culture, so 45,5 under a French culture becomes
            // "45.5" for use in URLs.
            get { return latitude.ToString().Replace(",", "."); }
        }


        public string Longitude
        {
            get { return longitude.ToString().Replace(",", "."); }
        }

        public string Windy
        {
            get { return "https://www.windy.com/?wind," + Latitude + "," + Longitude + ",13"; }
        }

        public bool HasVideo
        {
            get { return video.IsNotEmpty();  }
        }

        public string Titre
        {
            get
            {
                // Titre and TitreFiche build the same text, e.g. lieu Annecy and pays FR give
                // "Annecy (FR)".
                return string.Format("{0} ({1})", lieu, pays);
            }
        }

        public string TitreFiche
        {
            get
            {
                return string.Format("{0} ({1})", lieu, pays);
            }
        }

        public Location Location
        {
            get
            {
                return new Location(latitude, longitude);
            }
        }

        private string UrlPhoto(int i)
        {
            // Indices 1 to 4 select photo2 to photo5; any other index, 0 included, selects photo1.
            switch(i)
            {
                case 1:
                    return string.Format(Variables.URL_PHOTO, photo2);
                case 2:
                    return string.Format(Variables.URL_PHOTO, photo3);
                case 3:
                    return string.Format(Variables.URL_PHOTO, photo4);
                case 4:
                    return string.Format(Variables.URL_PHOTO, photo5);
                default:
                    return string.Format(Variables.URL_PHOTO, photo1);
            }

        }


        /// <summary>
        /// La liste des urls des autres photos
        /// </summary>
        public List<string> UrlAutresPhoto
        {
            get
            {
                // Returns null, not an empty list, when there is no second photo.
                if (photo2.IsEmpty()) return null;
                List<string> photos = new List<string>();
                string[] autres = { photo2, photo3, photo4, photo5 };
                int i = 1;
                // i runs from 1 to 4 over autres[i - 1] and stops at the first empty slot: with
                // photo2 and photo3 set, photo4 empty and photo5 set, two URLs are returned.
                do
                {
                    if (autres[i - 1].IsEmpty()) break;
                    photos.Add(UrlPhoto(i));
                    i++;
                } while (i <= 4);
                return photos;
            }
        }

        public int NbCommentaires
        {
            get { return Commentaires.Count; }
        }


        /// <summary>
        /// Accès aux spots mis à jour en ligne
        /// </summary>
        private static async Task<List<POI>> GetUpdate(string msg)
        {
            HTTP_RESPONSE resp = await HttpUtils.LoadString(Variables.URL_SPOTS, msg);
            // On failure an empty list comes back and CacheSpot is untouched; on success CacheSpot
            // is set to now even if the list is empty.
            if (resp.result)
            {
                // Property names in resp.message are the one-letter JsonProperty keys.
                List<POI> pois = JsonConvert.DeserializeObject<List<POI>>(resp.message);
                Settings.CacheSpot = DateTime.Now;
                return pois;
            }
            else
                return new List<POI>();
        }

        /// <summary>
        /// Le nombre de spots
        /// </summary>
        public static int NbSpots
        {
            get
            {
                return Variables.db.Table<POI>().Count();
            }
        }

        /// <summary>
        /// Initialisation (sur clic du bouton)
        /// </summary>
        public static async Task InitPins()
        {
            List<POI> update = await GetUpdate("Ajout des spots...");
            // The second argument runs all the inserts in one transaction.
            Variables.db.InsertAll(update, true);
            // A failed fetch gives no spots and leaves the cache date, so the next call retries.
            if (update.Count > 0)
                Settings.CacheSpot = DateTime.Now;
        }

        public static async Task<List<POI>> GetPinsAsync(bool maj)
        {
            DateTime dernier = Settings.CacheSpot;
            // e.g. CacheSpot at 08:00 with DelaisCacheSpot 12 gives next 20:00; a call at 21:00
            // fetches, one at 19:00 does not.
            DateTime next = dernier.AddHours(Settings.DelaisCacheSpot);
            List<POI> updates = null;
            if (next < DateTime.Now)
                updates = Update(await GetUpdate("Mise à jour des spots..."));
            // With maj the caller gets only the inserted or changed spots, or null when the cache
            // was still fresh and nothing was fetched.
            if (maj) return updates;
            // Otherwise the whole table is returned, after any merge above.
            return Variables.db.Table<POI>().ToList();
        }

        /// <summary>
        /// Force les spots en base
        /// </summary>
        public static async Task ForceUpdate()
        {
            // The spots are fetched first: a failed fetch gives none and the cached ones stay.
            List<POI> update = await GetUpdate("Ajout des spots...");
            if (update.Count == 0)
                return;
            // The table is emptied before the insert, so spots no longer sent by the server
            // disappear locally.
            Variables.db.DeleteAll<POI>();
            Variables.db.InsertAll(update, true);
        }

        private static List<POI> Update(List<POI> pois)
        {
            List<POI> updates = new List<POI>();
            foreach (POI p in pois)
            {
                // One lookup per received spot; new references are inserted, known ones updated
                // only when date_maj differs.
                POI existing = Select(p.reference);
                if (existing == null)
                {
                    p.Insert();
                    updates.Add(p);
                    continue;
                }
                // Any difference counts, an older server date too; Update rewrites the whole row
                // found by reference.
                if (existing.date_maj != p.date_maj)
                {
                    p.Update();
                    updates.Add(p);
                }
            }
            return updates;
        }

        public static ObservableCollection<POI> LastDatePOIs()
        {
            // The 20 most recently updated spots, newest first.
            return new ObservableCollection<POI>(Variables.db.Table<POI>().OrderByDescending(c => c.date_maj).Take(20).ToList());
        }

        /// <summary>
        /// Retourne la liste brute des spots autour (par ordre de distance)
        /// </summary>
        public static ObservableCollection<POI> POIAutour()
        {
            // Settings.Autour is the radius, compared with the value GeoHelper.Distance returns.
            double distance = Settings.Autour;
            // Returns null, not an empty list, when no current location is known.
            if (Variables.Location == null) return null;
            List<POI> spots = new List<POI>();
            // The whole table is loaded and filtered in memory, one distance computation per spot.
            foreach (POI p in Variables.db.Table<POI>().ToList())
            {
                double KmMiles = GeoHelper.Distance(p.Position, Variables.Location);
                // The boundary is inclusive: a spot exactly at the radius is kept.
                if (distance >= KmMiles)
                {
                    // Storing the distance on these instances switches their Acces text to the
                    // distance form.
                    p.distance = KmMiles;
                    spots.Add(p);
                }
            }
            spots = spots.OrderBy(c => c.distance).ToList();
            return new ObservableCollection<POI>(spots);
        }

        public static ObservableCollection<POI> POIsUtilisateur(string pseudo)
        {
            // Exact match on pilote, newest first; Membre.ListSpots and the parameterless overload
            // use this.
            return new ObservableCollection<POI>(Variables.db.Table<POI>().Where(c => c.pilote == pseudo).OrderByDescending(c => c.date_maj).ToList());
        }

        public static ObservableCollection<POI> POIsUtilisateur()
        {
            return POIsUtilisateur(Settings.Pseudo);
        }

        public static ObservableCollection<POI> Favoris(List<MYFAVORITE> fv)
        {
            // A null or empty favorites list gives null rather than an empty collection.
            if (fv == null) return null;
            if (fv.Count == 0) return null;
            List<POI> spots = new List<POI>();
            foreach (MYFAVORITE f in fv)
            {
                POI p = Select(f.reference);
                // Favorites whose spot is not in the local table are dropped; the result is
                // ordered oldest date_maj first.
                if (p != null)
                    spots.Add(p);
            }
            return new ObservableCollection<POI>(spots.OrderBy(c => c.date_maj).ToList());
        }

        public void Update()
        {
            Variables.db.Update(this);
        }

        public void Delete()
        {
            Variables.db.Delete(this);
        }

        private void Insert()
        {
            Variables.db.Insert(this);
        }

        public static POI Select(uint reference)
        {
            // Returns null when no row has this reference.
            return Variables.db.Table<POI>().Where(c => c.reference == reference).FirstOrDefault();
        }

        public static List<POI> List()
        {
            return Variables.db.Table<POI>().ToList();
        }
    }
}
