/*
 * Defines a closed outline as a postfix drawing script. The outline is a straight edge from (0,0)
 * up to (0,H), then two cubic curves that bulge out to x = W and return to the origin.
 * CreateSplines draws the resulting point lists with the base class's shaded splines.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

using translator.cdxml;
using translator.processors.cdxml;
using translator.engine;
using translator.graphics.shapes.builders.configurations;
using translator.graphics.shapes.builders;
using translator.grammar;
using translator.utils;

using translator;

namespace translator.processors.cdxml
{
    public class GProteinAlphaProcessor<E> : BioShapeProcessor<E>
        where E : Environment
    {
        public GProteinAlphaProcessor()
            : base()
        {
        }

        protected override void CreateProgram()
        {
            this.programScript.Append("2000 H 1000 W ");
            this.programScript.Append("0 0 moveto ");
            this.programScript.Append("0 H lineto ");
            this.programScript.Append("W 2 div H W H 2 div W 0 curveto ");
            // Operands come before their operator, so this curve has controls (W, -H/2) and (W/2,
            // 0) and ends at (0, 0), which closes the outline.
            this.programScript.Append("W H 2 div neg W 2 div 0 0 0 curveto ");
        }

        protected override List<IShapeBuilderConfiguration> CreateSplines(List<List<Point>> shapes)
        {
            return CreateShadedSplines(shapes);
        }
    }
}
