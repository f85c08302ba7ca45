/*
 * Fixed list of map styles, each a display name and the JSON file defining it, sorted by name on
 * every call; Select finds a style by file name and returns null for an unknown file.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Styles disponibles pour la carte
/// </summary>
namespace FenbeLix
{
    public class StyleMap
    {
        public string nom { get; set; }
        public string fichier { get; set; }

        public static StyleMap Select(string file)
        {
            return List().Where(c => c.fichier == file).FirstOrDefault();
        }

        public static List<StyleMap> List()
        {
            // A new list is built on each call; the order follows nom under the default string
            // comparer of the current culture.
            return new List<StyleMap>
            {
                new StyleMap { nom = "Gris", fichier = "gris.json" },
                new StyleMap { nom = "Marron", fichier = "marron.json" },
                new StyleMap { nom = "Normal", fichier = "normal.json" },
                new StyleMap { nom = "Plan d'eau", fichier = "plan_eau.json" },
                new StyleMap { nom = "Rétro", fichier = "retro.json" },
                new StyleMap { nom = "Silver", fichier = "silver.json" }
            }.OrderBy(c => c.nom).ToList();
        }
    }
}
