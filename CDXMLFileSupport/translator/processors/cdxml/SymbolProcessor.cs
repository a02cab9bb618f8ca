/*
 * Base for symbol processors: Configure reads the optional SymbolType attribute and the first two
 * bounding-box points into protected fields, which subclasses such as ChargeProcessor use in
 * Process. Cleanup clears those fields before calling the base cleanup.
 */
using System.Collections.Generic;
using translator;
using translator.processors;
using translator.utils;

namespace translator.processors.cdxml
{
	public abstract class SymbolProcessor<E> : CDXMLProcessor<E> where E : translator.Environment
    {
		protected double symbolSize;
        protected Point symbolStart;
        protected Point symbolEnd;
        protected string symbolType;

		public SymbolProcessor() : base() {}

        protected override void Configure()
        {
            // Base configuration runs before the fields here are read.
            base.Configure();

            ParsedElement element = Element;

            //Tipo de símbolo a añadir
            if (element.HasAttribute("SymbolType"))
            {
                symbolType = element.GetAttribute("SymbolType");
            }

            // Coordenadas del símbolo
            if (BoundingBox != null)
            {
                // Only the first two points are kept; without a bounding box, symbolStart and
                // symbolEnd keep their earlier values, which are null after Cleanup.
                List<Point> boundingBoxPoints = ParsePoints(BoundingBox, element);
                symbolStart = boundingBoxPoints[0];
                symbolEnd = boundingBoxPoints[1];
            }
        }
        
        protected override void Cleanup()
        {
            // Resets every symbol field so values from one element do not carry into the next
            // Configure.
            symbolSize = 0;
            symbolStart = null;
            symbolEnd = null;
            symbolType = null;

            base.Cleanup();
        }

    }
}
