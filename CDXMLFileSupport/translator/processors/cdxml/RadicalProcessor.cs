/*
 * Draws electron, lone-pair, radical and radical-ion marks as filled dots, plus optional bars. The
 * dot size comes from the distance between symbolStart and symbolEnd. An electron returns a bare
 * circle. Every other type returns a composite that holds the first dot and any extra dot or bars.
 */
using System;

using System.Collections.Generic;

using translator;
using translator.graphics;
using translator.graphics.gradients;
using translator.utils;

using translator.graphics.shapes.builders;
using translator.graphics.shapes.builders.configurations;

namespace translator.processors.cdxml
{
    /** <summary>
     * This processor regenerates AST for symbols "Electron", "LonePair", "RadicalCation", "RadicalAnion" and "Radical".
     * </summary>
     */
    public class RadicalProcessor<E> : SymbolProcessor<E> where E : Environment
    {
        protected override void Process()
        {   
            ParsedElement element = this.Element;

            symbolSize = GeometricOperations.Distance(symbolStart, symbolEnd);

            double lineStrokeWidth = lineWidth / 2;
            // When symbolType is null, no configuration is assigned.
            if (symbolType != null)
            {
                if (!StringUtils.EqualsIgnoreCase(symbolType, "Electron"))
                {
                    // For a start-to-end distance of 9, an electron dot gets size 1 and every
                    // other type gets size 2.
                    symbolSize *= 2;
                }
                symbolSize /= 9;
                CircleConfiguration circle = new CircleConfiguration(symbolStart, symbolSize);
                circle.IsFill = true;
                // A zero stroke width keeps the dot's edge from growing it past symbolSize.
                circle.StrokeWidth = 0;     //ensure NO outer stroke or anything
                circle.Color = Color;
                if (StringUtils.EqualsIgnoreCase(symbolType, "Electron"))
                {
                    circle.ZOrder = zOrder;
                    this.ResultingConfiguration = circle;
                    return;
                }
                var conf = new List<IShapeBuilderConfiguration>();
                conf.Add(circle);
                if (StringUtils.EqualsIgnoreCase(symbolType, "LonePair"))
                {
                    double width = symbolEnd.X - symbolStart.X;
                    double height = symbolEnd.Y - symbolStart.Y;
                    // Start plus the width and height equals symbolEnd, so the second lone-pair
                    // dot sits at symbolEnd.
                    Point symbolEnd2 = new Point(symbolStart.X + width, symbolStart.Y + height);
                    CircleConfiguration circle2 = new CircleConfiguration(symbolEnd2, symbolSize);
                    circle2.IsFill = true;
                    circle2.StrokeWidth = 0;     //ensure NO outer stroke or anything
                    circle2.Color = Color;
                    conf.Add(circle2);
                }
                if (StringUtils.EqualsIgnoreCase(symbolType, "RadicalCation") || StringUtils.EqualsIgnoreCase(symbolType, "RadicalAnion"))
                {
                    // The bar half-length is twice the dot size plus half the line stroke. With a
                    // dot size of 2 and a lineWidth of 1, the bar spans X−4.5 to X+4.5 around
                    // symbolEnd, with a stroke of 0.8.
                    symbolSize *= 2;
                    double size = (lineWidth * 4) / 5;
                    Point start = new Point(symbolEnd.X - symbolSize - lineStrokeWidth, symbolEnd.Y);
                    Point end = new Point(symbolEnd.X + symbolSize + lineStrokeWidth, symbolEnd.Y);
                    SegmentConfiguration segment = new SegmentConfiguration(start, end);
                    segment.StrokeWidth = size;
                    segment.Color = Color;
                    conf.Add(segment);
                    // A cation adds a vertical bar of the same size, turning the minus into a
                    // plus. An anion keeps only the horizontal bar.
                    if (StringUtils.EqualsIgnoreCase(symbolType, "RadicalCation"))
                    {
                        Point start2 = new Point(symbolEnd.X, symbolEnd.Y - symbolSize - lineStrokeWidth);
                        Point end2 = new Point(symbolEnd.X, symbolEnd.Y + symbolSize + lineStrokeWidth);
                        SegmentConfiguration segment2 = new SegmentConfiguration(start2, end2);
                        segment2.StrokeWidth = size;
                        segment2.Color = Color;
                        conf.Add(segment2);
                    }
                }
                CompositeShapeConfiguration ast = new CompositeShapeConfiguration("Radical" + element.Id, conf);
                ast.ZOrder = zOrder;
                this.ResultingConfiguration = ast;
            }
        }
    }
}
