/*
 * Builds the drawing for a double-helix shape from four wave attributes on the element. Configure
 * reads the attributes and Validate raises each one to a floor based on the bond length. Process
 * then turns them into program parameters and runs the base script machinery to get one wave
 * segment. ProcessAlgorithm repeats that segment along the shape's axis for two strands, the
 * second one mirrored. CreateSplines colours alternate segments from dNACurveParameters, and
 * Cleanup zeroes the wave fields and sets flipY back to true.
 */
using System.Collections.Generic;
using System.Text;
using translator.cdxml;
using translator.graphics;
using translator.graphics.gradients;
using translator.graphics.shapes.builders.configurations;
using Utils = translator.utils;

namespace translator.processors.cdxml
{
    public class DNAProcessor<E> : BioShapeProcessor<E> where E : Environment
    {
        private const int DISTANCE_DEFAULT_VALUE = 0;
        /// <summary>
        /// These are the floors Validate applies: height and width stay at or above 10% of the bond
        /// length, wave length at or above 20%, and the offset at or above 0.
        /// </summary>
        private const double CONVERT_PERCENTAGE_MIN_VALUE = 0.10;
        private const double CONVERT_PERCENTAGE_MIN_VALUE_LENGTH = 0.2;
        private double waveLength;
        private double waveWidth;
        private double waveHeight;
        private double waveOffset;

        /// <summary>
        /// Holds one colour per strand; CreateSplines uses entry 0 as the upper colour and entry 1,
        /// if present, as the lower colour.
        /// </summary>
        private List<CurveParameters> dNACurveParameters;

        public DNAProcessor() : base()
        {
        }

        override protected void Validate()
        {
            // Example: with a BondLength of 20, height and width are raised to at least 2 and
            // length to at least 4, and a negative offset becomes 0; values above the floor are
            // left unchanged.
            CDXMLEnvironment cdxmlEnvironment = (CDXMLEnvironment)(object)Environment;
            double DNAWaveHeightMinValue = (cdxmlEnvironment.BondLength) * CONVERT_PERCENTAGE_MIN_VALUE;
            double DNAWaveLengthMinValue = (cdxmlEnvironment.BondLength) * CONVERT_PERCENTAGE_MIN_VALUE_LENGTH;
            double DNAWaveWidthMinValue = (cdxmlEnvironment.BondLength) * CONVERT_PERCENTAGE_MIN_VALUE;
            double DNAWaveOffsetMinValue = DISTANCE_DEFAULT_VALUE;

            if (waveHeight < DNAWaveHeightMinValue)
            {
                waveHeight = DNAWaveHeightMinValue;
            }
            if (waveLength < DNAWaveLengthMinValue)
            {
                waveLength = DNAWaveLengthMinValue;
            }
            if (waveWidth < DNAWaveWidthMinValue)
            {
                waveWidth = DNAWaveWidthMinValue;
            }
            if(waveOffset < DNAWaveOffsetMinValue)
            {
                waveOffset = DNAWaveOffsetMinValue;
            }
        }

        override protected void Configure()
        {
            base.Configure();
            // double.Parse uses the current culture and throws on text that is not a number, so
            // each of the four attributes must hold a numeric value.
            waveLength = double.Parse((Element).GetAttribute("DNAWaveLength"));
            waveWidth = double.Parse((Element).GetAttribute("DNAWaveWidth"));
            waveHeight = double.Parse((Element).GetAttribute("DNAWaveHeight"));
            waveOffset = double.Parse((Element).GetAttribute("DNAWaveOffset"));
        }

        protected void ProcessParameters()
        {
            CDXMLEnvironment environment = (CDXMLEnvironment)(object)Environment;
            // ProcessAlgorithm reads these by index, 1 as the step between segments and 3 as the
            // stagger, assuming the list holds only these four values. The step is therefore half
            // the wave length, so a wave length of 10 gives segments 5 apart.
            programParameters.Add(new CDPParam(waveHeight));
            programParameters.Add(new CDPParam(waveLength / 2));
            programParameters.Add(new CDPParam(waveWidth));
            programParameters.Add(new CDPParam(waveOffset));
            flipY = false;

            dNACurveParameters = new List<CurveParameters>();
            // Each Curve child adds one colour, taken from its first Color child or else from the
            // environment foreground. With no Curve children, one CurveParameters object carrying
            // the processor's Color is added twice, so both strands share it.
            if (Element.GetElements("Curve").Count > 0)
            {
                foreach (ParsedElement curveElement in Element.GetElements("Curve"))
                {
                    CurveParameters cp = new CurveParameters();
                    if (curveElement.GetElements("Color").Count > 0)
                    {
                        cp.Color = ConvertColor(curveElement.GetElements("Color")[0]);
                    }
                    else
                    {
                        cp.Color = ConvertColor(environment.ForegroundColor);
                    }
                    dNACurveParameters.Add(cp);
                }
            }
            else
            {
                CurveParameters cp=new CurveParameters();
             
                cp.Color = Color;
                dNACurveParameters.Add(cp);
                dNACurveParameters.Add(cp);
            }
        }

        override protected void Process()
        {
            // ProcessParameters runs first because the parameter list, flipY and the strand
            // colours must be set before the script is run and the splines are coloured.
            ProcessParameters();
            programScript = new StringBuilder();
            CreateProgram();
            programWords = new List<string>();
            CreateProgramWords();
            List<CDPControl> programControlParameters = new List<CDPControl>();
            List<List<Utils.Point>> originalShapes = ProcessAlgorithm(programParameters, programControlParameters);
            transformationMatrix = new Matrix2D();
            List<IShapeBuilderConfiguration> splines = CreateSplines(originalShapes);
            CompositeShapeConfiguration builder = new CompositeShapeConfiguration(bioShapeType, splines);
            builder.ZOrder = zOrder;
            ResultingConfiguration = builder;
        }

        override protected void Cleanup()
        {
            flipY = true;
            waveLength = 0.0;
            waveWidth = 0.0;
            waveHeight = 0.0;
            waveOffset = 0.0;
            base.Cleanup();
        }

        override protected void CreateProgram()
        {
            // This is the script text for one wave segment; Process reads it through
            // CreateProgramWords before the base ProcessAlgorithm runs it.
            programScript.Append("1350 h 900 l 225 d 300 f ");
            programScript.Append("1 f h 2 control  2 l h 0 control  3 l d Add h 0 control  4 f h 2 div 0 control ");
            programScript.Append("0 0 moveto l 2 div 0 l 2 div h l h curve d hline l 2 div neg 0 l 2 div neg h neg l neg h neg curve d neg hline");
        }

        override protected List<List<Utils.Point>> ProcessAlgorithm(List<CDPParam> programParameters, List<CDPControl> programControlParameters)
        {
            List<List<Utils.Point>> resultPoints = new List<List<Utils.Point>>();
            List<List<Utils.Point>> curvePoints = base.ProcessAlgorithm(programParameters, programControlParameters);
            List<Utils.Point> current = curvePoints[0];
            double diameter = Utils.GeometricOperations.Distance(majorAxis, position) * 2;
            double segmentHeight = programParameters[1].CDPParamValue;
            // The count fills the axis length. For example, a diameter of 60 with a step of 7
            // gives 8.57, which truncates to 8. A step of 0, or one longer than the diameter,
            // still gives one segment.
            int count = 0;
            if (segmentHeight != 0)
                count = (int)System.Math.Abs(diameter / segmentHeight);
            count = System.Math.Max(count, 1);

            // Points are laid out along the x axis, then rotated to the direction from position to
            // majorAxis and moved by position - majorAxis + minorAxis.
            Matrix2D rotation = new Matrix2D();
            rotation.Rotate(System.Math.Atan2(majorAxis.Y - position.Y, majorAxis.X - position.X));
            rotation.Translate(position.Subtract(majorAxis).Add(minorAxis));
            double offset = programParameters[3].CDPParamValue;

            // In the first strand, each odd segment is pushed +offset and each later even one
            // -offset, which cancels the previous push. With step h and offset o, the copies start
            // at 0, h+o, 2h and 3h+o.
            for (int index = 0; index < count; ++index)
            {
                current = Offset(current, Utils.AlgebraicOperations.IsOdd(index) ? offset : index == 0 ? 0 : -offset, 0);
                resultPoints.Add(TransformPoint(current, rotation));
                current = Offset(current, segmentHeight, 0);
            }
            // After the loop the net stagger is o when count is even and 0 when it is odd.
            // Subtracting count*h, plus o for an even count, returns the template to x = 0 before
            // it is mirrored.
            current = Offset(current, Utils.AlgebraicOperations.IsOdd(count) ? -count * segmentHeight : (-count * segmentHeight) - offset, 0);
            current = Flip(current, false, true);
            // The mirrored strand uses the opposite stagger, with copies starting at o, h, 2h+o,
            // so the two strands alternate out of step. The result holds count shapes per strand,
            // first strand first.
            for (int index = 0; index < count; ++index)
            {
                current = Offset(current, !Utils.AlgebraicOperations.IsOdd(index) ? offset : -offset, 0);
                resultPoints.Add(TransformPoint(current, rotation));
                current = Offset(current, segmentHeight, 0);
            }
            return resultPoints;
        }

        override protected List<IShapeBuilderConfiguration> CreateSplines(List<List<Utils.Point>> shapes)
        {
            List<IShapeBuilderConfiguration> resultingShapes = base.CreateSplines(shapes);
            CDXMLEnvironment cdxmlEnvironment = (CDXMLEnvironment)(object)Environment;

            Color upperColor = null;
            Color lowerColor = null;

            if (dNACurveParameters.Count > 0)
            {
                upperColor = dNACurveParameters[0].Color;
                lowerColor = dNACurveParameters[dNACurveParameters.Count > 1 ? 1 : 0].Color;
            }

            for (int shapeIndex = 0; shapeIndex < resultingShapes.Count; shapeIndex++)
            {
                string gradientID = Element.Id + shapeIndex.ToString();
                SplineConfiguration spline = (SplineConfiguration)resultingShapes[shapeIndex];
                // Shapes in the second half (the mirrored strand) get the background fill. The
                // parity test gives its k-th shape the lower colour when k is even and the upper
                // colour when k is odd. For example, with 8 shapes, indices 4 to 7 get lower,
                // upper, lower, upper.
                if (shapeIndex >= resultingShapes.Count / 2)
                {
                    spline.FillColor = ConvertColor(cdxmlEnvironment.BackgroundColor);
                    bool drawUpperLine = false;
                    if (Utils.AlgebraicOperations.IsOdd(resultingShapes.Count / 2))
                        drawUpperLine = Utils.AlgebraicOperations.IsOdd(shapeIndex);
                    else
                        drawUpperLine = !Utils.AlgebraicOperations.IsOdd(shapeIndex);
                    if (dNACurveParameters.Count > 0)
                    {
                        Color upperOrLowerColor;
                        if (drawUpperLine)
                            upperOrLowerColor = lowerColor;
                        else
                            upperOrLowerColor = upperColor;
                        spline.Color = upperOrLowerColor;
                        if(shaded)
                        {
                            spline.IsShaded = Shaded;
                            spline.StrokeWidth = LineWidth;
                            spline.ConfigurationGradient = RadialGradient.GetOvalGradient(gradientID,Color.FadeRGB(upperOrLowerColor,fadePercent));
                        }                
                    }
                }
                else
                {
                    // First-strand shapes take the upper colour at even indices and the lower
                    // colour at odd ones, so each faces the other colour on the mirrored strand.
                    // When not shaded, they are filled with a faded copy of that colour.
                    bool drawUpperLine = false;
                    if (Utils.AlgebraicOperations.IsOdd(resultingShapes.Count / 2))
                        drawUpperLine = !Utils.AlgebraicOperations.IsOdd(shapeIndex + 1);
                    else
                        drawUpperLine = Utils.AlgebraicOperations.IsOdd(shapeIndex);
                    if (dNACurveParameters.Count > 0)
                    {
                        Color upperOrLowerColor;
                        if (drawUpperLine)
                            upperOrLowerColor = lowerColor;
                        else
                            upperOrLowerColor = upperColor;
                        spline.Color = upperOrLowerColor;
                        if(shaded)
                        {
                            spline.IsShaded = Shaded;
                            spline.StrokeWidth = LineWidth;
                            spline.ConfigurationGradient = RadialGradient.GetOvalGradient(gradientID,Color.FadeRGB(upperOrLowerColor,fadePercent));
                        }
                        else
                        {
                            spline.FillColor = Color.FadeRGB(upperOrLowerColor, fadePercent);
                            spline.Color = upperOrLowerColor;
                        }
                    }
                }
            }
            return resultingShapes;
        }
    }
}
