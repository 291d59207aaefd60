/*
 * Checks that Rotation turns (2, 0, 0) a quarter turn about Z into (0, 2, 0), even when it is
 * built from a quaternion scaled by three.
 */
using IXVALIN.Utils;
using Xunit;

namespace IXVALIN.Tests
{
    public class RotationTests
    {
        [Fact]
        public void QuarterTurnAboutZTurnsXIntoY()
        {
            var quarterTurn = new Quaternion(System.Math.Sqrt(0.5), 0, 0, System.Math.Sqrt(0.5));

            var turned = new Rotation(quarterTurn * 3).GetTransformedVector(new Vector3(2, 0, 0));

            Assert.Equal(0, turned.X, 9);
            Assert.Equal(2, turned.Y, 9);
            Assert.Equal(0, turned.Z, 9);
        }
    }
}
