/*
 * Holds the right, center and left points computed for one line at a join, together with the
 * join's node id. The constructor stores copies of the points it is given, while the setters keep
 * the caller's objects.
 */
# pragma warning disable 1591

namespace translator.utils
{
	public class JoinPointResult
	{
		
		private string myNodeId;
		
		private Point myLeft;
		
		private Point myCenter;
		
		private Point myRight;
		
		public JoinPointResult(Point right, Point center, Point left, string nodeId)
		{
				myLeft = new Point(left);
				myCenter = new Point(center);
				myRight = new Point(right);
				myNodeId = nodeId;
		}
		
		public string NodeId
		{
				get
				{
						return myNodeId;
				}
				set
				{
						this.myNodeId = value;
				}
		}
		
		public Point Left
		{
				get
				{
						return myLeft;
				}
				set
				{
						this.myLeft = value;
				}
		}
		
		public Point Center
		{
				get
				{
						return myCenter;
				}
				set
				{
						this.myCenter = value;
				}
		}
		
		public Point Right
		{
				get
				{
						return myRight;
				}
				set
				{
						this.myRight = value;
				}
		}
	}
}
