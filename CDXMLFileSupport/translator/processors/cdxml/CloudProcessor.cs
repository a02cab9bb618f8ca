/*
 * Supplies a fixed cloud outline to BioShapeProcessor. CreateProgram appends a constant list of
 * coordinate numbers followed by the curvepoints keyword to programScript, and CreateSplines draws
 * the resulting point lists as shaded splines.
 */
using System.Collections.Generic;
using translator.graphics.gradients;
using translator.graphics.shapes.builders.configurations;
using translator.utils;

namespace translator.processors.cdxml
{
    public class CloudProcessor<E> : BioShapeProcessor<E> where E : translator.Environment
    {
		public CloudProcessor() : base() { }

        protected override void CreateProgram()
        {
            // Passed as a format string without arguments, so the text must contain no braces.
            programScript.AppendFormat("0.0 219 0.92 171 2.42 123 54.92 95.25 100.67 93.75 147.15 92.23 169.67 108.75 169.67 108.75 169.67 108.75 162.17 15.75 254.42 14.25 342.16 12.82 339.92 81 347.42 81 347.42 81 353.42 51.78 409.67 53.25 495.92 55.5 468.92 147.75 468.92 147.75 468.92 147.75 528.17 180.75 528.17 234 528.17 287.25 466.72 329.74 425.42 330.75 363.92 332.25 321.92 294 321.92 294 321.92 294 305.42 338.25 270.92 338.25 236.42 338.25 217.67 300 217.67 300 217.67 300 196.69 328.5 140.42 328.5 64.67 328.5 68.42 249.75 68.42 249.75 68.42 249.75 ");
            programScript.Append("curvepoints ");
        }

        /// <summary>
        /// Every shape list is delegated to CreateShadedSplines.
        /// </summary>
        protected override List<IShapeBuilderConfiguration> CreateSplines(List<List<Point>> shapes)
        {
            return CreateShadedSplines(shapes);
        }
    }
}
