/*
 * Represents a text style both as nine boolean flags and as a face string holding a decimal bit
 * mask. Style s from 1 to 7 adds 2^(s-1) to the mask, the formula style adds 32 plus 64, and style
 * 0 adds nothing. The public constructors build one form from the other, GetStyles and
 * GetStylesString convert between the two, and the Derive methods return new instances with one
 * flag toggled and conflicting flags cleared, recomputing the face each time. No public member
 * changes an existing instance.
 */
using System;

namespace translator.graphics
{
    public class StyleElement
    {
        /// <summary>
        /// Indexed by style number 0 to 8; index 8 is the formula style, which CalculateFace
        /// encodes as 96.
        /// </summary>
        private bool[] myStyles;
        private String myFace;
        
        /// <summary>
        /// The face string is stored exactly as given, so "05" keeps that text while its flags are
        /// those of 5.
        /// </summary>
        public StyleElement(String face)
        {
             myFace = face;
             InitializeStyles(GetStyles(face));
        }
        /// <summary>
        /// Entries of 0 add nothing to the face; for example {1, 3} gives 1 + 4 = "5".
        /// </summary>
        public StyleElement(int[] fontStyles)
        {
            myFace = GetStylesString(fontStyles);
            InitializeStyles(fontStyles);
        }
        private StyleElement(StyleElement otherStyle)
        {
            // The array is cloned so that a derived style never shares flags with its source.
            myStyles = (bool[])otherStyle.myStyles.Clone();
            myFace = otherStyle.myFace;
        }
        /// <summary>
        /// Only the listed indices are set; index 0 is set only if passed explicitly, and any index
        /// outside 0 to 8 throws IndexOutOfRangeException.
        /// </summary>
        private void InitializeStyles(int[] fontStyles)
        {
            myStyles = new bool[9];
            for (int i = 0; i < fontStyles.Length; ++i)
            {
                myStyles[fontStyles[i]] = true;
            }
        }
        /// <summary>
        /// Index 0 is skipped, the last index adds 96, and any other set index j adds 2^(j-1).
        /// Example: flags 2 and 8 give 2 + 96 = "98".
        /// </summary>
        private static String CalculateFace(bool[] styles)
        {
            int binStyles = 0;
            for (int j=1; j < styles.Length; ++j)
            {
                if (styles[j])
                {
                    if (j == (styles.Length -1))
                    {
                        binStyles += (int)Math.Pow(2, 5);
                        binStyles += (int)Math.Pow(2, 6);
                    }
                    else
                    {
                        binStyles += (int)Math.Pow(2, j-1);
                    }

                }
            }
            return Convert.ToString(binStyles);
        }
        public static String GetStylesString(int[] styles)
        {
            int binStyles = 0;
            for (int j = 0; j < styles.Length; ++j)
            {
                if (styles[j] == 0)
                {
                }
                else
                {
                    if (styles[j] != (int)ScribeFontStyles.FORMULA) //we only add to binStyles if it's not the Formula style
                    {
                        binStyles += (int)Math.Pow(2, (styles[j] - 1));
                    }
                    else //we add super+sub binary sums
                    {
                        binStyles += (int)Math.Pow(2, 5);
                        binStyles += (int)Math.Pow(2, 6);
                    }
                }
            }
            return Convert.ToString(binStyles);
        }

        /// <summary>
        /// Reads the bits of the parsed number from the right, with bit k (counting from 1) giving
        /// style k. If both bit 6 and bit 7 are set, the result is the single style 8 instead of 6
        /// and 7. Example: "5" is binary 101, giving {1, 3}; "96" is 1100000, giving {8}. "0" gives
        /// an empty array, so no flag is set, not even style 0. A non-numeric string throws
        /// FormatException from int.Parse.
        /// </summary>
        public int[] GetStyles(String style)
        {
            char[] binStyle = Convert.ToString(int.Parse(style), 2).ToCharArray();
            int[] styles = new int[0];
            if ((binStyle.Length >= 1) && (binStyle[binStyle.Length - 1] == '1'))
            {
                styles = AddStyle(styles, 1);
            }
            if ((binStyle.Length >= 2) && (binStyle[binStyle.Length - 2] == '1'))
            {
                styles = AddStyle(styles, 2);
            }
            if ((binStyle.Length >= 3) && (binStyle[binStyle.Length - 3] == '1'))
            {
                styles = AddStyle(styles, 3);
            }
            if ((binStyle.Length >= 4) && (binStyle[binStyle.Length - 4] == '1'))
            {
                styles = AddStyle(styles, 4);
            }
            if ((binStyle.Length >= 5) && (binStyle[binStyle.Length - 5] == '1'))
            {
                styles = AddStyle(styles, 5);
            }
            if ((binStyle.Length >= 7) && (binStyle[binStyle.Length - 6] == '1')  && (binStyle[binStyle.Length - 7] == '1' ))
            {
                styles = AddStyle(styles, 8);
            }
            else
            {
                if ((binStyle.Length >= 6) && (binStyle[binStyle.Length - 6] == '1'))
                {
                    styles = AddStyle(styles, 6);
                }
                if ((binStyle.Length >= 7) && (binStyle[binStyle.Length - 7] == '1'))
                {
                    styles = AddStyle(styles, 7);
                }
            }
            
            return styles;
        }

        /// <summary>
        /// Returns a new array one longer with the style appended; the input array is not modified.
        /// </summary>
        private int[] AddStyle(int[] styles, int style)
        {
            int[] aux = new int[styles.Length];
            Array.Copy(styles, 0, aux, 0, styles.Length);
            styles = new int[styles.Length + 1];
            Array.Copy(aux, 0, styles, 0, aux.Length);
            styles[styles.Length - 1] = style;
            return styles;
        }

        /// <summary>
        /// Each Derive method returns a new instance with one flag toggled; the receiver stays
        /// unchanged.
        /// </summary>
        public StyleElement DerivePlain()
        {
            return Derive((int)ScribeFontStyles.PLAIN);
        }
        public StyleElement DeriveBold()
        {
            return Derive((int)ScribeFontStyles.BOLD);
        }
        public StyleElement DeriveItalic()
        {
            return Derive((int)ScribeFontStyles.ITALIC);
        }
        public StyleElement DeriveUnderlined()
        {
            return Derive((int)ScribeFontStyles.UNDERLINED);
        }
        public StyleElement DeriveOutlined()
        {
            return Derive((int)ScribeFontStyles.OUTLINED);
        }
        public StyleElement DeriveShadowed()
        {
            return Derive((int)ScribeFontStyles.SHADOWED);
        }
        public StyleElement DeriveSubscript()
        {
            return Derive((int)ScribeFontStyles.SUBSCRIPT);
        }
        public StyleElement DeriveSuperscript()
        {
            return Derive((int)ScribeFontStyles.SUPERSCRIPT);
        }
        public StyleElement DeriveFormula()
        {
            return Derive((int)ScribeFontStyles.FORMULA);
        }
        private StyleElement Derive(int style)
        {
            StyleElement ret = new StyleElement(this);

            // Conflicts are cleared only when a flag is switched on; switching one off never sets
            // style 0 back.
            ret.myStyles[style] = !ret.myStyles[style];
            if (ret.myStyles[style])
            {
                // Style 0 clears styles 1 to 5, any of styles 1 to 5 clears style 0, and styles 6,
                // 7 and 8 exclude each other. Example: face "5" (flags 1 and 3) deriving style 0
                // leaves only flag 0, so the face becomes "0".
                if (style == 0)
                {
                    //deactivate bold, italic, underlined, outlined and shadowed
                    for (int i = 1; i <= 5 ; ++i)
                    {
                        ret.myStyles[i] = false;
                    }
                }
                else if (style == 1 || style == 2 || style == 3 || style == 4 || style == 5)
                {
                    ret.myStyles[0] = false;
                }
                else if (style == 6 || style == 7 || style == 8)
                {

                    for (int i = 6; i <= 8; ++i)
                    {
                        if (i != style) //we exclude current
                        {
                            ret.myStyles[i] = false;
                        }
                    }
                }
            }
            // The face is always recomputed from the flags, so a derived style never keeps a face
            // text such as "05".
            ret.myFace = CalculateFace(ret.myStyles);
            return ret;
        }
        /// <summary>
        /// Compares the flag arrays only, so two styles with faces "05" and "5" are equal.
        /// </summary>
        public override bool Equals(object other)
        {
            StyleElement otherStyle = other as StyleElement;
            if (otherStyle == null || myStyles.Length != otherStyle.myStyles.Length) return false;
            for (int i = 0; i < myStyles.Length; ++i)
            {
                if (myStyles[i] != otherStyle.myStyles[i]) return false;
            }
            return true;
        }


        /// <summary>
        /// Each Is method reads a single flag, using the enum value as the array index.
        /// </summary>
        public bool IsBold()
        {
            return myStyles[(int)ScribeFontStyles.BOLD];
        }
        public bool IsItalic()
        {
            return myStyles[(int)ScribeFontStyles.ITALIC];
        }
        public bool IsUnderlined()
        {
            return myStyles[(int)ScribeFontStyles.UNDERLINED];
        }
        public bool IsOutlined()
        {
            return myStyles[(int)ScribeFontStyles.OUTLINED];
        }
        public bool IsShadowed()
        {
            return myStyles[(int)ScribeFontStyles.SHADOWED];
        }
        public bool IsSubscript()
        {
            return myStyles[(int)ScribeFontStyles.SUBSCRIPT];
        }
        public bool IsSuperscript()
        {
            return myStyles[(int)ScribeFontStyles.SUPERSCRIPT];
        }
        public bool IsFormula()
        {
            return myStyles[(int)ScribeFontStyles.FORMULA];
        }

        /// <summary>
        /// Decimal bit-mask string, either as given to the string constructor or as computed from
        /// the flags.
        /// </summary>
        public String Face
        {
            get
            {
                return myFace;
            }
        }






    }
}
