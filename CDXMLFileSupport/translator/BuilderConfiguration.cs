/*
 * Holds the drawing settings handed to a shape builder: which builder to use (BuilderId), stroke
 * width, style, cap, dash and miter settings, colours, fill and shading with an optional gradient,
 * rotation angle, z-order, rendering hint and visibility. Each property is a plain read/write pair
 * over one field. Nothing checks ranges or ties values together, so for example IsDashed and
 * DashLength, or IsShaded and ConfigurationGradient, are set independently. Subclasses pass the
 * builder key through the constructor and may override the virtual properties.
 */
using translator.graphics;
using translator.graphics.gradients;
using translator.graphics.shapes.builders.configurations;

namespace translator
{
    public abstract class BuilderConfiguration
    {
        /// <summary>
        /// String keys for BuilderId, one per builder kind. BuilderId accepts any string, including
        /// ones not in this list, and nothing here checks it against them.
        /// </summary>
        public const string SEGMENT_BUILDER_ID = "translator.graphics.shapes.builders.SegmentBuilder";
        public const string CURVE_BUILDER_ID = "translator.graphics.shapes.builders.CurveBuilder";
        public const string CUBIC_CURVE_BUILDER_ID = "translator.graphics.shapes.builders.CubicCurveBuilder";
        public const string QUADRATIC_CURVE_BUILDER_ID = "translator.graphics.shapes.builders.QuadraticCurveBuilder";
        public const string ARC_BUILDER_ID = "translator.graphics.shapes.builders.ArcBuilder";
        public const string COMPOSITE_SHAPE_BUILDER_ID = "translator.graphics.shapes.builders.CompositeShape";
        public const string CIRCLE_BUILDER_ID = "translator.graphics.shapes.builders.CircleBuilder";
        public const string ELLIPSE_BUILDER_ID = "translator.graphics.shapes.builders.EllipseBuilder";
        public const string GROUP_BUILDER_ID = "translator.graphics.shapes.builders.GroupBuilder";
        public const string RECTANGLE_BUILDER_ID = "translator.graphics.shapes.builders.RectangleBuilder";
        public const string SPLINE_BUILDER_ID = "translator.graphics.shapes.builders.SplineBuilder";
        public const string POLYGON_BUILDER_ID = "translator.graphics.shapes.builders.PolygonBuilder";
        public const string TEXT_BUILDER_ID = "translator.graphics.shapes.builders.TextBuilder";
        public const string IMAGE_BUILDER_ID = "translator.graphics.shapes.builders.ImageBuilder";

        private string myId;
        private string myBuilderId;
        private string myStrokeStyle;
        private double myStrokeWidth;
        /// <summary>
        /// Protected, as is myIsFill, so subclasses can read and write the field directly; doing so
        /// bypasses any override of the virtual Color or IsFill property.
        /// </summary>
        protected Color myColor;
        private Color myFillColor;
        private bool myIsShaded;
        private Gradient myConfigurationGradient;
        protected bool myIsFill;
        private int myZOrder;
        private FillRule myFillRule;
        private LineCap myLineCap;
        private bool myIsDashed;
        private double myDashLength;
        private double myAngle;
        private ShapeRendering myShapeRendering;
        private bool myIsDisplay;
        private double myMiterLimit;

        /// <summary>
        /// After construction LineCap is Butt and IsDisplay is true. Every other field keeps its
        /// type default: widths, dash length, angle, miter limit and ZOrder are 0; IsFill, IsShaded
        /// and IsDashed are false; colours, gradient, Id and StrokeStyle are null; FillRule and
        /// ShapeRendering hold their enums' zero value.
        /// </summary>
        protected BuilderConfiguration(string builderId)
        {
            myBuilderId = builderId;
            myLineCap = LineCap.Butt;
            myIsDisplay = true;
        }

        public virtual string Id
        {
            get { return myId; }

            set { myId = value; }

        }

        public string BuilderId
        {
            get
            {
                return myBuilderId;
            }

            // BuilderId can be replaced after construction, so the constructor's value is only the
            // starting key.
            set { myBuilderId = value; }
        }

        public string StrokeStyle
        {
            get { return myStrokeStyle; }

            set { myStrokeStyle = value; }
        }

        public virtual double StrokeWidth
        {
            get { return myStrokeWidth; }

            set { myStrokeWidth = value; }
        }

        public virtual Color Color
        {
            get { return myColor; }

            set { myColor = value; }
        }

        public Color FillColor
        {
            get { return myFillColor; }

            set { myFillColor = value; }
        }

        public virtual bool IsShaded
        {
            get { return myIsShaded; }

            set { myIsShaded = value; }
        }

        public virtual Gradient ConfigurationGradient
        {
            get { return myConfigurationGradient; }
            set { myConfigurationGradient = value; }
        }

        public virtual bool IsFill
        {
            get { return myIsFill; }

            set { myIsFill = value; }
        }

        /// <summary>
        /// ZOrder is only stored; this class neither sorts nor compares configurations by it.
        /// </summary>
        public int ZOrder
        {
            get { return myZOrder; }
            set { myZOrder = value; }
        }

        public FillRule FillRule
        {
            get { return myFillRule; }
            set { myFillRule = value; }
        }

        public LineCap LineCap
        {
            get { return myLineCap; }
            set { myLineCap = value; }
        }

        public bool IsDashed
        {
            get { return myIsDashed; }
            set { myIsDashed = value; }
        }

        public double DashLength
        {
            get { return myDashLength; }
            set { myDashLength = value; }
        }

        public virtual double Angle
        {
            get { return myAngle; }
            set { myAngle = value; }
        }

        public ShapeRendering ShapeRendering
        {
            get { return myShapeRendering; }
            set { myShapeRendering = value; }
        }

        public bool IsDisplay
        {
            get { return myIsDisplay; }
            set { myIsDisplay = value; }
        }

        public double MiterLimit
        {
            get { return myMiterLimit; }
            set { myMiterLimit = value; }
        }
    }
}
