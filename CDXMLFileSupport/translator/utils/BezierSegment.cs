/*
 * Bezier segments stored as a begin point, an end point and control points keyed by index. The
 * point setters, and AddControlPoint for a new index, store copies, so later changes to the
 * caller's Point do not reach the segment. AddControlPoint on an existing index stores the given
 * instance itself. CubicBezierSegment exposes two of the indexes as ControlPoint1 and
 * ControlPoint2.
 */
using System.Collections.Generic;

namespace translator.utils
{
    public class BezierSegment
    {
        public BezierSegment() { }
        public BezierSegment(BezierSegment segment)
        {
            BeginPoint = segment.BeginPoint;
            EndPoint = segment.EndPoint;

            // Reads indexes 0 to Count - 1, so copying relies on control point keys running
            // contiguously from 0. A missing key makes GetControlPoint throw KeyNotFoundException.
            for (int i = 0; i < segment.myControlPoints.Count; ++i)
            {
                AddControlPoint(i, segment.GetControlPoint(i));
            }
        }

        public void AddControlPoint(int index, Point controlPoint)
        {
            if (!myControlPoints.ContainsKey(index)) 
                myControlPoints.Add(index, new Point(controlPoint));
            else 
                myControlPoints[index] = controlPoint;
        }

        public Point GetControlPoint(int index)
        {
            return myControlPoints[index];
        }

        private Point myBeginPoint;
        public Point BeginPoint 
        { 
            get { return myBeginPoint; } 
            set { myBeginPoint = new Point(value); }
        }
        private Point myEndPoint;
        public Point EndPoint
        {
            get { return myEndPoint; }
            set { myEndPoint = new Point(value); }
        }

        private Dictionary<int, Point> myControlPoints = new Dictionary<int, Point>();
    }

    public class CubicBezierSegment : BezierSegment
    {
        /// <summary>
        /// Fills all four points with new Points, so both control point getters work on a fresh
        /// segment.
        /// </summary>
        public CubicBezierSegment()
        {
            BeginPoint = new Point();
            EndPoint = new Point();
            ControlPoint1 = new Point();
            ControlPoint2 = new Point();
        }

        public CubicBezierSegment(CubicBezierSegment segment) : base(segment) {}

        public CubicBezierSegment(Point beginPoint, Point endPoint, Point controlPoint1, Point controlPoint2)
        {
            BeginPoint = beginPoint;
            EndPoint = endPoint;
            ControlPoint1 = controlPoint1;
            ControlPoint2 = controlPoint2;
        }

        public Point ControlPoint1 
        {
            get { return GetControlPoint((int)ControlPoints.FIRST_CONTROLPOINT); }
            set { AddControlPoint((int)ControlPoints.FIRST_CONTROLPOINT, value); }
        }

        public Point ControlPoint2
        {
            get { return GetControlPoint((int)ControlPoints.SECOND_CONTROLPOINT); }
            set { AddControlPoint((int)ControlPoints.SECOND_CONTROLPOINT, value); }
        }
    }
}
