/*
 * Checks that a measured surface normal derives its angle, distance and weight from its nominal
 * and measured point and normal. It also checks that sorting puts the straight-on normal ahead of
 * the tilted one.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RSPP.Machining.CreateForms;
using Xunit;

namespace Machining.Tests
{
    public class SurfaceNormalTests
    {
        [Fact]
        public void MeasuredNormalsSortByAngleWeightThenIndex()
        {
            // A normal measured 0.6 rad off, 5 mm from its point, and one measured straight on.
            var tilted = new PpSurfaceNormal(0, new Vector3(0, 0, 0), new Vector3(0, 0, 1),
                new Vector3(0.003, 0, 0.004), new Vector3(System.Math.Sin(0.6), 0, System.Math.Cos(0.6)));
            var straight = new PpSurfaceNormal(3, new Vector3(1, 0, 0), new Vector3(0, 0, 1),
                new Vector3(1, 0, 0), new Vector3(0, 0, 2));

            // The measured normal (sin 0.6, 0, cos 0.6) is 0.6 rad from (0, 0, 1), and the
            // measured point (0.003, 0, 0.004) lies sqrt(0.003² + 0.004²) = 0.005 from the origin.
            Assert.Equal(0.6, tilted.Angle, 9);
            Assert.Equal(0.005, tilted.DistAnce, 9);
            Assert.Equal(6, tilted.Weight);
            Assert.Equal(3, straight.Weight);

            var normals = new PpSurfaceNormals();
            normals.Add(tilted);
            normals.Add(straight);
            normals.Sort();
            // straight has angle 0 and distance 0, so it sorts first.
            Assert.Same(straight, normals[0]);
            Assert.Same(tilted, normals[1]);
        }
    }
}
