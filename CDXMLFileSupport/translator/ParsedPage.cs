/*
 * A numbered page node whose children may be any parsed object. The number is fixed at
 * construction and cannot change, and two coordinate pairs, X1/Y1 and X2/Y2, are plain fields set
 * freely by callers.
 */
namespace translator
{
    public class ParsedPage : ParsedObject<IParsedObject>, IParsedPage
    {
        int myNumber;
        double myX1;
        double myY1;
        double myX2;
        double myY2;

        public ParsedPage(int number)
        {
            myNumber = number;
        }
        public int Number
        {
            get
            {
                return myNumber;
            }
        }
        public double X1
        {
            set { myX1 = value; }
            get { return myX1; }
        }
        public double Y1
        {
            set { myY1 = value; }
            get { return myY1; }
        }
        public double X2
        {
            set { myX2 = value; }
            get { return myX2; }
        }
        public double Y2
        {
            set { myY2 = value; }
            get { return myY2; }
        }
    }
}
