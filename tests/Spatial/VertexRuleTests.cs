/*
 * Exercises geometry helpers directly, without a geodatabase: a tolerance comparer for XY points,
 * a quadtree queried by rectangle, the test for collinear overlap, and point-to-segment distance.
 * Each test feeds in hand-picked coordinates whose expected answers can be worked out by hand.
 */
using System.Drawing;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.SpatialIndex.Connectivity;
using Xunit;

namespace SelviTix.Tests.Spatial
{
    /// <summary>
    /// The vertex matching, quadtree and segment rules that the connectivity, overlap and overshoot runs rest on.
    /// </summary>
    public class VertexRuleTests
    {
        /// <summary>
        /// A bare IHasRect lets the quadtree be tested with plain rectangles.
        /// </summary>
        private class Item : IHasRect
        {
            public RectangleF Rectangle { get; set; }
        }

        [Fact]
        public void ComparerXY_MatchesPointsWithinTheToleranceOnEachAxis_AndJoinPairsThem()
        {
            var comparer = new ComparerXY(0.001);
            var a = new XY { X = 300, Y = 0 };
            // near differs by 0.0008 and 0.0005, both under 0.001; far differs by 0.002 in Y.
            var near = new XY { X = 300.0008, Y = 0.0005 };
            var far = new XY { X = 300, Y = 0.002 };

            Assert.True(comparer.Equals(a, near));
            Assert.False(comparer.Equals(a, far));
            // When used as the Join key comparer, it pairs a with near only.
            Assert.Single(new[] { a }.Join(new[] { near, far }, p => p, p => p, (p, q) => q, comparer));
        }

        [Fact]
        public void QuadTree_FindsItemsWhoseRectanglesTouchTheArea_IncludingFlatOnes()
        {
            var tree = new QuadTree<Item>(new RectangleF(0, 0, 100, 100));
            // A zero-width rectangle along x = 10; the query from x 9 to 10 touches its edge.
            var vertical = new Item { Rectangle = new RectangleF(10, 0, 0, 50) };
            tree.Insert(vertical);
            for (int i = 0; i < 20; i++)
            {
                tree.Insert(new Item { Rectangle = new RectangleF(60 + i, 60 + i, 1, 1) });
            }

            Assert.Same(vertical, Assert.Single(tree.Query(new RectangleF(9, 20, 1, 1))));
            // The items at 60 + i with size 1 include 70–71 (i = 10) and 71–72 (i = 11); the query
            // from 70.5 to 71 touches both.
            Assert.Equal(2, tree.Query(new RectangleF(70.5f, 70.5f, 0.5f, 0.5f)).Count());
            Assert.Empty(tree.Query(new RectangleF(30, 30, 5, 5)));
        }

        [Theory]
        [InlineData(20, 0, 40, 0, true)]
        [InlineData(-20, 0.0005, 30, 0.0005, true)]
        [InlineData(100, 0, 150, 0, false)]
        [InlineData(20, 5, 40, 5, false)]
        [InlineData(50, 0, 50, 40, false)]
        public void OverlapingLine_NeedsACollinearSegmentSharingMoreThanTheTolerance(double x3, double y3, double x4, double y4, bool overlaps)
        {
            // The reference line runs from 0,0 to 100,0 with tolerance 0.001. A shift of 0.0005
            // still overlaps; touching only at x = 100, running parallel 5 away, or crossing at
            // right angles does not.
            Assert.Equal(overlaps, GeometryFunctions.overlapingline(0, 0, 100, 0, x3, y3, x4, y4, 0.001));
        }

        [Fact]
        public void LineToPointDistance2D_MeasuresToTheSegmentNotItsLine()
        {
            Assert.Equal(0.5, VertexUtils.LineToPointDistance2D(new double[] { 0, 0 }, new double[] { 100, 0 }, new double[] { 50, 0.5 }), 9);
            // The point (103, 4) lies past the end, so the distance is to (100, 0): the square
            // root of 9 + 16 is 5.
            Assert.Equal(5, VertexUtils.LineToPointDistance2D(new double[] { 0, 0 }, new double[] { 100, 0 }, new double[] { 103, 4 }), 9);
        }
    }
}
