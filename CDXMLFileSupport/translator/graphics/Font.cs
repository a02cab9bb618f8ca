/*
 * Describes a text font read from a parsed element's Font, Face, CharSet and Size attributes, and
 * derives pixel metrics for it from System.Drawing font family data. CreateFromElement fills in
 * the name, style and size, resolves a FontFamily, then computes ascent, descent, leading, line
 * spacing and line heights. GetFontFileURI later uses the stored name, size and style to ask
 * FontFinder for a font file. Size stays a string and is parsed each time a number is needed.
 */
using System;
using System.Drawing;
using translator.utils;

namespace translator.graphics
{
    public class Font
    {
        public const double DEFAULT_VALUE_CAP_HEIGHT = 5.8;

        public const double DEFAULT_VALUE_DESCENT = 1.56;

        public const double SLOP = 0.75;

        public const double MAX_FONT_SIZE = 1000.0;
        public const double MIN_FONT_SIZE = 0.0;
        public const string DEFAULT_FONT_SIZE = "10.0";
        /// <summary>
        /// Sub- and superscript text is measured at this fraction of the size, so size 10 becomes
        /// 7.5.
        /// </summary>
        private const double FONT_SIZE_PERCENT_FOR_SUB_OR_SUPERSCRIPT = 0.75;

        public const double BASE_LINE_SUBSCRIPT_PERCENT = 0.25;
        public const double BASE_LINE_SUPERSCRIPT_PERCENT = 0.45;



        /// <summary>
        /// Style codes. In GetFontFileURI, BOLD and ITALIC are ORed and cast to
        /// System.Drawing.FontStyle, where 1 and 2 match Bold and Italic.
        /// </summary>
        public const int PLAIN = 0;
        public const int BOLD = 1;
        public const int ITALIC = 2;
        public const int UNDERLINED = 3;
        public const int OUTLINED = 4;
        public const int SHADOWED = 5;
        public const int SUBSCRIPT = 6;
        public const int SUPERSCRIPT = 7;

        public const int FORMULA1 = SUBSCRIPT;
        public const int FORMULA2 = SUPERSCRIPT;
        public const int FORMULA = 8;

        private const string TIMES_NEW_ROMAN = "Times New Roman";
        private string myName;
        private string myCharSet;
        private string mySize;
        private StyleElement myStyle;
        private double myAscentPixel;
        private double myDescentPixel;
        private double myLineSpacingPixel;
        private double myLeadingPixel;
        private double myLineHeightNormal;
        private double myLineHeightSubSuperscript;

        public Font()
        {
            
        }

        public static Font CreateFromElement(ParsedElement stringElement)
        {
            Font result = new Font();
            string fontName = stringElement.GetAttribute("Font");
            // Only the exact name "Times" is mapped to Times New Roman.
            if (fontName == "Times")
            {
                fontName = TIMES_NEW_ROMAN;
            }
            string fontStyle = stringElement.GetAttribute("Face");
            string fontCharSet = stringElement.GetAttribute("CharSet");
            string fontSize = stringElement.GetAttribute("Size");
            result.Name = fontName;
            result.CharSet = fontCharSet;
            result.Style = new StyleElement(fontStyle);
            result.Size = fontSize;

            System.Drawing.FontFamily fontFamily;
            // FontFamily throws ArgumentException for a family that is not installed, whereas
            // System.Drawing.Font substitutes an available family, whose metrics are then used. A
            // missing or non-numeric Size throws from float.Parse or double.Parse.
            try
            {
                fontFamily = new System.Drawing.FontFamily(fontName);
            }
            catch (ArgumentException)
            {
                System.Drawing.Font fontX = new System.Drawing.Font(fontName, float.Parse(fontSize), GraphicsUnit.Pixel);
                fontFamily = fontX.FontFamily;
            }
            result.AscentPixel = CalculateAscentPixel(fontFamily, double.Parse(fontSize));
            result.DescentPixel = CalculateDescentPixel(fontFamily, double.Parse(fontSize));
            result.LeadingPixel = CalculateLeadingPixel(fontFamily, double.Parse(fontSize));
            result.LineSpacingPixel = CalculateLineSpacingPixel(fontFamily, double.Parse(fontSize));
            result.LineHeightNormal = CalculateLineHeight(fontFamily, double.Parse(fontSize));
            // LineHeightSubSuperscript is set only for sub- or superscript styles and stays 0
            // otherwise.
            if (result.Style.IsSuperscript() || result.Style.IsSubscript())
            {
                double sizeSubSuper = double.Parse(fontSize) * FONT_SIZE_PERCENT_FOR_SUB_OR_SUPERSCRIPT;
                result.LineHeightSubSuperscript = CalculateLineHeight(fontFamily, sizeSubSuper);
            }
            return result;
        }


        /// <summary>
        /// Example: with ascent 7.5, descent 2.5 and line spacing 11, leading is 1 and the line
        /// height is 7.5 + 2.5 - 3 = 7. The height shrinks by three times the leading.
        /// </summary>
        private static double CalculateLineHeight(System.Drawing.FontFamily fontFamily, double size)
        {
            double ascentPixel = CalculateAscentPixel(fontFamily, size);
            double descentPixel = CalculateDescentPixel(fontFamily, size);
            double lineSpacingPixel = CalculateLineSpacingPixel(fontFamily, size);
            double leadingPixel = lineSpacingPixel - ascentPixel - descentPixel;
            double lineHeight = (ascentPixel + descentPixel - (leadingPixel *3));
            return lineHeight;
        }


        /// <summary>
        /// Converts design units to pixels at the given size: a cell ascent of 1536 on a 2048 em at
        /// size 10 gives 10 * 1536 / 2048 = 7.5. Descent and line spacing below use the same
        /// scaling.
        /// </summary>
        public static double CalculateAscentPixel(System.Drawing.FontFamily fontFamily, double size)
        {
            double unitHeight = fontFamily.GetCellAscent(FontStyle.Regular);
            double heightPixel = size*unitHeight/fontFamily.GetEmHeight(FontStyle.Regular);
            return heightPixel;
        }

        public static double CalculateDescentPixel(System.Drawing.FontFamily fontFamily, double size)
        {
            double unitHeight = fontFamily.GetCellDescent(FontStyle.Regular);
            double heightPixel = size*unitHeight/fontFamily.GetEmHeight(FontStyle.Regular);
            return heightPixel;
        }

        public static double CalculateLineSpacingPixel(System.Drawing.FontFamily fontFamily, double size)
        {
            double spacing = fontFamily.GetLineSpacing(FontStyle.Regular);
            double spacingPixel = size * spacing / fontFamily.GetEmHeight(FontStyle.Regular);
            return spacingPixel;
        }

        /// <summary>
        /// The spacing left over after ascent and descent, all measured at the same size.
        /// </summary>
        public static double CalculateLeadingPixel(System.Drawing.FontFamily fontFamily, double size)
        {
            double leadingPixel = CalculateLineSpacingPixel(fontFamily, size)
                                  - CalculateAscentPixel(fontFamily, size)
                                  - CalculateDescentPixel(fontFamily, size);
            return leadingPixel;
        }

        /// <summary>
        /// Compares Name, CharSet and Size only, with Size compared as text. So "10" and "10.0"
        /// differ, while bold and plain fonts with the same name and size are equal.
        /// </summary>
        public override bool Equals(Object other)
        {
            Font font = (Font) other;
            return myName.Equals(font.myName)
                   && myCharSet.Equals(font.myCharSet)
                   && mySize.Equals(font.mySize);
        }


        public string GetFontFileURI()
        {
            string fileUri = string.Empty;
            string fontName = string.Empty;
            int styleFlag = 0;
            if (myStyle.IsBold())
            {
                styleFlag |= BOLD;
            }
            if (myStyle.IsItalic())
            {
                styleFlag |= ITALIC;
            }
            // An installed font's file is looked up by its own name. Otherwise the font is created
            // with the stored size and style, and if System.Drawing substituted another family,
            // that family's file is looked up. If neither lookup runs, the empty string is
            // returned.
            if(FontFinder.Instance.FontIsInstalled(myName))
            {
                fileUri = FontFinder.Instance.GetFontFileURI(myName);
            }
            else
            {
                System.Drawing.Font fontFromName = new System.Drawing.Font(myName, float.Parse(mySize),
                                                                           (FontStyle) styleFlag);
                if (fontFromName.FontFamily.Name != myName)
                {
                    fileUri = FontFinder.Instance.GetFontFileURI(fontFromName.FontFamily.Name);
                }
            }
            return fileUri;
        }


        public string Name
        {
            get { return myName; }

            set { myName = value; }
        }

        public string CharSet
        {
            get { return myCharSet; }

            set { myCharSet = value; }
        }

        public string Size
        {
            get { return mySize; }

            set { mySize = value;  }
        }

        public StyleElement Style
        {
            get { return myStyle; }

            set { myStyle = value; }
        }

        public double AscentPixel
        {
            get { return myAscentPixel; }

            set { myAscentPixel = value; }
        }

        public double DescentPixel
        {
            get { return myDescentPixel; }
            set { myDescentPixel = value; }
        }

        public double LineSpacingPixel
        {
            get { return myLineSpacingPixel; }
            set { myLineSpacingPixel = value; }
        }

        public double LeadingPixel
        {
            get { return myLeadingPixel; }
            set { myLeadingPixel = value; }
        }

        public double LineHeightNormal
        {
            get { return myLineHeightNormal; }
            set { myLineHeightNormal = value; }
        }

        public double LineHeightSubSuperscript
        {
            get { return myLineHeightSubSuperscript; }
            set { myLineHeightSubSuperscript = value; }
        }
    }
}
