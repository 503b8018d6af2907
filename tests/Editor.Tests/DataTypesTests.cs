/*
 * Pins down value rules of editor data types: how ObjectId converts, compares and orders,
 * inclusive IntRange intersection, and a LinearTransform built from two sample points.
 */
using ObsaDex.SelnozoStudio.EditorDataTypes;
using Xunit;

namespace Editor.Tests
{
    public class DataTypesTests
    {
        [Fact]
        public void ObjectIdComparesByValueAndSortsAnythingElseAfterIt()
        {
            ObjectId id = 5L;
            Assert.Equal(5L, (long)id);
            Assert.True(id.Equals(5));
            Assert.True(((ObjectId)3L).CompareTo((ObjectId)5L) < 0);
            // Null and any value that is not an ObjectId compare as -1, so they sort after every
            // ObjectId.
            Assert.Equal(-1, id.CompareTo(null));
            Assert.Equal(-1, id.CompareTo("5"));
        }

        [Fact]
        public void IntRangesIntersectInclusivelyAndInvertedRangesHoldNothing()
        {
            // Ends are inclusive: [3 - 7] and [5 - 10] share 5 to 7, and ranges that meet at 5
            // intersect. Ranges that do not meet give null.
            Assert.Equal("[5 - 7]", new IntRange(3, 7).Intersection(new IntRange(5, 10)).ToString());
            Assert.Null(new IntRange(3, 4).Intersection(new IntRange(5, 10)));
            Assert.True(new IntRange(3, 5).Intersects(new IntRange(5, 9)));
            Assert.True(new IntRange(0, 10).ContainsRange(new IntRange(3, 7)));
            // A range from 7 to 3 holds nothing, so it is not counted as contained.
            Assert.False(new IntRange(0, 10).ContainsRange(new IntRange(7, 3)));
        }

        [Fact]
        public void LinearTransformMapsThroughItsTwoSamplePoints()
        {
            // Volume 0 at pixel 60 and volume 1 at pixel 20, as the audio section resizer uses it.
            var volumeToPixel = LinearTransform.InitFromSamplePoints(0, 60, 1, 20);
            Assert.Equal(60, volumeToPixel * 0);
            // Halfway between volume 0 at pixel 60 and volume 1 at pixel 20 lies pixel 40.
            Assert.Equal(40, volumeToPixel * 0.5);
            Assert.Equal(20, volumeToPixel.Transform(1));
        }
    }
}
