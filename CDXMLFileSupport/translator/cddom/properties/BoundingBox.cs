using translator.utils;

namespace translator.cddom.properties
{
    /// <summary>
    /// Position plus width and height of an area. No unit or corner convention is enforced here.
    /// </summary>
    public class BoundingBox
    {
        private Point myPosition;
        private double myWidth;
        private double myHeight;

        /**
         * Create a bounding box with an initial position and dimensions.
         * @param position initial position
         * @param width initial width
         * @param height initial height
         */

        public BoundingBox(Point position, double width, double height)
        {
            // Values are stored as given. Zero or negative sizes are not rejected.
            myPosition = position;
            myWidth = width;
            myHeight = height;
        }

        /**
         * Set the current position.
         * @param position the new position
         */
        public Point Position
        {
            get { return myPosition; }

            set { myPosition = value; }
        }

        /**
         * Set the current width.
         * @param width the new width.
         */
        public double Width
        {
            get { return myWidth;   }

            set { myWidth = value; }
        }
 
        /**
         * Set the current height.
         * @param height the new height.
         */
        public double Height
        {
            get { return myHeight; }

            set { myHeight = value; }
        }
    }
}
