using System;
using SQLite;
using Xamarin.Essentials;

namespace FenbeLix
{
    public class SQLDb : SQLiteConnection
    {
        const SQLiteOpenFlags Flags = SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.SharedCache;

        /// <summary>
        /// Passing true stores DateTime values as ticks. The Flags constant is not used by this
        /// constructor.
        /// </summary>
        public SQLDb(string path) : base(path, true)
        {
            //Initialization procedures
            CreateTable<POI>();      // Création table des POIs
            // Both tables must exist before any KP or POI query runs.
            CreateTable<KP>();       // Création table du KP
        }
    }
}
