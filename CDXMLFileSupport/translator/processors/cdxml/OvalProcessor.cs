/*
 * Turns a CDXML oval element into a composite shape configuration: a closed spline approximating
 * the ellipse, filled, dashed or shaded by the element's flags, and optionally preceded by a
 * shadow shape. Process keeps untouched copies of the center and axis ends, widens a solid outline
 * by half the line width, and maps the ellipse through the element's matrix and back. CreateShadow
 * uses the untouched copies to shift the same ellipse and cut the original out of it, so only the
 * shadow's rim remains.
 */
using System;
using System.Collections.Generic;
using translator.utils;
using translator.cdxml;
using translator.graphics.shapes.builders.configurations;
using translator.graphics.gradients;

namespace translator.processors.cdxml {
    public class OvalProcessor<E> : CommonCircleProcessor<E> where E : Environment {
        const int TOP_LEFT_CORNER = 0;
        const int BOTTOM_RIGHT_CORNER = 1;
        /// <summary>
        /// Copies of the axis ends and center are taken at the start of Process, before the
        /// line-width offset, so the shadow follows the unwidened ellipse.
        /// </summary>
        protected Point shadowMajorAxisEnd;
        protected Point shadowMinorAxisEnd;
        protected Matrix3D shadowMatrix;
        protected Point shadowCenter;

        public OvalProcessor() {
        }

        /// <see cref="TranslationUnit.Cleanup()"/>
        protected override void Cleanup() {
            shadowCenter = null;
            shadowMajorAxisEnd = null;
            shadowMinorAxisEnd = null;
            shadowMatrix = null;
            matrix = null;
            inverseMatrix = null;
            base.Cleanup();
        }

        /// <see cref="TranslationUnit.Process()"/>
        protected override void Process() {
            CDXMLEnvironment cdxmlEnvironment = (CDXMLEnvironment)(object)Environment;

            IShapeBuilderConfiguration shapeConfiguration = null;

            List<IShapeBuilderConfiguration> configurations = new List<IShapeBuilderConfiguration>();
            ParsedElement currentClassElement = Element;

            // These copies must be made before majorAxisEnd and minorAxisEnd are moved below,
            // because CreateShadow needs the original positions.
            shadowMajorAxisEnd = new Point(MajorAxisEnd);
            shadowMinorAxisEnd = new Point(MinorAxisEnd);
            shadowCenter = new Point(center);

            double majorAxisAngle = GeometricOperations.Angle(majorAxisEnd.X, majorAxisEnd.Y, center.X, center.Y);
            double minorAxisAngle = GeometricOperations.Angle(minorAxisEnd.X, minorAxisEnd.Y, center.X, center.Y);

            /*
             * Computes an offset in both axis to center the border in the radius
             */
            if ( !Dashed ) {
                // Dashed outlines are not widened. For solid ones, each axis end moves half the
                // line width along its own angle from the center; for example, a line width of 2
                // shifts each end by 1.
                majorAxisEnd = GeometricOperations.Offset(majorAxisEnd, majorAxisAngle, lineWidth / 2);
                minorAxisEnd = GeometricOperations.Offset(minorAxisEnd, minorAxisAngle, lineWidth / 2);
            }
            
            /*
             * Repositions the shape when belongs to a parent object (groups)
             */
            Point transformedCenter = GetMatrix().Transform(center);
            Point transformedMajorAxis = GetMatrix().Transform(majorAxisEnd);
            List<Point> points = CalculateTransformedOvalPoints(transformedCenter, transformedMajorAxis, 1);
            foreach (Point p in points) {
                // Each point is mapped back through the inverse matrix and overwritten in place,
                // which works because Point is a reference type.
                Point inverseCoordinates = GetInverseMatrix().Transform(p);
                p.X = inverseCoordinates.X;
                p.Y = inverseCoordinates.Y;
            }
            Point maxP = points[1];
            Point minP = points[0];

            // The first three points are appended again in the same order, as the same Point
            // objects, so the sequence runs back over its start.
            points.Add(minP);
            points.Add(maxP);
            points.Add(points[2]);

            SplineConfiguration shapeBackgroundConfiguration = BuildSplineBeziers(points);
            shapeBackgroundConfiguration.Id = currentClassElement.Id;
            shapeBackgroundConfiguration.Color = Color;
            shapeBackgroundConfiguration.StrokeWidth = Width;
            shapeBackgroundConfiguration.IsFill = Filled;
            shapeBackgroundConfiguration.IsDashed = Dashed;
            shapeBackgroundConfiguration.DashLength = hashSpacing;
            shapeBackgroundConfiguration.IsClosed = true;

            bool orbitalBgFill = orbitalType != null;

            // An orbital that is neither filled nor shaded still gets a fill: the faded color when
            // faded, and the background color otherwise.
            if (orbitalBgFill && !Filled && !Shaded) {
                shapeBackgroundConfiguration.IsFill = true;
                if (faded) {
                    shapeBackgroundConfiguration.FillColor = fadedColor;
                } else {
                    shapeBackgroundConfiguration.FillColor = backgroundColor;
                }
            }

            // Faded sets its own fill only for non-orbitals, because the orbital branch above has
            // already chosen a color.
            if (Faded && !orbitalBgFill) {
                shapeBackgroundConfiguration.IsFill = true;
                shapeBackgroundConfiguration.FillColor = fadedColor;
            }

            if (shaded) {
                shapeBackgroundConfiguration.IsShaded = shaded;
                shapeBackgroundConfiguration.ConfigurationGradient = RadialGradient.GetOvalGradient(Element.Id, Color);
            }

            // The shadow is added before the shape's configuration, so it comes first in the
            // composite list. Its region is built from the same points so that CreateShadow can
            // subtract it.
            if (Shadowed) {
                System.Drawing.Region shapeArea = ConvertSplineToRegion(points);
                configurations.Add(CreateShadow(shapeArea));
            }
            configurations.Add(shapeBackgroundConfiguration);
            shapeConfiguration = new CompositeShapeConfiguration("Oval", configurations);
            ((CompositeShapeConfiguration)shapeConfiguration).ZOrder = ZOrder;
            ResultingConfiguration = shapeConfiguration;
        }

        private IShapeBuilderConfiguration CreateShadow(System.Drawing.Region ellipseArea) {

            double majorAxisAngle = GeometricOperations.Angle(shadowMajorAxisEnd.X, shadowMajorAxisEnd.Y, shadowCenter.X, shadowCenter.Y);
            double minorAxisAngle = GeometricOperations.Angle(shadowMinorAxisEnd.X, shadowMinorAxisEnd.Y, shadowCenter.X, shadowCenter.Y);

            /* Computing the diagonal of shadowSize squared square */
            double sizeOfTheSquare = Math.Sqrt(Math.Pow(ShadowSize, 2) + Math.Pow(ShadowSize, 2)) * LineWidth;

            /* Computing rotation */
            double angleCoefficient = minorAxisAngle + (majorAxisAngle - minorAxisAngle) / 2;
            // The shadow distance is ShadowSize times the square root of 2 times LineWidth; for
            // example, ShadowSize 2 and LineWidth 1 give about 2.83. Its direction lies halfway
            // between the two axis angles, so 0 and 90 give 45. A probe 0.001 along that direction
            // tests whether it points into the triangle of minor end, center and major end; if
            // not, the offset is reversed.
            Point objective = GeometricOperations.Offset(shadowCenter, angleCoefficient, 0.001);
            bool checkIntersection = GeometricOperations.IsInsideTriangle(shadowMinorAxisEnd, shadowCenter, shadowMajorAxisEnd, objective);
            if (checkIntersection) {
                objective = GeometricOperations.Offset(shadowCenter, angleCoefficient, sizeOfTheSquare);
            } else {
                objective = GeometricOperations.Offset(shadowCenter, angleCoefficient, (-1) * sizeOfTheSquare);
            }

            double widthOffset = objective.X - shadowCenter.X;
            double heightOffset = objective.Y - shadowCenter.Y;

            // The shadow ellipse is rebuilt from the center and the unwidened major axis end
            // through the shadow matrix, then mapped back and closed the same way as the main
            // shape.
            Point transformedCenter = GetShadowMatrix().Transform(center);
            Point transformedMajorAxis = GetShadowMatrix().Transform(shadowMajorAxisEnd);
            List<Point> points = CalculateTransformedOvalPoints(transformedCenter, transformedMajorAxis, 1);
            foreach (Point p in points) {
                Point inverseCoordinates = GetInverseMatrix().Transform(p);
                p.X = inverseCoordinates.X;
                p.Y = inverseCoordinates.Y;
            }
            Point maxP = points[1];
            Point minP = points[0];
            points.Add(minP);
            points.Add(maxP);
            points.Add(points[2]);

            System.Drawing.Region shapeArea = ConvertSplineToRegion(points);
            // Shifting by the offset and then excluding the original ellipse leaves only the part
            // of the shadow that extends beyond the shape.
            shapeArea.Translate((float)widthOffset, (float)heightOffset);

            shapeArea.Exclude(ellipseArea);

            SplineConfiguration shadowShapeConfiguration = new SplineConfiguration(((CDXMLEnvironment)(object)Environment).CreateConfigurationFromRegionObtainingCubicCurves(shapeArea));

            shadowShapeConfiguration.FillColor = translator.graphics.Color.FadeRGB(Color, 25);
            shadowShapeConfiguration.IsFill = true;
            shadowShapeConfiguration.IsClosed = true;

            return shadowShapeConfiguration;
        }

        /// <summary>
        /// Built once from the unwidened axis ends and center, then reused until Cleanup clears it.
        /// </summary>
        protected Matrix3D GetShadowMatrix() {
            if (shadowMatrix == null) {
                shadowMatrix = GetMatrix(shadowMinorAxisEnd, shadowMajorAxisEnd, shadowCenter);
            }
            return shadowMatrix;
        }
    }
}
