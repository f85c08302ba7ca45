/// <summary>
/// Mise à jour d'un favoris
/// </summary>
namespace FenbeLix
{
    public class MYFAVORITE
    {
        public uint reference { get; set; }
    }
}
