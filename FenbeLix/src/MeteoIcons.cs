/*
 * Holds one-character string constants: a set of Unicode space characters of differing widths, one
 * black square, and a long run of Private Use Area code points from U+F000 to U+F0EB. Nothing here
 * runs code; callers read the values directly. Because they are const, the compiler copies each
 * value into the calling code, so a changed value only reaches callers that are rebuilt. Private
 * Use code points have no standard glyph, so what they show depends entirely on the font applied
 * where the string is drawn. The private run is not contiguous: a few code points between F000 and
 * F07F have no constant.
 */
namespace FenbeLix
{
    /// <summary>
    /// Static, so it cannot be instantiated. Every member is a public const string of length 1,
    /// because each value lies in the Basic Multilingual Plane and needs no surrogate pair. Being
    /// const, any member can serve as a case label in a switch on a string or as an attribute
    /// argument.
    /// </summary>
    public static class MeteoIcons
    {
    #region Definitions
         ///<summary> SPACE Space (16) </summary>
         public const string Space = " ";
         ///<summary> NBSP Non-breaking space (16) </summary>
         public const string NoBreakSpace = "\u00A0";
        ///<summary> EN QUAD En quad (18) </summary>
         public const string EnQuad = "\u2000";
        ///<summary> EM QUAD Em quad (18) </summary>
        public const string EmQuad = "\u2001";
        ///<summary> EN SPACE En space (18) </summary>
        public const string EnSpace = "\u2002";
        ///<summary> EM SPACE Em space (18) </summary>
        public const string EmSpace = "\u2003";
        ///<summary> THREE-PER-EM SPACE Three-per-em space (18) </summary>
        public const string ThreePerEmSpace = "\u2004";
        ///<summary> FOUR-PER-EM SPACE Four-per-em space (18) </summary>
        public const string FourPerEmSpace = "\u2005";
        ///<summary> SIX-PER-EM SPACE Six-per-em space (18) </summary>
        public const string SixPerEmSpace = "\u2006";
        ///<summary> FIGURE SPACE Figure space (18) </summary>
        public const string FigureSpace = "\u2007";
        ///<summary> PUNCTUATION SPACE Punctuation space (18) </summary>
        public const string PunctuationSpace = "\u2008";
        ///<summary> THIN SPACE Thin space (18) </summary>
        public const string ThinSpace = "\u2009";
        ///<summary> HAIR SPACE Hair space (18) </summary>
        public const string HairSpace = "\u200A";
        ///<summary> NARROW NO-BREAK SPACE Narrow no-break space (18) </summary>
        public const string NarrowNoBreakSpace = "\u202F";
        ///<summary> MEDIUM MATHEMATICAL SPACE Medium mathematical space (18) </summary>
        public const string MediumMathematicalSpace = "\u205F";
        ///<summary> BLACK MEDIUM SQUARE Black medium square (25) </summary>
        public const string BlackMediumSquare = "◼";
        /// <summary>
        /// Each Private Use constant is named PrivateUseGlyph plus the same four hex digits as its
        /// escape, so the name alone gives the code point; here 0xF000 is 61440 as the char's
        /// integer value.
        /// </summary>
        public const string PrivateUseGlyphF000 = "\uF000";
        /// <summary>
        /// Comparing a string with these through == or string.Equals is ordinal by default, so a
        /// match needs this exact code point and nothing else.
        /// </summary>
        public const string PrivateUseGlyphF001 = "\uF001";
        public const string PrivateUseGlyphF002 = "\uF002";
        public const string PrivateUseGlyphF003 = "\uF003";
        public const string PrivateUseGlyphF004 = "\uF004";
        public const string PrivateUseGlyphF005 = "\uF005";
        public const string PrivateUseGlyphF006 = "\uF006";
        public const string PrivateUseGlyphF007 = "\uF007";
        /// <summary>
        /// char.GetUnicodeCategory reports PrivateUse for all of these. char.IsWhiteSpace returns
        /// false for them, unlike the space constants above, so Trim leaves them in place.
        /// </summary>
        public const string PrivateUseGlyphF008 = "\uF008";
        public const string PrivateUseGlyphF009 = "\uF009";
        public const string PrivateUseGlyphF00A = "\uF00A";
        public const string PrivateUseGlyphF00B = "\uF00B";
        public const string PrivateUseGlyphF00C = "\uF00C";
        public const string PrivateUseGlyphF00D = "\uF00D";
        /// <summary>
        /// F00E closes the first row: there is no constant for U+F00F, so the next one declared is
        /// F010.
        /// </summary>
        public const string PrivateUseGlyphF00E = "\uF00E";
        /// <summary>
        /// The second row starts at 0xF010 = 61456. Because of the gaps further down, adding 1 to a
        /// char value in this range does not always land on a declared constant.
        /// </summary>
        public const string PrivateUseGlyphF010 = "\uF010";
        public const string PrivateUseGlyphF011 = "\uF011";
        public const string PrivateUseGlyphF012 = "\uF012";
        public const string PrivateUseGlyphF013 = "\uF013";
        public const string PrivateUseGlyphF014 = "\uF014";
        public const string PrivateUseGlyphF015 = "\uF015";
        public const string PrivateUseGlyphF016 = "\uF016";
        public const string PrivateUseGlyphF017 = "\uF017";
        public const string PrivateUseGlyphF018 = "\uF018";
        public const string PrivateUseGlyphF019 = "\uF019";
        public const string PrivateUseGlyphF01A = "\uF01A";
        public const string PrivateUseGlyphF01B = "\uF01B";
        public const string PrivateUseGlyphF01C = "\uF01C";
        public const string PrivateUseGlyphF01D = "\uF01D";
        /// <summary>
        /// After F01E the sequence skips both U+F01F and U+F020 and resumes at F021.
        /// </summary>
        public const string PrivateUseGlyphF01E = "\uF01E";
        /// <summary>
        /// 0xF021 = 61473 opens the third row, which runs without gaps through F02F.
        /// </summary>
        public const string PrivateUseGlyphF021 = "\uF021";
        public const string PrivateUseGlyphF022 = "\uF022";
        public const string PrivateUseGlyphF023 = "\uF023";
        public const string PrivateUseGlyphF024 = "\uF024";
        public const string PrivateUseGlyphF025 = "\uF025";
        public const string PrivateUseGlyphF026 = "\uF026";
        public const string PrivateUseGlyphF027 = "\uF027";
        public const string PrivateUseGlyphF028 = "\uF028";
        public const string PrivateUseGlyphF029 = "\uF029";
        public const string PrivateUseGlyphF02A = "\uF02A";
        public const string PrivateUseGlyphF02B = "\uF02B";
        public const string PrivateUseGlyphF02C = "\uF02C";
        public const string PrivateUseGlyphF02D = "\uF02D";
        public const string PrivateUseGlyphF02E = "\uF02E";
        /// <summary>
        /// F02F is followed directly by F030, one of the row boundaries with no gap.
        /// </summary>
        public const string PrivateUseGlyphF02F = "\uF02F";
        /// <summary>
        /// 0xF030 = 61488. Joining two of these, for example F030 + F031, still gives a
        /// compile-time constant, here of length 2.
        /// </summary>
        public const string PrivateUseGlyphF030 = "\uF030";
        public const string PrivateUseGlyphF031 = "\uF031";
        public const string PrivateUseGlyphF032 = "\uF032";
        public const string PrivateUseGlyphF033 = "\uF033";
        public const string PrivateUseGlyphF034 = "\uF034";
        public const string PrivateUseGlyphF035 = "\uF035";
        public const string PrivateUseGlyphF036 = "\uF036";
        public const string PrivateUseGlyphF037 = "\uF037";
        public const string PrivateUseGlyphF038 = "\uF038";
        public const string PrivateUseGlyphF039 = "\uF039";
        public const string PrivateUseGlyphF03A = "\uF03A";
        public const string PrivateUseGlyphF03B = "\uF03B";
        public const string PrivateUseGlyphF03C = "\uF03C";
        public const string PrivateUseGlyphF03D = "\uF03D";
        /// <summary>
        /// This row ends at F03E; U+F03F has no constant.
        /// </summary>
        public const string PrivateUseGlyphF03E = "\uF03E";
        /// <summary>
        /// 0xF040 = 61504 starts the next row, which again stops one short of its end.
        /// </summary>
        public const string PrivateUseGlyphF040 = "\uF040";
        public const string PrivateUseGlyphF041 = "\uF041";
        public const string PrivateUseGlyphF042 = "\uF042";
        public const string PrivateUseGlyphF043 = "\uF043";
        public const string PrivateUseGlyphF044 = "\uF044";
        public const string PrivateUseGlyphF045 = "\uF045";
        public const string PrivateUseGlyphF046 = "\uF046";
        public const string PrivateUseGlyphF047 = "\uF047";
        public const string PrivateUseGlyphF048 = "\uF048";
        public const string PrivateUseGlyphF049 = "\uF049";
        public const string PrivateUseGlyphF04A = "\uF04A";
        public const string PrivateUseGlyphF04B = "\uF04B";
        public const string PrivateUseGlyphF04C = "\uF04C";
        public const string PrivateUseGlyphF04D = "\uF04D";
        /// <summary>
        /// Last of the F04x row; U+F04F is skipped.
        /// </summary>
        public const string PrivateUseGlyphF04E = "\uF04E";
        /// <summary>
        /// 0xF050 = 61520.
        /// </summary>
        public const string PrivateUseGlyphF050 = "\uF050";
        public const string PrivateUseGlyphF051 = "\uF051";
        public const string PrivateUseGlyphF052 = "\uF052";
        public const string PrivateUseGlyphF053 = "\uF053";
        public const string PrivateUseGlyphF054 = "\uF054";
        public const string PrivateUseGlyphF055 = "\uF055";
        public const string PrivateUseGlyphF056 = "\uF056";
        public const string PrivateUseGlyphF057 = "\uF057";
        public const string PrivateUseGlyphF058 = "\uF058";
        public const string PrivateUseGlyphF059 = "\uF059";
        public const string PrivateUseGlyphF05A = "\uF05A";
        public const string PrivateUseGlyphF05B = "\uF05B";
        public const string PrivateUseGlyphF05C = "\uF05C";
        public const string PrivateUseGlyphF05D = "\uF05D";
        /// <summary>
        /// Last of the F05x row; U+F05F is skipped.
        /// </summary>
        public const string PrivateUseGlyphF05E = "\uF05E";
        /// <summary>
        /// 0xF060 = 61536.
        /// </summary>
        public const string PrivateUseGlyphF060 = "\uF060";
        public const string PrivateUseGlyphF061 = "\uF061";
        public const string PrivateUseGlyphF062 = "\uF062";
        public const string PrivateUseGlyphF063 = "\uF063";
        public const string PrivateUseGlyphF064 = "\uF064";
        public const string PrivateUseGlyphF065 = "\uF065";
        public const string PrivateUseGlyphF066 = "\uF066";
        public const string PrivateUseGlyphF067 = "\uF067";
        public const string PrivateUseGlyphF068 = "\uF068";
        public const string PrivateUseGlyphF069 = "\uF069";
        public const string PrivateUseGlyphF06A = "\uF06A";
        public const string PrivateUseGlyphF06B = "\uF06B";
        public const string PrivateUseGlyphF06C = "\uF06C";
        public const string PrivateUseGlyphF06D = "\uF06D";
        /// <summary>
        /// Last of the F06x row; U+F06F is skipped.
        /// </summary>
        public const string PrivateUseGlyphF06E = "\uF06E";
        /// <summary>
        /// 0xF070 = 61552.
        /// </summary>
        public const string PrivateUseGlyphF070 = "\uF070";
        public const string PrivateUseGlyphF071 = "\uF071";
        public const string PrivateUseGlyphF072 = "\uF072";
        public const string PrivateUseGlyphF073 = "\uF073";
        public const string PrivateUseGlyphF074 = "\uF074";
        public const string PrivateUseGlyphF075 = "\uF075";
        public const string PrivateUseGlyphF076 = "\uF076";
        public const string PrivateUseGlyphF077 = "\uF077";
        public const string PrivateUseGlyphF078 = "\uF078";
        public const string PrivateUseGlyphF079 = "\uF079";
        public const string PrivateUseGlyphF07A = "\uF07A";
        public const string PrivateUseGlyphF07B = "\uF07B";
        public const string PrivateUseGlyphF07C = "\uF07C";
        public const string PrivateUseGlyphF07D = "\uF07D";
        /// <summary>
        /// Last of the F07x row; U+F07F is skipped. This is the final gap in the run.
        /// </summary>
        public const string PrivateUseGlyphF07E = "\uF07E";
        /// <summary>
        /// From here to F0EB every code point has a constant: 0xEB − 0x80 + 1 = 108 constants in an
        /// unbroken run, so counting upward by 1 from F080 always reaches a declared value until
        /// F0EB.
        /// </summary>
        public const string PrivateUseGlyphF080 = "\uF080";
        public const string PrivateUseGlyphF081 = "\uF081";
        public const string PrivateUseGlyphF082 = "\uF082";
        public const string PrivateUseGlyphF083 = "\uF083";
        public const string PrivateUseGlyphF084 = "\uF084";
        public const string PrivateUseGlyphF085 = "\uF085";
        public const string PrivateUseGlyphF086 = "\uF086";
        public const string PrivateUseGlyphF087 = "\uF087";
        public const string PrivateUseGlyphF088 = "\uF088";
        public const string PrivateUseGlyphF089 = "\uF089";
        public const string PrivateUseGlyphF08A = "\uF08A";
        public const string PrivateUseGlyphF08B = "\uF08B";
        public const string PrivateUseGlyphF08C = "\uF08C";
        public const string PrivateUseGlyphF08D = "\uF08D";
        public const string PrivateUseGlyphF08E = "\uF08E";
        /// <summary>
        /// F08F is followed directly by F090 with no gap.
        /// </summary>
        public const string PrivateUseGlyphF08F = "\uF08F";
        /// <summary>
        /// 0xF090 = 61584.
        /// </summary>
        public const string PrivateUseGlyphF090 = "\uF090";
        public const string PrivateUseGlyphF091 = "\uF091";
        public const string PrivateUseGlyphF092 = "\uF092";
        public const string PrivateUseGlyphF093 = "\uF093";
        public const string PrivateUseGlyphF094 = "\uF094";
        public const string PrivateUseGlyphF095 = "\uF095";
        public const string PrivateUseGlyphF096 = "\uF096";
        public const string PrivateUseGlyphF097 = "\uF097";
        public const string PrivateUseGlyphF098 = "\uF098";
        public const string PrivateUseGlyphF099 = "\uF099";
        public const string PrivateUseGlyphF09A = "\uF09A";
        public const string PrivateUseGlyphF09B = "\uF09B";
        public const string PrivateUseGlyphF09C = "\uF09C";
        public const string PrivateUseGlyphF09D = "\uF09D";
        public const string PrivateUseGlyphF09E = "\uF09E";
        /// <summary>
        /// F09F is followed directly by F0A0.
        /// </summary>
        public const string PrivateUseGlyphF09F = "\uF09F";
        /// <summary>
        /// 0xF0A0 = 61600. Like every other member, its string has Length 1, and its single char
        /// equals (char)0xF0A0.
        /// </summary>
        public const string PrivateUseGlyphF0A0 = "\uF0A0";
        public const string PrivateUseGlyphF0A1 = "\uF0A1";
        public const string PrivateUseGlyphF0A2 = "\uF0A2";
        public const string PrivateUseGlyphF0A3 = "\uF0A3";
        public const string PrivateUseGlyphF0A4 = "\uF0A4";
        public const string PrivateUseGlyphF0A5 = "\uF0A5";
        public const string PrivateUseGlyphF0A6 = "\uF0A6";
        public const string PrivateUseGlyphF0A7 = "\uF0A7";
        public const string PrivateUseGlyphF0A8 = "\uF0A8";
        public const string PrivateUseGlyphF0A9 = "\uF0A9";
        public const string PrivateUseGlyphF0AA = "\uF0AA";
        public const string PrivateUseGlyphF0AB = "\uF0AB";
        public const string PrivateUseGlyphF0AC = "\uF0AC";
        public const string PrivateUseGlyphF0AD = "\uF0AD";
        public const string PrivateUseGlyphF0AE = "\uF0AE";
        /// <summary>
        /// F0AF is followed directly by F0B0.
        /// </summary>
        public const string PrivateUseGlyphF0AF = "\uF0AF";
        /// <summary>
        /// 0xF0B0 = 61616.
        /// </summary>
        public const string PrivateUseGlyphF0B0 = "\uF0B0";
        public const string PrivateUseGlyphF0B1 = "\uF0B1";
        public const string PrivateUseGlyphF0B2 = "\uF0B2";
        public const string PrivateUseGlyphF0B3 = "\uF0B3";
        public const string PrivateUseGlyphF0B4 = "\uF0B4";
        public const string PrivateUseGlyphF0B5 = "\uF0B5";
        public const string PrivateUseGlyphF0B6 = "\uF0B6";
        public const string PrivateUseGlyphF0B7 = "\uF0B7";
        public const string PrivateUseGlyphF0B8 = "\uF0B8";
        public const string PrivateUseGlyphF0B9 = "\uF0B9";
        public const string PrivateUseGlyphF0BA = "\uF0BA";
        public const string PrivateUseGlyphF0BB = "\uF0BB";
        public const string PrivateUseGlyphF0BC = "\uF0BC";
        public const string PrivateUseGlyphF0BD = "\uF0BD";
        public const string PrivateUseGlyphF0BE = "\uF0BE";
        /// <summary>
        /// F0BF is followed directly by F0C0.
        /// </summary>
        public const string PrivateUseGlyphF0BF = "\uF0BF";
        /// <summary>
        /// 0xF0C0 = 61632. Embedding one of these in text gives only one UTF-16 unit, so string
        /// indexes and lengths line up with visible positions when the font draws one glyph for it.
        /// </summary>
        public const string PrivateUseGlyphF0C0 = "\uF0C0";
        public const string PrivateUseGlyphF0C1 = "\uF0C1";
        public const string PrivateUseGlyphF0C2 = "\uF0C2";
        public const string PrivateUseGlyphF0C3 = "\uF0C3";
        public const string PrivateUseGlyphF0C4 = "\uF0C4";
        public const string PrivateUseGlyphF0C5 = "\uF0C5";
        public const string PrivateUseGlyphF0C6 = "\uF0C6";
        public const string PrivateUseGlyphF0C7 = "\uF0C7";
        public const string PrivateUseGlyphF0C8 = "\uF0C8";
        public const string PrivateUseGlyphF0C9 = "\uF0C9";
        public const string PrivateUseGlyphF0CA = "\uF0CA";
        public const string PrivateUseGlyphF0CB = "\uF0CB";
        public const string PrivateUseGlyphF0CC = "\uF0CC";
        public const string PrivateUseGlyphF0CD = "\uF0CD";
        public const string PrivateUseGlyphF0CE = "\uF0CE";
        /// <summary>
        /// F0CF is followed directly by F0D0.
        /// </summary>
        public const string PrivateUseGlyphF0CF = "\uF0CF";
        /// <summary>
        /// 0xF0D0 = 61648.
        /// </summary>
        public const string PrivateUseGlyphF0D0 = "\uF0D0";
        public const string PrivateUseGlyphF0D1 = "\uF0D1";
        public const string PrivateUseGlyphF0D2 = "\uF0D2";
        public const string PrivateUseGlyphF0D3 = "\uF0D3";
        public const string PrivateUseGlyphF0D4 = "\uF0D4";
        public const string PrivateUseGlyphF0D5 = "\uF0D5";
        public const string PrivateUseGlyphF0D6 = "\uF0D6";
        public const string PrivateUseGlyphF0D7 = "\uF0D7";
        public const string PrivateUseGlyphF0D8 = "\uF0D8";
        public const string PrivateUseGlyphF0D9 = "\uF0D9";
        public const string PrivateUseGlyphF0DA = "\uF0DA";
        public const string PrivateUseGlyphF0DB = "\uF0DB";
        public const string PrivateUseGlyphF0DC = "\uF0DC";
        public const string PrivateUseGlyphF0DD = "\uF0DD";
        public const string PrivateUseGlyphF0DE = "\uF0DE";
        /// <summary>
        /// F0DF is followed directly by F0E0.
        /// </summary>
        public const string PrivateUseGlyphF0DF = "\uF0DF";
        /// <summary>
        /// 0xF0E0 = 61664.
        /// </summary>
        public const string PrivateUseGlyphF0E0 = "\uF0E0";
        public const string PrivateUseGlyphF0E1 = "\uF0E1";
        public const string PrivateUseGlyphF0E2 = "\uF0E2";
        public const string PrivateUseGlyphF0E3 = "\uF0E3";
        public const string PrivateUseGlyphF0E4 = "\uF0E4";
        public const string PrivateUseGlyphF0E5 = "\uF0E5";
        public const string PrivateUseGlyphF0E6 = "\uF0E6";
        public const string PrivateUseGlyphF0E7 = "\uF0E7";
        public const string PrivateUseGlyphF0E8 = "\uF0E8";
        public const string PrivateUseGlyphF0E9 = "\uF0E9";
        public const string PrivateUseGlyphF0EA = "\uF0EA";
        /// <summary>
        /// 0xF0EB = 61675 is the highest code point declared in this class; counting upward past it
        /// reaches no constant.
        /// </summary>
        public const string PrivateUseGlyphF0EB = "\uF0EB";
        #endregion
 }
}
