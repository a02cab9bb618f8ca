/*
 * Configuration for multi-line text: an ordered list of TextConfiguration lines with shared layout
 * values such as justification, alignment, rotation, line height, longest line length and a
 * bounding box. Justification and alignment start at left, and the builder id names TextBuilder.
 */
using System.Collections.Generic;
using translator.cddom.properties;

namespace translator.graphics.shapes.builders.configurations
{
    public class CompositeTextConfiguration : BuilderConfiguration, IShapeBuilderConfiguration
    {
        private List<TextConfiguration> myLines;
        private int myJustification = TextConfiguration.theLeftJustification;
        private int myAlignment = TextConfiguration.theLeftAlignment;

        private int myRotationAngle;
        private double myLineHeight;
        private double myBiggestWholeLineLength;

        private BoundingBox myBoundingBox;

        /// <summary>
        /// Chains to the id constructor with a null id.
        /// </summary>
        public CompositeTextConfiguration() : this(null)
        {
        }
        public CompositeTextConfiguration(string id):base("translator.graphics.shapes.builders.TextBuilder")
        {
            Id = id;
            myLines = new List<TextConfiguration>();
        }

        public void AddLine(TextConfiguration line)
        {
            myLines.Add(line);
        }

        /// <summary>
        /// List.Insert throws when index is greater than the number of lines.
        /// </summary>
        public void InsertLine(int index, TextConfiguration line)
        {
            myLines.Insert(index, line);
        }

        /// <summary>
        /// Counts characters across every part of every line. For example, lines with parts
        /// ["ab","c"] and ["def"] give 6, and no lines give 0.
        /// </summary>
        public int GetSize()
        {
            int size = 0;
            foreach (TextConfiguration lineConfiguration in myLines)
            {
                foreach (string part in lineConfiguration.Parts)
                {
                    size += part.Length;
                }
            }
            return size;

        }
        /// <summary>
        /// The getter returns a shallow copy. The setter stores the given list itself, and if that
        /// list is null, later AddLine and GetSize calls throw NullReferenceException.
        /// </summary>
        public List<TextConfiguration> Lines
        {
            get { return new List<TextConfiguration>(myLines); }
            set { myLines = value; }
        }

        public int Justification
        {
            get { return myJustification; }
            set { myJustification = value; }
        }

        public int Alignment
        {
            get { return myAlignment; }
            set { myAlignment = value; }
        }

        public int RotationAngle
        {
            get { return myRotationAngle; }
            set { myRotationAngle = value; }
        }

        public double LineHeight
        {
            get { return myLineHeight; }
            set { myLineHeight = value; }
        }

        public double BiggestWholeLineLength
        {
            get { return myBiggestWholeLineLength; }
            set { myBiggestWholeLineLength = value; }
        }

        public BoundingBox BoundingBox
        {
            get { return myBoundingBox; }
            set { myBoundingBox = value; }
        }

    }
}
