using System;
using System.Text;
using System.Text.RegularExpressions;

namespace FenbeLix
{
    /// <summary>
    /// Outils sur les chaînes
    /// </summary>
    public static class StringUtils
    {
        public static bool IsEmpty(this string s)
        {
            return string.IsNullOrWhiteSpace(s);
        }

        public static bool IsNotEmpty(this string s)
        {
            return !IsEmpty(s);
        }

        /// <summary>
        /// Texte encodé en base64 (UTF-8)
        /// </summary>
        public static string ToBase64(string s)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(s ?? ""));
        }

        /// <summary>
        /// Identifiant d'une vidéo YouTube (youtube.com/watch?v=, youtu.be/, /embed/), sinon null
        /// </summary>
        public static string ExtractVideoIdFromUri(Uri uri)
        {
            if (!uri.Host.EndsWith("youtube.com") && !uri.Host.EndsWith("youtu.be"))
            {
                return null;
            }
            Match m = Regex.Match(uri.Host.EndsWith("youtu.be") ? uri.AbsolutePath : uri.PathAndQuery, @"(?:^/|[?&]v=|/embed/|/shorts/)([A-Za-z0-9_-]{11})");
            return m.Success ? m.Groups[1].Value : null;
        }
    }
}
