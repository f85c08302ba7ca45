using SQLite;

namespace FenbeLix
{
    /// <summary>
    /// Base locale de la carte hors ligne
    /// </summary>
    public class OfflineMap_Context : SQLiteConnection
    {
        public OfflineMap_Context(string path) : base(path)
        {
        }
    }
}
