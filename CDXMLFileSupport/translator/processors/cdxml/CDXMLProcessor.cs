/*
 * Shared base for CDXML element processors. Configure fills stroke, color, bounding-box and
 * z-order state from the current element, falling back to the CDXML environment for widths and
 * spacing, and Cleanup clears most of that state so the instance can be reused. Static helpers
 * parse space-separated coordinate strings into points and rectangles, shift them by the element's
 * XOffset and YOffset, and convert Color child elements. Subclasses call base.Configure first and
 * then read these fields when building shape configurations, and BuildSegmentBeziers groups parsed
 * points into cubic curves.
 */
using System;
using System.Collections.Generic;
using translator.graphics.shapes.builders.configurations;
using translator.utils;
using translator.graphics;

namespace translator.processors.cdxml
{
	public abstract class CDXMLProcessor<E> : Processor<E> where E : translator.Environment
	{
		#region Constants
		protected const int FIRST_ELEMENT = 0;
		protected const int SECOND_ELEMENT = 1;  		
		protected const double ONE_PIXEL = 0.75;
		#endregion

        #region Attributes
        protected double hashSpacing;
        protected double lineWidth;
        protected double boldWidth;
        protected Color color;
        protected Color backgroundColor;
        protected Color foregroundColor;        
        protected string boundingBox;
        protected int zOrder;
        #endregion

        #region Properties
        public double HashSpacing
        {
            get { return hashSpacing; }
            set { hashSpacing = value; }
        }

        public virtual double LineWidth
        {
            get { return lineWidth; }
            set { lineWidth = value; }
        }

        public virtual double BoldWidth
        {
            get { return boldWidth; }
            set { boldWidth = value; }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }

        public string BoundingBox
        {
            get { return boundingBox; }
            set { boundingBox = value; }
        }

        public int ZOrder
        {
            get { return zOrder; }
            set { zOrder = value; }
        }
        #endregion

        #region Constructors        
        public CDXMLProcessor()
		{
		}		
		#endregion

		#region Protected methods
		#region Overriden Processor methods

		/// <summary>
		/// Each width and spacing comes from the element's own attribute when present, and
		/// otherwise from the environment. The environment is cast to CDXMLEnvironment, so any
		/// other environment type throws InvalidCastException, and double.Parse uses the current
		/// culture.
		/// </summary>
		protected override void Configure()
		{
			translator.ParsedElement parsedElement = 
				this.Element;

            if ( parsedElement.HasAttribute("HashSpacing") )
            {
                this.hashSpacing = double.Parse(parsedElement.GetAttribute("HashSpacing"));
            }
            else
            {
                this.hashSpacing = ((translator.cdxml.CDXMLEnvironment)parsedElement.Environment).HashSpacing;
            }

            if (parsedElement.HasAttribute("LineWidth"))
            {
                this.lineWidth = double.Parse(parsedElement.GetAttribute("LineWidth"));
            }
            else
            {
                this.lineWidth = ((translator.cdxml.CDXMLEnvironment)parsedElement.Environment).LineWidth;
            }

            if (parsedElement.HasAttribute("BoldWidth"))
            {
                this.boldWidth = double.Parse(parsedElement.GetAttribute("BoldWidth"));
            }
            else
            {
                this.boldWidth = ((translator.cdxml.CDXMLEnvironment)parsedElement.Environment).BoldWidth;
            }            

            if ( parsedElement.HasAttribute("BoundingBox") )
            {
                this.boundingBox = parsedElement.GetAttribute("BoundingBox");
            }

            this.zOrder = parsedElement.ZOrder;

            // Only the first Color child is used. With none, color keeps whatever it held, which
            // is null after Cleanup.
            if ( 0 < parsedElement.GetElements("Color").Count )
            {
                this.color = ConvertColor( parsedElement.GetElements("Color")[0] );
            }

            // The background and foreground colors come only from the environment, never from the
            // element.
            if (((translator.cdxml.CDXMLEnvironment)parsedElement.Environment).BackgroundColor != null)
            {
                this.backgroundColor = ConvertColor(((translator.cdxml.CDXMLEnvironment)parsedElement.Environment).BackgroundColor);
            }

            if (((translator.cdxml.CDXMLEnvironment)parsedElement.Environment).ForegroundColor != null)
            {
                this.foregroundColor = ConvertColor(((translator.cdxml.CDXMLEnvironment)parsedElement.Environment).ForegroundColor);
            }
        }

		/// <summary>
		/// Clears the per-element values set by Configure, except the two environment colors.
		/// </summary>
		protected override void Cleanup()
		{
			this.hashSpacing = 0;
			this.lineWidth = 0;
			this.boldWidth = 0;
			this.color = null;
			this.boundingBox = null;
			this.zOrder = 0;
		}

		protected override void Validate()
		{			
		}
		#endregion		
		#endregion

		#region Public methods
		/// <summary>
		/// Returns null unless Red, Green and Blue are all present. For example, Red="255"
		/// Green="0" Blue="0" yields Color(255, 0, 0), and non-integer text throws FormatException.
		/// </summary>
		public static Color ConvertColor(ParsedElement colorElement)
		{
			Color color = null;
			if ( colorElement.HasAttribute("Red") && colorElement.HasAttribute("Green") && colorElement.HasAttribute("Blue") )
			{
				int red = int.Parse( colorElement.GetAttribute("Red") );
				int green = int.Parse( colorElement.GetAttribute("Green") );
				int blue = int.Parse( colorElement.GetAttribute("Blue") );
				color = new Color(red, green, blue);
			}
			return color;
		}
		 
		public static translator.utils.Point ParseCoords(String pointsCoordinates)
		{
			return ParseCoords(pointsCoordinates, null);
		}

		/// <summary>
		/// Expects "x y" or "x y z" separated by single spaces, and the offsets are read only when
		/// XOffset exists. XOffset and YOffset shift only x and y, so "10 20 3" with XOffset 5 and
		/// YOffset 2 gives (15, 22) with Z 3.
		/// </summary>
		public static translator.utils.Point ParseCoords(String pointsCoordinates, translator.ParsedElement element)
		{
			double xOffset = 0, yOffset = 0;
			if ( element != null && element.HasAttribute("XOffset") )
			{
				xOffset = double.Parse(element.GetAttribute("XOffset"));
				yOffset = double.Parse(element.GetAttribute("YOffset"));
			}

		    String[] data = pointsCoordinates.Split(' ');
			translator.utils.Point point = new translator.utils.Point( double.Parse(data[0]) + xOffset, double.Parse(data[1]) + yOffset ) ;
			if ( data.Length == 3 )
			{
				point.Z = double.Parse(data[2]);
			}
			
			return point;
		}

        /// <summary>
        /// Reads the string as x/y pairs, so "0 0 10 5" gives (0,0) and (10,5). An odd count of
        /// numbers makes data[i + 1] go out of range, and an empty string fails in double.Parse.
        /// </summary>
        public static System.Collections.Generic.List<translator.utils.Point> ParsePoints(String curvePoints, translator.ParsedElement element)
        {
            double xOffset = 0, yOffset = 0;
            if (element != null && element.HasAttribute("XOffset"))
            {
                xOffset = double.Parse(element.GetAttribute("XOffset"));
                yOffset = double.Parse(element.GetAttribute("YOffset"));
            }

            System.Collections.Generic.List<translator.utils.Point> points = new System.Collections.Generic.List<translator.utils.Point>();
            String[] data = curvePoints.Split(' ');
            for (int i = 0; i < data.Length; i += 2)
            {
                points.Add(new translator.utils.Point(double.Parse(data[i]) + xOffset, double.Parse(data[i + 1]) + yOffset));
            }

            return points;
        }

        public static translator.utils.Rectangle ParseBoundingBox(String pointsCoordinates, translator.ParsedElement element)
        {
            double xOffset = 0, yOffset = 0;
            if (element != null && element.HasAttribute("XOffset"))
            {
                xOffset = double.Parse(element.GetAttribute("XOffset"));
                yOffset = double.Parse(element.GetAttribute("YOffset"));
            }

            String[] data = pointsCoordinates.Split(' ');
            // The values are passed reordered. For "1 2 3 4" with no offsets the constructor
            // receives (2, 1, 4, 3), with the second and fourth numbers shifted by YOffset and the
            // first and third by XOffset.
            return new translator.utils.Rectangle(double.Parse(data[1]) + yOffset, double.Parse(data[0]) + xOffset, double.Parse(data[3]) + yOffset, double.Parse(data[2]) + xOffset);
        }

        protected SplineConfiguration BuildSplineBeziers(System.Collections.Generic.List<translator.utils.Point> splinePoints)
        {
            return new SplineConfiguration(BuildSegmentBeziers(splinePoints));
        }

        /// <summary>
        /// Starts at index 1 and steps by 3, so each curve's end point is the next curve's start,
        /// and the first and last points are never used. With 11 points, i = 1 builds 1-4, i = 4
        /// builds 4-7, and i = 7 stops because 10 is not below 10, leaving points 8 to 10 unused.
        /// Fewer than 6 points give an empty list.
        /// </summary>
        protected System.Collections.Generic.List<SegmentConfiguration> BuildSegmentBeziers(System.Collections.Generic.List<translator.utils.Point> segmentsPoints)
        {
            System.Collections.Generic.List<SegmentConfiguration> beziers = new System.Collections.Generic.List<SegmentConfiguration>();
            for (int i = 1; i + 3 < segmentsPoints.Count - 1; i += 3)
            {
                translator.utils.Point p = (segmentsPoints[i]);
                translator.utils.Point controlPoint1 = (segmentsPoints[i + 1]);
                translator.utils.Point controlPoint2 = (segmentsPoints[i + 2]);
                translator.utils.Point q = (segmentsPoints[i + 3]);
                CubicCurveConfiguration bezier = new CubicCurveConfiguration(p, q, controlPoint1, controlPoint2);
                beziers.Add(bezier);
            }
            return beziers;
        }
		#endregion

	}
}
