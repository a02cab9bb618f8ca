/*
 * Defines the left-facing form of the outline. The script draws a straight edge from (0,0) to
 * (0,H), then two cubic curves that bulge to x = -W and close at the origin. The point lists are
 * drawn as shaded splines.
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
    public class GProteinBetaProcessor<E> : BioShapeProcessor<E>
        where E : Environment
    {
        public GProteinBetaProcessor()
            : base()
        {
        }

        protected override void CreateProgram()
        {
            this.programScript.Append("2000 H 1000 W ");
            this.programScript.Append("0 0 moveto ");
            this.programScript.Append("0 H lineto ");
            // Each x operand is followed by neg, so this curve's controls are (-W/2, H) and (-W,
            // H/2), and it ends at (-W, 0).
            this.programScript.Append("W neg 2 div H W neg H 2 div W neg 0 curveto ");
            this.programScript.Append("W neg H 2 div neg W neg 2 div 0 0 0 curveto ");
		}

		protected override List<IShapeBuilderConfiguration> CreateSplines(List<List<Point>> shapes)
		{
			return CreateShadedSplines(shapes);
		}
	}
}
