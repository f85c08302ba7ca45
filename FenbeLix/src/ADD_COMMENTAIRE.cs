/// <summary>
/// Demande de création d'un commentaire
/// </summary>
namespace FenbeLix
{
    /// <summary>
    /// Request body for posting a comment on a spot.
    /// </summary>
    public class ADD_COMMENTAIRE
    {
        public string id { get; set; }
        public string spot { get; set; }
        public string texte { get; set; }

    }
}
