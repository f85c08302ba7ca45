/*
 * Result carrier holding a success flag, a text message and raw bytes.
 */
namespace FenbeLix
{
    public class HTTP_RESPONSE
    {
        public bool result { get; set; } = false;
        public string message { get; set; } = null;
        public byte[] buffer { get; set; } = null;
    }
}
