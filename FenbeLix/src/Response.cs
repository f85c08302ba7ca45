/// <summary>
/// Retour transaction webservice
/// </summary>
namespace FenbeLix
{
    /// <summary>
    /// Generic web service reply: a success flag and a message.
    /// </summary>
    public class RESPONSE
    {
        public bool result { get; set; }
        public string message { get; set; }
    }
}
