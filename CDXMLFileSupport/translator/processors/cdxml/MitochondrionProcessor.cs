using System;
using System.Collections.Generic;

using translator.graphics.shapes.builders.configurations;
using translator.utils;

using translator;

namespace translator.processors.cdxml
{
    /// <summary>
    /// Mitochondrion bio shape: an outer capsule membrane and, inside it, an inner
    /// membrane folded into cristae (three folds from the top, two from the bottom).
    /// </summary>
    public class MitochondrionProcessor<E> : BioShapeProcessor<E>
        where E : Environment
    {
        public MitochondrionProcessor()
            : base()
        {
        }

        protected override void CreateProgram()
        {
            // The two folds are mirror images in y, so the top folds and the bottom folds reach
            // into the membrane from opposite sides.
            string topFold = "0 D neg line 0 K neg U K neg U 0 curve 0 D line ";
            string bottomFold = "0 D line 0 K U neg K U neg 0 curve 0 D neg line ";

            // Outer membrane: straight half length A, cap radius R.
            this.programScript.Append("600 A 400 R 221 C ");
            this.programScript.Append("A neg R moveto A R lineto ");
            this.programScript.Append("A C add R A R add C A R add 0 curveto A R add C neg A C add R neg A R neg curveto ");
            this.programScript.Append("A neg R neg lineto ");
            this.programScript.Append("A C add neg R neg A R add neg C neg A R add neg 0 curveto A R add neg C A C add neg R A neg R curveto ");

            // Inner membrane: cap radius Ri, folds of depth D and width U, spaced by S.
            this.programScript.Append("320 Ri 177 Ci 480 D 80 U 53 K 280 S ");
            // The top side starts 200 in from the left end and has three folds spaced S apart; the
            // bottom side runs back from x = 220 with two folds.
            this.programScript.Append("A neg Ri moveto 200 0 line " + topFold + "S 0 line " + topFold + "S 0 line " + topFold + "A Ri lineto ");
            this.programScript.Append("A Ci add Ri A Ri add Ci A Ri add 0 curveto A Ri add Ci neg A Ci add Ri neg A Ri neg curveto ");
            this.programScript.Append("220 Ri neg lineto " + bottomFold + "S neg 0 line " + bottomFold + "A neg Ri neg lineto ");
            this.programScript.Append("A Ci add neg Ri neg A Ri add neg Ci neg A Ri add neg 0 curveto A Ri add neg Ci A Ci add neg Ri A neg Ri curveto");
        }

        protected override List<IShapeBuilderConfiguration> CreateSplines(List<List<Point>> shapes)
        {
            return CreateShadedSplines(shapes);
        }
    }
}
