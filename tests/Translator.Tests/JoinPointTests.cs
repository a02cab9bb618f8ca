/*
 * Checks that JoinPoint gives each bond meeting at a shared centre a left and a right corner point
 * where the bond's edges meet its neighbours' edges. A straight chain keeps the bonds' own edge
 * points, and an unknown id returns null.
 */
using System;
using translator.utils;
using Xunit;

namespace Translator.Tests
{
    public class JoinPointTests
    {
        /// <summary>
        /// Builds the point that lies the given length from the origin in the given direction, so
        /// each bond's far end is set by its angle.
        /// </summary>
        private static Point At(double degrees, double length)
        {
            return GeometricOperations.Offset(new Point(0, 0), GeometricOperations.DegreesToRadians(degrees), length);
        }

        [Fact]
        public void ThreeBondsMeetWhereTheirEdgesCross()
        {
            JoinPoint join = new JoinPoint(new Point(0, 0), "n1");
            join.AddPoint("a", At(0, 10), 2);
            join.AddPoint("b", At(120, 10), 2);
            join.AddPoint("c", At(240, 10), 2);

            JoinPointResult a = join.GetResult("a");
            // With width 2, each edge is 1 from the bond axis, and edges 120° apart cross
            // 1/sin(60°) ≈ 1.155 from the centre. Their x is 0.5 × that ≈ 0.577.
            double corner = 1 / Math.Sin(Math.PI / 3);
            Assert.Equal(corner, GeometricOperations.Distance(a.Right), 6);
            Assert.Equal(corner, GeometricOperations.Distance(a.Left), 6);
            Assert.Equal(-1, a.Right.Y, 6);
            Assert.Equal(1, a.Left.Y, 6);
            Assert.Equal(0.5 * corner, a.Left.X, 6);
        }

        [Fact]
        public void StraightChainKeepsTheBondsOwnEdges()
        {
            JoinPoint join = new JoinPoint(new Point(0, 0), "n1");
            join.AddPoint("a", At(0, 10), 2);
            join.AddPoint("b", At(180, 10), 2);

            JoinPointResult a = join.GetResult("a");
            // Bonds at 0° and 180° share their edge lines, so the corners stay on the
            // perpendicular through the centre, at x 0 and y ±1.
            Assert.Equal(0, a.Right.X, 6);
            Assert.Equal(-1, a.Right.Y, 6);
            Assert.Equal(1, a.Left.Y, 6);
            Assert.Null(join.GetResult("missing"));
        }
    }
}
