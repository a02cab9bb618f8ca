using System;
using CDXMLFileSupport;
using System.Collections.Generic;
using translator;
using translator.cdxml;
using translator.commands;
using translator.configuration;
using translator.graphics.shapes.builders;
using translator.graphics.shapes.builders.configurations;
using translator.processors;
using translator.processors.cdxml;
using translator.utils;
using System.Drawing;
using System.Windows.Forms;
using System.Media;
using translator.Environments.AbstractGraphicsEnvironment;
using translator.processors.DrawingElementGreatShapeBuilders;
using System.Drawing.Drawing2D;
using translator.parsers;
using CDXMLFileSupport.libs;
using Point = translator.utils.Point;

namespace translator.processors.cdxml
{
	/// <summary>
	/// Base processor for rectangle-like drawing elements.
	/// </summary>
	public abstract class CommonRectangleProcessor<E> : DrawingElementProcessor<E> where E : Environment
	{
		/// <summary>
		/// Stores the way the CDX file has defined the type of the rectangle.
		/// </summary>
		private String rectangleType;

		/// <summary>
		/// Stores the corner points associated with this element.
		/// </summary>
		private List<Point> rectanglePoints = new List<Point>();

		/// <summary>
		/// Read once from the RectangleType attribute, then cached until Cleanup clears it.
		/// </summary>
		protected override string TypeString
		{
			get
			{
				if(rectangleType == null)
					RectangleType = Element.GetAttribute("RectangleType");
				return rectangleType;
			}
		}

		/// <summary>
		/// Gets and sets the way the CDX file has defined the type of the rectangle.
		/// <para>May be null if the CDX file does not define any rectangle type.</para>
		/// </summary>
		public String RectangleType
		{
			get
			{
				return this.rectangleType;
			}
			set
			{
				this.rectangleType = value;
			}
		}

		/// <summary>
		/// Gets and sets list of points of associated with this element.
		/// </summary>
		public List<Point> RectanglePoints
		{
			get
			{
				return this.rectanglePoints;
			}
			set
			{
				this.rectanglePoints = value;
			}
		}

		/// <summary>
		/// Cleans up the data in this processor.
		/// </summary>
		protected override void Cleanup()
		{
			this.rectanglePoints = null;
			this.rectangleType = null;
			base.Cleanup();
		}

		/// <summary>
		/// Configures and processes I/O data and attributes for this processor.
		/// </summary>
		protected override void Configure()
		{
			// Runs the base first, so the widths and spacing below replace its values, and the
			// axis points exist for CalculateRectanglePoints.
			base.Configure();
			// we need CDXML environment for using the "retaining" attributes.
			ParsedElement element = Element;
			CDXMLEnvironment e = (CDXMLEnvironment)(object)Environment;
			// parse the attributes of the element
			if(element.HasAttribute("LineWidth"))
				LineWidth = Double.Parse(element.GetAttribute("LineWidth"));
			else
				LineWidth = e.LineWidth;
			if(element.HasAttribute("BoldWidth"))
				BoldWidth = Double.Parse(element.GetAttribute("BoldWidth"));
			else
				BoldWidth = e.BoldWidth;
			if(element.HasAttribute("HashSpacing"))
				HashSpacing = Double.Parse(element.GetAttribute("HashSpacing"));
			else
				HashSpacing = e.HashSpacing;
			// we also need the points stored in these properties for further processing.
			RectanglePoints = CalculateRectanglePoints(center, minorAxisEnd, majorAxisEnd);
		}

        /// <summary>
        /// major and minor are full lengths, twice the distance from the centre. Example: axis ends
        /// 4 and 2 away give 8 and 4. Each point is an axis end moved along the other axis
        /// direction. The list order is the order ConvertRectangleToRegion joins them.
        /// </summary>
        protected List<Point> CalculateRectanglePoints(Point center, Point minorAxis, Point majorAxis)
        {

            List<Point> rectPoints = new List<Point>();

            double major = GeometricOperations.Distance(majorAxis, center) * 2;
            double minor = GeometricOperations.Distance(minorAxis, center) * 2;

            double angleMinor = GeometricOperations.Angle(minorAxis.X, minorAxis.Y, center.X, center.Y);
            double angleMajor = GeometricOperations.Angle(majorAxis.X, majorAxis.Y, center.X, center.Y);

            Point minorAxisUp = GeometricOperations.Offset(minorAxis, angleMajor, major/2);
            Point minorAxisDown = GeometricOperations.Offset(minorAxis, angleMajor, -major/2);
            Point majorAxisRight = GeometricOperations.Offset(majorAxis, angleMinor, minor/2);
            Point verticeTopRight = GeometricOperations.Offset(minorAxisUp, angleMinor, minor);

            rectPoints.Add(verticeTopRight);
            rectPoints.Add(majorAxisRight);
            rectPoints.Add(minorAxisDown);
            rectPoints.Add(minorAxisUp);
            return rectPoints;
        }

        /// <summary>
        /// Every point moves by the same amount, ShadowSize times √2 times LineWidth. Example:
        /// ShadowSize 2 and LineWidth 1.5 give about 4.24. The direction is from the centre towards
        /// the minor end pushed along the major axis. An empty list gives an empty result.
        /// </summary>
        protected List<Point> GetShadowRectangle(List<Point> points, Point center, Point majorAxisEnd, Point minorAxisEnd)
        {
            List<Point> shadowPoints = new List<Point>();
            double offset = Math.Sqrt(Math.Pow(ShadowSize, 2) + Math.Pow(ShadowSize, 2)) * LineWidth;
            double angleMajor = GeometricOperations.Angle(center, majorAxisEnd);
            double distanceMinor = GeometricOperations.Distance(center, minorAxisEnd);
            Point minorUpOffseted = GeometricOperations.Offset(minorAxisEnd, angleMajor, distanceMinor );
            double angleAtCenter = GeometricOperations.Angle(center, minorUpOffseted);

            for (int i = 0; i < points.Count; i++)
            {
                shadowPoints.Add(GeometricOperations.Offset(points[i], angleAtCenter, offset));
            }
            return shadowPoints;

        }

        /// <summary>
        /// At least one point is required for points[0]. The points are joined in list order and
        /// the figure is closed back to the first.
        /// </summary>
        protected Region ConvertRectangleToRegion(List<Point> points)
        {
            Region region = null;
            GraphicsPath path = new GraphicsPath();
            System.Drawing.PointF startPoint = new PointF((float)points[0].X, (float)points[0].Y);
            bool firstPass = true;
            for (int i = 1; i < points.Count; i++)
            {
                if (firstPass)
                {
                    path.AddLine(startPoint, new PointF((float)points[i].X, (float)points[i].Y));
                    firstPass = false; //reset flag, next go around needs to do a last point finding for an extra point can be added
                }
                else
                {
                    // Each new line starts where the previous one ended, so the path stays one
                    // connected outline.
                    path.AddLine(path.GetLastPoint(), new PointF((float)points[i].X, (float)points[i].Y));
                }
            }
            path.CloseFigure(); //manually close the figure (connect last point and first point)
            region = new Region(path);
            return region;
        }
	}
}
