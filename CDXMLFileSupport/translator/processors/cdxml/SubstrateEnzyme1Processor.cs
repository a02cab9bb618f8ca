/*
 * Defines a substrate-enzyme bio shape as a postfix drawing script whose shape depends on two
 * parameters: a fixed control value and the element's EnzymeReceptorSize scaled by ten. Configure
 * records the two parameters, GetParameter returns them ordered smaller first, and the resulting
 * splines are drawn shaded.
 */
using System;
using System.Collections.Generic;
using System.Text;
using translator;
using translator.cdxml;
using translator.graphics;
using translator.graphics.shapes.builders.configurations;
using translator.utils;
using Environment = translator.Environment;

namespace translator.processors.cdxml
{
    /// <summary>
    /// Converts the CDXML into internal structures.
    /// </summary>
    public class SubstrateEnzyme1Processor<E> : BioShapeProcessor<E> where E : Environment
    {
        /// <exclude/>
        protected const int RECEPTOR_SIZE_SCALE_FACTOR = 10;
        /// <exclude/>
        protected const int BIO_SHAPE_ENZYME_RECEPTOR_A_CONTROL = 500;

        /// <exclude/>
        public SubstrateEnzyme1Processor()
            : base()
        {
        }

        /// <exclude/>
        protected override void CreateProgram()
        {
            // The script is rebuilt from a new StringBuilder on each call, with operands written
            // before their operators.
            programScript = new System.Text.StringBuilder();

            programScript.Append("500 a 1000 b ");

            programScript.Append("1 b a sub 0 4 control ");

            programScript.Append("a b add neg 0 moveto ");

            programScript.Append("a b add neg a b neg b 0 b curveto ");

            programScript.Append("b b  b a 2 div add a  b a curveto ");

            programScript.Append("b a 2 div sub a  b a sub a 2 div b a sub 0 curveto ");

            programScript.Append("finishy ");
        }

        /// <exclude/>
        protected override void Configure()
        {
            base.Configure();

            // For example, an EnzymeReceptorSize of 30 becomes 300; Double.Parse throws
            // FormatException on non-numeric text.
            double enzymeReceptorSize = Double.Parse(Element.GetAttribute("EnzymeReceptorSize")) * RECEPTOR_SIZE_SCALE_FACTOR;

            programParameters.Add(new CDPParam(BIO_SHAPE_ENZYME_RECEPTOR_A_CONTROL));

            programParameters.Add(new CDPParam(enzymeReceptorSize));
        }

        /// <exclude/>
        protected override double GetParameter(int index)
        {
            // Index 0 yields the smaller and index 1 the larger of the first two recorded
            // parameters. A size of 300 gives 300 then 500, and a size of 800 gives 500 then 800;
            // any other index yields 0.
            double param = 0.0;

            double controlA = programParameters[0].CDPParamValue;

            double controlB = programParameters[1].CDPParamValue;

            switch (index)
            {
                case 0:
                    param = Math.Min(controlA, controlB);
                    break;
                case 1:
                    param = Math.Max(controlA, controlB);
                    break;
            }

            return param;
        }

        /// <exclude/>
        protected override List<IShapeBuilderConfiguration> CreateSplines(List<List<Point>> shapes)
        {
            return CreateShadedSplines(shapes);
        }
    }
}
