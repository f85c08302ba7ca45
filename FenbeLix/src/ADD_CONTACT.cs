/// <summary>
/// Demande de contact
/// </summary>
namespace FenbeLix
{
    /// <summary>
    /// Contact request with four string fields; the class does no checking of them.
    /// </summary>
    public class ADD_CONTACT
    {
        public string sujet { get; set; }
        public string nom { get; set; }
        public string email { get; set; }
        public string demande { get; set; }
    }
}
