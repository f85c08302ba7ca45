using System.Globalization;
using System.Text;

namespace FenbeLix.Resx
{
    //https://docs.microsoft.com/fr-fr/xamarin/xamarin-forms/app-fundamentals/localization

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class AppResources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Stays null unless set, and null makes every lookup use the calling thread's
        /// CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Built on first use without a lock; concurrent first calls may each create a
                // manager, and the last assignment is kept.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name must match the embedded .resx resource name; if it doesn't,
                    // the first GetString call throws MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FenbeLix.Resx.AppResources", typeof(AppResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                // A culture set here applies to every property below until it is reset to null.
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à 1;0;Travel;0;travel
        ///2;0;Amateur;0;amateur
        ///.
        /// </summary>
        internal static string Presentation1
        {
            get
            {
                // Returns null when no culture in the fallback chain holds the key, rather than
                // throwing.
                return ResourceManager.GetString("Presentation1", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à 3;0;Collector;0;collector
        ///4;0;Race;0;race
        ///.
        /// </summary>
        internal static string Presentation2
        {
            get
            {
                // Each value is newline-separated records of five ';'-separated fields, such as
                // 3;0;Collector;0;collector, numbered in order across the five keys.
                return ResourceManager.GetString("Presentation2", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à 5;0;Photo;0;photo
        ///6;0;Video;0;video
        ///7;0;Sunset;0;sunset
        ///8;0;Sunrise;0;sunrise
        ///9;0;Landscape;0;landscape
        ///10;0;View;0;view
        ///11;0;Night;0;night
        ///12;0;Cityscape;0;cityscape
        ///13;0;City;0;city
        ///14;0;People;0;people
        ///15;0;Portrait;0;portrait
        ///16;0;Patrimony;0;patrimony
        ///17;0;Religion;0;religion
        ///18;0;Castle;0;cas [le reste de la chaîne a été tronqué].
        /// </summary>
        internal static string Presentation3
        {
            get
            {
                // Per the summaries, record 18 ends this value and begins Presentation4, so merged
                // lists must expect a repeated first field.
                return ResourceManager.GetString("Presentation3", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à 18;0;Castle;0;castle
        ///19;0;River;0;river
        ///20;0;Sea;0;sea
        ///21;0;Swimming;0;swimming
        ///22;0;Cascade;0;cascade
        ///23;0;Beach;0;beach
        ///24;0;Stars;0;stars
        ///25;0;Mountain;0;mountain
        ///26;0;Climbing;0;climbing
        ///27;0;Lakes;0;lakes
        ///28;0;Factory;0;factory
        ///29;0;Wind;0;wind
        ///30;0;Weather;0;weather
        ///31;0;Owner;0;owner
        ///32;0;Family;0;family
        ///33;0;Friend;0;friend
        ///34;0;Offsho [le reste de la chaîne a été tronqué].
        /// </summary>
        internal static string Presentation4
        {
            get
            {
                return ResourceManager.GetString("Presentation4", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à 38;0;Offshore;0;offshore
        ///39;0;Daylight;0;daylight
        ///40;0;Proxim;0;proxim
        ///.
        /// </summary>
        internal static string Presentation5
        {
            get
            {
                return ResourceManager.GetString("Presentation5", resourceCulture);
            }
        }

    }




}
