/*
 * Defines a second substrate-enzyme bio shape as a fixed postfix drawing script, with its width
 * and height values set inside the script rather than read from the element, and draws the result
 * as shaded splines.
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
    public class SubstrateEnzyme2Processor<E> : BioShapeProcessor<E> where E : Environment
    {
        /// <exclude/>
        public SubstrateEnzyme2Processor()
            : base()
        {
        }

        /// <exclude/>
        protected override void CreateProgram()
        {
            // A fresh builder is assigned on each call, so repeated calls do not append to an
            // earlier script.
            programScript = new System.Text.StringBuilder();

            // Every later coordinate in the script is built from w, h and fixed multipliers.
            programScript.Append("1000 w 400 h ");

            programScript.Append("w 0 moveto ");

            programScript.Append("w h add h neg gycurveto ");

            programScript.Append("h neg h 3 mul neg gycurveto ");

            programScript.Append("w 2 mul neg 0 gxcurveto ");

            programScript.Append("w 3 mul 2 div neg h 1.2 mul gycurveto ");

            programScript.Append("w neg h 1.2 mul lineto ");

            programScript.Append("w neg h 2.2 mul lineto ");

            programScript.Append("w h 2 div add neg h 2.2 mul lineto ");

            programScript.Append("w h 3 mul gycurveto ");

            programScript.Append("w h 3 mul add h 2 mul gxcurveto ");

            programScript.Append("w h 2 mul add h gycurveto ");

            programScript.Append("w h add h lineto ");

            programScript.Append("w 0 gxcurveto ");
        }

        /// <exclude/>
        protected override List<IShapeBuilderConfiguration> CreateSplines(List<List<Point>> shapes)
        {
            return CreateShadedSplines(shapes);
        }

    }
}
