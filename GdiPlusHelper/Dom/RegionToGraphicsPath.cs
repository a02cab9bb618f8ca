/*
 * Turns a set of axis-aligned rectangles, or the scan rectangles of a GDI+ Region, into a
 * GraphicsPath tracing their outline. Each rectangle becomes four linked corner points, and every
 * point keeps one horizontal and one vertical partner, so the point list forms closed rectilinear
 * loops. The constructor cancels overlapping collinear edges, drops zero-length edges and snaps
 * nearly coincident partners together. GetGraphicsPath then walks the loops, alternating
 * horizontal and vertical links. Coordinates stay multiplied by the granularity until the path is
 * built.
 */
using System;
using System.Collections;
using System.Drawing;
using Math = System.Math;
using System.Drawing.Drawing2D;


namespace GdiPlusHelper.Dom
{
	public class RegionToGraphicsPath 
	{
		/// <summary>
		/// Scale used by the Region constructors: region coordinates are multiplied by 10 before
		/// scanning, and the path divides by 10 again.
		/// </summary>
		const float defaultGranularity = 10f;

		const bool SMOOTH_SMALL_HORIZONTAL_LINES = true;
		const bool SMOOTH_SMALL_VERTICAL_LINES = true;

		/// <summary>
		/// Divisor applied to every point in GetGraphicsPath; it is 1 for the rectangle-array
		/// constructor, so those coordinates pass through unscaled.
		/// </summary>
		private float myGranularity;

		public RegionToGraphicsPath (Region region)
			: this (region, defaultGranularity) {}

		// The specified rectangles can contain overlap
		public RegionToGraphicsPath (RectangleF [] scans)
			: this (scans, 1) {}
		

		// tip:
		// ASSUME (coordinate of scan lines left and top are accurate)
		//        (right and bottom are virtual)
		private ArrayList myNPoints = new ArrayList ();
		
		public RegionToGraphicsPath (RectangleF [] scans, float granularity)
		{
			myGranularity = granularity;

			//step1.get points
			for (int i = 0; i < scans.Length; i ++)
			{
				RectangleF rect = scans[i];
				// Each corner is shifted half a unit up and left; at scale 1, a rectangle at (0,0)
				// of size 2x1 gives corners (-0.5,-0.5), (1.5,-0.5), (1.5,0.5) and (-0.5,0.5).
				NPoint topLeft = CreatePoint (rect.Left - 0.5f, rect.Top - 0.5f);
				NPoint topRight = CreatePoint (rect.Right - 0.5f, rect.Top - 0.5f);
				NPoint bottomRight = CreatePoint (rect.Right - 0.5f, rect.Bottom - 0.5f);
				NPoint bottomLeft = CreatePoint (rect.Left - 0.5f, rect.Bottom - 0.5f);
				// Top and bottom edges become horizontal links and right and left edges vertical
				// links, so every point starts with exactly one partner of each kind.
				ConnectHLine (topLeft, topRight);
				ConnectHLine (bottomRight, bottomLeft);
				ConnectVLine (topRight, bottomRight);
				ConnectVLine (bottomLeft, topLeft);
			}

			//step2.remove overlaps
			//assert 1 : scan line 出现越多次,构成矩形边的几率越大,即矩形对应的高和宽细节越多
			//assert 2 : 外观逐渐增大, 影响范围从局部到整体
			DeleteOverlaps ();

			/// 提取距离很近的邻顶点，理想效果为连接处能合二为一
			/// 
			/// 水平直线moved1
			UnmarkVisited (myNPoints);	
			// Horizontal partners within one unit on both axes both move to their midpoint, so
			// (10,5) and (11,5) both become (10.5,5); marking both visited keeps a pair from being
			// handled twice.
			for (int i = 0; i < myNPoints.Count; i++)
			{
				NPoint M = (NPoint)myNPoints[i];
				if (!M.Visited)
				{
					M.Visited = true;

					NPoint N = M.HorizontalNext;
					if (!N.Visited)
					{
						N.Visited = true;

						if (Math.Abs(M.getX() - N.getX()) <= 1f && Math.Abs(M.getY() - N.getY()) <= 1f)
						{
							PointF P = new PointF((M.getX() + N.getX()) / 2f, (M.getY() + N.getY()) / 2f);
							M.Point = P;
							N.Point = P;
						}
					}
				}	
			}

			/// 垂直直线moved1
			UnmarkVisited (myNPoints);
			// The same snap runs over vertical links after the horizontal pass, so a point can
			// move twice.
			for (int i = 0; i < myNPoints.Count; i++)
			{
				NPoint M = (NPoint)myNPoints[i];
				if (!M.Visited)
				{
					M.Visited = true;

					NPoint N = M.VerticalNext;
					if (!N.Visited)
					{
						N.Visited = true;

						if (Math.Abs(M.getX() - N.getX()) <= 1f && Math.Abs(M.getY() - N.getY()) <= 1f)
						{
							PointF P = new PointF((M.getX() + N.getX()) / 2f, (M.getY() + N.getY()) / 2f);
							M.Point = P;
							N.Point = P;
						}
					}

				}
			}			
		}


		/// <summary>
		/// The region is scanned through a uniform scale matrix, so the scan rectangles arrive in
		/// granularity-scaled units.
		/// </summary>
		public RegionToGraphicsPath (Region region, float granularity)
			: this (region.GetRegionScans (new Matrix (granularity, 0, 0, granularity, 0, 0)), granularity) {}

		//-------------------------------------------------------
		//******************** 下列所有方法为私有方法
		//-------------------------------------------------------

		// 复位访问标记
		private static void UnmarkVisited (ArrayList list)
		{
			for (int i = 0; i < list.Count; i++)
			{
				NPoint point = (NPoint) list [i];
				point.Visited = false;
			}
		}

		/// <summary>
		/// Every corner goes into myNPoints, the list that all later passes iterate.
		/// </summary>
		private NPoint CreatePoint (float x, float y)
		{
			NPoint point = new NPoint (x, y);
			myNPoints.Add (point);
			
			return point;
		}
		
		// mark inverse link		
		private static void ConnectHLine (NPoint p0, NPoint p1)
		{
			// Links are always set in both directions; the path walk relies on K.HorizontalNext
			// leading back to J.
			p0.HorizontalNext = p1;
			p1.HorizontalNext = p0;
		}
		
		// mark inverse link
		private static void ConnectVLine (NPoint p0, NPoint p1)
		{
			p0.VerticalNext = p1;
			p1.VerticalNext = p0;
		}
		
		/// <summary>
		/// Used to order a segment's two endpoints by coordinate before the overlap test.
		/// </summary>
		private static void Swap (ref NPoint p, ref NPoint q)
		{
			NPoint m = p;
			p = q;
			q = m;
		}
		
		// remove overlaps
		private void DeleteOverlaps ()
		{
			// can't use recursion , may be cause "stack overflow"
			while (DeleteOverlaps0 ());
		}

		// 我们能感觉到算法上的双层循环性能可能会非常不理想,并且有些重复多余计算
		// 但考虑到问题的特殊性(最大2^12 = 4096个顶点),实际上没有任何影响
		private bool DeleteOverlaps0 ()
		{
			// Set when any edge pair was rewired, which tells DeleteOverlaps to run another pass.
			bool sustain = false;
			
			// 消除重叠线段

			for (int i = 0; i < myNPoints.Count; i++)
			{
				// 横线段
				NPoint p0 = (NPoint) myNPoints [i];

				for (int k = i + 1; k < myNPoints.Count; k++)
				{
					NPoint p1 = (NPoint) myNPoints [k];

					// Picks two distinct horizontal edges on the same row; comparing p0 with every
					// later point covers each pair of points once per pass.
					if ((p0.HorizontalNext != p1) && (p0.getY() == p1.getY()))
					{
						NPoint p = p0;
						NPoint q = p0.HorizontalNext;

						NPoint r = p1;
						NPoint s = p1.HorizontalNext;

						// 简化运算步骤
						if (p.getX() > q.getX())
							Swap (ref p, ref q);

						if (r.getX() > s.getX())
							Swap (ref r, ref s);

						// Edges that only touch or are disjoint are left alone; only a strict
						// overlap gets rewired.
						if (s.getX() <= p.getX() || q.getX() <= r.getX())
							continue;

						// With sorted edges p<q and r<s, relinking p-r and s-q keeps only the
						// parts not covered by both: edges 0..10 and 5..15 become 0..5 and 10..15,
						// while 0..10 and 0..5 become a zero-length 0..0 and 5..10.
						ConnectHLine (p, r);
						ConnectHLine (s, q);
						
						sustain = true;
					}

					// 竖线段
					if ((p0.VerticalNext != p1) && (p0.getX() == p1.getX()))
					{
						NPoint p = p0;
						NPoint q = p0.VerticalNext;

						NPoint r = p1;
						NPoint s = p1.VerticalNext;

						// 简化运算步骤
						if (p.getY() > q.getY())
							Swap (ref p, ref q);

						if (r.getY() > s.getY())
							Swap (ref r, ref s);

						if (!(s.getY() <= p.getY() || q.getY() <= r.getY()))
						{
							ConnectVLine (p, r);
							ConnectVLine (s, q);
							
							sustain = true;
						}
					}
				}
			}
			
			// 消除无效顶点（无缩放或尺寸稳定后，消除点数减少，效率会提升）
			// 两个重叠的对象冲突后
			// (1) 我们记录交错边，原理是我们事先用矩形区域扫描线判断，断开矩形区域不重叠的部分
			// (2) 交错边会因为吃掉 矩形中 平行的边 而产生无效顶点
			// (3) 这部分无效的顶点，考虑消除，以减小算法时间和图形本省的复杂度
			// 对应效果:
			// （1）当尺寸不再变化时（即scan区域不再计算），优化效果消失 
			// （2）当放大倍数足够大（>=4）,该段程序执行带来的质变才能体现
				
			ArrayList deletepoints = new ArrayList ();
			int i2;
			for (i2 = 0; i2 < myNPoints.Count; i2 ++)
			{
				NPoint p = (NPoint) myNPoints [i2];
				NPoint q = p.HorizontalNext;

				// A horizontal edge whose ends share X has zero length, so its two points are
				// dropped and their vertical partners are linked directly to keep the loop closed.
				if (p.getX() == q.getX())
				{
					ConnectVLine (p.VerticalNext, q.VerticalNext);
					
					deletepoints.Add (p);
					deletepoints.Add (q);
				}
			}

			int i3;
			for (i3 = 0; i3 < deletepoints.Count; i3 ++)
			{
				myNPoints.Remove (deletepoints [i3]);
			}
			
			deletepoints.Clear ();
				

			for (int i = 0; i < myNPoints.Count; i ++)
			{
				NPoint p = (NPoint) myNPoints [i];
				NPoint q = p.VerticalNext;

				// Applies the same cleanup to zero-length vertical edges, on the list already
				// pruned by the horizontal pass.
				if (p.getY() == q.getY())
				{
					ConnectHLine (p.HorizontalNext, q.HorizontalNext);
					
					deletepoints.Add (q);
					deletepoints.Add (p);
				}
			}

			for (int i = 0; i < deletepoints.Count; i ++)
			{
				myNPoints.Remove (deletepoints [i]);
			}

			// Only rewiring, not point removal, asks for another pass.
			return sustain;
		}
		
		// 生成区域路径
        public System.Drawing.Drawing2D.GraphicsPath GetGraphicsPath()
		{
			System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath(System.Drawing.Drawing2D.FillMode.Winding);
			UnmarkVisited (myNPoints);
			
			for (int i = 0; i < myNPoints.Count; i++)
			{
				NPoint M = (NPoint) myNPoints [i];
				
				if (!M.Visited)
				{
					NPoint J = M;
					// The walk starts along the horizontal link; the first point is added alone so
					// later AddLine calls can continue from GetLastPoint.
					NPoint K = J.HorizontalNext;
					J.Visited = true;
					K.Visited = true;
					path.AddLines (new PointF [] {new PointF (J.getX() / myGranularity, J.getY() / myGranularity)});
					
					while (true)
					{
						// Points merged by snapping share a position, and no zero-length line is
						// emitted for them.
						if (J.getX() != K.getX() || J.getY() != K.getY())
						{
							path.AddLine (path.GetLastPoint (), new PointF (K.getX() / myGranularity, K.getY() / myGranularity));
						}
						
						// Because links are mutual, K.HorizontalNext is J after a horizontal step,
						// so the walk takes K's vertical link instead; this keeps the edge
						// directions alternating.
						NPoint L = K.HorizontalNext;
						
						if (J == L)
						{
							L = K.VerticalNext;
						}
						
						// Reaching a visited point, normally the loop's start, ends the figure;
						// every point on the loop is marked by then, so the outer loop won't start
						// from it again.
						if (L.Visited)
						{
							path.CloseFigure ();
							break;
						}

						L.Visited = true;
						J = K;
						K = L;
					}
				}
			}
			
			return path;
		}

		// 点定义
		private class NPoint
		{
			// 点值
			public PointF Point;
			
			// 横线段所属
			public NPoint HorizontalNext;
			
			// 竖线段所属
			public NPoint VerticalNext;
			
			// 访问标记
			public bool Visited;

			/// <summary>
			/// The position is a mutable field, so the snapping passes can move a point without
			/// touching its links.
			/// </summary>
			public NPoint (float x, float y)
			{
				Point = new PointF (x, y);
			}

			public float getX ()
			{
				return Point.X;
			}

			public float getY ()
			{
				return Point.Y;
			}
		}
	}
}
