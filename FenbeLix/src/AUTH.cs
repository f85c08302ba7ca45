/// <summary>
/// Authentification d'un compte
/// </summary>
namespace FenbeLix
{
    /// <summary>
    /// Identity of the signed-in account.
    /// </summary>
    public class AUTH
    {
        public uint id { get; set; }
        public string pseudo { get; set; }
        public string email { get; set; }
    }
}
