using System;
using System.Collections.Generic;

using System.Drawing;

using translator;
using translator.utils;
using translator.graphics.shapes.builders.configurations;

namespace translator.processors.cdxml
{
    /** <summary>
     * This processor builds a described shape as a bio-shape containing an
     * receptor based on the CDXML script:
     *  
     * CDPShapeScriptMove("2000 R 500 r 1000 h1 1000 h2 1000 h3 1000 h4");
     * CDPShapeScriptMove("2 r h1 0 control");
     * CDPShapeScriptMove("0 0 moveto");
     * CDPShapeScriptMove("R 2 mul 0 R h1 r h1 curve");
     * CDPShapeScriptMove("0 h2 line");
     * CDPShapeScriptMove("R 3 mul 0 R 1.5 mul h3 h4 add R 1.5 mul h3 h4 add curve");
     * CDPShapeScriptMove("0 h4 neg 0 h4 neg R 1.5 mul r add neg h4 neg curve");
     * CDPShapeScriptMove("finishx");
     * 
     * Alternatively, just shows a line describing the geometry for this structure.
     * </summary>
     */
    public class ReceptorProcessor<E> : BioShapeProcessor<E> where E : Environment
    {
        /// <summary>
        /// Each fragment ends with a space so adjacent tokens do not merge when the script is
        /// concatenated.
        /// </summary>
        protected override void CreateProgram()
        {
            // The first fragment declares R, r, h1, h2, h3 and h4 with defaults. programParameters
            // in Configure supply their values in this same order, so the two lists must stay
            // aligned.
            programScript.Append("2000 R 500 r 1000 h1 1000 h2 1000 h3 1000 h4 ");
            programScript.Append("2 r h1 0 control ");
            programScript.Append("0 0 moveto ");
            programScript.Append("R 2 mul 0 R h1 r h1 curve ");
            programScript.Append("0 h2 line ");
            programScript.Append("R 3 mul 0 R 1.5 mul h3 h4 add R 1.5 mul h3 h4 add curve ");
            programScript.Append("0 h4 neg 0 h4 neg R 1.5 mul r add neg h4 neg curve ");
            programScript.Append("finishx ");
        }

        protected override void Configure()
        {
            base.Configure();
            // NeckWidth is scaled by 20 into script units, so 25 gives 500, which matches the
            // script default for r.
            var neckWidth = System.Double.Parse(this.Element.GetAttribute(CDXMLElementAttribute.NeckWidth.Label())) * 20;
            // These are R, r (neck width) and h1 to h4, in declaration order.
            programParameters.Add(new BioShapeProcessor<E>.CDPParam(2000));
            programParameters.Add(new BioShapeProcessor<E>.CDPParam(neckWidth));
            programParameters.Add(new BioShapeProcessor<E>.CDPParam(1000));
            programParameters.Add(new BioShapeProcessor<E>.CDPParam(1000));
            programParameters.Add(new BioShapeProcessor<E>.CDPParam(1000));
            programParameters.Add(new BioShapeProcessor<E>.CDPParam(1000));
        }
        /// <summary>
        /// Shaded splines are used instead of plain outlines.
        /// </summary>
        protected override List<IShapeBuilderConfiguration> CreateSplines(List<List<translator.utils.Point>> shapes)
        {
            return CreateShadedSplines(shapes);
        }
    }
}
