/*
 * Defines the fixed choice lists for a spot: its kind, its access, its flight ceiling and its
 * country. Each member carries a French label in a Display attribute, which is what should be
 * shown instead of the raw member name. No member has an explicit value, so each one's underlying
 * integer is its position in its list.
 */
using System.ComponentModel.DataAnnotations;

namespace FenbeLix
{
    /// <summary>
    /// NON_PRECIS comes first and so has value 0, which is also the value of any tTypeSpot field
    /// left unset.
    /// </summary>
    public enum tTypeSpot
    {
        [Display(Name = "Non précisé")]
        NON_PRECIS,

        [Display(Name = "Montagne")]
        MONTAGNE,

        [Display(Name = "Eau")]
        EAU,

        [Display(Name = "Insolite")]
        INSOLITE,

        [Display(Name = "Patrimoine")]
        PATRIMOINE,

        [Display(Name = "FPV Racing")]
        RACING,

        [Display(Name = "Indoor")]
        INDOOR,

        [Display(Name = "Photogrammétrie aérienne")]
        PHOTOGRAMMETRIE
    }


    /// <summary>
    /// As in tTypeSpot, NON_PRECIS is value 0 and thus the default.
    /// </summary>
    public enum tAccessibilité
    {
        [Display(Name = "Non précisé")]
        NON_PRECIS,

        [Display(Name = "Accès direct en voiture")]
        VOITURE,

        /// <summary>
        /// PIED and PIED1000 split walking access at 1 000 m; only the label tells them apart.
        /// </summary>
        [Display(Name = "Accès à pied < 1 000 m.")]
        PIED,

        [Display(Name = "Accès à pied > 1 000 m.")]
        PIED1000
    }


    /// <summary>
    /// Members are not in height order: V150 is 4 and V10 is 5, so comparing these values with &lt;
    /// or &gt; does not compare ceilings. The metres exist only in the name and label. The default
    /// (0) is V30.
    /// </summary>
    public enum tPlafondVol
    {
        [Display(Name = "30 m. max.")]
        V30,

        [Display(Name = "50 m. max.")]
        V50,

        [Display(Name = "60 m. max.")]
        V60,

        [Display(Name = "100 m. max.")]
        V100,

        [Display(Name = "150 m. max.")]
        V150,

        [Display(Name = "10 m. max.")]
        V10,

        [Display(Name = "120 m. max.")]
        V120,

        [Display(Name = "90 m. max.")]
        V90,

        [Display(Name = "70 m. max.")]
        V70,

        [Display(Name = "122 m. max.")]
        V122,

        /// <summary>
        /// Interdit, value 10, marks flying as not allowed rather than giving a height.
        /// </summary>
        [Display(Name = "Interdit")]
        Interdit,

    }

    /// <summary>
    /// This list has no unspecified member, so an unset tPays is EN, value 0.
    /// </summary>
    public enum tPays
    {
        [Display(Name = "Royaume-Uni")]
        EN,

        [Display(Name = "Belgique")]
        BE,

        [Display(Name = "Espagne")]
        ES,

        [Display(Name = "Grèce")]
        GR,

        [Display(Name = "Irlande")]
        IRL,

        [Display(Name = "Italie")]
        IT,

        [Display(Name = "France")]
        FR,

        [Display(Name = "Luxembourg")]
        LU,

        [Display(Name = "Nouvelle-Zélande")]
        NZ,

        [Display(Name = "Pays-Bas")]
        NL,

        [Display(Name = "Pologne")]
        PL,

        [Display(Name = "Portugal")]
        PT,

        [Display(Name = "Suède")]
        SE,

        [Display(Name = "Suisse")]
        CH,

        [Display(Name = "Thaïlande")]
        TH,

        [Display(Name = "Canada")]
        CA,

        [Display(Name = "Indonésie")]
        ID,

        [Display(Name = "Islande")]
        IS,

        [Display(Name = "Ile Maurice")]
        MU,

        [Display(Name = "Philippines")]
        PH,

        [Display(Name = "Danemark")]
        DK,

        [Display(Name = "Norvège")]
        NO,

        [Display(Name = "Japon")]
        JP,

        [Display(Name = "République Dominicaine")]
        DO,

        [Display(Name = "Allemagne")]
        DE,

        [Display(Name = "Corée du sud")]
        KR,

        [Display(Name = "Emirats arabes unis")]
        AE
    }
}
