/*
 * Draws a charge symbol as a composite of a stroke-drawn plus or minus, optionally enclosed in a
 * circle, centered on symbolStart as set by SymbolProcessor. The symbol type picks the parts:
 * CircleMinus and CirclePlus add the circle, every type adds the horizontal stroke, and CirclePlus
 * and Plus add the vertical stroke. symbolSize is overwritten twice, first for the circle and then
 * for the strokes.
 */
using System.Collections.Generic;
using translator.graphics.shapes.builders.configurations;
using translator.utils;

namespace translator.processors.cdxml
{
    public class ChargeProcessor<E> : SymbolProcessor<E> where E : translator.Environment
    {
        public ChargeProcessor() : base() { }

		protected override void Process()
		{
            ParsedElement element = Element;
            // Strokes are 80% of the element line width, e.g. 0.8 for a width of 1.
            double strokeWidth = lineWidth * 4 / 5;
        
            ICollection<IShapeBuilderConfiguration> graphicObjects;
            CircleConfiguration circleConfiguration;
        
            // Calculamos el tamaño del símbolo que representa la carga
            symbolSize = GeometricOperations.Distance(symbolStart, symbolEnd) * 4 / 9;

            //Apaño para que se unan las líneas de las cargas e líneas
            double lineWidth2 = lineWidth / 2;

            // With no SymbolType, nothing is built and ResultingConfiguration is left untouched.
            if (symbolType != null)
            {
                graphicObjects = new List<IShapeBuilderConfiguration>();
                
                if (StringUtils.EqualsIgnoreCase(symbolType, "CircleMinus") ||
                    StringUtils.EqualsIgnoreCase(symbolType, "CirclePlus"))
                {
                    // Añadimos el círculo que envuelve a la carga
                    circleConfiguration = new CircleConfiguration(symbolStart, symbolSize);
                    circleConfiguration.StrokeWidth = strokeWidth;
                    circleConfiguration.Color = color;

                    graphicObjects.Add(circleConfiguration);
                }
                
                // Stroke half-length is 2/9 of the start-to-end distance, half the 4/9 used for
                // the circle; e.g. a distance of 9 and lineWidth 1 give a circle size of 4 and
                // strokes reaching 2.5 on each side of the center.
                symbolSize = GeometricOperations.Distance(symbolStart, symbolEnd) * 2 / 9;
                
                // Añadimos el trazo horizontal, presente en todos los signos de carga
                Point point1 = new Point(symbolStart.X - symbolSize - lineWidth2, symbolStart.Y);
                Point point2 = new Point(symbolStart.X + symbolSize + lineWidth2, symbolStart.Y);
                SegmentConfiguration segment = new SegmentConfiguration(point1, point2);

                segment.StrokeWidth = strokeWidth;
                segment.Color = color;

                graphicObjects.Add(segment);

                // Añadimos el trazo vertical, presente únicamente en las cargas positivas
                    if (StringUtils.EqualsIgnoreCase(symbolType, "CirclePlus") ||
                        StringUtils.EqualsIgnoreCase(symbolType, "Plus"))
                    {
                        Point point3 = new Point(symbolStart.X, symbolStart.Y - symbolSize - lineWidth2);
                        Point point4 = new Point(symbolStart.X, symbolStart.Y + symbolSize + lineWidth2);
                        segment = new SegmentConfiguration(point3, point4);

                        segment.StrokeWidth = strokeWidth;
                        segment.Color = color;

                        graphicObjects.Add(segment);
                    }

                // Composite id joins Charge with the element id.
                CompositeShapeConfiguration composite = new CompositeShapeConfiguration("Charge" + element.Id, graphicObjects);
                composite.ZOrder = zOrder;
                ResultingConfiguration = composite;
            }
		}
    }
}
