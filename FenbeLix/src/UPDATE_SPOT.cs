using System.Collections.Generic;

/// <summary>
/// Retour de mise à jour d'un spot
/// </summary>
namespace FenbeLix
{
    /// <summary>
    /// Response after a spot update: notes, comments and a list of KP values.
    /// </summary>
    public class UPDATE_SPOT
    {
        public string notes { get; set; }
        public string commentaires { get; set; }
        public List<KP> kps { get; set; }
    }
}
