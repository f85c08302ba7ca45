/*
 * KP index values stored one row per date in the table behind Variables.db.
 */
using SQLite;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;

/// <summary>
/// Indice KP
/// </summary>
namespace FenbeLix
{
    public class KP
    {
        [SQLite.PrimaryKey]
        public DateTime date { get; set; }    // Date
        // Indice KP
        public double indice { get; set; }
        private static void DeleteAll()
        {
            Variables.db.DeleteAll<KP>();
        }
        private void Insert()
        {
            Variables.db.Insert(this);
        }
        public static void Insert(List<KP> list)
        {
            // The table is emptied first, so the list replaces every stored value.
            DeleteAll();
            foreach (KP kp in list)
            {
                Variables.db.Insert(kp);
            }
        }
        public static KP Select(DateTime dt)
        {
            // Only the date part of dt is compared, so a row matches only when its stored date is
            // at midnight.
            return Variables.db.Table<KP>().Where(c => c.date == dt.Date).FirstOrDefault();
        }

    }
}
