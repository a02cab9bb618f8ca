/*
 * Draws a dz2-style orbital as two opposite lobes along the major axis plus a collar across the
 * center. The orbital type's prefix decides which part is coloured. "dz2Minus" colours the lobes
 * and "dz2Plus" colours the collar, each as a gradient unless the type contains "Filled". Every
 * uncoloured part is an outline with a background fill. The lobes come from the inherited
 * BuildLobeSpline, and the collar is mapped from a fixed table of unit points onto the same axis.
 */
using System;
using System.Collections.Generic;
using translator.utils;
using translator.graphics.shapes.builders.configurations;
using translator.graphics.gradients;

namespace translator.processors.cdxml
{
    public class DZ2OrbitalProcessor<E> : OrbitalProcessor<E>
        where E : translator.Environment
    {
        public DZ2OrbitalProcessor()
            : base()
        {
            
        }

        protected override void Process()
        {
            ParsedElement element = Element;

            //Bounding box D z2 orbital
            SplineConfiguration northLobe = BuildLobeSpline(center, deltaX, deltaY, false);
            // Negated deltas aim this lobe from the same center in the opposite direction, so the
            // two lobes cover the full axis.
            SplineConfiguration southLobe = BuildLobeSpline(center, -deltaX, -deltaY, false);

            // The two prefixes differ at their fourth character, so no type can start with both.
            // At most one of the lobes and the collar is coloured, and any other type leaves both
            // uncoloured.
            if (orbitalType.StartsWith("dz2Minus"))
            {
                if (orbitalType.IndexOf("Filled") == -1)
                {
                    northLobe.IsShaded = true;
                    northLobe.ConfigurationGradient = RadialGradient.GetOvalGradient(Element.Id, Color);
                    southLobe.IsShaded = true;
                    southLobe.ConfigurationGradient = RadialGradient.GetOvalGradient(Element.Id, Color);
                    northLobe.StrokeWidth = lineWidth;
                    southLobe.StrokeWidth = lineWidth;
                }
                else
                {
                    northLobe.IsFill = true;
                    southLobe.IsFill = true;
                    northLobe.FillColor = color;
                    southLobe.FillColor = color;
                    // A solid fill is drawn with no outline, while the gradient case keeps the
                    // normal line width.
                    northLobe.StrokeWidth = 0;
                    southLobe.StrokeWidth = 0;
                }
            }
            else
            {
                // Lobes that are not coloured become an outline in the orbital colour with a
                // background fill.
                northLobe.StrokeWidth = lineWidth;
                southLobe.StrokeWidth = lineWidth;
                northLobe.IsFill = true;
                southLobe.IsFill = true;
                northLobe.FillColor = backgroundColor;
                southLobe.FillColor = backgroundColor;
            }

            northLobe.Color = color;
            southLobe.Color = color;

            northLobe.ZOrder = zOrder;
            southLobe.ZOrder = zOrder;

            SplineConfiguration collarSpline;
            // The deltas are negated before the collar mapping, so the table's positive y runs
            // from the center toward the far end of the south lobe.
            collarSpline = BuildDZ2CollarSpline(center, -deltaX, -deltaY);

            if (orbitalType.StartsWith("dz2Plus"))
            {
                if (orbitalType.IndexOf("Filled") == -1)
                {
                    collarSpline.IsShaded = true;
                    collarSpline.ConfigurationGradient = RadialGradient.GetOvalGradient(Element.Id, Color);
                    collarSpline.StrokeWidth = lineWidth;
                }
                else
                {
                    collarSpline.IsFill = true;
                    collarSpline.FillColor = color;
                    collarSpline.StrokeWidth = 0;
                }
            }
            else
            {
                collarSpline.StrokeWidth = lineWidth;
                collarSpline.IsFill = true;
                collarSpline.FillColor = backgroundColor;
            }

            collarSpline.Color = color;

            northLobe.Id = element.Id;
            southLobe.Id = element.Id;
            collarSpline.Id = element.Id;

            CompositeShapeConfiguration composite = new CompositeShapeConfiguration("Orbital" + element.Id, new List<IShapeBuilderConfiguration>());
            composite.AddConfiguration(northLobe);
            composite.AddConfiguration(southLobe);
            composite.AddConfiguration(collarSpline);
            composite.ZOrder = zOrder;

            ResultingConfiguration = composite;
        }

        /// <summary>
        /// Collar outline in units of the major axis. In BuildDZ2CollarSpline, x is measured across
        /// the axis and y along it. The repeated entries stay in the list, so a point appears
        /// several times in the spline input.
        /// </summary>
        private static Point[] dz2Collar = 
        {
                new Point(-0.44556, -0.07935), new Point(-0.44556, 0), new Point(-0.44556, 0.09918), new Point(-0.14343, 0.13733),
                new Point(0, 0.13733), new Point(0.14343, 0.13733), new Point(0.44556, 0.09918), new Point(0.44556, 0), new Point(0.44556, -0.07935),
                new Point(0.22125, -0.12207), new Point(0.14038, -0.12665),new Point(0.14038, -0.12665),
                new Point(0.14038, -0.12665), new Point(0.14038, -0.12665),
                new Point(0.10681, -0.07935), new Point(0.07019, 0), new Point(0, 0), new Point(-0.07019, 0),
                new Point(-0.10681, -0.07935), new Point(-0.14038, -0.12665),new Point(-0.14038, -0.12665),
                new Point(-0.14038, -0.12665),new Point(-0.14038, -0.12665),new Point(-0.22125, -0.12207)
            };

        /// <summary>
        /// Maps each table point into drawing space, appends the first three mapped points again,
        /// and builds a closed Bezier spline through the list.
        /// </summary>
        protected virtual SplineConfiguration BuildDZ2CollarSpline(Point center, double deltaX, double deltaY)
        {
            List<Point> collarPoints = new List<Point>();

            foreach(Point p in dz2Collar)
            {
                // Axis (dx, dy) and perpendicular (dy, -dx) act as the basis vectors. With center
                // (0, 0), dx = 0 and dy = -10, table point (0.44556, 0.09918) maps to X = -10 *
                // 0.44556 = -4.4556 and Y = -10 * 0.09918 = -0.9918.
                collarPoints.Add(new Point(center.X + deltaX * p.Y + deltaY * p.X, center.Y + deltaY * p.Y - deltaX * p.X));
            }

            //Close spline
            collarPoints.Add(collarPoints[0]);
            // Repeating the first three points ends the point run where it began, matching the
            // closing step used for the lobes.
            collarPoints.Add(collarPoints[1]);
            collarPoints.Add(collarPoints[2]);

            SplineConfiguration collarSpline = BuildSplineBeziers(collarPoints);
            collarSpline.IsClosed = true;

            return collarSpline;
        }
    }
}
