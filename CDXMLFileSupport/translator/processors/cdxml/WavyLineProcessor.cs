/*
 * Turns a wavy-line element into one open, round-capped spline. Process reads the head and tail
 * coordinates and asks the environment for wavy segments between them, using boldWidth. It then
 * sets the stroke width, colour and z-order. If any required attribute is missing, the result is
 * null.
 */
using System.Collections.Generic;
using translator;
using translator.graphics;
using translator.graphics.shapes.builders.configurations;
using translator.utils;
using translator.cdxml;

namespace translator.processors.cdxml
{
    /// <summary>
    /// Process a wavy line element
    /// Description: Describes an unbounded curve with undulating curvature
    /// </summary>
    /// <typeparam name="E">Environment object</typeparam>
    public class WavyLineProcessor<E> : CDXMLProcessor<E> where E : translator.Environment
    {
        /// <summary>
        /// Constructor to initalize the Processor
        /// </summary>
        public WavyLineProcessor()
        {
        }

        /// <summary>
        /// See superclass
        /// </summary>
        protected override void Process()
        {
            ParsedElement element = Element;

            // All three attributes must be present. LineWidth is only checked for here, because
            // the stroke width below comes from the lineWidth field.
            if ((element.HasAttribute("Head3D") && element.HasAttribute("Tail3D")) &&
                element.HasAttribute("LineWidth"))
            {
                Point headPoint = ParseCoords(element.GetAttribute("Head3D"), element);
                Point tailPoint = ParseCoords(element.GetAttribute("Tail3D"), element);
                
                // The environment generates the undulating segments between the two points.
                // boldWidth is passed along as the wave size parameter.
                List<SegmentConfiguration> segments = ((CDXMLEnvironment)(object)Environment).GetWavySegments(headPoint, tailPoint,
                    boldWidth);

                SplineConfiguration splineWavy = new SplineConfiguration(segments);
                splineWavy.StrokeWidth = lineWidth;
                splineWavy.Color = color;
                splineWavy.LineCap = LineCap.Round;
                splineWavy.ZOrder = zOrder;
                ResultingConfiguration = splineWavy;
            }
            else
            {
                // A missing attribute produces no shape at all, not an error.
                ResultingConfiguration = null;
            }
        }       
    }
}
