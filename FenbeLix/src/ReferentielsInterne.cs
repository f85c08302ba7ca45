/*
 * Supplies fixed French-language reference data: a short country list, a department dictionary
 * with a flat list of its labels, a longer country list, and a two-way mapping between country
 * names and short codes. Nothing is cached or shared, since every method builds its result anew on
 * each call. The names from PaysPossible and PaysGeres are meant to be passed to CodePays, and
 * CodeLibelle turns each returned code back into the same name. Unknown input on either side
 * collapses to France ("fr" one way, "France" the other). ListDepartementSimple calls
 * ListDepartement and keeps only its values.
 */
using System;
using System.Collections.Generic;

namespace FenbeLix
{
    /// <summary>
    /// Fixed reference lists of countries and French departments. Each call builds a new instance,
    /// so callers may modify the result.
    /// </summary>
    public class ReferentielsInterne
    {
        /// <summary>
        /// List of country names. Items are meant to be passed to CodePays by their exact spelling.
        /// </summary>
        public static List<string> PaysPossible()
        {
            // Twenty-seven names, each with its own case label in CodePays, so none of them
            // reaches the fallback by accident. France sits between Japon and Luxembourg, so the
            // list is not in alphabetical order, and a caller that needs sorted display must sort
            // it. Corée du sud appears here but not in PaysGeres, which has Corée du nord instead,
            // so the two lists cannot be treated as one being a subset of the other.
            return new List<string>  { "Allemagne",
                                       "Belgique",
                                       "Canada",
                                       "Corée du sud",
                                       "Danemark",
                                       "Emirats arabes unis",
                                       "Espagne",
                                       "Grèce",
                                       "Ile Maurice",
                                       "Indonésie",
                                       "Irlande",
                                       "Islande",
                                       "Italie",
                                       "Japon",
                                       "France",
                                       "Luxembourg",
                                       "Nouvelle Zélande",
                                       "Norvège",
                                       "Pays-Bas",
                                       "Philippines",
                                       "Pologne",
                                       "Portugal",
                                       "République Dominicaine",
                                       "Royaume-Uni",
                                       "Suède",
                                       "Suisse",
                                       "Thaïlande" };
        }

        /// <summary>
        /// Keys are department codes: two characters for mainland France and Corsica (2A/2B), three
        /// digits for overseas. "0" stands for "not set". Values repeat the code followed by the
        /// name.
        /// </summary>
        public static Dictionary<string, string> ListDepartement()
        {
            // The collection initializer throws on a duplicate key, so every new entry needs a
            // distinct code.
            return new Dictionary<string, string> { { "0", "Non renseigné" },
                                                    { "01", "01 - Ain" },
                                                    { "02", "02 - Aisne" },
                                                    { "03", "03 - Allier" },
                                                    { "04", "04 - Alpes de Haute Provence" },
                                                    { "05", "05 - Hautes Alpes" },
                                                    { "06", "06 - Alpes Maritimes" },
                                                    { "07", "07 - Ardèche" },
                                                    { "08", "08 - Ardennes" },
                                                    { "09", "09 - Ariège" },
                                                    { "10", "10 - Aube" },
                                                    { "11", "11 - Aude" },
                                                    { "12", "12 - Aveyron" },
                                                    { "13", "13 - Bouches du Rhône" },
                                                    { "14", "14 - Calvados" },
                                                    { "15", "15 - Cantal" },
                                                    { "16", "16 - Charente" },
                                                    { "17", "17 - Charente Maritime" },
                                                    { "18", "18 - Cher" },
                                                    { "19", "19 - Corrèze" },
                                                    { "2A", "2A - Corse du Sud" },
                                                    { "2B", "2B - Haute Corse" },
                                                    { "21", "21 - Côte d'Or" },
                                                    { "22", "22 - Côtes d'Armor" },
                                                    { "23", "23 - Creuse" },
                                                    { "24", "24 - Dordogne" },
                                                    { "25", "25 - Doubs" },
                                                    { "26", "26 - Drôme" },
                                                    { "27", "27 - Eure" },
                                                    { "28", "28 - Eure et Loir" },
                                                    { "29", "29 - Finistère" },
                                                    { "30", "30 - Gard" },
                                                    { "31", "31 - Haute Garonne" },
                                                    { "32", "32 - Gers" },
                                                    { "33", "33 - Gironde" },
                                                    { "34", "34 - Hérault" },
                                                    { "35", "35 - Ille et Vilaine" },
                                                    { "36", "36 - Indre" },
                                                    { "37", "37 - Indre et Loire" },
                                                    { "38", "38 - Isère" },
                                                    { "39", "39 - Jura" },
                                                    { "40", "40 - Landes" },
                                                    { "41", "41 - Loir et Cher" },
                                                    { "42", "42 - Loire" },
                                                    { "43", "43 - Haute Loire" },
                                                    { "44", "44 - Loire Atlantique" },
                                                    { "45", "45 - Loiret" },
                                                    { "46", "46 - Lot" },
                                                    { "47", "47 - Lot et Garonne" },
                                                    { "48", "48 - Lozère" },
                                                    { "49", "49 - Maine et Loire" },
                                                    { "50", "50 - Manche" },
                                                    { "51", "51 - Marne" },
                                                    { "52", "52 - Haute Marne" },
                                                    { "53", "53 - Mayenne" },
                                                    { "54", "54 - Meurthe et Moselle" },
                                                    { "55", "55 - Meuse" },
                                                    { "56", "56 - Morbihan" },
                                                    { "57", "57 - Moselle" },
                                                    { "58", "58 - Nièvre" },
                                                    { "59", "59 - Nord" },
                                                    { "60", "60 - Oise" },
                                                    { "61", "61 - Orne" },
                                                    { "62", "62 - Pas de Calais" },
                                                    { "63", "63 - Puy de Dôme" },
                                                    { "64", "64 - Pyrénées Atlantiques" },
                                                    { "65", "65 - Hautes Pyréées" },
                                                    { "66", "66 - Pyréées Orientales" },
                                                    { "67", "67 - Bas Rhin" },
                                                    { "68", "68 - Haut Rhin" },
                                                    { "69", "69 - Rhône" },
                                                    { "70", "70 - Haute Saône" },
                                                    { "71", "71 - Saône et Loire" },
                                                    { "72", "72 - Sarthe" },
                                                    { "73", "73 - Savoie" },
                                                    { "74", "74 - Haute Savoie" },
                                                    { "75", "75 - Paris" },
                                                    { "76", "76 - Seine Maritime" },
                                                    { "77", "77 - Seine et Marne" },
                                                    { "78", "78 - Yvelines" },
                                                    { "79", "79 - Deux Sèvres" },
                                                    { "80", "80 - Somme" },
                                                    { "81", "81 - Tarn" },
                                                    { "82", "82 - Tarn et Garonne" },
                                                    { "83", "83 - Var" },
                                                    { "84", "84 - Vaucluse" },
                                                    { "85", "85 - Vendée" },
                                                    { "86", "86 - Vienne" },
                                                    { "87", "87 - Haute Vienne" },
                                                    { "88", "88 - Vosges" },
                                                    { "89", "89 - Yonne" },
                                                    { "90", "90 - Territoire de Belfort" },
                                                    { "91", "91 - Essonne" },
                                                    { "92", "92 - Hauts de Seine" },
                                                    { "93", "93 - Seine Saint Denis" },
                                                    { "94", "94 - Val de Marne" },
                                                    { "95", "95 - Val d'Oise" },
                                                    { "971", "971 - Guadeloupe" },
                                                    { "972", "972 - Martinique" },
                                                    { "973", "973 - Guyane" },
                                                    { "974", "974 - La Réunion" },
                                                    { "975", "975 - Saint Pierre et Miquelon" },
                                                    { "976", "976 - Mayotte" },
                                                    { "977", "977 - Saint Barthélemy" },
                                                    { "978", "978 - Saint Martin" },
                                                    { "984", "984 - Terres australes et antarctiques françaises" },
                                                    { "986", "986 - Wallis et Futuna" },
                                                    { "987", "987 - Polynésie française" },
                                                    { "988", "988 - Nouvelle Calédonie" },
                                                    { "989", "989 - Île de Clipperton" } };
        }

        /// <summary>
        /// The order follows the insertion order of the dictionary above. That holds in practice
        /// for a Dictionary with no removals, but it is not guaranteed by contract.
        /// </summary>
        public static List<string> ListDepartementSimple()
        {
            // The constructor copies the values of a freshly built dictionary, so each call
            // allocates both the dictionary and the list, and the result shares nothing with
            // earlier calls. The list holds 110 items. The first is "Non renseigné", which carries
            // no code, and every other item starts with its department code followed by " - ", for
            // example "2A - Corse du Sud". The keys are dropped, so turning a chosen item back
            // into its code means searching ListDepartement's values or reading the text before "
            // - ".
            return new List<string>(ListDepartement().Values);
        }

        /// <summary>
        /// France comes first, and the remaining names are sorted alphabetically. The spellings
        /// must match the case labels in CodePays exactly.
        /// </summary>
        public static List<string> PaysGeres()
        {
            // Forty-three names, each with an explicit case in CodePays. Each of those codes maps
            // back to the same name in CodeLibelle, so every name here survives a round trip.
            // Example: "Kyrgyzstan" gives "kg" from CodePays, and CodeLibelle("kg") gives
            // "Kyrgyzstan" again. A name added here without matching labels in both switches turns
            // into "fr" and comes back as "France".
            return new List<string> { "France" , "Algérie", "Allemagne", "Arabie Saoudite", "Bangladesh", "Belgique", "Biélorussie",
                                               "Botswana", "British Indian Ocean Territory", "Brunei",  "Canada", "Corée du nord", "Cuba",
                                               "Danemark", "Egypte", "Emirats arabes unis", "Espagne", "Grèce", "Ile Maurice",
                                               "Indonésie", "Iraq", "Irlande", "Islande", "Italie", "Japon", "Kyrgyzstan", "Luxembourg",
                                               "Maroc", "Nouvelle Zélande", "Norvège", "Palestine", "Pays-Bas", "Philippines",
                                               "Pologne", "Portugal", "République Dominicaine", "Royaume-Uni", "Suède", "Suisse", "Syrie", 
                                               "Thaïlande", "Tunisie", "Vatican" };
        }


        /// <summary>
        /// Maps a French country name to a short code. The match is exact and case-sensitive, so
        /// any name not listed here, including spelling variants, falls back to "fr". A null input
        /// also gives "fr".
        /// </summary>
        public static string CodePays(string pays)
        {
            // C# matches string case labels by ordinal equality, with no folding of culture, case
            // or accents and no Unicode normalization. So "Grece" without the accent, "grèce" in
            // lower case, or an "è" written as "e" plus a combining accent all miss the "Grèce"
            // label and return "fr". The labels must stay distinct, because a duplicate string
            // label does not compile.
            switch (pays)
            {
                case "Algérie": return "dz";
                // The pairing of "Royaume-Uni" with "en" is mirrored exactly in CodeLibelle.
                // Changing the code on one side alone breaks the round trip and sends that country
                // back as "France".
                case "Royaume-Uni": return "en";
                case "Canada": return "ca";
                case "Arabie Saoudite": return "sa";
                case "Bangladesh": return "bd";
                case "Belgique": return "be";
                case "Biélorussie": return "by";
                case "Botswana": return "bw";
                case "British Indian Ocean Territory": return "io";
                case "Brunei": return "br";
                case "Corée du nord": return "kp";
                case "Cuba": return "cu";
                case "Danemark": return "dk";
                case "Egypte": return "eg";
                case "Espagne": return "es";
                case "Grèce": return "gr";
                case "Ile Maurice": return "mu";
                case "Iraq": return "iq";
                case "Indonésie": return "id";
                // This code has three letters while the others have two, so callers must not
                // assume a fixed code length when storing or comparing codes. CodeLibelle has the
                // matching "irl" label.
                case "Irlande": return "irl";
                case "Islande": return "is";
                case "Italie": return "it";
                case "Japon": return "jp";
                case "Kyrgyzstan": return "kg";
                case "Luxembourg": return "lu";
                case "Maroc": return "ma";
                case "Nouvelle Zélande": return "nz";
                case "Norvège": return "no";
                case "Palestine": return "ps";
                case "Pays-Bas": return "nl";
                case "Philippines": return "ph";
                case "Pologne": return "pl";
                case "Portugal": return "pt";
                case "Suède": return "se";
                case "Suisse": return "ch";
                case "Syrie": return "sy";
                case "Thaïlande": return "th";
                case "Tunisie": return "tn";
                case "Vatican": return "va";
                // The labels from here down are not in alphabetical order. The order has no effect
                // on the result, because each label is distinct and only the exact match is taken.
                case "République Dominicaine": return "do";
                case "Allemagne": return "de";
                case "Corée du sud": return "kr";
                case "Emirats arabes unis": return "ae";
                // France is listed only for readability; the default already returns "fr".
                case "France":  
                // Worked case: CodePays("Corée du Sud") with a capital S matches no label, not
                // even "Corée du sud", and lands here to return "fr". CodeLibelle("fr") then gives
                // "France", so the original name is lost. An empty string also ends here.
                default:        return "fr";

            }
        }

        /// <summary>
        /// Reverse of CodePays. The lookup is case-insensitive through ToLower, and a null input
        /// throws NullReferenceException. Unknown codes give "France".
        /// </summary>
        public static string CodeLibelle(string code)
        {
            // ToLower uses the current culture. The codes are ASCII, but some cultures (for
            // example Turkish) change the casing of 'I'.
            switch (code.ToLower())
            {
                // The switch runs on the lowered code, so every label in this switch must be
                // written in lower case, or it can never match. Example: CodeLibelle("DZ") lowers
                // to "dz" and returns "Algérie". Only letters change case; surrounding spaces
                // stay, so " dz" misses every label and gives "France".
                case "dz": return "Algérie";
                case "en": return "Royaume-Uni";
                case "sa": return "Arabie Saoudite";
                case "bd": return "Bangladesh";
                case "be": return "Belgique";
                case "by": return "Biélorussie";
                case "bw": return "Botswana";
                case "io": return "British Indian Ocean Territory";
                case "br": return "Brunei";
                case "ca": return "Canada";
                case "kp": return "Corée du nord";
                case "cu": return "Cuba";
                case "dk": return "Danemark";
                case "eg": return "Egypte";
                case "es": return "Espagne";
                case "gr": return "Grèce";
                case "mu": return "Ile Maurice";
                case "id": return "Indonésie";
                case "iq": return "Iraq";
                // Only the exact three-letter form matches here. Shorter forms such as "ir" or
                // "ie" reach the default and return "France".
                case "irl": return "Irlande";
                case "is": return "Islande";
                case "it": return "Italie";
                case "jp": return "Japon";
                case "kg": return "Kyrgyzstan";
                case "lu": return "Luxembourg";
                case "ma": return "Maroc";
                case "nz": return "Nouvelle Zélande";
                case "no": return "Norvège";
                case "ps": return "Palestine";
                case "nl": return "Pays-Bas";
                case "ph": return "Philippines";
                case "pl": return "Pologne";
                case "pt": return "Portugal";
                case "se": return "Suède";
                case "ch": return "Suisse";
                case "sy": return "Syrie";
                case "th": return "Thaïlande";
                case "tn": return "Tunisie";
                case "va": return "Vatican";
                case "do": return "République Dominicaine";
                case "de": return "Allemagne";
                case "kr": return "Corée du sud";
                // This is the last explicit label. A code added to this switch needs the same name
                // paired with it in CodePays, or the two switches stop being inverses of each
                // other.
                case "ae": return "Emirats arabes unis";
                // Together with the default, any unknown code maps back to "France", so the round
                // trip CodePays → CodeLibelle holds only for listed names.
                case "fr":
                default:
                    // Worked cases: "FR" lowers to "fr" and returns "France", while "" and "gb"
                    // match nothing and also return "France". The result alone therefore cannot
                    // tell an unknown code apart from a real "fr".
                    return "France";
            }
        }

    }
}
