/*
 * An RGB colour with an alpha value, plus a fade operation that keeps a percentage of each
 * channel's distance from 0xFF.
 */
namespace translator.graphics
{
    public class Color
    {
        private static int theFadeLimit = 0xFFFF;
        private const int defaultAlpha = 1;

        private int myRed;
        private int myGreen;
        private int myBlue;
        private int myAlpha;
      

        public Color(int red, int green, int blue) : this(red, green,blue,defaultAlpha)
        {}

        public Color(int red, int green, int blue, int alpha)
        {
            myRed = red;
            myGreen = green;
            myBlue = blue;
            myAlpha = alpha;
        }


        /// <summary>
        /// Integer arithmetic throughout: 0x40 at 50 percent gives 0xFF - (191*50/100 = 95) = 160.
        /// Percent 100 leaves the channel as it was, and 0 gives 0xFF.
        /// </summary>
        private static int Fade(int color, int percent)
        {
            int result = color;
            result = 0xFF - result;
            result = (result*percent)/100;
            result = 0xFF - result;
            return result & theFadeLimit;
        }

        /// <summary>
        /// The input is not modified; a new Color is returned, with alpha set to the default rather
        /// than copied. Pure white is first swapped for black, so white at 50 percent becomes 128
        /// grey instead of staying white.
        /// </summary>
        public static Color FadeRGB(Color originalColor, int percent)
        {
            Color resultColor = originalColor;

            // changing white background
            if (resultColor.Red == 0xFF && resultColor.Green == 0xFF && resultColor.Blue == 0xFF)
            {
                resultColor = new Color(0x00, 0x00, 0x00);
            }
            resultColor = new Color(Fade(resultColor.Red, percent),
                                            Fade(resultColor.Green, percent),
                                            Fade(resultColor.Blue, percent));
            return resultColor;
        }


        /// <summary>
        /// Compares all four channels, alpha included.
        /// </summary>
        public override bool Equals(object other)
        {
            Color color = (Color) other;
            return myRed == color.myRed
                   && myGreen == color.myGreen
                   && myBlue == color.myBlue
                   && myAlpha == color.myAlpha;
        }

        public int Red
        {
            get { return myRed; }
            set { myRed = value; }
        }

        public int Green
        {
            get { return myGreen; }
            set { myGreen = value; }
        }

        public int Blue
        {
            get { return myBlue; }
            set { myBlue = value; }
        }

        public int Alpha
        {
            get { return myAlpha; }
            set { myAlpha = value; }
        }
    }
}
