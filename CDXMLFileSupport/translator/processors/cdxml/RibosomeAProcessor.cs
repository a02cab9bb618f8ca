using System;
using System.Collections.Generic;

using System.Drawing;

using translator;
using translator.utils;
using translator.graphics.shapes.builders.configurations;

namespace translator.processors.cdxml
{
    /** <summary>
     * This processor builds a described shape as a bioshape containing an
     * channel (Type A) using the CDXML script:
     *  
     * CDPShapeScriptMove("199.69 169.02 199.69 169.02 139.5 295.96 398.06 300.64 334 170.64 311.88 133.74 302 193.52 277.25 164.27 255.06 138.05 250.66 192.46 226.63 166.27 206.44 144.27");
     * CDPShapeScriptMove("curvepoints");
     * 
     * Alternatively, just shows a line describing the geometry for this structure.
     * </summary>
     */
    public class RibosomeAProcessor<E> : BioShapeProcessor<E> where E : Environment
    {
        protected override void CreateProgram()
        {
            // These are literal numbers followed by the curvepoints keyword. There are 24 values,
            // and the first point appears twice. The trailing space separates this fragment from
            // the next token.
            programScript.Append("199.69 169.02 199.69 169.02 139.5 295.96 398.06 300.64 334 170.64 311.88 133.74 302 193.52 277.25 164.27 255.06 138.05 250.66 192.46 226.63 166.27 206.44 144.27 ");
            programScript.Append("curvepoints ");
        }
        protected override List<IShapeBuilderConfiguration> CreateSplines(List<List<translator.utils.Point>> shapes)
        {
            return CreateShadedSplines(shapes);
        }
    }
}
