/// <summary>
/// Création ou modification d'un compte
/// </summary>
namespace FenbeLix
{
    /// <summary>
    /// Account request; all fields are strings except newletter, and nothing here checks or formats
    /// them.
    /// </summary>
    public class REQUEST_COMPTE
    {
        public string prenom { get; set; }
        public string nom { get; set; }
        public string email { get; set; }
        public string pseudo { get; set; }
        public string password { get; set; }
        public string drones { get; set; }
        public string materiels { get; set; }
        public string site_web { get; set; }
        public string youtube { get; set; }
        public string facebook { get; set; }
        public string twitter { get; set; }
        public string instagramm { get; set; }
        public bool newletter { get; set; }
        /// <summary>
        /// avatar pairs with avatar_extension, as image pairs with extension in SPOT.
        /// </summary>
        public string avatar { get; set; }
        public string avatar_extension { get; set; }
    }
}
