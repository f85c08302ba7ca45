/*
 * Member profile held as strings, plus derived values: a "Membre depuis le" label, that member's
 * spots read from the local table through POI.POIsUtilisateur, and whether the member is the
 * signed-in user.
 */
using System.Collections.ObjectModel;

/// <summary>
/// Informations sur la fiche d'un membre
/// </summary>
namespace FenbeLix
{
    public class MEMBRE
    {
        public string photo { get; set; }
        public string pseudo { get; set; }
        public string departement { get; set; }
        public string site_web { get; set; }
        public string blog { get; set; }
        public string youtube { get; set; }
        public string facebook { get; set; }
        public string twitter { get; set; }
        public string instagramm { get; set; }
        public string date { get; set; }
        public string nb_spots { get; set; }
        public string nb_vues { get; set; }
        public string drones { get; set; }
        public string materiels { get; set; }
        public string nb_commentaires { get; set; }
        public string nb_favoris { get; set; }
        public string LibDate
        {
            get
            {
                return "Membre depuis le " + date;
            }
        }

        public ObservableCollection<POI> ListSpots
        {
            get
            {
                // Runs the query on each read and returns a new collection.
                return POI.POIsUtilisateur(pseudo);
            }
        }
        public bool IsMe
        {
            get
            {
                // Exact, case-sensitive comparison with the stored pseudo.
                return pseudo == Settings.Pseudo;
            }
        }

    }
}
