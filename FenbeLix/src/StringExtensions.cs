/*
 * Path helpers that split on both '/' and '\', drop empty parts and rejoin with '/', plus a
 * line-ending normaliser.
 */
using System;

namespace FenbeLix
{
    public static class StringExtensions
    {
        const string PathSeparator = "/";

        public static string ToFolderPath(this string path)
        {
            // e.g. a\b//c gives "/a/b/c/"; the result always starts and ends with '/', and an
            // empty input gives "//".
            return PathSeparator + string.Join(PathSeparator, SplitPath(path)) + PathSeparator;
        }

        public static string ToFilePath(this string path)
        {
            return PathSeparator + string.Join(PathSeparator, SplitPath(path));
        }

        public static string[] SplitPath(this string path)
        {
            return path.Split(new[] { PathSeparator[0], '\\' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public static string AppendPath(this string path, string other)
        {
            // other is appended as is, so it should start with '/': "/x/" with "/y" gives "/x/y".
            return path.ToFolderPath().TrimEnd(PathSeparator[0]) + other;
        }

        /// <summary>
        /// Fins de ligne au format CRLF
        /// </summary>
        public static string ToCRLF(this string text)
        {
            // CRLF first becomes LF so existing pairs are not doubled; a lone LF and a CRLF both
            // end up as one CRLF.
            return text.Replace("\r\n", "\n").Replace("\n", "\r\n");
        }
    }
}
