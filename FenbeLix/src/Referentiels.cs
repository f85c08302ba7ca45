/*
 * Country display names from the tPays Display attributes, sorted alphabetically; FR only supplies
 * the enum type.
 */
using System.Collections.Generic;
using System.Linq;

namespace FenbeLix
{
    public class Referentiels
    {
        public static List<string> GetPays()
        {
            return EnumHelper<tPays>.GetDisplayValues(tPays.FR).OrderBy(c => c).ToList();
        }
    }
}
