using System;
using System.Collections.Generic;

using translator.graphics.shapes.builders.configurations;
using translator.utils;

using translator;

namespace translator.processors.cdxml
{
    /// <summary>
    /// Endoplasmic reticulum bio shape: a stack of four wavy membrane bands with
    /// rounded ends.
    /// </summary>
    public class EndoplasmicReticulumProcessor<E> : BioShapeProcessor<E>
        where E : Environment
    {
        public EndoplasmicReticulumProcessor()
            : base()
        {
        }

        protected override void CreateProgram()
        {
            // One band: four half waves (length P, control points M and N, height a) along
            // the top, a round end of thickness B (control Q), the same waves back along the bottom.
            string band = "M a N a P 0 curve M a neg N a neg P 0 curve M a N a P 0 curve M a neg N a neg P 0 curve "
                + "Q 0 Q B neg 0 B neg curve "
                + "M neg a neg N neg a neg P neg 0 curve M neg a N neg a P neg 0 curve "
                + "M neg a neg N neg a neg P neg 0 curve M neg a N neg a P neg 0 curve "
                + "Q neg 0 Q neg B 0 B curve ";

            // Parameters are set first so the band can use them: each band is four half waves of
            // 250, about 1000 long, and 120 thick.
            this.programScript.Append("250 P 90 M 160 N 60 a 120 B 80 Q ");
            // Bands start 220 apart in Y.
            this.programScript.Append("0 0 moveto " + band);
            this.programScript.Append("0 -220 moveto " + band);
            this.programScript.Append("0 -440 moveto " + band);
            this.programScript.Append("0 -660 moveto " + band);
        }

        /// <summary>
        /// All bands are returned as shaded splines.
        /// </summary>
        protected override List<IShapeBuilderConfiguration> CreateSplines(List<List<Point>> shapes)
        {
            return CreateShadedSplines(shapes);
        }
    }
}
