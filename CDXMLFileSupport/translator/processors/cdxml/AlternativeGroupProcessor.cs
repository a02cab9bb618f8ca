/*
 * Turns a CDXML alternative-group element into a composite shape made of a rectangle and a
 * horizontal segment. Configure parses the TextFrame and GroupFrame attributes into four points
 * held in fields. Process then reads those fields to build the configuration, so Configure must
 * run before Process on the same element.
 */
using System;
using System.Collections.Generic;
using translator.utils;
using translator.graphics;
using translator.graphics.shapes.builders.configurations;

namespace translator.processors.cdxml
{
	/// <summary>
	/// Processor to parse the CDXML alternative group.
	/// </summary>
	public class AlternativeGroupProcessor<E> : CDXMLProcessor<E> where E : translator.Environment
	{
        #region Attributes
        translator.utils.Point beginTextFramePoint;
        translator.utils.Point endTextFramePoint;
        translator.utils.Point beginGroupFramePoint;
        translator.utils.Point endGroupFramePoint;
        #endregion

        #region Constructors        
        public AlternativeGroupProcessor()
            : base()
		{
		}		
		#endregion

		#region Protected methods
		#region Overriden Processor methods

		protected override void Process()
		{
            System.Collections.Generic.List<IShapeBuilderConfiguration> configurations = new System.Collections.Generic.List<IShapeBuilderConfiguration>();

            // The rectangle runs from the first TextFrame point to the second GroupFrame point.
            RectangleConfiguration textFrame = new RectangleConfiguration(beginTextFramePoint, endGroupFramePoint);
            configurations.Add(textFrame);

            // The segment lies at the y of the second TextFrame point and spans the two GroupFrame
            // x values. For example, TextFrame "0 0 50 20" and GroupFrame "0 0 80 100" give a
            // segment from (0,20) to (80,20).
            SegmentConfiguration groupFrame = new SegmentConfiguration(new translator.utils.Point(beginGroupFramePoint.X, endTextFramePoint.Y), new translator.utils.Point(endGroupFramePoint.X, endTextFramePoint.Y));
            groupFrame.StrokeWidth = this.LineWidth;
            configurations.Add(groupFrame);

            CompositeShapeConfiguration alternativeGroup = new CompositeShapeConfiguration("AlternativeGroup", configurations);
            alternativeGroup.Color = this.Color;
            alternativeGroup.ZOrder = this.ZOrder;
            this.ResultingConfiguration = alternativeGroup;
		}

		protected override void Configure()
		{
            base.Configure();

            // Each attribute must hold at least four numbers. Extra pairs are parsed but ignored,
            // and fewer make the indexing below throw.
            System.Collections.Generic.List<translator.utils.Point> points = ParsePoints(this.Element.GetAttribute("TextFrame"), this.Element);
            System.Collections.Generic.List<translator.utils.Point> points2 = ParsePoints(this.Element.GetAttribute("GroupFrame"), this.Element);

            beginTextFramePoint = points[0];
            endTextFramePoint = points[1];
            beginGroupFramePoint = points2[0];
            endGroupFramePoint = points2[1];
        }

		/// <summary>
		/// The four frame points are not reset here and keep their values until the next Configure.
		/// </summary>
		protected override void Cleanup()
		{
            base.Cleanup();
		}
		#endregion
		#endregion

	}
}
