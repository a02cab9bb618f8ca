using System;
using System.Collections.Generic;

using translator;
using translator.utils;
using translator.cdxml;
using translator.graphics;
using translator.graphics.shapes.builders.configurations;

namespace translator.processors.cdxml
{
    /// <summary>
    /// Parses a spectrum element. Only the Y values are present in a spectrum.
    /// The X values must be calculated using the starting value, XLow and spacing XSpacing.
    /// The Y values range from YLow to YHigh, but the range must be calculated as this
    /// information is not part of the structure of the spectrum. Also, the class of the
    /// spectrum and the type of X and Y coordinates must be used to determine which labels
    /// and units to print on the axes.
    /// </summary>
    public class SpectrumProcessor<SpecificEnvironment> : CDXMLProcessor<SpecificEnvironment>
        where SpecificEnvironment : Environment
    {
        List<double> yCoordinates = new List<double>();
        Point beginPoint;
        Point endPoint;

        double xPhysicalLow;
        double xPhysicalHigh;
        double yPhysicalLow;
        double yPhysicalHigh;

        double xLogicalLow;
        double xLogicalHigh;
        double yLogicalLow;
        double yLogicalHigh;

        double xLength;             // the width of the graph. used to calculate length of x ticks
        double yLength;             // the height of the graph. used to calculate length of y ticks

        double xSpacing;            // xspacing, indicates how close two x coordinates are (typically, 1)
        double xRatio;              // ratio of physical span of x to the logical span of x
        double yRatio;              // ratio of physical span of y to the logical span of y

        double deltaY;              // the delta between yHigh and yLow
        double first;               // the first tick
        double delta;               // the spacing between two ticks
        int decimals;               // the number of decimal places to use in labels
        double deltaLong;           // the spacing between two long ticks

        string xLabel = null;            // the label for the x axis
        String yType = null;             // the type of y coordinates - the label for the y axis
        Font labelFont;             // the font of labels
        double fontHeight;          // the height of one character in the label font

        String spectrumClass = null;     // the class of spectrum - whether it is NMR, IR, or UVVis

        const double BOUNDING_RECTANGLE_PERCENT = 0.05;

        const double GRAPHIC_STROKE_WIDTH = 0.5;

        const double MIN_TICK_SPACING = 1500;             // min number of user space units between 2 ticks

        const int MIN_TICK_COUNT = 2;                     // min number of ticks

        public SpectrumProcessor()
        {
        }

        /// <summary>
        /// Calculates the X and Y coordinates of the graph in logical space and translates
        /// them into physical space. With this information it creates shape builder
        /// configurations that will draw and label it.
        /// </summary>
        protected override void Process()
        {
            List<IShapeBuilderConfiguration> parts = new List<IShapeBuilderConfiguration>();
            List<SegmentConfiguration> graphConfigurations = new List<SegmentConfiguration>();

            // get the color of the graph foreground
            translator.graphics.Color graphColor = ConvertColor(Element.GetElements("Color")[0]);

            // Configure parses XLow but then resets xLogicalLow to Double.MaxValue, so it must be
            // read again here before the x range is computed.
            xLogicalLow = double.Parse(Element.GetAttribute("XLow"));

            // count the isolated peaks (non-zero values with 0.0 on both sides) and
            //  the runs of consecutive non-zero values. a spectrum made of isolated
            //  peaks is drawn as vertical lines from the baseline.
            int isolatedPeakCount = 0;
            int peakRunCount = 0;
            int i = 1;

            // Starting at 1 and stopping before the last index means the first and last values are
            // never counted as peaks. With fewer than three values both counts stay 0 and the
            // curve is drawn as connected lines.
            while (i < yCoordinates.Count - 1)
            {
                if ((yCoordinates[i] != 0.0) && (yCoordinates[i - 1] == 0.0))
                {
                    if (yCoordinates[i + 1] == 0.0)
                    {
                        isolatedPeakCount++;
                    }
                    else
                    {
                        // This walks i to the last non-zero value of the run, and the i++ below
                        // then moves past it. For 0,3,4,0,5,0 the result is one run (3,4) and one
                        // isolated peak (5).
                        while ((i < yCoordinates.Count - 1) && (yCoordinates[i + 1] != 0.0))
                        {
                            i++;
                        }
                        peakRunCount++;
                    }
                }
                i++;
            }

            // A single run of consecutive values still allows isolated-peak drawing. Two or more
            // runs force a connected curve.
            bool drawAsIsolatedPeaks = (isolatedPeakCount > 0) && (peakRunCount <= 1);

            // compute xHigh and yHigh and yLow
            xLogicalHigh = xLogicalLow;
            // yLogicalLow starts at Double.MaxValue and yLogicalHigh at 0 (set in Configure), so
            // the high value is never below 0. With an empty list, yLogicalLow stays at
            // Double.MaxValue and xLogicalHigh equals xLogicalLow. Each value adds one xSpacing,
            // so XLow 400, XSpacing 2 and 100 values give xLogicalHigh 600.
            foreach (double coordinate in yCoordinates)
            {
                if (coordinate < yLogicalLow) { yLogicalLow = coordinate; }
                if (coordinate > yLogicalHigh) { yLogicalHigh = coordinate; }

                xLogicalHigh = xLogicalHigh + xSpacing;
            }

            // compute xRatio and yRatio
            if ((xLogicalHigh - xLogicalLow) != 0.0)
            {
                xRatio = (xPhysicalHigh - xPhysicalLow) / (xLogicalHigh - xLogicalLow);
            }

            if ((yLogicalHigh - yLogicalLow) != 0.0)
            {
                yRatio = (yPhysicalHigh - yPhysicalLow) / (yLogicalHigh - yLogicalLow);
            }

            double shiftBy = 0;

            // if its negative, it needs to be positive
            if (yLogicalLow < 0.0)
            {
                shiftBy = yLogicalLow;
            }

            Point previous = null;
            double xLogicalLowMoved = xLogicalLow;

            // firstY is the baseline, where a value of 0 lands when shiftBy is 0, because 0 maps
            // to logical yLogicalHigh.
            double firstY = YLogicalToyPhysical(yLogicalHigh);

            foreach (double coordinate in yCoordinates)
            {
                // The value is subtracted from yLogicalHigh, which flips the axis. With yLow 0 and
                // yHigh 10, a value of 10 maps to yPhysicalLow and a value of 0 maps to firstY.
                Point temp = new Point(
                    XLogicalToxPhysical(xLogicalLowMoved),
                    YLogicalToyPhysical(yLogicalHigh - coordinate + shiftBy));
                
                // if this isn't the first one, draw a line from the previous one to the current one
                if (previous != null)
                {
                    // draw isolated peaks as vertical lines rising from the baseline
                    if (drawAsIsolatedPeaks)
                    {
                        // Each point becomes three segments: along the baseline from the previous
                        // x, up to the point, and back down. A zero value yields a spike of zero
                        // height.
                        SegmentConfiguration configOne = new SegmentConfiguration(
                            new Point(previous.X, firstY), new Point(temp.X, firstY));
                        graphConfigurations.Add(configOne);

                        SegmentConfiguration configTwo = new SegmentConfiguration(
                            new Point(temp.X, firstY), temp);
                        graphConfigurations.Add(configTwo);

                        SegmentConfiguration configThree = new SegmentConfiguration(
                            temp, new Point(temp.X, firstY));
                        graphConfigurations.Add(configThree);
                    } else
                    {
                        SegmentConfiguration lineConfig = new SegmentConfiguration(previous, temp);
                        graphConfigurations.Add(lineConfig);
                    }
                } else {
                    // The first point is joined to the baseline so the curve starts at the axis.
                    SegmentConfiguration newConfig = new SegmentConfiguration(new Point(temp.X, firstY), temp);
                    graphConfigurations.Add(newConfig);
                }


                // save the current point
                previous = temp;

                xLogicalLowMoved = xLogicalLowMoved + xSpacing;
            }
            // create the actual spline
            SplineConfiguration spline = new SplineConfiguration(graphConfigurations);
            spline.IsFill = false;
            spline.StrokeWidth = GRAPHIC_STROKE_WIDTH;
            parts.Add(spline);

            // add in a bounding box
            deltaY = Math.Abs(yLogicalLow - yLogicalHigh);
            // The box covers the widened physical x range and extends y by 5% of deltaY on each
            // side. For yLow 0 and yHigh 200 it spans logical -10 to 210.
            RectangleConfiguration bounding = new RectangleConfiguration(
                new translator.utils.Point(
                    xPhysicalLow,
                    YLogicalToyPhysical(yLogicalLow - (BOUNDING_RECTANGLE_PERCENT * deltaY))),
                new translator.utils.Point(
                    xPhysicalHigh,
                    YLogicalToyPhysical(yLogicalHigh + (BOUNDING_RECTANGLE_PERCENT * deltaY))));
            bounding.StrokeWidth = 1.0;
            bounding.Color = graphColor;
            parts.Add(bounding);

            CalculateXTicks();

            double highOutput = Math.Max(xLogicalLow, xLogicalHigh);
            // X ticks hang from the yHigh + 5% edge of the bounding box, and their labels sit one
            // short tick length beyond it.
            double tickY = YLogicalToyPhysical(yLogicalHigh + (BOUNDING_RECTANGLE_PERCENT * deltaY));
            double tick = first;
            while (tick < highOutput)
            {
                Point start = new Point(XLogicalToxPhysical(tick), tickY);
                Point end = null;

                if (tick % deltaLong < (0.1 * deltaLong))
                {
                    end = new Point(XLogicalToxPhysical(tick), tickY + (GetXTickLengthLong() / 4));

                    // label it
                    CompositeTextConfiguration text =
                        new CompositeTextConfiguration();
                    TextConfiguration line =
                        new TextConfiguration(XLogicalToxPhysical(tick),
                            YLogicalToyPhysical(yLogicalHigh + (BOUNDING_RECTANGLE_PERCENT * deltaY)) + GetXTickLengthShort(), 1);
                    // decimals selects the fixed-point format, so decimals 2 gives "F2" and a tick
                    // of 12.5 prints as "12.50".
                    line.AddPart(tick.ToString("F" + decimals), labelFont, graphColor);
                    text.Justification = TextConfiguration.theCenterJustification;
                    text.AddLine(line);
                    parts.Add(text);
                }
                else
                {
                    end = new Point(XLogicalToxPhysical(tick), tickY + (GetXTickLengthShort() / 4));
                }

                SegmentConfiguration segment = new SegmentConfiguration(start, end);
                segment.StrokeWidth = 1.0;
                parts.Add(segment);

                tick = tick + delta;
            }

            if (xLabel != null)
            {
                CompositeTextConfiguration textOne =
                    new CompositeTextConfiguration();
                TextConfiguration line =
                    new TextConfiguration(XLogicalToxPhysical(((xLogicalHigh - xLogicalLow) / 2) + xLogicalLow), tickY + (GetXTickLengthLong() / 4) + (GetXTickGap() * 2) + fontHeight, 1);

                line.AddPart(xLabel, labelFont, graphColor);
                textOne.Justification = TextConfiguration.theCenterJustification;
                textOne.AddLine(line);
                parts.Add(textOne);
            }

            if ((yType != null) && !yType.Equals("Unknown"))
            {
                // This overwrites first, delta, deltaLong and decimals left by CalculateXTicks, so
                // it must run only after the x ticks have been drawn.
                CalculateYTicks();

                double height = Math.Max(yLogicalLow, yLogicalHigh);
                // Y ticks sit at the x of xLogicalHigh, so on reversed axes they land on the other
                // physical edge.
                double xOffsetForTicks = XLogicalToxPhysical(xLogicalHigh);
                double current = first;
                while (current <= height)
                {
                    Point beginPoint = new Point(xOffsetForTicks, YLogicalToyPhysical(current));
                    Point endPoint = null;

                    if (current % deltaLong < (0.1 * deltaLong))
                    {
                        endPoint = new Point(xOffsetForTicks - (GetYTickLengthLong() / 4),
                            YLogicalToyPhysical(current));

                        // label it
                        CompositeTextConfiguration text =
                            new CompositeTextConfiguration();
                        TextConfiguration line =
                            new TextConfiguration(xOffsetForTicks - (GetYTickLengthLong() / 4),
                                YLogicalToyPhysical(current) + (fontHeight / 2), 1);
                        // The label is height minus the tick value, truncated to an int, and
                        // decimals is not used. For height 100 and a tick at 20 it prints "80".
                        line.AddPart(Convert.ToString((int)(height - current)), labelFont, graphColor);
                        text.Justification = TextConfiguration.theRightJustification;
                        text.AddLine(line);
                        parts.Add(text);
                    }
                    else
                    {
                        endPoint = new Point(xOffsetForTicks - (GetYTickLengthShort() / 4),
                            YLogicalToyPhysical(current));
                    }

                    SegmentConfiguration segment = new SegmentConfiguration(beginPoint, endPoint);
                    segment.StrokeWidth = 1.0;
                    parts.Add(segment);

                    current = current + delta;
                }
            }

            CompositeShapeConfiguration config = new CompositeShapeConfiguration(
                "Spectrum",
                parts);
            config.Color = graphColor;
            config.ZOrder = (zOrder);

            ResultingConfiguration = config;
        }

        /// <summary>
        /// Returns the x coordinate in physical space that is equivalent to the specified
        /// x coordinate in logical space. The axis is reversed for NMR graphs not
        /// labelled in PPM and for UVVis graphs.
        /// </summary>
        private double XLogicalToxPhysical(double xCoordinate)
        {
            // spectrumClass must be non-null here, which holds only between Configure and Cleanup.
            // "PPM".Equals is called on the literal so a null xLabel just compares false.
            if ((spectrumClass.Equals("NMR") && !"PPM".Equals(xLabel)) ||
                spectrumClass.Equals("UVVis"))
            {
                // Reversed axis: xLogicalHigh maps to xPhysicalLow and xLogicalLow to the far
                // edge.
                return xPhysicalLow + ((xLogicalHigh - xCoordinate) * xRatio);
            }
            else
            {
                return xPhysicalLow + ((xCoordinate - xLogicalLow) * xRatio);
            }
        }

        /// <summary>
        /// Returns the y coordinate in physical space that is equivalent to the specified
        /// y coordinate in logical space.
        /// </summary>
        private double YLogicalToyPhysical(double yCoordinate)
        {
            return yPhysicalLow + ((yCoordinate - yLogicalLow) * yRatio);
        }

        /// <summary>
        /// Calculates the y ticks for the graph.
        /// </summary>
        private void CalculateYTicks()
        {
            double yLength = Math.Abs(yPhysicalLow - yPhysicalHigh);
            int yTickCount = (int)(Math.Floor(yLength / MIN_TICK_SPACING));
            if (yTickCount < MIN_TICK_COUNT) { yTickCount = MIN_TICK_COUNT; }

            double distanceBetweenYCoordinates = Math.Abs(yLogicalLow - yLogicalHigh);
            if (yTickCount < MIN_TICK_COUNT)
            {
                yTickCount = MIN_TICK_COUNT;
                deltaLong = distanceBetweenYCoordinates / yTickCount;
                double[] temp = NearestSmaller125(deltaLong);
                deltaLong = temp[0] * 2;

                temp = NearestSmaller125(deltaLong);
                deltaLong = temp[0];
            }
            else
            {
                deltaLong = distanceBetweenYCoordinates / yTickCount;
                double[] temp = NearestSmaller125(deltaLong);

                deltaLong = temp[0];
            }

            first = deltaLong * Math.Ceiling(yLogicalLow / deltaLong);

            decimals = (int)Math.Floor(Math.Log10(deltaLong));
            if (decimals < 0)
            {
                decimals = Math.Min(10, -decimals);
            }
            else
            {
                decimals = 0;
            }

            // set delta
            switch (Get125Number(deltaLong))
            {
                case (1):
                    delta = deltaLong / 2;
                    break;
                case (2):
                    delta = deltaLong / 2;
                    break;
                case (5):
                    delta = deltaLong / 5;
                    break;
            }

            first = delta * Math.Ceiling(yLogicalLow / delta);
        }

        /// <summary>
        /// Calculates the x ticks for the graph.
        /// </summary>
        private void CalculateXTicks()
        {
            double leftInternalGap = GetYAxisThickness();
            // Widths are scaled by 20 before being compared with MIN_TICK_SPACING. Example: a
            // physical span of 300 gives 6000, the axis thickness is 800, width is 4400, span is
            // 3600, and that yields 2 ticks. A logical distance of 500 then gives deltaLong 250,
            // which rounds down to 200.
            double width = Math.Abs(xPhysicalLow * 20 - xPhysicalHigh * 20) - (leftInternalGap * 2);
            double span = Math.Abs(leftInternalGap - width);
            double distanceBetweenXCoordinates = Math.Abs(xLogicalLow - xLogicalHigh);

            int xTickCount = (int)(Math.Floor(span / MIN_TICK_SPACING));
            if (xTickCount < MIN_TICK_COUNT) { xTickCount = MIN_TICK_COUNT; }

            if (xTickCount < MIN_TICK_COUNT)
            {
                xTickCount = MIN_TICK_COUNT;
                deltaLong = distanceBetweenXCoordinates / xTickCount;
                double[] temp = NearestSmaller125(deltaLong);
                deltaLong = temp[0] * 2;

                temp = NearestSmaller125(deltaLong);
                deltaLong = temp[0];
            }
            else
            {
                deltaLong = distanceBetweenXCoordinates / xTickCount;
                double[] temp = NearestSmaller125(deltaLong);

                deltaLong = temp[0];
            }

            first = deltaLong * Math.Ceiling(xLogicalLow / deltaLong);

            // number of decimal places to display
            decimals = (int)Math.Floor(Math.Log10(deltaLong));
            if (decimals < 0)
            {
                decimals = Math.Min(10, -decimals);
            }
            else
            {
                decimals = 0;
            }

            // set delta to be the spacing between two ticks
            switch (Get125Number(deltaLong))
            {
                case (1):
                    delta = deltaLong / 2;
                    break;
                case (2):
                    delta = deltaLong / 2;
                    break;
                case (5):
                    delta = deltaLong / 5;
                    break;
            }

            // first is the smallest multiple of delta at or above xLogicalLow. With delta 100 and
            // XLow 403, first is 500.
            first = delta * Math.Ceiling(xLogicalLow / delta);
        }

        /// <summary>
        /// Rounds input number to nearest number that is a multiple of 1, 2, or 5.
        /// </summary>
        private double[] NearestSmaller125(double inputNumber)
        {
            double[] toReturn = new double[2];

            double temp;
            int temp2;

            int sign = 1;
            if (inputNumber < 0)
            {
                inputNumber = -inputNumber;
                sign = -1;
            }

            if (inputNumber == 0)
            {
                toReturn[0] = 0;
                toReturn[1] = 0;
                return toReturn;
            }

            // The exponent of the leading power of ten, so 0.037 gives -2 and temp 0.01, and the
            // value rounds down to 0.02.
            temp2 = (int)(0.1 + Math.Floor(Math.Log10(inputNumber)));
            temp = Math.Pow(10.0, temp2);
            if (inputNumber < 2 * temp)
            {
                toReturn[0] = temp;
            }
            else if (inputNumber < 5 * temp)
            {
                toReturn[0] = 2 * temp;
            }
            else if (inputNumber < 10 * temp)
            {
                toReturn[0] = 5 * temp;
            }
            else
            {
                toReturn[0] = 10 * temp;
            }

            // Slot 0 always holds the positive rounded value, while slot 1 holds the exponent
            // multiplied by the input's sign. An input of 0 returns {0, 0}.
            toReturn[1] = temp2 * sign;

            return toReturn;
        }

        /// <summary>
        /// Returns the 1, 2, or 5 used to indicate the order of magnitude of the number.
        /// </summary>
        private int Get125Number(double delta)
        {
            // This is the leading digit rounded to an integer: 200 gives 2 and 0.05 gives 5.
            int number = (int)(0.5 + (delta / Math.Pow(10, Math.Floor(Math.Log10(delta)))));
            return number;
        }

        protected override void Configure()
        {
            base.Configure();

            // The cast goes through object because C# does not allow converting a type parameter
            // straight to a specific class. It throws if the environment is not a
            // CDXMLEnvironment.
            CDXMLEnvironment environment = (CDXMLEnvironment)(object)base.Environment;

            labelFont = new translator.graphics.Font();
            labelFont.Name = environment.LabelFont;
            labelFont.Size = environment.LabelFontSize.ToString();
            labelFont.Style = new StyleElement(environment.LabelFace);

            // Measures the bounds of "A" in the label font, and that height spaces every label in
            // this graph.
            System.Drawing.Drawing2D.GraphicsPath path = environment.CreateTextLayout(
                "A", 0, 0, labelFont.Name, 0, float.Parse(labelFont.Size), 0);
            System.Drawing.RectangleF rect = path.GetBounds();
            fontHeight = rect.Height;

            string sequence = Element.Value;

            //format the input array so that each y coordinate is on one line
            sequence = sequence.Replace("\n", " ");

            string[] coordinates = sequence.Split(' ');

            // strip out bad values from array, add correct values to yCoordinates
            foreach (string coordinateString in coordinates)
            {
                
                if (coordinateString.IndexOf("e") >= 0)
                {
                    coordinateString.Replace("e", "E");
                }

                if (!coordinateString.Equals(""))
                {
                    try
                    {
                        yCoordinates.Add(double.Parse(coordinateString));
                    }
                    catch (FormatException)
                    {
                        // do nothing
                    }
                }
            }

            spectrumClass = Element.GetAttribute("Class");

            // process bounding box/general width and height of graph
            List<Point> points = ParsePoints(Element.GetAttribute("BoundingBox")
                    , Element);
            beginPoint = points[0];
            endPoint = points[1];

            // get x axis labels and ranges
            xLogicalLow = double.Parse(Element.GetAttribute("XLow"));
            xSpacing = double.Parse(Element.GetAttribute("XSpacing"));
            yType = Element.GetAttribute("YType");

            // BoundingBox's end point supplies the low x and the begin point the high x, while for
            // y the begin point is low.
            xPhysicalLow = endPoint.X;
            xPhysicalHigh = beginPoint.X;

            yPhysicalLow = beginPoint.Y;
            yPhysicalHigh = endPoint.Y;

            // initialize ranges of x and y and ratios used in adding
            // each output vector to list. ratio is ratio of physical
            // height to logical height. the logical height and length
            // is dependent upon the range of x and y coordinates.
            xLogicalLow = Double.MaxValue;
            xLogicalHigh = 0;
            yLogicalLow = Double.MaxValue;
            yLogicalHigh = 0;

            xRatio = 0;
            yRatio = 0;

            // get xLength and yLength, used to calculate tick lengths
            xLength = Math.Abs(xPhysicalHigh - xPhysicalLow);
            // yLength is divided by 20 and xLength is not, so the two tick-length getters compare
            // different scales against the same thresholds.
            yLength = Math.Abs(yPhysicalHigh - yPhysicalLow) / 20;

            // label variables
            if (Element.HasAttribute("XAxisLabel"))
            {
                xLabel = Element.GetAttribute("XAxisLabel");
            }
            else
            {
                if (Element.HasAttribute("XType"))
                {
                    if (Element.GetAttribute("XType").Equals("PartsPerMillion"))
                    {
                        xLabel = "PPM";        
                    }
                }
            }

            double rightInternalGap = GetYTickGap();
            double leftexternalGap = GetYTickGap();

            // when the y axis is labelled, leave room for the y tick labels
            if ((yType != null) && !yType.Equals("Unknown"))
            {
                rightInternalGap = GetYTickGap();
                leftexternalGap = GetXTickLengthLong() + GetXTickGap() + fontHeight;
            }

            xPhysicalLow = xPhysicalLow - rightInternalGap;
            xPhysicalHigh = xPhysicalHigh + leftexternalGap;

            // get tick sizes
            double bottomExternalGap = GetXTickLengthShort();
            double topInternalGap = GetXTickLengthLong() + GetXTickGap() + fontHeight;

            // The y range is narrowed to leave space for the x tick marks and their labels.
            yPhysicalLow = yPhysicalLow + bottomExternalGap;
            yPhysicalHigh = yPhysicalHigh - topInternalGap;
        }

        protected override void Cleanup()
        {
            xPhysicalLow = 0;
            xPhysicalHigh = 0;
            yPhysicalLow = 0;
            yPhysicalHigh = 0;

            xLogicalLow = 0;
            xLogicalHigh = 0;
            yLogicalLow = 0;
            yLogicalHigh = 0;

            // A new list stops values from the previous element being appended to the next one.
            yCoordinates = new List<double>();
            xLogicalLow = 0;
            xSpacing = 0;
            deltaY = 0;

            xLength = 0;
            yLength = 0;

            xLabel = null;
            spectrumClass = null;

            base.Cleanup();
        }

        public double GetXTickLengthLong()
        {
            // The result is continuous at both thresholds: 400 gives 15 + 10 = 25, and 4000 gives
            // 15 + 100 = 115.
            if (xLength < 400)
            {
                return 25;
            }
            else if (xLength < 4000)
            {
                return 15 + (xLength / 40);
            }

            return 115;
        }

        public double GetXTickLengthShort()
        {
            return 0.6 * GetXTickLengthLong();
        }

        public double GetXTickGap()
        {
            return 0.2 * GetXTickLengthLong();
        }

        public double GetYTickLengthLong()
        {
            if (yLength < 400)
            {
                return 25;
            }
            else if (yLength < 4000)
            {
                return 15 + (yLength / 40);
            }

            return 115;
        }

        public double GetYTickLengthShort()
        {
            return 0.6 * GetXTickLengthLong();
        }

        public double GetYTickGap()
        {
            return 0.2 * GetXTickLengthLong();
        }

        /// <summary>
        /// Calculates the thickness of the y axis / the amount of space to leave between
        /// the left of the graph and any internal tick marks.
        /// </summary>
        /// <returns></returns>
        private double GetYAxisThickness()
        {
            // This uses the same ×20 scale as CalculateXTicks. A physical width of 60 gives 1200,
            // so the thickness is 200.
            double physicalWidth = (xPhysicalHigh * 20)
                - (xPhysicalLow * 20);

            if (physicalWidth < 750)
            {
                return 100;
            }
            if (physicalWidth < 1500)
            {
                return 200;
            }
            if (physicalWidth < 3000)
            {
                return 450;
            }

            return 800;
        }
    }
}
