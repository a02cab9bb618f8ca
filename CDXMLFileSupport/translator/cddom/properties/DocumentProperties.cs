/*
 * Holds document-wide settings: bounds, page count, line, margin and bold widths, bond and hash
 * spacing, and background colour. Every property is a plain stored value with no checks;
 * references start null and numbers start at 0.
 */
using translator.graphics;
using translator.utils;

namespace translator.cddom.properties
{
    public class DocumentProperties
    {

        private BoundingBox myBoundingBox;

        /// <summary>
        /// Stored on its own: Document.AddPage does not change it, so it can differ from
        /// Document.Pages.Count.
        /// </summary>
        private int myNumberOfPages;

        private double myLineWidth;
        private double myMarginWidth;
        private double myBoldWidth;
        private double myBondSpacing;
        private double myHashSpacing;

        /// <summary>
        /// Held by reference, so changing the returned Color's channels also changes this
        /// document's background.
        /// </summary>
        private Color myBackgroundColor;

        public DocumentProperties()
        {
           
        }

        public BoundingBox BoundingBox
        {
            get{ return myBoundingBox; }
            set{ myBoundingBox = value; }
        }

        public int NumberOfPages
        {
            get{ return myNumberOfPages; }

            set{ myNumberOfPages = value; }

        }

        public double LineWidth
        {
            get { return myLineWidth; }

            set { myLineWidth = value; }
        }

        public double MarginWidth
        {
            get {return myMarginWidth; }
            set { myMarginWidth = value; }
        }

 
        public double BoldWidth
        {
            get {return myBoldWidth; }
            set{ myBoldWidth = value; }
        }

        public double BondSpacing
        {
            get{ return myBondSpacing; }

            set{ myBondSpacing = value; }
        }
 

        public double HashSpacing
        {
            get{ return myHashSpacing; }
            set{ myHashSpacing = value; }
        }
 
        public Color BackgroundColor
        {
            get{ return myBackgroundColor; }

            set{ myBackgroundColor = value; }
        }
   }
}
