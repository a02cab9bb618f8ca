/*
 * Join point variant that also records an overlap offset for each line and uses it to pull a free
 * line end, along with its center, back along the line. Every AddPoint route ends in the
 * five-argument overload, so each id has an offset.
 */
# pragma warning disable 1591

namespace translator.utils
{
	using System;
	using System.Collections.Generic;
	
	public class OverlapJoinPoint : JoinPoint
	{
		
		private String myNodeId;
		
		/// <summary>
		/// Offset for each id; half of it is the distance a free end is pulled back.
		/// </summary>
		private Dictionary<String, System.Double> myOverlapWidthOffsets = new Dictionary<String, System.Double>();
		
		public OverlapJoinPoint(Point center, String nodeId) : 
				base(center, nodeId)
		{
				this.myNodeId = nodeId;
		}
		
		/// <summary>
		/// Overrides the base four-argument overload, so the fourth argument becomes the overlap
		/// offset and both widths equal the third. Because the base overloads call this virtually,
		/// AddPoint(id, point, 3) gives widths 3 and offset 3, and AddPoint(id, point) gives widths
		/// 1 and offset 1.
		/// </summary>
		public override void AddPoint(String id, Point point, double width, double overlapWidthOffset)
		{
				AddPoint(id, point, width, width, overlapWidthOffset);
		}
		
		public void AddPoint(String id, Point point, double beginWidth, double endWidth, double overlapWidthOffset)
		{
				base.AddPoint(id, point, beginWidth, endWidth);
				this.myOverlapWidthOffsets.Add(id, overlapWidthOffset);
		}

		public override JoinPointResult GetFreeEndSegmentResult(GeometricLine ray)
		{
				// With an offset of 4, the right edge start, the left edge start and the center
				// each move 2 units along the ray's angle, in the negative direction.
				double segmentOverlapWidthOffset = myOverlapWidthOffsets[ray.Id] / 2;
				Point right = GeometricOperations.Offset(ray.RightBegin, ray.Angle, -segmentOverlapWidthOffset);
				Point left = GeometricOperations.Offset(ray.LeftBegin, ray.Angle, -segmentOverlapWidthOffset);
				Point center = GeometricOperations.Offset(myCenter, ray.Angle, -segmentOverlapWidthOffset);
				return new JoinPointResult(right, center, left, myNodeId);
		}
	}
}
