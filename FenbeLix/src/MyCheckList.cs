using System.Collections.Generic;

/// <summary>
/// Mise à jour du Check List
/// </summary>
namespace FenbeLix
{
    public class MYCHECKLIST
    {
        public string reference { get; set; }
        public string libelle { get; set; }
        public string commentaires { get; set; }
        public string url { get; set; }
    }
}
