using System;

namespace FenbeLix
{
    /// <summary>
    /// Const strings are copied into each assembly that uses them, so changing one means rebuilding
    /// those assemblies too.
    /// </summary>
    public static class AssemblyGlobal
    {
        //
        // Globale information du produit.
        public const string Company = "DorvaZa.tech";
        public const string ProductLine = "FenbeLix";
        public const string Year = "2020";
        public const string Copyright = Company + " - " + Year;

        // Version de la Configuration *
        // * = Release, Debug
        // * => Alpha: En cours de developpement
        // * => Beta: En fin de developpement
        // * => Rc: Release Condidate
        // * => Release: production ok.
        public const string Configuration = "Release";
    }

}
