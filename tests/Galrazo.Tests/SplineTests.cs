/*
 * Tests for spline evaluation. Each test builds a YSpline from packed coordinate triples through a
 * shared helper. It then checks Catmull-Rom evaluation near the ends of the parameter range and
 * linear projection of points onto the spline. It also checks that a tube mesh built along part of
 * a path keeps every vertex of each ring at the same x.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class SplineTests
{
    /// <summary>
    /// Reads the arguments as x, y, z triples. Both the size and the loop use integer division, so
    /// a length not divisible by three drops its trailing values.
    /// </summary>
    private static YSpline Spline(params float[] xyz)
    {
        YSpline spline = new YSpline("test");
        spline.Set_Size(xyz.Length / 3);
        for (int i = 0; i < xyz.Length / 3; i++) spline.Set_Position_d(i, xyz[i * 3], xyz[i * 3 + 1], xyz[i * 3 + 2]);
        return spline;
    }

    [Fact]
    public void Catmull_Rom_Just_Under_One_Stays_On_The_Last_Patch()
    {
        YSpline spline = Spline(0, 0, 0, 1, 0, 0, 2, 0, 0, 3, 0, 0, 4, 0, 0);
        spline.Append_Border_Points_For_CTML_Spline();
        // Subtracting one from the bit pattern of 1f gives the largest float below 1, so the test
        // reaches the top of the range without passing 1 itself.
        float under_one = BitConverter.Int32BitsToSingle(BitConverter.SingleToInt32Bits(1f) - 1);

        Assert.Equal(4f, spline.Get_Spline_CTMLf(under_one).x, 3);
        // The same step on the bit pattern of 1.0 gives the largest double below 1.
        Assert.Equal(4.0, spline.Get_Spline_CTML(BitConverter.Int64BitsToDouble(BitConverter.DoubleToInt64Bits(1.0) - 1)).x, 3);
        // With five evenly spaced points on x, parameter 0.5 is expected to land on the middle
        // point, x = 2.
        Assert.Equal(2f, spline.Get_Spline_CTMLf(0.5f).x, 3);

        // The extra bend mirrors a sample near each end through the end's key point.
        YSpline bend = new YSpline("test");
        bend.Create_CTML_From_List_Of_YVectors(new List<YVector> { new YVector(0, 0, 0), new YVector(1, 0, 0), new YVector(2, 0, 0), new YVector(3, 0, 0), new YVector(4, 0, 0) }, false, true);
        Assert.Equal(0.8f, bend.points[0].x, 4);
        Assert.Equal(3.2f, bend.points[4].x, 4);
    }

    [Fact]
    public void Linear_Projection_Maps_Ends_To_Zero_And_One()
    {
        YSpline spline = Spline(0, 0, 0, 1, 0, 0, 2, 0, 0, 3, 0, 0, 4, 0, 0, 5, 0, 0, 6, 0, 0, 7, 0, 0, 8, 0, 0, 9, 0, 0);
        // A point past the last key, offset in y, is expected to project to 1, and a point before
        // the first key to 0.
        Assert.Equal(1f, spline.Project_Linear_US(new YVector(9, 1, 0, 0)), 4);
        Assert.Equal(0f, spline.Project_Linear_US(new YVector(-1, 0, 0, 0)), 4);
        float middle = spline.Project_Linear_US(new YVector(4.5f, 2, 0, 0));
        // The projected parameter is evaluated and must give back x = 4.5, so the check holds
        // however the spline spaces its parameters.
        Assert.Equal(4.5f, spline.Get_Linear_Spline(middle).x, 3);
    }

    [Fact]
    public void Tube_Rings_Face_Their_Own_Part_Of_A_Partial_Path()
    {
        // Straight along x, then turning to z: the first quarter of the path is straight.
        YSpline path = Spline(0, 0, 0, 10, 0, 0, 20, 0, 0, 20, 0, 10, 20, 0, 20);
        path.Append_Border_Points_For_CTML_Spline();
        YSpline radius = Spline(1, 0, 0, 1, 0, 0);
        YTriangle_Indexed_Mesh tube = new YTriangle_Indexed_Mesh("");
        int radial_segments = 8;
        // Only path parameters 0 to 0.25 are used, the straight stretch, so each ring should be a
        // cross-section perpendicular to x.
        tube.Generate_Volumetric_Radial_Spline(path, 0f, 0.25f, radius, 0f, 1f, 0f, 0f, 10, radial_segments, new YVector(0, 1, 0, 0), false);

        // Vertices are read as consecutive blocks of radial_segments, one block per ring. Any ring
        // tilted toward the later turn to z gives its vertices different x values and fails.
        for (int ring = 0; ring < tube.vertices.Count / radial_segments; ring++)
        {
            float x = tube.vertices[ring * radial_segments].position.x;
            for (int k = 1; k < radial_segments; k++)
            {
                Assert.Equal(x, tube.vertices[ring * radial_segments + k].position.x, 3);
            }
        }
    }
}
