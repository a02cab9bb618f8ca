using System;
using System.Collections.Generic;

using System.Drawing;

using translator;
using translator.utils;
using translator.graphics.shapes.builders.configurations;

namespace translator.processors.cdxml
{
    /** <summary>
     * This processor builds a described shape as a bioshape
     * containing an channel based on the CDXML script:
     * 
     * CDPShapeScriptMove("201.23 267.33 199 289.12 196.88 309.87 205.5 276.37 222.63 294.5 240.21 313.11 243.12 305.69 254.5 295.75 265.38 286.25 267.49 286.5 277.63 296 287.63 305.37 288.27 311.74 310.25 294 328.38 279.37 336.75 316.12 333.5 290.5 330.74 268.76 322.54 260.04 297.75 253.87 273.13 247.75 253 248 234.38 254.5 216.95 260.58");
     * CDPShapeScriptMove("curvepoints");
     * 
     * Alternatively, just shows a line describing the geometry for this structure.
     * </summary>
     */
    public class RibosomeBProcessor<E> : BioShapeProcessor<E> where E : Environment
    {
        /// <summary>
        /// Configure is not overridden, so no programParameters are added here.
        /// </summary>
        protected override void CreateProgram()
        {
            // These are 48 literal numbers followed by curvepoints. The trailing space keeps the
            // last number apart from the keyword when the fragments are joined.
            programScript.Append("201.23 267.33 199 289.12 196.88 309.87 205.5 276.37 222.63 294.5 240.21 313.11 243.12 305.69 254.5 295.75 265.38 286.25 267.49 286.5 277.63 296 287.63 305.37 288.27 311.74 310.25 294 328.38 279.37 336.75 316.12 333.5 290.5 330.74 268.76 322.54 260.04 297.75 253.87 273.13 247.75 253 248 234.38 254.5 216.95 260.58 ");
            programScript.Append("curvepoints ");
        }
        protected override List<IShapeBuilderConfiguration> CreateSplines(List<List<translator.utils.Point>> shapes)
        {
            return CreateShadedSplines(shapes);
        }
    }
}
