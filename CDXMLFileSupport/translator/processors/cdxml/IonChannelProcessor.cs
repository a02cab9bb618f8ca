/*
 * Supplies a bio-shape program and draws the resulting point lists with CreateShadedSplines. The
 * program starts from a new StringBuilder, so earlier script text is discarded.
 */
using System;
using System.Text;
using System.Collections.Generic;
using translator.utils;
using translator.graphics.shapes.builders.configurations;
using translator.cdxml;

namespace translator.processors.cdxml
{
    public class IonChannelProcessor<E> : BioShapeProcessor<E> where E : Environment
    {
        #region ~
        protected override void CreateProgram()
        {
            programScript = new StringBuilder();
            programScript.Append("500 w 1000 h ");
            programScript.Append("1.5 w mul h 2 mul moveto ");
            programScript.Append("1.5 w mul h 2 mul w h w 0 curveto ");
            programScript.Append("w 3 mul h 2 mul neg gycurveto ");
            programScript.Append("w 4 mul 0 gxcurveto ");	
            programScript.Append("w 2 mul h gycurveto ");
            programScript.Append("1.5 w mul h 2 mul gycurveto ");
            // The flip command goes last, after every curve command.
            programScript.Append(COMMAND_FLIP_X);	
        }

        protected override List<IShapeBuilderConfiguration> CreateSplines(List<List<Point>> shapes)
        {
            return CreateShadedSplines(shapes);
        }
        #endregion
    }
}
