/*
 * Builds a fixed outline shape from a hard-coded drawing script and restyles the splines made for
 * it. CreateProgram only appends text to programScript: first a long list of numbers, then the
 * curvepoints keyword, then a run of moveto/lineto pairs that each give one short straight stroke.
 * CreateSplines receives point lists, takes the splines the base class builds for them, and
 * changes them. The first spline becomes an open, wide, solid stroke, and a thinner copy in the
 * background colour is appended. The Dashed and Shaded flags then change the other splines and the
 * first spline.
 */
using System;
using System.Collections.Generic;
using translator;
using translator.graphics.gradients;
using translator.graphics.shapes.builders.configurations;
using translator.utils;
using translator.cdxml;

namespace translator.processors.cdxml
{
    /// <summary>
    /// Process a transfer RNA element
    /// Description: Hydrogen Bond renderings
    /// </summary>
    /// <typeparam name="E">Environment object</typeparam> 
    public class TRNAProcessor<E> : BioShapeProcessor<E> where E : translator.Environment
    {
        /// <summary>
        /// Constructor to initalize the Processor
        /// </summary>
        public TRNAProcessor()
        {
        }

        /// <summary>
        ///   See superclass
        /// </summary>
        protected override void CreateProgram()
        {
            // Every appended chunk ends with a space, so tokens stay separated once the chunks are
            // joined. This chunk is only numbers, in the order the curvepoints keyword that
            // follows will see them.
            programScript.Append("206.63 280.09 206.63 280.09 206.63 280.09 206.88 217.34 206.88 217.34 206.88 217.34 206.75 192.22 185.75 192.22 185.75 192.22 133.13 192.22 133.13 192.22 133.13 192.22 125.45 210.7 102.25 204.72 82.38 199.59 81.88 168.22 101.13 160.09 119.58 152.31 130.5 167.72 130.5 167.72 130.5 167.72 189.63 167.97 189.63 167.97 189.63 167.97 206.75 168.22 206.5 152.97 206.5 152.97 206.88 62.09 206.88 62.09 206.88 62.09 187.88 51.72 196.75 29.97 203.65 13.06 231 11.84 239.38 28.59 249.88 49.59 231.25 61.59 231.25 61.59 231.25 61.59 231.25 152.34 231.25 152.34 231.25 159.11 251.32 149.12 258.13 157.34 266.5 167.47 244.75 185.47 254.88 185.47 254.88 185.47 310.25 185.72 310.25 185.72 310.25 185.72 321.9 165.18 343.75 176.59 357.63 183.84 361.13 206.97 346.13 216.97 324.81 231.18 311.13 210.09 311.13 210.09 311.13 210.09 243.88 210.22 243.88 210.22 243.88 210.22 231 209.72 231 217.97 231 217.97 231.13 320.22 231.13 320.22 231.13 320.22 ");
            programScript.Append("curvepoints ");
            // In the pairs from here down to the 88.1 stroke, moveto and lineto share one y value
            // and both use the x values 228.38 and 209.13. Each pair is therefore a horizontal
            // stroke of the same length.
            programScript.Append("228.38 278.22 moveto ");
            programScript.Append("209.13 278.22 lineto ");
            programScript.Append("228.38 267.3 moveto ");
            programScript.Append("209.13 267.3 lineto ");
            programScript.Append("228.38 256.37 moveto ");
            programScript.Append("209.13 256.37 lineto ");
            programScript.Append("228.38 245.45 moveto ");
            programScript.Append("209.13 245.45 lineto ");
            programScript.Append("228.38 234.52 moveto ");
            programScript.Append("209.13 234.52 lineto ");
            programScript.Append("228.38 223.59 moveto ");
            programScript.Append("209.13 223.59 lineto ");
            programScript.Append("228.38 131.8 moveto ");
            programScript.Append("209.13 131.8 lineto ");
            programScript.Append("228.38 120.87 moveto ");
            programScript.Append("209.13 120.87 lineto ");
            programScript.Append("228.38 109.95 moveto ");
            programScript.Append("209.13 109.95 lineto ");
            programScript.Append("228.38 99.02 moveto ");
            programScript.Append("209.13 99.02 lineto ");
            programScript.Append("228.38 88.1 moveto ");
            programScript.Append("209.13 88.1 lineto ");
            // From here on, each pair keeps x fixed and changes only y, so these strokes are
            // vertical. The last four strokes use a shorter y range than the five before them.
            programScript.Append("298.35 188.09 moveto ");
            programScript.Append("298.35 207.34 lineto ");
            programScript.Append("287.42 188.09 moveto ");
            programScript.Append("287.42 207.34 lineto ");
            programScript.Append("276.5 188.09 moveto ");
            programScript.Append("276.5 207.34 lineto ");
            programScript.Append("265.57 188.09 moveto ");
            programScript.Append("265.57 207.34 lineto ");
            programScript.Append("254.65 188.09 moveto ");
            programScript.Append("254.65 207.34 lineto ");
            programScript.Append("174.55 170.59 moveto ");
            programScript.Append("174.55 189.85 lineto ");
            programScript.Append("163.62 170.59 moveto ");
            programScript.Append("163.62 189.85 lineto ");
            programScript.Append("152.7 170.6 moveto ");
            programScript.Append("152.7 189.85 lineto ");
            programScript.Append("141.77 170.59 moveto ");
            programScript.Append("141.77 189.84 lineto ");
        }

        /// <summary>
        ///   See superclass
        /// </summary>
        protected override List<IShapeBuilderConfiguration> CreateSplines(List<List<Point>> shapes)
        {
            // The base list is restyled in place. Index 0 must exist and be a SplineConfiguration,
            // because the casts below throw otherwise.
            List<IShapeBuilderConfiguration> splines = base.CreateSplines(shapes);
            // The cast goes through object because a generic environment of type E cannot be cast
            // straight to CDXMLEnvironment. It throws InvalidCastException if the environment is
            // some other kind.
            CDXMLEnvironment environment = (CDXMLEnvironment)(object)Environment;

            ((SplineConfiguration)splines[0]).IsClosed = false;

            SplineConfiguration spline = (SplineConfiguration)splines[0];
            // This drops the final segment of the first spline. With an empty segment list the
            // index is -1 and the call throws ArgumentOutOfRangeException.
            spline.Segments.Remove(spline.Segments[spline.Segments.Count - 1]);
            spline.IsDashed = false;
            // The main stroke is three times the element width, for example 3 when Width is 1.
            spline.StrokeWidth = 3 * Width;

            // The copy is built after the removal, so it follows the same shortened path at one
            // third of the main stroke's width.
            SplineConfiguration highLine = new SplineConfiguration(spline.Segments);
            highLine.StrokeWidth = Width;
            highLine.Color = ConvertColor(environment.BackgroundColor);
            highLine.LineJoin = LineJoin.Miter;
            highLine.LineCap = LineCap.Round;
            highLine.IsDashed = false;
            // It is appended last, so from here on the highLine is the final entry in the list.
            splines.Add(highLine);

            if (Dashed)
            {
                // The bounds skip index 0 (the main stroke) and the last index (the highLine just
                // added). If the base returned five splines, Count is now six and i runs from 1 to
                // 4. If it returned one spline, nothing is dashed.
                for (int i = 1; i < splines.Count - 1; i++)
                {
                    SplineConfiguration dash = (SplineConfiguration)splines[i];
                    dash.IsDashed = true;
                    dash.DashLength = hashSpacing;
                }
            }
            if (Shaded)
            {
                spline.IsFill = false;
                spline.IsShaded = Shaded;
                // The gradient is keyed by the element's id and uses the element colour faded by
                // fadePercent. It replaces the plain fill turned off above.
                spline.ConfigurationGradient = RadialGradient.GetOvalGradient(Element.Id, translator.graphics.Color.FadeRGB(Color, fadePercent));
            }

            return splines;
        }
    }    
}
