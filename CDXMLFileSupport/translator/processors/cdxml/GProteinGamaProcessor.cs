/*
 * Draws an outline whose upper and lower heights can come from the source element. The script
 * starts at (0, H1), curves out to (W, 0) and back to (0, -H2). Configure reads two optional
 * height attributes, scales them, and adds three parameters in the order H1, H2, W. It uses fixed
 * defaults when an attribute is absent or negative. The point lists are drawn as shaded splines.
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

namespace translator.processors.cdxml
{
    public class GProteinGamaProcessor<E> : BioShapeProcessor<E>
        where E : Environment
    {
        /// <summary>
        /// Attribute heights are multiplied by this, so an attribute value of 25 yields 500, the
        /// same as the H1 default.
        /// </summary>
        private const double SCALE_FACTOR = 20;
        public const int BIO_SHAPE_G_PROTEIN_GAMMA_H1_PARAMETER = 500; //H
        public const int BIO_SHAPE_G_PROTEIN_GAMMA_H2_PARAMETER = 1000; //H
        public const int BIO_SHAPE_G_PROTEIN_GAMMA_W_PARAMETER = 1000; //W
        
        public GProteinGamaProcessor()
            : base()
        {
        }

        protected override void CreateProgram()
        {
            // The three names appear here in the same order, H1, H2, W, in which Configure adds
            // its parameters.
            this.programScript.Append("500 H1 1000 H2 1000 W ");
            this.programScript.Append("1 0 H1 2 control ");
            this.programScript.Append("0 H1 moveto ");
            // The first curve runs from (0, H1) to (W, 0), with both controls at (W/2, H1); the
            // second ends at (0, -H2), with both controls at (W/2, -H2).
            this.programScript.Append("W 2 div H1 W 2 div H1 W 0 curveto ");
            this.programScript.Append("W 2 div H2 neg W 2 div H2 neg 0 H2 neg curveto ");
            this.programScript.Append("finishx ");
        }

        protected override void Configure()
        {
            base.Configure();

            // -1 marks an attribute as not read. A negative value in the attribute also falls back
            // to the default. Non-numeric text makes Double.Parse throw.
            double height1 =-1;
            double height2 = -1;
            if (Element.HasAttribute("GproteinUpperHeight"))
            {
                height1 = Double.Parse(Element.GetAttribute("GproteinUpperHeight"));
            }
            if (Element.HasAttribute("GproteinLowerHeight"))
            {
                height2 = Double.Parse(Element.GetAttribute("GproteinLowerHeight"));
            }

            if (height1 < 0)
            {
                this.programParameters.Add(new CDPParam(BIO_SHAPE_G_PROTEIN_GAMMA_H1_PARAMETER));
            }
            else
            {
                this.programParameters.Add(new CDPParam(height1 * SCALE_FACTOR));
            }

            if (height2 < 0)
            {
                this.programParameters.Add(new CDPParam(BIO_SHAPE_G_PROTEIN_GAMMA_H2_PARAMETER));
            }
            else
            {
                this.programParameters.Add(new CDPParam(height2 * SCALE_FACTOR));
            }
            // Width is never read from the element, so W is always 1000.
            this.programParameters.Add(new CDPParam(BIO_SHAPE_G_PROTEIN_GAMMA_W_PARAMETER));
            
        }

        protected override List<IShapeBuilderConfiguration> CreateSplines(List<List<Point>> shapes)
		{
			return CreateShadedSplines(shapes);
		}
    }
}
