/*
 * Base class for diagram shapes that keeps stroke, fill, dash, gradient and rendering settings,
 * along with an ordered point list that subclasses read and write by index. It orders shapes by
 * ZOrder through IComparable, and it computes a bounding box from the points padded by the stroke
 * width. Every field except IsDisplay keeps its type default until a builder sets it, and the
 * constructor turns IsDisplay on.
 */
using System;
using System.Collections.Generic;

using translator.cddom;
using translator.cddom.properties;

using translator.utils;
using translator.graphics.gradients;
using translator.graphics.shapes.builders.configurations;

namespace translator.graphics.shapes
{
    /// <summary>
    /// Superclass for all kinds of shapes.
    /// In this class's subclasses, one must consider the coordinates 
    /// to be relative to viewBox. 
    /// </summary>
    public abstract class Shape : ILayerContent, IComparable
    {
        /// <summary>
        /// CompareTo returns this value when both items are the same instance or share a ZOrder.
        /// </summary>
        const int EQUAL = 0;
        private string myId;
        private Layer myLayer;
        private string myStrokeStyle;
        private double myStrokeWidth;

        private Color myColor;
        private Color myFillColor;

        private bool myIsFill;

        /// <summary>
        /// This is the only value CompareTo uses when ordering shapes.
        /// </summary>
        private int myZOrder;
        //points
        public List<Point> myPoints = new List<Point>();

        //for dashed shapes (for now, circles)
        private bool myIsDashed;
        private double myDashLength;

        //for shaded shapes
        private bool myIsShaded;
        private Gradient myShapeGradient;

        private LineCap myLineCap;
        private ShapeRendering myShapeRendering;
        private double myMiterLimit;

        /// <summary>
        /// The constructor sets this to true, so a new shape is displayed unless a caller clears
        /// the flag.
        /// </summary>
        private bool myIsDisplay;
        public Shape()
        {
            myIsDisplay = true;
        }


        /// <summary>
        /// Adds a new point to shape's point list. 
        /// The added point is always last on the list.
        /// </summary>
        /// <param name="point"></param>
        protected void AddPoint(Point point)
        {
            // Appends at the end, unlike the indexed overload, which inserts.
            myPoints.Add(point);
        }

        /// <summary>
        /// The List indexer throws ArgumentOutOfRangeException when index is at or past the number
        /// of points. Segment reads index 0 for its begin point and index 1 for its end point.
        /// </summary>
        protected Point GetPoint(int index)
        {
            return myPoints[index];
        }

        /// <summary>
        /// Insert shifts the later points instead of replacing one, and it throws when index is
        /// greater than the count. A Segment must therefore set BeginPoint before EndPoint. On an
        /// empty list, setting EndPoint (index 1) first throws, and setting a point twice grows the
        /// list.
        /// </summary>
        protected void AddPoint(Point point, int index)
        {
            myPoints.Insert(index, point);
        }

        /// <summary>
        /// An object that is not an ILayerContent gives int.MaxValue. The same instance or an equal
        /// ZOrder gives 0. Otherwise the ZOrders are compared: a ZOrder of 2 against 5 gives a
        /// negative result, so this shape sorts first.
        /// </summary>
        public int CompareTo(object shape)
        {
            int compareResult = int.MaxValue;
            if (shape is ILayerContent)
            {
                ILayerContent inShape = (ILayerContent)shape;
                compareResult = EQUAL;
                if (inShape != this)
                {
                    if ((inShape.ZOrder - this.ZOrder) == 0)
                    {
                        compareResult = EQUAL;
                    }
                    else
                    {
                        compareResult = this.ZOrder.CompareTo(inShape.ZOrder);
                    }
                }
            }
            return compareResult;
        }

        /// <summary>
        /// Calculates the bounding box of the shape.
        /// The user units of bounding box are equal to the user definition of diagram's coordinates.
        /// </summary>
        /// <returns> shape bounding box. </returns>
        public virtual BoundingBox GetBoundingBox()
        {
            // The first flag seeds all four bounds from the first point. With no points, the
            // bounds stay at zero and the box is just the stroke padding.
            bool first = true;
            double minX = 0, minY = 0, maxX = 0, maxY = 0;
            foreach (Point point in myPoints)
            {
                if (first)
                {
                    minX = point.X;
                    minY = point.Y;
                    maxX = point.X;
                    maxY = point.Y;
                    first = false;
                }
                // The else-if is enough because minX never exceeds maxX after seeding, so a point
                // cannot fall below the minimum and above the maximum at once.
                if (point.X < minX)
                {
                    minX = point.X;
                }
                else if (point.X > maxX)
                {
                    maxX = point.X;
                }
                if (point.Y < minY)
                {
                    minY = point.Y;
                }
                else if (point.Y > maxY)
                {
                    maxY = point.Y;
                }

            }
            // Pads the box by the full stroke width on each side. For points (0,0) and (10,4) with
            // stroke width 1, the origin is (-1,-1), the width is 12 and the height is 6.
            return new BoundingBox(new Point(minX - StrokeWidth, minY - StrokeWidth), (maxX - minX) + (StrokeWidth*2), (maxY - minY) + (StrokeWidth * 2));
        }
        /// <summary>
        /// Getter and setter for shape's ID attribute's value. 
        /// </summary>
        public virtual string Id
        {
            get { return myId; }
            set { myId = value; }
        }


        public bool IsFill
        {
            get { return myIsFill; }
            set { myIsFill = value; }
        }

        /// <summary>
        /// Getter and setter for shape's stroke-width attribute's value. 
        /// </summary>
        public virtual double StrokeWidth
        {
            get { return myStrokeWidth; }
            set { myStrokeWidth = value; }
        }

        public string StrokeStyle
        {
            get { return myStrokeStyle; }
            set { myStrokeStyle = value; }
        }

        public Layer Layer
        {
            get { return myLayer; }
            set { myLayer = value; }
        }


        public int ZOrder
        {
            get { return myZOrder; }
            set { myZOrder = value; }
        }

        public Color Color
        {
            get { return myColor; }
            set { myColor = value; }
        }

        public Color FillColor
        {
            get { return myFillColor; }
            set { myFillColor = value; }
        }
        /// <summary>
        /// Returns the shape's point list.
        /// </summary>
        public List<Point> Points
        {
            // Returns the live list rather than a copy, so changes made by callers change the
            // shape itself.
            get { return myPoints; }
        }

        public bool IsDashed
        {
            get{ return myIsDashed; }
            set{ myIsDashed = value; }
        }

        public double DashLength
        {
            get{ return myDashLength; }
            set{ myDashLength = value; }
        }

        public bool IsShaded
        {
            get { return myIsShaded; }
            set { myIsShaded = value; }
        }

        public Gradient ShapeGradient
        {
            get { return myShapeGradient;}
            set { myShapeGradient = value; }
        }

        public LineCap LineCap
        {
            get { return myLineCap; }
            set { myLineCap = value; }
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
