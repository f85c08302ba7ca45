using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace FenbeLix
{
    public class JsonHelper
    {
        /// <summary>
        /// file is matched as a case-insensitive suffix of the embedded resource names, and the
        /// first match wins. For example, "normal.json" matches "FenbeLix.Styles.normal.json".
        /// </summary>
        public static String Load(string file)
        {
            // Resources are looked up in the assembly that contains App, not the calling one.
            var assembly = IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly;

            var names = assembly.GetManifestResourceNames();
            string name = names?.FirstOrDefault(r => r.EndsWith(file, StringComparison.OrdinalIgnoreCase));

            // When nothing matches, name is null and this call throws before any reading happens.
            Stream stream = assembly.GetManifestResourceStream(name);
            string json;
            using (var reader = new StreamReader(stream))
            {
                json = reader.ReadToEnd();
            }
            return json;
        }

    }
}
