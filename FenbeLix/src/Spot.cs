/// <summary>
/// Création ou modification d'un spot
/// </summary>
namespace FenbeLix
{
    /// <summary>
    /// Spot creation or edit payload: unlike POI, every value, coordinates and enums included, is a
    /// string.
    /// </summary>
    public class SPOT
    {
        public string id { get; set; }
        public string reference { get; set; }
        public string type { get; set; }
        public string acces { get; set; }
        public string pays { get; set; }
        public string lieu { get; set; }
        public string description { get; set; }
        public string video { get; set; }
        public string latitude { get; set; }
        public string longitude { get; set; }
        public string image { get; set; }
        /// <summary>
        /// The @ prefix only escapes the identifier; the property name is extension.
        /// </summary>
        public string @extension { get; set; }
    }
}
