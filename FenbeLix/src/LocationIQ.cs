namespace FenbeLix
{
    /// <summary>
    /// Lieu renvoyé par l'auto-complétion Location IQ
    /// </summary>
    public class LocationIQ
    {
        public string display_name { get; set; }
        public double lat { get; set; }
        public double lon { get; set; }

        public string lieu => display_name;
    }
}
