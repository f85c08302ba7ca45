/// <summary>
/// Limite retournée par une grille UTF
/// </summary>
namespace FenbeLix
{
    /// <summary>
    /// Limit text returned for a grid cell.
    /// </summary>
    public class UTF_GRID
    {
        public string limit { get; set; }
    }
}
