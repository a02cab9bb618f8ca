/*
 * Turns a CDXML table into a composite of per-page filled backgrounds and individual border
 * segments laid on a shared grid. Process first gathers, across every TablePage, the distinct
 * sorted X and Y values of the page corners, plus the style of each declared border keyed by a
 * coordinate string from CreateId. It then draws one vertical segment at each X between every pair
 * of adjacent Y values, and one horizontal segment at each Y between every pair of adjacent X
 * values. Each segment takes its style from the matching border, or else from defaultProperty.
 * Horizontal segments are stretched by half the widths of the vertical lines at their ends so
 * corners close.
 */
using System;
using System.Collections.Generic;
using System.Text;
using translator.cdxml;
using translator.graphics;
using translator.graphics.shapes.builders.configurations;
using translator.utils;
using Environment = translator.Environment;

namespace translator.processors.cdxml
{
    /// <summary>
    /// Converts the CDXML into internal structures.
    /// </summary>
    public class TableProcessor<E> : CDXMLProcessor<E> where E : Environment
    {
        private const string DEFAULT_ID = "Default";

        /// <summary>
        /// Style used for any grid segment with no recorded border: the BorderProperty defaults of
        /// width 1.0, Color(0, 0, 0) and an empty line type.
        /// </summary>
        private BorderProperty defaultProperty = new BorderProperty(DEFAULT_ID);

        /// <summary>
        /// Keyed by strings from CreateId, with the fixed coordinate first and then the start and
        /// end of the span; the first border recorded for a key is the one kept.
        /// </summary>
        private Dictionary<string, BorderProperty> borderProperties = new Dictionary<string, BorderProperty>();

        /// <exclude/>
        public TableProcessor()
        {
        }

        /// <exclude/>
        protected override void Process()
        {
            CDXMLEnvironment castEnvironmentProperty = (CDXMLEnvironment)(object)Environment;

            ParsedElement tableElement = this.Element;

            string line;

            Comparator comparator = new Comparator();

            List<double> horizontalLinesCoordinates = new List<double>();

            List<double> verticalLinesCoordinates = new List<double>();

            ICollection<IShapeBuilderConfiguration> allConfigurations = new List<IShapeBuilderConfiguration>();
            
            // Each page contributes its first and last bounds points. Their X values go into
            // horizontalLinesCoordinates and their Y values into verticalLinesCoordinates, so the
            // first list holds the positions of vertical lines.
            foreach (ParsedElement tablePageElement in tableElement.GetElements("TablePage"))
            {
                string boundsProperty = tablePageElement.GetAttribute("BoundsInParent");

                List<Point> boundsPoints = ParsePoints(boundsProperty, tablePageElement);

                Point initBoundsPoint = boundsPoints[0];

                Point finalBoundsPoint = boundsPoints[boundsPoints.Count - 1];

                // Contains keeps each value once, so pages sharing an exactly equal edge add a
                // single grid line. Re-sorting after every page keeps adjacent entries as
                // neighbouring lines; for example, pages spanning X 0 to 100 and 100 to 250 give
                // 0, 100, 250.
                if (!horizontalLinesCoordinates.Contains(initBoundsPoint.X))
                {
                    horizontalLinesCoordinates.Add(initBoundsPoint.X);
                }

                if (!horizontalLinesCoordinates.Contains(finalBoundsPoint.X))
                {
                    horizontalLinesCoordinates.Add(finalBoundsPoint.X);
                }

                horizontalLinesCoordinates.Sort();

                if (!verticalLinesCoordinates.Contains(initBoundsPoint.Y))
                {
                    verticalLinesCoordinates.Add(initBoundsPoint.Y);
                }

                if (!verticalLinesCoordinates.Contains(finalBoundsPoint.Y))
                {
                    verticalLinesCoordinates.Add(finalBoundsPoint.Y);
                }

                verticalLinesCoordinates.Sort();

                // Background color
                RectangleConfiguration background =
                    new RectangleConfiguration(initBoundsPoint, finalBoundsPoint);

                background.ShapeRendering = ShapeRendering.crispEdges;

                // Every page background uses the environment's background color, not the
                // element's.
                background.Color = ConvertColor(castEnvironmentProperty.BackgroundColor);

                background.IsFill = true;

                allConfigurations.Add(background);

                // Borders
                foreach (ParsedElement borderElement in tablePageElement.GetElements("Border"))
                {
                    // The side picks which page edge the border names: right and left use the
                    // edge's X with the page's Y range, while top and bottom use the edge's Y with
                    // the X range. For example, a right border of a page from (0, 0) to (100, 40)
                    // gets the id 100-0-40.
                    string side = borderElement.GetAttribute("Side");

                    string borderId = "";

                    if (side.Equals("right"))
                    {
                        borderId = CreateId(finalBoundsPoint.X, initBoundsPoint.Y, finalBoundsPoint.Y);
                    }
                    else if (side.Equals("left"))
                        {
                            borderId = CreateId(initBoundsPoint.X, initBoundsPoint.Y, finalBoundsPoint.Y);
                        }
                        else if (side.Equals("top"))
                            {
                                borderId = CreateId(initBoundsPoint.Y, initBoundsPoint.X, finalBoundsPoint.X);

                            }
                            else if (side.Equals("bottom"))
                            {
                                borderId = CreateId(finalBoundsPoint.Y, initBoundsPoint.X, finalBoundsPoint.X);

                            }

                    // When neighbouring pages both declare a shared edge, only the first one's
                    // style is kept.
                    if (!borderProperties.ContainsKey(borderId) || borderProperties[borderId] == null)
                    {
                        BorderProperty borderProperty = new BorderProperty(borderId);

                        // Reads the first Color child, so each Border element needs one; when
                        // ConvertColor returns null, the element's own Color is used.
                        Color color = ConvertColor(borderElement.GetElements("Color")[0]);

                        if (color != null)
                        {
                            borderProperty.Color = color;
                        }
                        else
                        {
                            borderProperty.Color = this.Color;
                        }

                        if (borderElement.HasAttribute("LineWidth"))
                        {
                            borderProperty.StrokeWidth = double.Parse(borderElement.GetAttribute("LineWidth"));
                        }

                        if (borderElement.HasAttribute("LineType"))
                        {
                            borderProperty.LineType = borderElement.GetAttribute("LineType");
                        }

                        if (!borderProperties.ContainsKey(borderId))
                        {
                            borderProperties.Add(borderId, borderProperty);
                        }
                    }
                }
            }

            double segmentInitY = 0.0;

            double segmentFinalY = 0.0;

            double segmentInitX = 0.0;

            double segmentFinalX = 0.0;

            // For each X the Y list is walked pairwise, giving one segment per gap between
            // adjacent Y values. A border style applies only where its id equals the gap's id,
            // that is, where a page edge spans exactly two adjacent Y values; otherwise
            // defaultProperty is used.
            foreach (double valueX in horizontalLinesCoordinates)
            {
                segmentInitX = valueX;

                bool setYCoordinate = true;

                foreach (double valueY in verticalLinesCoordinates)
                {
                    if (setYCoordinate)
                    {
                        segmentInitY = valueY;

                        setYCoordinate = false;
                    }
                    else
                    {
                        segmentFinalY = valueY;

                        SegmentConfiguration segment =
                            new SegmentConfiguration(new Point(segmentInitX, segmentInitY), new Point(segmentInitX, segmentFinalY));

                        segment.ShapeRendering = ShapeRendering.crispEdges;

                        line = CreateId(segmentInitX, segmentInitY, segmentFinalY);

                        BorderProperty borderProperty;

                        if (borderProperties.ContainsKey(line))
                        {
                            borderProperty = borderProperties[line];
                        }
                        else
                        {
                            borderProperty = defaultProperty;
                        }

                        segment.StrokeWidth = borderProperty.StrokeWidth;

                        segment.Color = borderProperty.Color;

                        // Dashed borders get a dash length equal to their stroke width; an empty
                        // LineType compares unequal and stays solid.
                        if (borderProperty.LineType.Equals("Dashed"))
                        {
                            segment.IsDashed = true;

                            segment.DashLength = borderProperty.StrokeWidth;
                        }

                        allConfigurations.Add(segment);

                        segmentInitY = segmentFinalY;
                    }
                }
            }

            // yPosition indexes this copy to find the Y values just below and just above the
            // current horizontal line.
            List<double> verticalLinesCoordinatesCopy = new List<double>();

            verticalLinesCoordinatesCopy.AddRange(verticalLinesCoordinates);

            int yPosition = 0;

            foreach (double verticalLineCoordinate in verticalLinesCoordinates)
            {
                segmentInitY = verticalLineCoordinate;

                bool setXCoordinate = true;

                foreach (double horizontalLineCoordinate in horizontalLinesCoordinates)
                {
                    if (setXCoordinate)
                    {
                        segmentInitX = horizontalLineCoordinate;

                        setXCoordinate = false;
                    }
                    else
                    {
                        segmentFinalX = horizontalLineCoordinate;

                        double initX = 0, finalX = 0;

                        // Each end takes half the stroke width of the vertical line there, looked
                        // up in the gap below the current Y, or in the gap above it for the last
                        // Y. For example, a vertical border of width 2 at X 100 extends a segment
                        // ending there to 101, so the corner is covered.
                        if (yPosition < verticalLinesCoordinatesCopy.Count - 1)
                        {
                            line = CreateId(segmentInitX, verticalLineCoordinate, verticalLinesCoordinatesCopy[yPosition + 1]);

                            if (!borderProperties.ContainsKey(line) || borderProperties[line] == null)
                            {
                                initX = defaultProperty.StrokeWidth / 2.0;
                            }
                            else
                            {
                                initX = borderProperties[line].StrokeWidth / 2.0;
                            }

                            line = CreateId(segmentFinalX, verticalLineCoordinate, verticalLinesCoordinatesCopy[yPosition + 1]);

                            if (!borderProperties.ContainsKey(line) || borderProperties[line] == null)
                            {
                                finalX = defaultProperty.StrokeWidth / 2.0;
                            }
                            else
                            {
                                finalX = borderProperties[line].StrokeWidth / 2.0;
                            }
                        }
                        else
                        {
                            line = CreateId(segmentInitX, verticalLinesCoordinatesCopy[yPosition - 1], verticalLineCoordinate);

                            if (!borderProperties.ContainsKey(line) || borderProperties[line] == null)
                            {
                                initX = defaultProperty.StrokeWidth / 2.0;
                            }
                            else
                            {
                                initX = borderProperties[line].StrokeWidth / 2.0;
                            }

                            line = CreateId(segmentFinalX, verticalLinesCoordinatesCopy[yPosition - 1], verticalLineCoordinate);

                            if (!borderProperties.ContainsKey(line) || borderProperties[line] == null)
                            {
                                finalX = defaultProperty.StrokeWidth / 2.0;
                            }
                            else
                            {
                                finalX = borderProperties[line].StrokeWidth / 2.0;
                            }
                        }

                        // The segment's own style is keyed by its Y and its X span, which matches
                        // the ids of top and bottom borders.
                        line = CreateId(verticalLineCoordinate, segmentInitX, segmentFinalX);

                        BorderProperty borderProperty;

                        if (borderProperties.ContainsKey(line))
                            {
                                borderProperty = borderProperties[line];
                            }
                            else
                            {
                                borderProperty = defaultProperty;
                            }

                        SegmentConfiguration segment =
                            new SegmentConfiguration(new Point(segmentInitX - initX, verticalLineCoordinate), new Point(segmentFinalX + finalX, verticalLineCoordinate));

                        segment.ShapeRendering = ShapeRendering.crispEdges;

                        segment.StrokeWidth = borderProperty.StrokeWidth;

                        segment.Color = borderProperty.Color;

                        if (borderProperty.LineType.Equals("Dashed"))
                        {
                            segment.IsDashed = true;

                            segment.DashLength = borderProperty.StrokeWidth;
                        }

                        allConfigurations.Add(segment);

                        segmentInitX = segmentFinalX;
                    }
                }

                // Advanced once per Y so it stays aligned with the outer loop's position in the
                // copy.
                ++yPosition;
            }

            CompositeShapeConfiguration table =
                new CompositeShapeConfiguration("Table", allConfigurations);

            // Only the z-order is set on the composite; colors and widths are carried by each
            // part.
            table.ZOrder = this.ZOrder;

            this.ResultingConfiguration = table;
        }

        /// <summary>
        /// Parses each text as a double before building the id, so the result matches ids built
        /// from the same numbers.
        /// </summary>
        private string CreateId(string coordinate1, string coordinate2, string coordinate3)
        {
            return CreateId(Double.Parse(coordinate1), Double.Parse(coordinate2), Double.Parse(coordinate3));
        }

        /// <summary>
        /// Joins the three numbers with hyphens using their default string forms; for example,
        /// (100, 0, 40) gives 100-0-40. Ids match only when all three values are exactly equal
        /// doubles.
        /// </summary>
        private string CreateId(double coordinate1, double coordinate2, double coordinate3)
        {
            StringBuilder id = new StringBuilder();

            id.Append(coordinate1);

            id.Append("-");

            id.Append(coordinate2);

            id.Append("-");

            id.Append(coordinate3);

            return id.ToString();
        }
        /// <summary>
        /// Style of one border segment, holding an id, color, stroke width and line type, with
        /// defaults of Color(0, 0, 0), width 1.0 and an empty line type.
        /// </summary>
        class BorderProperty
        {
            private string id;

            public string Id
            {
                get { return id; }
            }

            private Color color = new Color(0, 0, 0);

            public Color Color
            {
                get { return color; }
                set { color = value; }
            }

            private double strokeWidth = 1.0;

            public double StrokeWidth
            {
                get { return strokeWidth; }
                set { strokeWidth = value; }
            }

            private string lineType = "";

            public string LineType
            {
                get { return lineType; }
                set { lineType = value; }
            }

            public BorderProperty(string id)
            {
                this.id = id;
            }
        }
    }
}
