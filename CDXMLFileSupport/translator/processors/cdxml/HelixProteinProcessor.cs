/*
 * Turns a CDXML helix protein element into a composite of spline outlines. Configure reads the
 * cylinder and pipe sizes from attributes, and Validate clamps the pipe width. Process then builds
 * one style entry per curve, runs three text scripts plus the base program to get outline points,
 * repeats those outlines in slots along the axis and styles each resulting spline.
 * ProcessAlgorithm sets pipesNumber, which ValidateCurveParameters and CreateSplines both read, so
 * it must run before them. helixCurveParameters is created in ProcessParameters and is filled
 * either from Curve child elements or, when there are none, by ValidateCurveParameters.
 */
namespace translator.processors.cdxml
{
    using System;
    using System.Collections.Generic;

    using translator.graphics;
    using translator.graphics.gradients;
    using translator.graphics.shapes.builders.configurations;
    using translator.utils;
    using translator.processors.cdxml;

    /// <summary>
    /// Processor class for CDXML helix protein
    /// </summary>
    public class HelixProteinProcessor<E> : BioShapeProcessor<E> where E : translator.Environment
    {
        private const int DISTANCE_DEFAULT_VALUE = 0;

        private const int CDPPARAM_DEFAULT_VALUE = 0;

        private const int TRANSFORMATION_MATRIX_X_SCALE_DEFAULT_VALUE = 1;

        private const int TRANSFORMATION_MATRIX_Y_SCALE_DEFAULT_VALUE = -1;

        /// <summary>
        /// Bio shape code for helix protein, because helix protein don't have bio shape id property
        /// </summary>
        public const int BIO_SHAPE_HELIX_PROTEIN_7_HELIX_BUNDLE = 7;

        /// <summary>
        /// Zero lower bound used by every size check in Configure and Validate, not only the pipe
        /// check.
        /// </summary>
        private const double MIN_PIPE_DIAMETER = 0D;

        private const double DEFAULT_VALUE_MIN_CYLINDER_HEIGHT = 0D;

        private const double DEFAULT_VALUE_MIN_CYLINDER_DISTANCE = 0D;

        private const double DEFAULT_VALUE_MIN_CYLINDER_WIDTH = 0D;

        /// <summary>
        /// Width of each cylinder from CylinderWidth; added to cylinderDistance it gives the slot
        /// step that sets pipesNumber and every horizontal shift.
        /// </summary>
        private double cylinderDiameter;

        /// <summary>
        /// Half of the CylinderHeight attribute; outlines are lifted or dropped by this amount
        /// relative to the axis.
        /// </summary>
        private double cylinderHeight;

        /// <summary>
        /// Gap between neighbouring cylinders; shifting by half of it centres each outline in its
        /// slot.
        /// </summary>
        private double cylinderDistance;

        /// <summary>
        /// Width of the connecting pipes; it is passed as the fourth program parameter and clamped
        /// in Validate.
        /// </summary>
        private double pipeDiameter;

        /// <summary>
        /// HelixProteinExtra value; it is program parameter index 4, is set to zero for the circle
        /// run, and also shifts the rounded-corner and final pipe outlines.
        /// </summary>
        private double pipeExtraOffset;

        /// <summary>
        /// Script text built in CreateProgram and run on its own through the StringBuilder overload
        /// of ProcessAlgorithm; the next two fields work the same way.
        /// </summary>
        private System.Text.StringBuilder firstProgram;

        private System.Text.StringBuilder secondProgram;

        private System.Text.StringBuilder thirdProgram;

        /// <summary>
        /// Style per curve: one entry per Curve child, or 2 × pipesNumber default entries;
        /// CreateSplines reads it in halves.
        /// </summary>
        private System.Collections.Generic.List<CurveParameters> helixCurveParameters;

        /// <summary>
        /// Number of slots that fit along the axis, at least 1; it is set in ProcessAlgorithm.
        /// </summary>
        private int pipesNumber;

        /// <summary>
        /// a special processor class for helix proteins figures
        /// </summary>
        public HelixProteinProcessor()
        {
        }

        /// <summary>
        /// Configure the attributes from CDXML
        /// </summary>
        protected override void Configure()
        {
            base.Configure();
            // A value that double.Parse cannot read throws; a negative width is replaced by zero.
            cylinderDiameter = double.Parse(Element.GetAttribute("CylinderWidth"));
            if (cylinderDiameter < MIN_PIPE_DIAMETER)
            {
                cylinderDiameter = DEFAULT_VALUE_MIN_CYLINDER_WIDTH;
            }

            // The attribute is halved before the check, so CylinderHeight 40 gives 20 and -10
            // gives 0.
            if (double.Parse(Element.GetAttribute("CylinderHeight")) / 2 < MIN_PIPE_DIAMETER)
            {
                cylinderHeight = DEFAULT_VALUE_MIN_CYLINDER_HEIGHT;
            }
            else
            {
                cylinderHeight = double.Parse(Element.GetAttribute("CylinderHeight")) / 2;
            }

            cylinderDistance = double.Parse(Element.GetAttribute("CylinderDistance"));
            if (cylinderDistance < MIN_PIPE_DIAMETER)
            {
                cylinderDistance = DEFAULT_VALUE_MIN_CYLINDER_DISTANCE;
            }

            // The pipe width is only clamped later in Validate; the extra offset is used as read,
            // negative values included.
            pipeDiameter = double.Parse(Element.GetAttribute("PipeWidth"));
            pipeExtraOffset = double.Parse(Element.GetAttribute("HelixProteinExtra"));
        }

        /// <summary>
        /// Validate the values for pipeDiameter, keeping it between 0 and 30% of bond length
        /// </summary>
        protected override void Validate()
        {
            // Example: BondLength 14.4 gives a limit of 4.32, so PipeWidth 10 becomes 4.32 and -2
            // becomes 0. The cast through object throws InvalidCastException if Environment is not
            // a CDXMLEnvironment.
            double constraint = 0.3 * ((translator.cdxml.CDXMLEnvironment)(object)Environment).BondLength;
            if (pipeDiameter < MIN_PIPE_DIAMETER)
            {
                pipeDiameter = MIN_PIPE_DIAMETER;
            }
            else if (pipeDiameter > constraint)
            {
                pipeDiameter = constraint;
            }
        }

        /// <summary>
        /// Process, create the CompositeShapeConfiguration
        /// </summary>
        protected override void Process()
        {
            // Fills programParameters and helixCurveParameters before any script runs, since the
            // runs read those parameters.
            ProcessParameters();

            // CreateProgram only builds the three script fields; each scripted run later replaces
            // programScript with its own builder.
            programScript = new System.Text.StringBuilder();
            CreateProgram();

            // adding the program to the list of program words to execute
            programWords = new List<string>();
            // Words come from programScript as it stands at this point; the StringBuilder overload
            // of ProcessAlgorithm rebuilds them for each script.
            CreateProgramWords();

            // execute the program to get the set of points for a helix protein
            List<CDPControl> programControlParameters = new List<CDPControl>();
            // The override returns outlines in this order: front-row circles, an optional end
            // piece for an odd count, the first script's pieces for every slot, the final pipe
            // piece, then back-row circles.
            List<List<Point>> shapes = ProcessAlgorithm(programParameters, programControlParameters);

            // we don't need to transform the points positions but we need to call this method to set transformationMatrix
            transformationMatrix = new Matrix2D();

            // Must follow ProcessAlgorithm, because the number of default style entries depends on
            // pipesNumber.
            ValidateCurveParameters();

            SetAttributesForDrawingElement();
            SetAttributesFromCurveType();

            // create the configuration for  a helix protein
            List<IShapeBuilderConfiguration> shapeConfiguration = CreateSplines(shapes);

            // The composite groups every spline under the bio shape type and keeps the element's
            // z-order.
            CompositeShapeConfiguration configuration = new CompositeShapeConfiguration(bioShapeType, shapeConfiguration);
            configuration.ZOrder = zOrder;
            ResultingConfiguration = configuration;
        }

        /// <summary>
        /// Validates curve parameters for this shape if and only if the shape doesn't have child elements specifying its parameters.
        /// </summary>
        public void ValidateCurveParameters()
        {
            // Defaults are only generated without Curve children; otherwise ProcessParameters has
            // already filled the list from them.
            if (Element.GetElements("Curve").Count <= 0)
            {
                string fillType = "";
                string lineType = "";
                // -1 marks a missing FadePercent. The attribute is divided by 10 with integer
                // division, so 75 gives 7. This local hides the inherited fadePercent field.
                int fadePercent = -1;

                if (Element.HasAttribute("FadePercent"))
                {
                    fadePercent = int.Parse(Element.GetAttribute("FadePercent")) / 10;
                }

                if (Element.HasAttribute("FillType"))
                {
                    fillType = Element.GetAttribute("FillType");
                }

                if (Element.HasAttribute("LineType"))
                {
                    lineType = Element.GetAttribute("LineType");
                }

                // Two entries per slot, for example 14 entries for pipesNumber 7, each carrying
                // the element Color and the same element-level line and fill flags.
                for (int i = 0; i < pipesNumber * 2; ++i)
                {
                    CurveParameters curveParameters = new CurveParameters();
                    curveParameters.Color = Color;
                    helixCurveParameters.Add(curveParameters);

                    if (lineType.Equals("Bold"))
                    {
                        curveParameters.Bold = true;
                    }
                    else if (lineType.Equals("Dashed"))
                    {
                        curveParameters.Dash = true;
                    }
                    else if (lineType.Equals("Dashed Bold"))
                    {
                        curveParameters.Bold = true;
                        curveParameters.Dash = true;
                    }

                    if (fillType.Equals("None"))
                    {
                        curveParameters.Filled = false;
                    }
                    else if (fillType.Equals("Solid"))
                    {
                        curveParameters.Filled = true;
                    }
                    else if (fillType.Equals("Shaded"))
                    {
                        curveParameters.Filled = false;
                        curveParameters.Shaded = true;
                    }

                    // The fade test runs last and overrides the FillType result. Any positive fade
                    // forces a filled, faded curve. Otherwise Filled is reset to whether FillType
                    // is exactly Solid, so None and Shaded stay unfilled. A FadePercent below 10
                    // divides to 0 and counts as no fade.
                    if (fadePercent > 0)
                    {
                        curveParameters.Filled = true;
                        curveParameters.Faded = true;
                    }
                    else
                    {
                        curveParameters.Filled = fillType.Equals("Solid");
                    }

                    // Stored even when it is -1 or 0, so GetFadePercent falls back to the
                    // processor's fadePercent for such entries.
                    curveParameters.FadePercent = fadePercent;
                }
            }
        }

        /// <summary>
        /// adding parameters into the program
        /// </summary>
        private void ProcessParameters()
        {
            // The order fixes each value's index: diameter, height, distance, pipe width and extra
            // offset at 0 to 4. ProcessAlgorithm overwrites index 4 and relies on this order.
            programParameters.Add(new CDPParam(cylinderDiameter));
            programParameters.Add(new CDPParam(cylinderHeight));
            programParameters.Add(new CDPParam(cylinderDistance));
            programParameters.Add(new CDPParam(pipeDiameter));
            programParameters.Add(new CDPParam(pipeExtraOffset));
            // Resets the inherited flipY flag; placement is instead done with the local flip flags
            // and the matrix in ProcessAlgorithm.
            flipY = false;

            // A new list on each run, so processing the element again does not add to the entries
            // from an earlier run.
            helixCurveParameters = new List<CurveParameters>();

            if (Element.GetElements("Curve").Count > 0)
            {
                foreach (ParsedElement curve in Element.GetElements("Curve"))
                {
                    CurveParameters parameters = new CurveParameters();
                    // Only the first Color child is used; without one the curve takes
                    // foregroundColor, whereas default entries take Color.
                    if (curve.GetElements("Color").Count > 0)
                    {
                        parameters.Color = ConvertColor(curve.GetElements("Color")[0]);
                    }
                    else
                    {
                        parameters.Color = foregroundColor;
                    }

                    helixCurveParameters.Add(parameters);

                    if (curve.HasAttribute("LineType"))
                    {
                        string lineType = curve.GetAttribute("LineType");

                        if (lineType.Equals("Bold"))
                        {
                            parameters.Bold = true;
                        }
                        else if (lineType.Equals("Dashed"))
                        {
                            parameters.Dash = true;
                        }
                        else if (lineType.Equals("Dashed Bold"))
                        {
                            parameters.Bold = true;
                            parameters.Dash = true;
                        }
                    }

                    // A curve's own FillType wins. Without it, the inherited fillType value is
                    // checked, and only its None value has any effect here.
                    if (curve.HasAttribute("FillType"))
                    {
                        if (curve.GetAttribute("FillType").Equals("None"))
                        {
                            parameters.Filled = false;
                        }
                        else if (curve.GetAttribute("FillType").Equals("Solid"))
                        {
                            parameters.Filled = true;
                        }
                        else if (curve.GetAttribute("FillType").Equals("Shaded"))
                        {
                            parameters.Filled = false;
                            parameters.Shaded = true;
                        }
                    }
                    else // parent level specification if child level fill type attribute doesn't exist
                    {
                        if (fillType.Equals("None"))
                        {
                            // Under a parent fill of None, a curve with FadePercent is marked
                            // faded; a curve without it stays unfilled.
                            if (curve.HasAttribute("FadePercent"))
                            {
                                parameters.Faded = true;
                            }
                            else
                            {
                                parameters.Filled = false;
                            }
                        }
                    }

                    // FadePercent always marks the curve faded and is scaled by integer division,
                    // so 45 becomes 4. A value under 10 becomes 0, and GetFadePercent then falls
                    // back to the element-level fadePercent.
                    if (curve.HasAttribute("FadePercent"))
                    {
                        parameters.Faded = true;
                        parameters.FadePercent = int.Parse(curve.GetAttribute("FadePercent")) / 10;
                    }
                }
            }
        }

        /// <summary>
        /// create the program, program that will draw the shapes for helix protein (multiple bézier curves)
        /// </summary>
        protected override void CreateProgram()
        {
            // A shape with sharp corners.
            firstProgram = new System.Text.StringBuilder();
            // Scripts are only stored as text here and are parsed and run later in
            // ProcessAlgorithm. The trailing space after each fragment keeps words apart when the
            // fragments are joined.
            firstProgram.Append("250 D 400 L ");
            firstProgram.Append("0 0 moveto ");
            firstProgram.Append("0 L line ");
            firstProgram.Append("0 D 4 div D D 4 div D 0 curve ");
            firstProgram.Append("0 L neg line ");
            firstProgram.Append("finishy ");
            firstProgram.Append("0 L neg moveto ");
            firstProgram.Append("0 D 4 div D D 4 div D 0 curve ");
            firstProgram.Append("0 D 4 div neg  D neg D 4 div neg D neg 0 curve ");

            // A curved square.
            secondProgram = new System.Text.StringBuilder();
            secondProgram.Append("250 D 400 L 150 W 50 d 0 E ");
            secondProgram.Append("0 0 moveto ");
            secondProgram.Append("D W add d add 2 div D W add d add 2 div gxcurveto ");
            secondProgram.Append("E 2 mul vline ");
            secondProgram.Append("0 d d neg d d neg 0 curve ");
            secondProgram.Append("E 2 mul neg vline ");
            secondProgram.Append("D W add d sub 2 div neg D W add d sub 2 div neg gycurve ");
            secondProgram.Append("d 10 mul neg hline d neg vline ");
            secondProgram.Append("0 0 lineto ");

            // A less curved square.
            thirdProgram = new System.Text.StringBuilder();
            thirdProgram.Append("250 D 400 L 150 W 50 d 0 E ");
            thirdProgram.Append("1 D L 0 control 2 0 L neg 0 control 3 D W add L 0 control 4 D 2 div L 0 control ");
            thirdProgram.Append("0 E neg moveto ");
            thirdProgram.Append("D W add d add 2 div D W add d add 2 div gxcurveto ");
            thirdProgram.Append("0 d d neg d d neg 0 curve ");
            thirdProgram.Append("D W add d sub 2 div neg D W add d sub 2 div neg E sub gycurve ");
            thirdProgram.Append("finishx ");
        }

        /// <summary>
        /// The main algorithm, we need to execute each program (y arbitrary number of times)  of the figure and return the resulting positions of this all programs execution
        /// </summary>
        protected override List<List<Point>> ProcessAlgorithm(List<CDPParam> programParameters, List<CDPControl> programControlParameters)
        {
            List<List<Point>> allShapes = new List<List<Point>>();

            // whether each cylinder will be flipped on the x axis
            bool flipX = false;

            // whether each cylinder will be flipped on the y axis
            bool flipY = false;

            /*
             * Execute all the programs and get the points, in this function (programParameters - is the class instance that holds the parameters values into the translator program)
             */
            List<List<Point>> halfRound = ProcessAlgorithm(programParameters, firstProgram);
            // Only the first outline from the second and third scripts is kept, while every
            // outline from the first script is kept and repeated for each slot.
            List<Point> halfRoundSharpCorners = ProcessAlgorithm(programParameters, secondProgram)[0];
            List<Point> halfRoundRoundedCorners = ProcessAlgorithm(programParameters, thirdProgram)[0];

            // Define some pipe extra positioning.
            programParameters[4] = new CDPParam(0);

            // Index 4 is zero only for this base run, so the circle is built without the extra
            // pipe offset. It is restored straight after, so later use sees the configured value.
            List<Point> circle = base.ProcessAlgorithm(programParameters, new List<CDPControl>())[0];
            programParameters[4] = new CDPParam(pipeExtraOffset);

            // Twice the distance from position to majorAxis, so position acts as the centre.
            // Example: distance 50, diameter 10 and gap 4 give length 100, step 14 and pipesNumber
            // 7.
            double length = GeometricOperations.Distance(majorAxis, position) * 2;
            double totalDistance = cylinderDiameter + cylinderDistance;

            // Avoids dividing by zero when diameter and gap are both zero; pipesNumber then keeps
            // its previous value, and Math.Max still raises it to at least 1.
            if (totalDistance != 0)
            {
                pipesNumber = (int)(length / totalDistance);
            }

            pipesNumber = Math.Max(pipesNumber, 1);

            /*
             * define the transformation matrix
             */
            Matrix2D transformationMatrix = new Matrix2D();
            // This local hides the field set in Process. It combines a mirror in y, a rotation by
            // the angle of the position-to-majorAxis direction and a translation by position -
            // majorAxis + minorAxis.
            transformationMatrix.ScaleXY(1, -1);
            transformationMatrix.Rotate(Math.Atan2(majorAxis.Y - position.Y, majorAxis.X - position.X));
            transformationMatrix.Translate(position.Subtract(majorAxis).Add(minorAxis));

            // fit a circle inside cylinders tube.
            flipY = true;

            // calculate the shapes positions
            circle = Offset(circle, (-cylinderDistance / 2), 0);
            circle = Flip(circle, flipX, flipY);
            circle = Offset(circle, 0, cylinderHeight);
            halfRoundRoundedCorners = Offset(halfRoundRoundedCorners, (-cylinderDistance / 2), 0);
            halfRoundRoundedCorners = Flip(halfRoundRoundedCorners, flipX, flipY);
            // Placed three steps along, the same place as the circle at slot i = 3 where the loop
            // below swaps it in, and lifted further by pipeExtraOffset.
            halfRoundRoundedCorners = Offset(halfRoundRoundedCorners, (3 * totalDistance), cylinderHeight + pipeExtraOffset);

            // Runs pipesNumber + 1 times but adds only at odd i below pipesNumber; for pipesNumber
            // 7 it adds at 1, 3 and 5, with the rounded-corner outline at 3. The circle moves one
            // step on every pass.
            for (int i = 0; i < pipesNumber + 1; ++i)
            {
                if ((AlgebraicOperations.IsOdd(i)) && (i < pipesNumber))
                {
                    allShapes.Add(TransformPoint(((pipesNumber == 7 && i == 3) ? halfRoundRoundedCorners : circle), transformationMatrix));
                }

                circle = Offset(circle, cylinderDiameter + cylinderDistance, 0);
            }

            // Takes back the loop's pipesNumber + 1 steps and the lift, then flips again, before
            // the circle is reused for the back row.
            circle = Offset(circle, -(pipesNumber + 1) * (cylinderDiameter + cylinderDistance), 0);
            circle = Offset(circle, 0, -cylinderHeight);
            circle = Flip(circle, flipX, flipY);
            halfRoundSharpCorners = Flip(halfRoundSharpCorners, flipX, flipY);
            // Puts the sharp-corner outline in the last slot, (pipesNumber - 1) steps along, half
            // a gap left and lifted to cylinderHeight.
            halfRoundSharpCorners = Offset(
                halfRoundSharpCorners,
                ((pipesNumber - 1) * (cylinderDiameter + cylinderDistance)) - (cylinderDistance / 2),
                cylinderHeight);

            // Added only for an odd count; pipesNumber 7 adds it, 6 does not.
            if (AlgebraicOperations.IsOdd(pipesNumber))
            {
                allShapes.Add(TransformPoint(halfRoundSharpCorners, transformationMatrix));
            }

            // Every outline of the first script is repeated once per slot, one step apart, with no
            // flip or lift.
            for (int i = 0; i < pipesNumber; ++i)
            {
                foreach (List<Point> p in halfRound)
                {
                    List<Point> pip = Offset(p, i * (cylinderDiameter + cylinderDistance), 0);
                    allShapes.Add(TransformPoint(pip, transformationMatrix));
                }
            }

            // Drops the circle below the axis by cylinderHeight, half a step and one pipe diameter
            // for the back-row pass at the end.
            circle = Offset(circle, 0, -cylinderHeight - ((cylinderDiameter + cylinderDistance) / 2) - pipeDiameter);

            // fit the pipes.
            flipX = true;

            // calculate the shapes positions
            halfRoundSharpCorners = Flip(halfRoundSharpCorners, flipX, flipY);
            // Moves the outline so that the first point from CalculateExtremeCoordinates sits at
            // the origin, so the next offset places it from a known corner.
            List<Point> halfRoundSharpCornersTemp = CalculateExtremeCoordinates(halfRoundSharpCorners);
            Point oldposition = halfRoundSharpCornersTemp[0];
            halfRoundSharpCorners = Offset(halfRoundSharpCorners, -oldposition.X, -oldposition.Y);
            // Centres the outline on the first cylinder's width and drops it by the half height,
            // twice the extra offset, half a step and one pipe diameter.
            halfRoundSharpCorners = Offset(
                halfRoundSharpCorners,
                (cylinderDiameter - pipeDiameter) / 2,
                -cylinderHeight - 2 * pipeExtraOffset - ((cylinderDiameter + cylinderDistance) / 2) - pipeDiameter);
            // Added for every pipesNumber, as well as the odd-count copy added earlier.
            allShapes.Add(TransformPoint(halfRoundSharpCorners, transformationMatrix));

            // Adds the circle at even i above zero; for pipesNumber 7 it adds at 2, 4 and 6, the
            // slots the front row left out.
            for (int i = 0; i < pipesNumber; ++i)
            {
                if ((!AlgebraicOperations.IsOdd(i)) && (i > 0))
                {
                    allShapes.Add(TransformPoint(circle, transformationMatrix));
                }

                circle = Offset(circle, cylinderDiameter + cylinderDistance, 0);
            }
            
            return allShapes;
        }

        /// <summary>
        /// Used for process the circle and the w shape, because for those two ProcessAlgorithm(programParameters, programControlParameters) program don't have control points
        /// </summary>
        /// <param name="programParameters">
        /// A list with all parameters of this element for process
        /// </param>
        /// <param name="program">
        /// Need to pass the program that will be used for process
        /// </param>
        /// <returns>
        /// return a list of list of points, a list of points for each point in the program (in this case the w shape has two points)
        /// </returns>
        protected List<List<Point>> ProcessAlgorithm(List<CDPParam> programParameters, System.Text.StringBuilder program)
        {
            // Replaces programScript with the given script and rebuilds programWords before
            // handing over to the base run, so programScript is left pointing at the last script
            // run.
            List<CDPControl> programControlParameters = new List<CDPControl>();
            programScript = program;
            CreateProgramWords();
            List<List<Point>> result = base.ProcessAlgorithm(programParameters, programControlParameters);
            return result;
        }

        /// <summary>
        /// Convert the shapes in a list of IShapeBuilderConfiguration. In this case, sendo the spline configuration for each shape.
        /// </summary>
        /// <param name="shapes">
        /// Shapes list
        /// </param>
        /// <returns>
        /// return the list configuration for all shapes
        /// </returns>
        protected override List<IShapeBuilderConfiguration> CreateSplines(List<List<Point>> shapes)
        {
            // The base builds one configuration per outline. This override only restyles them,
            // using each outline's index into configurations.
            List<IShapeBuilderConfiguration> configurations = base.CreateSplines(shapes);
            translator.cdxml.CDXMLEnvironment env = (translator.cdxml.CDXMLEnvironment)(object)Environment;

            // Rounds half the style count up: 14 entries give 7 and 5 give 3. cylinderCPCount is
            // half of that with integer division, so 7 gives 3.
            int halfNumOfCurveParameters = (int)((Convert.ToDouble(helixCurveParameters.Count) / Convert.ToDouble(2)) + 0.5);
            int cylinderCPCount = halfNumOfCurveParameters / 2;
            int cylinderCPCounter = 0;
            int pipeCPCounter = 0;
            int oldpipeCPValue = 0;
            // Rounds half of pipesNumber up, so 7 gives 4. The first and last this many outlines
            // are styled one at a time, and those in between in pairs.
            int valueForCylinderOrPipe = (int)((Convert.ToDouble(pipesNumber) / Convert.ToDouble(2)) + 0.5);
            for (int i = 0; i < shapes.Count; ++i)
            {
                if ((i >= valueForCylinderOrPipe) && (i < configurations.Count - valueForCylinderOrPipe))
                {
                    // The id uses the element id and the index of the pair's first outline; both
                    // outlines in the pair use it for their gradient.
                    string id = Element.Id + i;
                    // Each pair takes the next entry from the second half of the list, and both
                    // splines in the pair share it.
                    CurveParameters parameters = helixCurveParameters[halfNumOfCurveParameters + oldpipeCPValue++];
                    SplineConfiguration curveConfiguration = (SplineConfiguration)configurations[i];
                    SplineConfiguration curveConfiguration2 = (SplineConfiguration)configurations[i + 1];
                    // The pair is the current outline and the next one. i is advanced here and
                    // again by the loop, so the whole pair is skipped.
                    i++;
                    int fadePercent = this.GetFadePercent(parameters);
                    curveConfiguration.Color = parameters.Color;
                    curveConfiguration.FillColor = parameters.Color;
                    curveConfiguration.IsFill = parameters.Filled;
                    curveConfiguration.IsDashed = parameters.Dash;
                    curveConfiguration.DashLength = hashSpacing;
                    if (parameters.Shaded)
                    {
                        curveConfiguration.IsShaded = true;
                        curveConfiguration.StrokeWidth = LineWidth;
                        curveConfiguration.ConfigurationGradient = RadialGradient.GetOvalGradient(id, parameters.Color);
                    }

                    // Fading is applied after shading, so a faded curve is always filled with the
                    // faded colour, even when it is also shaded.
                    if (parameters.Faded)
                    {
                        curveConfiguration.IsFill = true;
                        curveConfiguration.FillColor = Color.FadeRGB(parameters.Color, fadePercent);
                    }

                    curveConfiguration2.Color = parameters.Color;
                    curveConfiguration2.FillColor = parameters.Color;
                    curveConfiguration2.IsFill = parameters.Filled;
                    curveConfiguration2.IsDashed = parameters.Dash;
                    curveConfiguration2.DashLength = hashSpacing;
                    if (parameters.Shaded)
                    {
                        // For shaded curves the second outline of the pair is explicitly left
                        // unfilled, while the first keeps parameters.Filled.
                        curveConfiguration2.IsFill = false;
                        curveConfiguration2.IsShaded = true;
                        curveConfiguration2.StrokeWidth = LineWidth;
                        curveConfiguration2.ConfigurationGradient = RadialGradient.GetOvalGradient(id, parameters.Color);
                    }

                    if (parameters.Faded)
                    {
                        curveConfiguration2.IsFill = true;
                        curveConfiguration2.FillColor = Color.FadeRGB(parameters.Color, fadePercent);
                    }

                    // Stroke width is set last, so a bold curve replaces the LineWidth chosen in
                    // the shaded branch.
                    if (parameters.Bold)
                    {
                        curveConfiguration.StrokeWidth = BoldWidth;
                        curveConfiguration2.StrokeWidth = BoldWidth;
                    }
                    else
                    {
                        curveConfiguration.StrokeWidth = LineWidth;
                        curveConfiguration2.StrokeWidth = LineWidth;
                    }
                }
                else
                {
                    CurveParameters parameters;
                    // Leading outlines take entries from the start of the list, and trailing ones
                    // start at cylinderCPCount. With 14 entries and pipesNumber 7, the leading
                    // outlines use indices 0 to 3 and the trailing ones start at 3.
                    if (i < valueForCylinderOrPipe)
                    {
                        parameters = helixCurveParameters[pipeCPCounter++];
                    }
                    else
                    {
                        parameters = helixCurveParameters[cylinderCPCount + cylinderCPCounter++];
                    }

                    string id = Element.Id + i;
                    int fadePercent = this.GetFadePercent(parameters);
                    SplineConfiguration splineConfiguration = (SplineConfiguration)configurations[i];
                    splineConfiguration.Color = parameters.Color;
                    splineConfiguration.FillColor = parameters.Color;
                    splineConfiguration.IsFill = parameters.Filled;
                    splineConfiguration.IsDashed = parameters.Dash;
                    if (parameters.Shaded)
                    {
                        splineConfiguration.IsShaded = true;
                        splineConfiguration.ConfigurationGradient = RadialGradient.GetOvalGradient(id, parameters.Color);
                    }

                    if (parameters.Faded)
                    {
                        splineConfiguration.FillColor = Color.FadeRGB(parameters.Color, fadePercent);
                        splineConfiguration.IsFill = true;
                    }

                    if (parameters.Bold)
                    {
                        splineConfiguration.StrokeWidth = BoldWidth;
                    }
                    else
                    {
                        splineConfiguration.StrokeWidth = LineWidth;
                    }

                    // Single outlines get mitred joins; paired outlines are not given a join here.
                    splineConfiguration.LineJoin = LineJoin.Miter;
                }
            }

            return configurations;
        }

        /// <summary>
        /// Uses the curve's own scaled fade when it is positive, and otherwise the processor's
        /// fadePercent field.
        /// </summary>
        private int GetFadePercent(CurveParameters parameters)
        {
            return parameters.FadePercent > 0 ? parameters.FadePercent : fadePercent;
        }
    }
}
