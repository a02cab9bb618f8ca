/*
 * Builds the drawing for a stoichiometry grid. The grid's Component children are split into a
 * reactant group and a product group. Each group's height is measured from the text boxes of its
 * first component, and the taller height becomes the common box height. Process then adds one
 * filled background rectangle around every text box, and for each group a closed outline per
 * component plus one spaced-letter caption, all wrapped in a single composite. The fields are
 * working state shared by Process and its helpers, so ProcessGridHeight must run before
 * DrawBackground and DrawGrid, and Cleanup resets them between elements.
 */
using System;
using System.Collections.Generic;
using translator;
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
    /// <remarks>The format of the Stoichiometry Grid element is (StoichiometryGrid).</remarks>
    public class StoichiometryGridProcessor<E> : CDXMLProcessor<E> where E : Environment
    {
        /// <summary>
        /// Component Width attributes are divided by this to get drawing units; for example a Width
        /// of 4718592 becomes 72.
        /// </summary>
        private const double SPLIT_FACTOR_FOR_WIDTH_ATTRIBUTE = 65536.0;

        /// <summary>
        /// Divides the caption row height to get the vertical padding above and below each
        /// component box; a 14-unit row gives 4.
        /// </summary>
        private const double OFFSET_FACTOR_FOR_GRID_Y_OFFSET = 3.5;

        /// <summary>
        /// Divides the caption row height to get how far each box is shifted left of its text; a
        /// 14-unit row gives about 9.33.
        /// </summary>
        private const double OFFSET_FACTOR_FOR_GRID_X_OFFSET = 1.5;

        /// <summary>
        /// Captions drawn once above each group; the letters are spaced apart in the string itself.
        /// </summary>
        private const string REACTANTS_TITLE = "R e a c t a n t s";
        private const string PRODUCTS_TITLE = "P r o d u c t s";

        private const int ROW_TEXT_SIZE = 1;

        /// <summary>
        /// Second point of the PageWidth attribute; its X is the width limit at which DrawGrid
        /// starts a new band of boxes.
        /// </summary>
        private Point pageBottomPoints = null;

        private double reactantsHeight = 0.0;

        private double productsHeight = 0.0;

        /// <summary>
        /// Larger of reactantsHeight and productsHeight, so both groups get boxes of the same
        /// height.
        /// </summary>
        private double totalHeight = 0.0;

        /// <summary>
        /// Running sum of component widths along the current band; it carries over from the
        /// reactant group into the product group and restarts only when it reaches the page limit
        /// or on Cleanup.
        /// </summary>
        private double gridWidth = 0.0;

        /// <summary>
        /// Height of the first text box of the most recently measured column; with both groups
        /// present, the product measurement overwrites the reactant one. DrawBackground pads by
        /// this amount.
        /// </summary>
        private double generalRowHeight = 0.0;

        /// <exclude/>
        public StoichiometryGridProcessor()
        {
        }

        /// <exclude/>
        protected override void Configure()
        {
            base.Configure();
        }

        /// <exclude/>
        protected override void Cleanup()
        {
            // Resets all working state so the next element starts with no carried-over width and
            // no page limit.
            reactantsHeight = 0.0;

            productsHeight = 0.0;

            totalHeight = 0.0;

            pageBottomPoints = null;

            gridWidth = 0.0;

            generalRowHeight = 0.0;
        }

        /// <exclude/>
        protected override void Process()
        {
            CDXMLEnvironment castEnvironmentProperty = (CDXMLEnvironment)(object)Environment;

            List<IShapeBuilderConfiguration> allConfigurations = new List<IShapeBuilderConfiguration>();

            ParsedElement stoichiometryGridElement = this.Element;

            // PageWidth is parsed as a point list and index 1 is read, so it must yield at least
            // two points.
            List<Point> pageWidthPoints = ParsePoints(stoichiometryGridElement.GetAttribute("PageWidth"), stoichiometryGridElement);

            pageBottomPoints = pageWidthPoints[1];

            int zOrder = stoichiometryGridElement.ZOrder;

            ParsedElement reactantsElements = new ParsedElement();

            ParsedElement productsElements = new ParsedElement();

            // Without Component children nothing is measured or drawn, and the result is an empty
            // composite that still gets color, z-order and stroke width.
            if (stoichiometryGridElement.GetElements("Component").Count > 0)
            {
                foreach (ParsedElement element in stoichiometryGridElement.GetElements("Component"))
                {
                    // Only an explicit yes puts a component in the reactant group; a missing
                    // attribute or any other value makes it a product.
                    if (element.HasAttribute("ComponentIsReactan") &&
                        element.GetAttribute("ComponentIsReactan").Equals("yes"))
                    {
                        reactantsElements.AddElement(element);
                    }
                    else
                    {
                        productsElements.AddElement(element);
                    }
                }

                // Only the first component of each group is measured, so its rows decide the box
                // height for the whole group; an empty group counts as height 0.
                reactantsHeight = reactantsElements.GetElements("Component").Count > 0 ? ProcessGridHeight(reactantsElements.GetElements("Component")[0]) : 0.0;

                productsHeight = productsElements.GetElements("Component").Count > 0 ? ProcessGridHeight(productsElements.GetElements("Component")[0]) : 0.0;

                // For example, reactants at 52 and products at 40 give a totalHeight of 52, which
                // is used for every box in both groups.
                if (reactantsHeight > productsHeight)
                {
                    totalHeight = reactantsHeight;
                }
                else
                {
                    totalHeight = productsHeight;
                }

                // Measured over all components of the grid element rather than over the two
                // groups, so one rectangle covers reactants and products together.
                RectangleConfiguration gridBackground = DrawBackground(stoichiometryGridElement, castEnvironmentProperty);
                allConfigurations.Add(gridBackground);

                // DrawGrid appends to and returns the same list; because gridWidth carries over,
                // the reactant call going first decides where the product boxes start wrapping.
                allConfigurations = DrawGrid(reactantsElements, allConfigurations, REACTANTS_TITLE, castEnvironmentProperty);

                allConfigurations = DrawGrid(productsElements, allConfigurations, PRODUCTS_TITLE, castEnvironmentProperty);
            }

            CompositeShapeConfiguration stoichiometryGridShapes =
                new CompositeShapeConfiguration("StoichiometryGrid", allConfigurations);

            stoichiometryGridShapes.Color = this.Color;

            stoichiometryGridShapes.ZOrder = zOrder;

            stoichiometryGridShapes.StrokeWidth = this.LineWidth;

            this.ResultingConfiguration = stoichiometryGridShapes;
        }

        /// <summary>
        /// Returns the vertical span from the start of the first TextComponent box to the end of
        /// the last one, and stores the first box's height in generalRowHeight as a side effect.
        /// For example, boxes from Y 100 to 112, 120 to 132 and 140 to 152 give a row height of 12
        /// and a span of 52. A single box gives its own height, and no boxes give 0 while leaving
        /// generalRowHeight unchanged.
        /// </summary>
        private double ProcessGridHeight(ParsedElement gridFirstColumn)
        {
            double gridFirstColumnHeight = 0.0;

            bool setGridFirstRowHeight = true;

            Point rowInitPoints, rowFinalPoints, totalFinalPoints, totalInitPoints = new Point();

            for (int i = 0; i < gridFirstColumn.GetElements("TextComponent").Count; ++i)
            {
                List<Point> rowPoints = ParsePoints(gridFirstColumn.GetElements("TextComponent")[i].GetAttribute("BoundingBox"), gridFirstColumn);

                rowInitPoints = rowPoints[0];

                rowFinalPoints = rowPoints[1];

                if (setGridFirstRowHeight)
                {
                    generalRowHeight = Math.Abs(rowFinalPoints.Y - rowInitPoints.Y);

                    setGridFirstRowHeight = false;
                }

                if (i == 0)
                {
                    totalInitPoints = rowInitPoints;
                }

                if (i == gridFirstColumn.GetElements("TextComponent").Count - 1)
                {
                    totalFinalPoints = rowFinalPoints;

                    gridFirstColumnHeight = Math.Abs(totalFinalPoints.Y - totalInitPoints.Y);
                }
            }

            return gridFirstColumnHeight;
        }

        /// <summary>
        /// Takes the start corner of the first text box found, plus the largest end X and end Y
        /// over every text box of every component, then pads the rectangle by generalRowHeight on
        /// all sides. With a first box starting at (50, 100), a largest end of (300, 152) and a row
        /// height of 12, the rectangle runs from (38, 88) to (312, 164). The first box in document
        /// order fixes the left and top edges.
        /// </summary>
        private RectangleConfiguration DrawBackground(ParsedElement components, CDXMLEnvironment castEnvironmentProperty)
        {
            Point initPoints = new Point();

            Point finalPoints = new Point();

            bool setInitPoint = true;

            if (components.GetElements("Component").Count > 0)
            {
                foreach (ParsedElement component in components.GetElements("Component"))
                {
                    if (component.GetElements("TextComponent").Count > 0)
                    {
                        foreach (ParsedElement textComponent in component.GetElements("TextComponent"))
                        {
                            List<Point> rowPoints = ParsePoints(textComponent.GetAttribute("BoundingBox"), components);

                            Point rowInitPoints = rowPoints[0];

                            Point rowFinalPoints = rowPoints[1];

                            if (setInitPoint)
                            {
                                initPoints = rowInitPoints;

                                setInitPoint = false;
                            }

                            if (rowFinalPoints.X > finalPoints.X)
                            {
                                finalPoints.X = rowFinalPoints.X;
                            }

                            if (rowFinalPoints.Y > finalPoints.Y)
                            {
                                finalPoints.Y = rowFinalPoints.Y;
                            }
                        }
                    }
                }
            }

            RectangleConfiguration gridBackground = new RectangleConfiguration(new Point(initPoints.X - generalRowHeight, initPoints.Y - generalRowHeight), new Point(finalPoints.X + generalRowHeight, finalPoints.Y + generalRowHeight));

            gridBackground.IsFill = true;

            gridBackground.StrokeWidth = LineWidth;

            // Filled with BackgroundColor rather than the grid's Color.
            gridBackground.Color = this.BackgroundColor;

            return gridBackground;
        }

        /// <summary>
        /// Appends one closed rectangular outline per component of the group, plus one caption for
        /// the group, to configurations and returns that same list. Each box's width is the
        /// component's scaled Width attribute. Its vertical extent is shared by every box in a
        /// band: the band's top and bottom come from the band's first component and are taken again
        /// whenever the running gridWidth reaches the page limit. Each component needs at least one
        /// TextComponent, whose bounding box anchors the box.
        /// </summary>
        private List<IShapeBuilderConfiguration> DrawGrid(ParsedElement components, List<IShapeBuilderConfiguration> configurations, string gridType, CDXMLEnvironment castEnvironmentProperty)
        {
            double gridSegmentWidth = 0.0;

            double captionRowHeight = 0.0;

            double horizontalInitY = 0.0;

            double horizontalFinalY = 0.0;

            double rowSegmentYOffset = 0.0;

            double rowSegmentXOffset = 0.0;

            bool updateYPoints = true;

            bool isSetTextTitle = false;

            if (components.GetElements("Component").Count > 0)
            {
                foreach (ParsedElement component in components.GetElements("Component"))
                {
                    List<SegmentConfiguration> segments = new List<SegmentConfiguration>();

                    // Double.Parse throws FormatException when Width is not a number.
                    gridSegmentWidth = Double.Parse(component.GetAttribute("Width")) / SPLIT_FACTOR_FOR_WIDTH_ATTRIBUTE;

                    gridWidth = gridWidth + gridSegmentWidth;

                    double verticalInitX = 0, verticalFinalX = 0;

                    List<Point> rowTextPoint = ParsePoints(component.GetElements("TextComponent")[0].GetAttribute("BoundingBox"), components);

                    Point rowInitPoints = rowTextPoint[0];

                    Point rowFinalPoints = rowTextPoint[1];

                    // Once the running width reaches the page limit, this component opens a new
                    // band: the running width restarts at its own width, and the band's Y values
                    // are taken again from its text box.
                    if (gridWidth >= pageBottomPoints.X)
                    {
                        updateYPoints = true;

                        gridWidth = gridSegmentWidth;
                    }

                    // True for the first component of each call and after each wrap. For example,
                    // a caption row of 14 starting at Y 100 with a totalHeight of 52 gives a band
                    // from 96 to 156 and a left shift of about 9.33.
                    if (updateYPoints)
                    {
                        captionRowHeight = rowFinalPoints.Y - rowInitPoints.Y;

                        rowSegmentYOffset = captionRowHeight / OFFSET_FACTOR_FOR_GRID_Y_OFFSET;

                        rowSegmentXOffset = captionRowHeight / OFFSET_FACTOR_FOR_GRID_X_OFFSET;

                        horizontalInitY = rowInitPoints.Y - rowSegmentYOffset;

                        horizontalFinalY = rowInitPoints.Y + totalHeight + rowSegmentYOffset;

                        updateYPoints = false;
                    }

                    // With text at X 50, a width of 72 and a shift of 9.33, the box runs from
                    // about 40.67 to 112.67.
                    verticalInitX = rowInitPoints.X - rowSegmentXOffset;

                    verticalFinalX = rowInitPoints.X + gridSegmentWidth - rowSegmentXOffset;

                    // The four segments go top, right, bottom, left in turn, so the closed spline
                    // ends at its starting corner.
                    segments.Add(new SegmentConfiguration(new Point(verticalInitX, horizontalInitY), new Point(verticalFinalX, horizontalInitY)));

                    segments.Add(new SegmentConfiguration(new Point(verticalFinalX, horizontalInitY), new Point(verticalFinalX, horizontalFinalY)));

                    segments.Add(new SegmentConfiguration(new Point(verticalFinalX, horizontalFinalY), new Point(verticalInitX, horizontalFinalY)));

                    segments.Add(new SegmentConfiguration(new Point(verticalInitX, horizontalFinalY), new Point(verticalInitX, horizontalInitY)));

                    SplineConfiguration rowShape = new SplineConfiguration(segments);

                    rowShape.LineJoin = LineJoin.Miter;

                    rowShape.IsClosed = true;

                    rowShape.StrokeWidth = LineWidth;

                    configurations.Add(rowShape);

                    // Only the first component of the group gets the caption. It sits at the
                    // text's own X and half a caption row above the box top, for example at Y 89
                    // for a band top of 96.
                    if (!isSetTextTitle)
                    {
                        // The caption id joins the element id with the spaced title, keeping the
                        // reactant and product captions distinct.
                        CompositeTextConfiguration textTitle = new CompositeTextConfiguration(this.Element.Id + gridType);

                        TextConfiguration textLine =
                            new TextConfiguration(verticalInitX + rowSegmentXOffset, horizontalInitY - captionRowHeight / 2, ROW_TEXT_SIZE);

                        Font font = new Font();
                        font.Name = castEnvironmentProperty.CaptionFont;
                        font.Size = castEnvironmentProperty.CaptionFontSize.ToString();
                        font.Style = new StyleElement(new int[] { 2 });

                        if (this.Color != null)
                        {
                            textLine.AddPart(gridType, font, this.Color);
                        }
                        else
                        {
                            textLine.AddPart(gridType, font, this.foregroundColor);
                        }

                        textTitle.AddLine(textLine);

                        configurations.Add(textTitle);

                        isSetTextTitle = true;
                    }
                }
            }

            return configurations;
        }
    }
}
