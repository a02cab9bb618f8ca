/*
 * Builds the drawing configuration for a CDXML bracket element. Process reads the BracketType
 * attribute and the first two bounding-box points, and derives the bracket's length and angle from
 * them. It hands these to one of three builders, which return the outline as segments, an arc or
 * cubic curves. That outline is wrapped in one bevel-joined spline inside a composite shape. The
 * two points are kept in fields, so the builders and point helpers give correct results only when
 * called from Process after those fields are set.
 */
using System;
using System.Collections.Generic;
using translator.cdxml;
using translator.graphics.gradients;
using translator.graphics.shapes.builders.configurations;
using translator.utils;

namespace translator.processors.cdxml
{
	public class BracketsProcessor<E> : CDXMLProcessor<E> where E : Environment
    {
        /// <summary>
        /// Name given to the composite shape this processor returns.
        /// </summary>
        private const string BRACKET = "Bracket";
		private const int BRACKET_DEFAULT_VALUE_ANGLE = 0;

		/// <summary>
		/// Fraction of the brace offset at which each Bezier control point is placed, so controls
		/// sit at about 45% of the distance used for the matching end point.
		/// </summary>
		private const double BRACE_LIP_SCALE_FACTOR = 0.448030000000000040;

		/// <summary>
		/// Divides the bracket length to size both the square-bracket lips and the curly-brace
		/// offset; e.g. a 64-unit curly bracket gets an offset of 4.
		/// </summary>
		private const int CURLY_BRACKET_OFFSET_FACTOR = 16;

		/// <summary>
		/// Quarter turn added to the bracket angle so lips stand perpendicular to the bracket line;
		/// the middle of a curly brace subtracts it instead, pointing its tip to the opposite side
		/// from the lips.
		/// </summary>
		private const double BRACKET_AND_BRACE_LIP_ANGLE = Math.PI / 2;

		/// <summary>
		/// Sixth of a turn, used to place the point whose distance from beginPoint becomes the
		/// parenthesis arc radius.
		/// </summary>
		private const double PARENTHESIS_LIP_ANGLE = Math.PI / 3;

		private const int UPPER_BELOW_BRACE_NUMBER_OF_POINTS = 4;

		private const int CENTER_BRACE_NUMBER_OF_POINTS = 6;

		/// <summary>
		/// Indices into the four-point array for each end curve of a curly brace: start, two Bezier
		/// control points, end.
		/// </summary>
		private const int UPPER_BELOW_BRACE_FIRST_POINT = 0;
		private const int UPPER_BELOW_BRACE_FIRST_CONTROL_POINT = 1;
		private const int UPPER_BELOW_BRACE_SECOND_CONTROL_POINT = 2;
		private const int UPPER_BELOW_BRACE_LAST_POINT = 3;

		/// <summary>
		/// Indices into the six-point array for the middle of a curly brace; CONTROL_POINT_2 is
		/// shared by both middle curves.
		/// </summary>
		private const int CENTER_BRACE_CENTER_OUT_POINT = 0;
		private const int CENTER_BRACE_CENTER_TOP_POINT = 1;
		private const int CENTER_BRACE_CENTER_CONTROL_POINT_1 = 2;
		private const int CENTER_BRACE_CENTER_CONTROL_POINT_2 = 3;
		private const int CENTER_BRACE_CENTER_CONTROL_POINT_3 = 4;
		private const int CENTER_BRACE_CENTER_BOTTOM_POINT = 5;

        /// <summary>
        /// Set at the start of every Process call and read by the builders below; only the first
        /// two bounding-box points become beginPoint and endPoint.
        /// </summary>
        private List<Point> boundingBox;
        private String bracketType; 
        private Point beginPoint;
        private Point endPoint;

		public BracketsProcessor()
			: base()
        {
        }

        protected override void Process()
        {
            CDXMLEnvironment environment = (CDXMLEnvironment)(object)Environment;
			ParsedElement element = Element;

            List<SegmentConfiguration> segments = new List<SegmentConfiguration>();
            List<IShapeBuilderConfiguration> shapes = new List<IShapeBuilderConfiguration>();
            IShapeBuilderConfiguration result = null;
            SplineConfiguration spline = null;

            // May be null; then no spline is added and the composite is returned empty.
            bracketType = element.GetAttribute("BracketType");

			// ParsePoints must yield at least two points, or the indexing below throws.
			boundingBox = ParsePoints(BoundingBox, element);
            beginPoint = boundingBox[0];
            endPoint = boundingBox[1];

            // Length and direction of the bracket line, passed to every builder.
            double bracketSize = GeometricOperations.Distance(beginPoint, endPoint);
			double bracketAngle = GeometricOperations.Angle(beginPoint, endPoint);

            // Comparison ignores case; a value other than the three known types leaves segments as
            // the empty list, so an empty spline is still added.
            if (bracketType != null)
            {
                if (StringUtils.EqualsIgnoreCase(bracketType, "Square"))
                {
                    segments = ProcessSquareBracket(bracketSize, bracketAngle);
                }
                else if (StringUtils.EqualsIgnoreCase(bracketType, "Round"))
                {
                    segments = ProcessRoundedBracket(bracketSize, bracketAngle);
                }
                else if (StringUtils.EqualsIgnoreCase(bracketType, "Curly"))
                {
                    segments = ProcessCurlyBracket(bracketSize, bracketAngle);
                }

                // Añadimos el spline correspondiente al bracket
                spline = new SplineConfiguration(segments);
                spline.Color = color;
                spline.StrokeWidth = lineWidth;
                spline.LineJoin = LineJoin.Bevel;
                shapes.Add(spline);
            }
            
			// Created even when no shape was added, so every element yields a result.
			result = new CompositeShapeConfiguration(BRACKET, shapes);
			((CompositeShapeConfiguration)result).ZOrder =	zOrder;

            ResultingConfiguration = result;
        }

        private List<SegmentConfiguration> ProcessSquareBracket(double bracketSize, double bracketAngle)
        {
            List<SegmentConfiguration> result = new List<SegmentConfiguration>();

			// Lip length grows with bracket length plus half the stroke; e.g. size 40 and
			// lineWidth 1 give (40 + 8) / 16 + 0.5 = 3.5.
			double squareBracketLipOffSet = (bracketSize + 8) / CURLY_BRACKET_OFFSET_FACTOR;
			squareBracketLipOffSet += lineWidth / 2;

            double lipAngle = bracketAngle + BRACKET_AND_BRACE_LIP_ANGLE;

			// Both lips are offset to the same side, a quarter turn from the bracket angle.
			Point upLip = GeometricOperations.Offset(beginPoint, lipAngle, squareBracketLipOffSet);
			Point bottomLip = GeometricOperations.Offset(endPoint, lipAngle, squareBracketLipOffSet);

            // Order matters: the three segments form one open path upLip, beginPoint, endPoint,
            // bottomLip.
            result.Add(new SegmentConfiguration(upLip, beginPoint));
            result.Add(new SegmentConfiguration(beginPoint, endPoint));
            result.Add(new SegmentConfiguration(endPoint, bottomLip));

            return result;
        }

        private List<SegmentConfiguration> ProcessRoundedBracket(double bracketSize, double bracketAngle)
        {
            List<SegmentConfiguration> result = new List<SegmentConfiguration>();

			double roundBracketLipAngle = bracketAngle +PARENTHESIS_LIP_ANGLE;
			// The arc radius is the distance from beginPoint to a point placed bracketSize away at
			// a sixth of a turn off the bracket line.
			Point roundBracketLip = GeometricOperations.Offset(beginPoint, roundBracketLipAngle, bracketSize);
			double roundBracketHeight = GeometricOperations.Distance(beginPoint, roundBracketLip);
			bool forceOrientation = false;
			bool clockwise = true;

			// One arc from beginPoint to endPoint with equal radii, zero rotation,
			// forceOrientation false and clockwise true.
			result.Add(new ArcConfiguration(beginPoint, endPoint, roundBracketHeight, roundBracketHeight,
                0, forceOrientation, clockwise));

            return result;
        }

        private List<SegmentConfiguration> ProcessCurlyBracket(double bracketSize, double bracketAngle)
        {
            List<SegmentConfiguration> result = new List<SegmentConfiguration>();

            // Vertice que forma un angulo recto con la bounding box
	        Point auxiliary2Point = new Point(endPoint.X + (beginPoint.Y - endPoint.Y), 
				            endPoint.Y + (beginPoint.X - endPoint.X));
            
            // Angulo de ataque para los vertices de las curvas de B-Spline 
			double entryPointAngle = GeometricOperations.Angle(auxiliary2Point, endPoint);

            // Altura del punto de unión para comenzar con las curvas de B-Spline
			double curveBeginHightLocationValue = -(bracketSize / CURLY_BRACKET_OFFSET_FACTOR);

            // Punto de unión para comenzar con las curvas de B-Spline
            Point brace2Start = GeometricOperations.Offset(endPoint, entryPointAngle, 
                curveBeginHightLocationValue);

            // Radio del arco generado por el origen de la figura B-Spline 
			double braceRayLength = GeometricOperations.Distance(brace2Start, endPoint);
		
            // Adquiere un par de grupos con 4 puntos cada uno. Uno al lado superior ó izquierdo de la línea, y otro al lado
			// inferior ó derecho de la bounding box
			bool curlyBracketUpperPoints = true;
            // The first group is anchored at endPoint and the second at beginPoint.
            Point[] firstBrace = ObtainPointsForUpperOrBelowBrace(bracketAngle, 
				            braceRayLength, curlyBracketUpperPoints);
            // The assignment inside the argument passes false and leaves the local set to false.
            Point[] secondBrace = ObtainPointsForUpperOrBelowBrace(bracketAngle, 
				            braceRayLength, curlyBracketUpperPoints = false);

            // Obtiene un grupo con los puntos de la parte central de la curva
            Point[] thirdBrace = ObtainPointsForCenterBrace(bracketSize, bracketAngle, 
                braceRayLength);

            // The six pieces form one continuous path, each starting where the previous one ended:
            // the endPoint lip curve, a straight run to the middle, two curves out to the tip and
            // back, another straight run, then the beginPoint lip curve.
            result.Add(new CubicCurveConfiguration(firstBrace[UPPER_BELOW_BRACE_FIRST_POINT], 
                firstBrace[UPPER_BELOW_BRACE_LAST_POINT], 
                firstBrace[UPPER_BELOW_BRACE_FIRST_CONTROL_POINT], 
                firstBrace[UPPER_BELOW_BRACE_SECOND_CONTROL_POINT]));
            result.Add(new SegmentConfiguration(firstBrace[UPPER_BELOW_BRACE_LAST_POINT], 
                thirdBrace[CENTER_BRACE_CENTER_TOP_POINT]));
            result.Add(new CubicCurveConfiguration(thirdBrace[CENTER_BRACE_CENTER_TOP_POINT], 
                thirdBrace[CENTER_BRACE_CENTER_OUT_POINT], 
                thirdBrace[CENTER_BRACE_CENTER_CONTROL_POINT_1], 
                thirdBrace[CENTER_BRACE_CENTER_CONTROL_POINT_2]));
            // Reuses CONTROL_POINT_2 as its first control, the same point the previous curve used
            // as its second control.
            result.Add(new CubicCurveConfiguration(thirdBrace[CENTER_BRACE_CENTER_OUT_POINT], 
                thirdBrace[CENTER_BRACE_CENTER_BOTTOM_POINT], 
                thirdBrace[CENTER_BRACE_CENTER_CONTROL_POINT_2], 
                thirdBrace[CENTER_BRACE_CENTER_CONTROL_POINT_3]));
            result.Add(new SegmentConfiguration(thirdBrace[CENTER_BRACE_CENTER_BOTTOM_POINT], 
                secondBrace[UPPER_BELOW_BRACE_FIRST_POINT]));
            result.Add(new CubicCurveConfiguration(secondBrace[UPPER_BELOW_BRACE_FIRST_POINT], 
                secondBrace[UPPER_BELOW_BRACE_LAST_POINT], 
                secondBrace[UPPER_BELOW_BRACE_FIRST_CONTROL_POINT], 
                secondBrace[UPPER_BELOW_BRACE_SECOND_CONTROL_POINT]));

            return result;
        }

        /// <summary>
        /// Returns the four points of one end curve. For the upper group, based at endPoint, the
        /// curve starts braceLipOffset out at lipAngle and ends braceLipOffset back along the line.
        /// For the lower group, based at beginPoint, the roles swap: it starts on the line and ends
        /// at the lip, matching the direction of the overall path. Controls lie on the same rays at
        /// BRACE_LIP_SCALE_FACTOR of the offset.
        /// </summary>
        private Point[] ObtainPointsForUpperOrBelowBrace(double bracketAngle, double braceLipOffset, 
            bool isUpperBrace)  
        {
            double lipAngle = bracketAngle + BRACKET_AND_BRACE_LIP_ANGLE;

            Point[] braceCurve = new Point[UPPER_BELOW_BRACE_NUMBER_OF_POINTS];

            braceCurve[UPPER_BELOW_BRACE_FIRST_POINT] = GeometricOperations.Offset(isUpperBrace ? endPoint : beginPoint, 
                isUpperBrace ? lipAngle : bracketAngle, braceLipOffset);

            braceCurve[UPPER_BELOW_BRACE_FIRST_CONTROL_POINT] = GeometricOperations.Offset(isUpperBrace ? endPoint : beginPoint, 
                isUpperBrace ? lipAngle : bracketAngle, braceLipOffset * BRACE_LIP_SCALE_FACTOR);
            
            braceCurve[UPPER_BELOW_BRACE_SECOND_CONTROL_POINT] = GeometricOperations.Offset(isUpperBrace ? endPoint : beginPoint, 
                isUpperBrace ? bracketAngle : lipAngle, isUpperBrace ? -braceLipOffset * BRACE_LIP_SCALE_FACTOR : braceLipOffset * BRACE_LIP_SCALE_FACTOR);
            
            braceCurve[UPPER_BELOW_BRACE_LAST_POINT] = GeometricOperations.Offset(isUpperBrace ? endPoint : beginPoint, 
                isUpperBrace ? bracketAngle : lipAngle, isUpperBrace ? -braceLipOffset : braceLipOffset);

            return braceCurve;
        }

        /// <summary>
        /// Returns the six points of the brace middle, all measured from the point bracketSize/2
        /// along the line from beginPoint. The OUT tip lies braceLipOffset away at bracketAngle
        /// minus a quarter turn. TOP and BOTTOM lie braceLipOffset forward and backward along the
        /// line, with controls at BRACE_LIP_SCALE_FACTOR of those distances.
        /// </summary>
        private Point[] ObtainPointsForCenterBrace(double bracketSize, double bracketAngle, 
            double braceLipOffset)
        {
            double lipAngle = bracketAngle - BRACKET_AND_BRACE_LIP_ANGLE;

            Point[] braceCurve = new Point[CENTER_BRACE_NUMBER_OF_POINTS];

            Point braceCenterPoint = GeometricOperations.Offset(beginPoint, bracketAngle, bracketSize/2);

            braceCurve[CENTER_BRACE_CENTER_OUT_POINT] = GeometricOperations.Offset(braceCenterPoint, 
                lipAngle, braceLipOffset);
            
            braceCurve[CENTER_BRACE_CENTER_TOP_POINT] = GeometricOperations.Offset(braceCenterPoint, 
                bracketAngle, braceLipOffset);
            
            braceCurve[CENTER_BRACE_CENTER_CONTROL_POINT_1] = GeometricOperations.Offset(braceCenterPoint, 
                bracketAngle, braceLipOffset * BRACE_LIP_SCALE_FACTOR);
            
            braceCurve[CENTER_BRACE_CENTER_CONTROL_POINT_2] = GeometricOperations.Offset(braceCenterPoint, 
                lipAngle, braceLipOffset * BRACE_LIP_SCALE_FACTOR);
            
            braceCurve[CENTER_BRACE_CENTER_CONTROL_POINT_3] = GeometricOperations.Offset(braceCenterPoint, 
                bracketAngle, -(braceLipOffset * BRACE_LIP_SCALE_FACTOR));
            
            braceCurve[CENTER_BRACE_CENTER_BOTTOM_POINT] = GeometricOperations.Offset(braceCenterPoint, 
                bracketAngle, -braceLipOffset);

            return braceCurve;
        }
    }
}
