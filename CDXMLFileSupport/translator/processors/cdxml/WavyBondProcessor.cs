using System;
using System.Collections.Generic;
using translator;
using translator.graphics.shapes.builders.configurations;
using translator.utils;
using translator.cdxml;
using translator.graphics;

namespace translator.processors.cdxml
{
    /// <summary>
    /// Process a wavy bond element
    /// Description: Wavy Parallel Bond
    /// </summary>
    /// <typeparam name="E">Environment object</typeparam>
    public class WavyBondProcessor<E> : BondProcessor<E> where E : translator.Environment
    {
        /// <summary>
        /// The value of how precised the comparison will be calculated is theComparisonPrecision
        /// </summary>
        private static double theComparisonPrecision = 1e-5;

        /// <summary>
        /// Constructor to initalize the Processor
        /// </summary>
        public WavyBondProcessor()
        {
        }

        /// <summary>
        ///   See superclass
        /// </summary>
        protected override void Process()
        {
            // The cast goes through object because E is only constrained to
            // translator.Environment. A CDXMLEnvironment is assumed here, and any other
            // environment makes the cast throw.
            CDXMLEnvironment environment = (CDXMLEnvironment)(object)Environment;
            
            // The join points must be set first, since pointBeginCenter and pointEndCenter drive
            // the wave segments and every later distance check.
            InitializeBondJoinPoints();

            List<SegmentConfiguration> segments = environment.GetWavySegments(pointBeginCenter, pointEndCenter,
                boldWidth);

            IShapeBuilderConfiguration splineWavy = new SplineConfiguration(segments);

            // Each cross bond cuts a gap into the wave where it passes. With no cross bonds the
            // single spline is used unchanged.
            List<ParsedElement> crossBonds = environment.GetCrossBonds(Element.Id);
            if (crossBonds != null)
            {
                List<IShapeBuilderConfiguration> configurations = new List<IShapeBuilderConfiguration>();
                configurations.Add(splineWavy);

                foreach (ParsedElement crossBond in crossBonds)
                {
                    // Each cross bond works on the pieces left by the previous one, so several
                    // crossings cut successive gaps.
                    configurations=CrossWavyBondProcess(configurations, crossBond);
                }
                splineWavy = new CompositeShapeConfiguration("Wavy Bond", configurations);
            }

            // Styling is applied after the optional wrapping, so it lands on whichever
            // configuration is returned, single spline or composite.
            splineWavy.IsFill = false;
            splineWavy.Color = Color;
            splineWavy.StrokeWidth = LineWidth;
            splineWavy.ZOrder = zOrder;
            ResultingConfiguration = splineWavy;
        }

        /// <summary>
        /// Bond are crossed in the drawing, so after the bond process we need to process the
        /// crossed bonds. The elements are removed from all leves of the beginning point to the
        /// crossed bond element.
        /// </summary>
        /// <param name="configurations">The configurations already processed in the bond process method</param>
        /// <param name="crossBond">The crossed bond</param>
        /// <returns>The configurations</returns>
        private List<IShapeBuilderConfiguration> CrossWavyBondProcess(
            List<IShapeBuilderConfiguration> configurations, ParsedElement crossBond)
        {
            CDXMLEnvironment environment = (CDXMLEnvironment)(object)Environment;

            List<IShapeBuilderConfiguration> newConfigurations = null;

            if (crossBond.HasAttribute("B"))
            {
                Point temporaryLeft2 = new Point(environment.GetOverlapJoinPointLeft2(crossBond.Id));
                Point temporaryRight2 = new Point(environment.GetOverlapJoinPointRight2(crossBond.Id));
                Point temporaryLeft1 = new Point(environment.GetOverlapJoinPointLeft1(crossBond.Id));
                Point temporaryRight1 = new Point(environment.GetOverlapJoinPointRight1(crossBond.Id));

                double order = double.Parse(crossBond.GetAttribute("Order"));
                // For order above 1, all four overlap join points are shifted by the same amount
                // in one direction, the double position offset plus the line width. That moves the
                // gap accordingly.
                if (order > 1)
                {
                    double offset = CalculateDoublePositionOffset(crossBond, Element);
                    offset += lineWidth;

                    double angle = GeometricOperations.Angle(temporaryRight2, temporaryLeft2);

                    temporaryLeft2 = GeometricOperations.Offset(temporaryLeft2, angle, offset);
                    temporaryRight2 = GeometricOperations.Offset(temporaryRight2, angle, offset);
                    temporaryLeft1 = GeometricOperations.Offset(temporaryLeft1, angle, offset);
                    temporaryRight1 = GeometricOperations.Offset(temporaryRight1, angle, offset);
                }


                // The gap runs between the points where the wavy bond's center line crosses the
                // two diagonals of the overlap area, Left2 to Right1 and Right2 to Left1.
                Point crossPointOne = GeometricOperations.Intersection(pointBeginCenter, pointEndCenter, temporaryLeft2, temporaryRight1);
                Point crossPointTwo = GeometricOperations.Intersection(pointBeginCenter, pointEndCenter, temporaryRight2, temporaryLeft1);


                double crossPointOneDistance = GeometricOperations.Distance(pointBeginCenter, crossPointOne);
                double crossPointTwoDistance = GeometricOperations.Distance(pointBeginCenter, crossPointTwo);

                // RemoveSegments expects the nearer distance from pointBeginCenter first, so the
                // pair is ordered here.
                if (crossPointOneDistance < crossPointTwoDistance)
                {
                    newConfigurations = RemoveSegments(configurations, crossPointOneDistance, crossPointTwoDistance);
                }
                else
                {
                    newConfigurations = RemoveSegments(configurations, crossPointTwoDistance, crossPointOneDistance);
                }
            }
            return newConfigurations;
        }

        /// <summary>
        /// Remove the shapes from all levels beginning with 0. The long each removed
        /// element of a shape level could lead to a closed shape, which was not desired.
        /// </summary>
        /// <param name="configurations">The configurations to be cleaned</param>
        /// <param name="beginDistance">Distance to begin with cleaning</param>
        /// <param name="endDistance">Distance to end with cleaning</param>
        private List<IShapeBuilderConfiguration> RemoveSegments(List<IShapeBuilderConfiguration> configurations, double beginDistance, double endDistance)
        {
            List<IShapeBuilderConfiguration> newConfigurations = new List<IShapeBuilderConfiguration>();
            List<SegmentConfiguration> segments = null;

            double slope = GeometricOperations.Slope(pointBeginCenter.X, pointBeginCenter.Y, pointEndCenter.X, pointEndCenter.Y);
            foreach (IShapeBuilderConfiguration configuration in configurations)
            {
                segments = new List<SegmentConfiguration>();
               
                // Every configuration is cast to SplineConfiguration. RemoveSegments only outputs
                // those, so chained calls keep this true.
                foreach (SegmentConfiguration segment in ((SplineConfiguration)configuration).Segments)
                {
                    // Segment ends are projected onto the center line, so their distances share
                    // one axis with beginDistance and endDistance.
                    double segmentBeginDistance = GeometricOperations.Distance(pointBeginCenter, CalculateWavyIntersectionPoint(segment.BeginPoint));
                    double segmentEndDistance = GeometricOperations.Distance(pointBeginCenter, CalculateWavyIntersectionPoint(segment.EndPoint));
                    double Offset = 0.0;

                    if (Math.Abs(slope) >= 0 && Math.Abs(slope)< 1)
                    {
                        // An Offset of 1 widens the cut on both sides. A segment is kept only if
                        // it ends more than 1 before the gap or begins more than 0.5 after it.
                        // Example: with a gap of 10 to 20, a segment ending at 9.5 is removed, and
                        // one beginning at 20.4 is removed too.
                        Offset = 1.0;
                    }
                    if ((((segmentEndDistance + Offset) < beginDistance) || (((segmentBeginDistance - Offset/2) > endDistance))))
                    {
                        segments.Add(segment);
                        
                    }
                    else
                    {
                        // Closing the current run at a removed segment keeps the pieces on both
                        // sides as separate splines, so the gap is never bridged.
                        if (segments.Count > 0)
                        {
                            newConfigurations.Add(new SplineConfiguration(segments));                            
                            segments = new List<SegmentConfiguration>();
                        }
                    }
                }
                if (segments.Count > 0)
                {
                    newConfigurations.Add(new SplineConfiguration(segments));
                }
            }
            return newConfigurations;
        }

        /// <summary>
        /// Calculate the point on the line where the wavy parts have to be placed
        /// </summary>
        /// <param name="wavyBeginPoint"></param>
        /// <returns></returns>
        private Point CalculateWavyIntersectionPoint(Point wavyBeginPoint)
        {
            double angle = GeometricOperations.Angle(pointBeginCenter, pointEndCenter);
            // A point one unit away along the perpendicular defines a perpendicular through
            // wavyBeginPoint. Its intersection with the center line is the projection of that
            // point.
            Point wavyEnd = GeometricOperations.Offset(wavyBeginPoint, angle + (Math.PI * 0.5), 1);
            return GeometricOperations.Intersection(pointBeginCenter, pointEndCenter, wavyBeginPoint, wavyEnd);
        }

        /// <summary>
        ///   See superclass
        /// </summary>
        protected override void Cleanup()
        {
            base.Cleanup();
        }
    }

     /// <summary>
     /// comparator for segments.
     /// </summary>
     public class Comparator : IComparer<SegmentConfiguration>
     {
         /// <summary>
         /// Compares two segments by comparing the segments
         /// first points.
         /// </summary>
         /// <param name="firstElement">First element</param>
         /// <param name="newElement">second element</param>
         /// <returns>Comparison result</returns>
         public int Compare(SegmentConfiguration firstElement, SegmentConfiguration newElement)
         {
             // Segments are ordered by the X of their begin points. Equal X returns 1, not 0.
             double first = firstElement.BeginPoint.X;
             double second = newElement.BeginPoint.X;
             int result = 0;
             if (first > second)
             {
                 result = 1;
             }
             else if (first < second)
             {
                 result = -1;
             }
             else
             {
                 result = 1;
             }
             return result;
         }
     }
}
