/*
 * A gradient stop pairing an offset with a colour. Neither is checked, and the Color is kept by
 * reference, so editing its channels changes the stop.
 */
namespace translator.graphics.gradients
{
    public class GradientStop
    {
        private double myOffset;
        private Color myColor;

        public GradientStop(double offset, Color color)
        {
            myOffset = offset;
            myColor = color;
        }

        public double Offset
        {
            get { return myOffset; }
            set { myOffset = value; }
        }

        public Color Color
        {
            get { return myColor; }

            set { myColor = value; }
        }
    }
}
