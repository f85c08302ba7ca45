/// <summary>
/// Commentaire d'un spot
/// </summary>
namespace FenbeLix
{
    /// <summary>
    /// One spot comment, built by POI.Commentaires from a '#'-separated record.
    /// </summary>
    public class COMMENTAIRE
    {
        public string date { get; set; }
        public string pseudo { get; set; }
        public string avatar { get; set; }
        public string texte { get; set; }
    }
}
