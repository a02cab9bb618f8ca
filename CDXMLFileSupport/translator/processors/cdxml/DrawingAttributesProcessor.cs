/*
 * Base for processors that derive stroke and fill flags for a drawing element. Configure runs the
 * shared CDXML setup, reads the CurveType number, splits it into per-bit styles with
 * GetCurveStyle, and maps those onto the closed, dashed, bold, filled, shaded and double-pen
 * flags. SetAttributesForDrawingElement instead derives flags from the subclass's TypeString and
 * the fade percentage. Subclasses read the protected fields after Configure, and Cleanup resets
 * them before resetting the base state.
 */
using System;

namespace translator.processors.cdxml
{
    public abstract class DrawingAttributesProcessor<E> : CDXMLProcessor<E> where E : translator.Environment
    {
        protected bool bold;
        protected bool dashed;
        protected bool faded;
        protected bool filled;
        protected bool shaded;
        protected bool shadowed;
        protected double width;
        protected int curveType;
        protected bool penDouble;
        protected double curveSpacing;
        protected bool closed;
        protected int[] curveStyle;
        
		/// <summary>
		/// This is compared as text in SetAttributesFromCurveType, so only the exact string "1000"
		/// counts as unfaded there.
		/// </summary>
		private static String MAX_FADE_PERCENT = "1000";
        
        #region Properties
        public bool Bold
        {
            get { return bold; }
            set { bold = value; }
        }

        public bool Dashed
        {
            get { return dashed; }
            set { dashed = value; }
        }

        public bool Faded
        {
            get { return faded; }
            set { faded = value; }
        }

        public bool Filled
        {
            get { return filled; }
            set { filled = value; }
        }

        public bool Shaded
        {
            get { return shaded; }
            set { shaded = value; }
        }

        public bool Shadowed
        {
            get { return shadowed; }
            set { shadowed = value; }
        }

        public double Width
        {
            get { return width; }
            set { width = value; }
        }

        protected abstract string TypeString
        {
            get;
        }
        #endregion

        #region Constructors
        public DrawingAttributesProcessor()
            : base()
		{
		}
		#endregion

		#region Protected methods
		#region Overriden Processor methods
        protected override void Cleanup()
        {
            this.bold = false;
            this.dashed = false;
            this.faded = false;
            this.filled = false;
            this.shaded = false;
            this.shadowed = false;
            this.shadowed = false;
            this.curveSpacing = 0;
            this.curveStyle = null;
            this.closed = false;
            this.penDouble = false;
            this.curveType = 0;
            this.width = 0;
            base.Cleanup();
        }

		protected override void Configure()
		{
            base.Configure();

            if (this.Element.HasAttribute("CurveType"))
            {
                this.curveType = int.Parse(this.Element.GetAttribute("CurveType"));
            }

            // Without a CurveType attribute, curveType stays 0 after Cleanup, which yields an
            // empty style array and sets no curve-based flag.
            this.curveStyle = GetCurveStyle(this.curveType);
            SetAttributesFromCurveType();

        }

        /// <summary>
        /// Index n of curveStyle mirrors bit n of CurveType, and the length checks guard against
        /// arrays shorter than that bit. Flags are only ever set here, never cleared, so they rely
        /// on Cleanup having reset them. Bold is handled last and overrides Width with BoldWidth.
        /// </summary>
        protected void SetAttributesFromCurveType()
        {
            if (this.curveStyle.Length > 7 && this.curveStyle[7] == 1)
            {
                this.Filled = true;
            }
            if (this.curveStyle.Length > 8 && this.curveStyle[8] == 1)
            {
                this.Shaded = true;
            }
            // Any FadePercent other than "1000", for example "500", marks the shape filled.
            if (this.Element.HasAttribute("FadePercent") && !this.Element.GetAttribute("FadePercent").Equals(MAX_FADE_PERCENT))
            {
                this.Filled = true;
            }
            if (this.curveStyle.Length > 0 && this.curveStyle[0] == 1)
            {
                this.closed = true;
            }
            if (this.curveStyle.Length > 1 && this.curveStyle[1] == 1)
            {
                this.Dashed = true;
            }
            if (this.curveStyle.Length > 9 && this.curveStyle[9] == 1)
            {
                this.penDouble = true;
                // A double pen uses BoldWidth as its spacing when the element gives no
                // CurveSpacing. Otherwise this method leaves curveSpacing unchanged.
                if ( !this.Element.HasAttribute("CurveSpacing") )
                {
                    this.curveSpacing = this.BoldWidth;
                }
            }
            if (this.curveStyle.Length > 2 && this.curveStyle[2] == 1)
            {
                this.Bold = true;
                this.Width = this.BoldWidth;
            }
        }

        /// <summary>
        /// Resets all flags and sets width to LineWidth first, so the result depends only on
        /// TypeString and FadePercent. Flags come from substring tests, so a type such as
        /// "DashedBold" sets both dashed and bold, and width becomes BoldWidth.
        /// </summary>
        protected void SetAttributesForDrawingElement()
        {
            translator.ParsedElement element = this.Element;
            bold = false;
            dashed = false;
            faded = false;
            filled = false;
            shaded = false;
            shadowed = false;
            this.width = this.LineWidth;

            string type = this.TypeString;

            if ( type != null )
            {
                if ( type.Contains("Bold") )
                {
                    bold = true;
                    width = this.BoldWidth;
                }
                if (type.Contains("Dashed"))
                {
                    dashed = true;
                }
                if (type.Contains("Shadow"))
                {
                    shadowed = true;
                }
                if (type.Contains("Filled") || type.Contains("Solid"))
                {
                    filled = true;
                }
                if (type.Contains("Shaded"))
                {
                    shaded = true;
                }
            }
 
            if ( element.HasAttribute("FadePercent") )
            {
                // This is integer division: 995 gives 99 and sets faded, while 1000 or more gives
                // 100 or above and leaves it unfaded. Non-integer text throws.
                int percent = int.Parse(element.GetAttribute("FadePercent")) / 10;
                if ( percent < 100 )
                    faded = true;
            }            
        }

		/// <summary>
		/// Reads the binary digits from the right, so bit n becomes index n, and only bits 0 to 9
		/// are checked. For CurveType 5, "101" gives [1, 0, 1], and the array length is the highest
		/// set bit plus one.
		/// </summary>
		public virtual int[] GetCurveStyle(int curveType)
		{           
            char[] bits = Convert.ToString(curveType, 2).ToCharArray();
            int[] styles = new int[0];
            int index = bits.Length - 1;
            if ( 0 < bits.Length && bits[index] == '1')
            {
                styles = AddCurveStyle(styles, 0);
            }
            if (1 < bits.Length && bits[index - 1] == '1')
            {
                styles = AddCurveStyle(styles, 1);
            }
            if (2 < bits.Length && bits[index - 2] == '1')
            {
                styles = AddCurveStyle(styles, 2);
            }
            if (3 < bits.Length && bits[index - 3] == '1')
            {
                styles = AddCurveStyle(styles, 3);
            }
            if (4 < bits.Length && bits[index - 4] == '1')
            {
                styles = AddCurveStyle(styles, 4);
            }
            if (5 < bits.Length && bits[index - 5] == '1')
            {
                styles = AddCurveStyle(styles, 5);
            }
            if (6 < bits.Length && bits[index - 6] == '1')
            {
                styles = AddCurveStyle(styles, 6);
            }
            if (7 < bits.Length && bits[index - 7] == '1')
            {
                styles = AddCurveStyle(styles, 7);
            }
            if (8 < bits.Length && bits[index - 8] == '1')
            {
                styles = AddCurveStyle(styles, 8);
            }
            if (9 < bits.Length && bits[index - 9] == '1')
            {
                styles = AddCurveStyle(styles, 9);
            }
            return styles;
		}

        /// <summary>
        /// Grows the array to style + 1 and marks that slot. Styles must arrive in ascending order,
        /// as GetCurveStyle supplies them, because a shorter target would make Array.Copy throw.
        /// </summary>
        private int[] AddCurveStyle(int[] styles, int style)
        {
            int[] newStyles = new int[style + 1];
            Array.Copy(styles, 0, newStyles, 0, styles.Length);
            styles = new int[style + 1];
            Array.Copy(newStyles, 0, styles, 0, newStyles.Length);
            styles[style] = 1;
            return styles;
        }
		#endregion
		#endregion

	}
}
