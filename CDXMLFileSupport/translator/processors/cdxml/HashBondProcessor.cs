/*
 * Builds a hashed bond as a row of short strokes drawn across the bond line. The strokes are
 * spaced so that their count and gaps fit the bond length exactly. A stroke is dropped at each end
 * that joins another bond. When cross bonds exist, the strokes are merged into a region, each
 * cross bond is processed against it, and the result is filled. Otherwise the strokes form a plain
 * composite shape.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using translator.cdxml;
using translator.engine;
using translator.processors.cdxml;
using translator.graphics.shapes.builders;
using translator.graphics.shapes.builders.configurations;
using translator.utils;
using translator.grammar;
using Point = translator.utils.Point;

namespace translator.processors.cdxml
{
    /// <summary>
    /// Created a new bond. define hash bond style
    /// </summary>
    public class HashBondProcessor<E>: BondProcessor<E>
      where E : Environment
    {
        private const string HASH_BOND = "Hash Bond";

        public HashBondProcessor() : base() { }

        protected override void Process()
        {
            // E cannot be cast straight to CDXMLEnvironment, so the cast goes through object; it
            // throws if the environment is of another type.
            CDXMLEnvironment environment = (CDXMLEnvironment) (object) Environment;
            InitializeBondJoinPoints();

            List<IShapeBuilderConfiguration> configurations = new List<IShapeBuilderConfiguration>();

            // Strokes run perpendicular to the bond direction.
            double segmentAngle = bondAngle + Math.PI / 2;

            bool oneFirst = false;
            bool oneLast = false;

            Point point = null;
            double sx = pointBeginCenter.X;
            double sy = pointBeginCenter.Y;
            double ex = pointEndCenter.X;
            double ey = pointEndCenter.Y;

            double length = GeometricOperations.Distance(sx, sy, ex, ey);
            double sxStep = 1; //no step by default
            double pxStep = 0; //no step by default
            int pxCount = 1;
            if (length > 0)
            {
                //define pattern composition
                double width = LineWidth;
                // Example: with length 100, width 2 and HashSpacing 10, the count is round((100 -
                // 2 + 5) / 10) = round(10.3) = 10.
                pxCount = (int)Math.Round((length - width + HashSpacing / 2) / HashSpacing);
                // sxStep is one stroke's share of the length as a fraction, here 2/100 = 0.02.
                // With zero length these defaults leave one stroke at the start point.
                sxStep = width / length;
                if (pxCount <= 0)
                {
                    pxCount = 1;
                    sxStep = 1;
                }

                if (pxCount > 1)
                {
                    // Spreads the remaining length over the gaps: (100 - 20) / 9 / 100 ≈ 0.0889, a
                    // gap of about 8.89 units.
                    pxStep = (length - pxCount * width) / (pxCount - 1) / length;
                }
            }

            //first 'density'
            if (environment.IsBeginJoined(Element))
            {
                // A joined start moves the first stroke one stroke-plus-gap along, about 10.89
                // units in the example, and the count drops by one.
                point = GeometricOperations.Offset(sx, sy, bondAngle, length * (sxStep + pxStep));
                pxCount--;
                oneFirst = true;
            }
            else
            {
                point = new Point(sx, sy);
            }

            if (environment.IsEndJoined(Element))
            {
                // A joined end only lowers the count, so the last stroke position is left empty.
                pxCount--;
                oneLast = true;
            }


            for (int i = 0; i < pxCount; i++)
            {
                // Stroke i spans from i × (stroke + gap) to that position plus one stroke width;
                // only its midpoint is used.
                Point start = GeometricOperations.Offset(point.X, point.Y, bondAngle, length * i * (sxStep + pxStep));
                Point end = GeometricOperations.Offset(point.X, point.Y, bondAngle, length * ((i + 1 ) * sxStep +  i * pxStep) );
                Point mid = new Point((start.X + end.X)/2, (start.Y + end.Y)/2);

                // The segment is centred on the bond line and is BoldWidth long.
                Point p1 = GeometricOperations.Offset(mid.X, mid.Y, segmentAngle, BoldWidth / 2);
                Point p2 = GeometricOperations.Offset(mid.X, mid.Y, segmentAngle, -BoldWidth / 2);

                SegmentConfiguration configuration = new SegmentConfiguration(p1, p2);
                configuration.Color = Color;
                configuration.StrokeWidth = LineWidth;
                configurations.Add(configuration);
            }

            //looks for cross bond
            List<ParsedElement> crossBonds = environment.GetCrossBonds(Element.Id);
            // When cross bonds exist, the strokes are merged into a region, each cross bond
            // reshapes it in turn, and the result is filled.
            if (crossBonds != null)
            {
                Region region = CreateBondRegionFromConfigurations(configurations);

                foreach (ParsedElement crossBond in crossBonds)
                {
                    region = CrossBondProcess(region, crossBond);
                }
                CompositeShapeConfiguration compositeConfig = CreateConfigurationFromRegion(region);
                compositeConfig.Color = Color;
                compositeConfig.IsFill = true;
                compositeConfig.ZOrder = zOrder;
                ResultingConfiguration = compositeConfig;
            }
            else
            {
                CompositeShapeConfiguration compositeConfig =
                    new CompositeShapeConfiguration(HASH_BOND, configurations);
                compositeConfig.ZOrder = zOrder;
                ResultingConfiguration = compositeConfig;
            }

        }

    }
}
