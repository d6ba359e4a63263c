/*
 * Checks routing, mapping and geometry code against small fixtures with worked numbers. Shortest
 * routes run on a four-node graph that is built in code, loaded from XML, or solved on a
 * background thread. Further tests cover navigation point and map net save/load, mesh generators
 * and loaders, a quadtree, layout weights, averages and texture clearing. Build_Graph and
 * Triangle_Mesh make fresh fixtures for each call; DataTests also uses Triangle_Mesh.
 * Assert_Route_Through_B is the shared check that the path and the stored distance both took the
 * route through B.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Xunit;

public class SpaceTests
{
    // S(0,0), A(0,1), B(5,0.1), F(10,0); links S-A-F and S-B-F. The route through B is 10.002 long.
    private static YNAV_Pathfinder_Node[] Build_Graph(YNAV_Pathfinder pathfinder)
    {
        YNAV_Pathfinder_Node s = pathfinder.nodes.Force_By_XZRef(0, 0, null, 0);
        YNAV_Pathfinder_Node a = pathfinder.nodes.Force_By_XZRef(0, 1, null, 0);
        YNAV_Pathfinder_Node b = pathfinder.nodes.Force_By_XZRef(5, 0.1, null, 0);
        YNAV_Pathfinder_Node f = pathfinder.nodes.Force_By_XZRef(10, 0, null, 0);
        foreach (YNAV_Pathfinder_Node[] link in new[] { new[] { s, a }, new[] { a, f }, new[] { s, b }, new[] { b, f } })
        {
            // Each link goes into both nodes' lists, so the graph is undirected. Through A the
            // route is 1 + √101 ≈ 11.05; through B it is 2 × √25.01 ≈ 10.002, so B wins.
            link[0].linked_nodes.Add(link[1]);
            link[1].linked_nodes.Add(link[0]);
        }
        return new[] { s, a, b, f };
    }

    private static void Assert_Route_Through_B(YNAV_Pathfinder pathfinder)
    {
        // Two steps, S to B and B to F; the first ends at B, (5, 0.1).
        Assert.Equal(2, pathfinder.path.list.Count);
        Assert.Equal(5.0, pathfinder.path.list[0].x_to, 6);
        Assert.Equal(0.1, pathfinder.path.list[0].z_to, 6);
        // The accumulated distance is read from the end node, found again by its coordinates (10,
        // 0).
        Assert.Equal(10.002, pathfinder.nodes.Find_By_XZ(10, 0, 0).accumulated_distance, 3);
    }

    [Fact]
    public void Shortest_Path_Goes_Through_B_Built_By_Code_Or_Loaded_From_Xml()
    {
        YNAV_Pathfinder pathfinder = new YNAV_Pathfinder();
        YNAV_Pathfinder_Node[] n = Build_Graph(pathfinder);
        Assert.True(pathfinder.Generate_Path(n[0], n[3]));
        pathfinder.Decode_Path_ByDistanceMatch(n[3], true);
        Assert_Route_Through_B(pathfinder);
        // The decoded route as points is S, B and F.
        Assert.Equal(3, pathfinder.path_as_points.Count);

        // Searching by coordinates instead of by node objects must give the same route.
        pathfinder.Generate_Path_By_XZ(0, 10, 0, 0);
        Assert_Route_Through_B(pathfinder);

        // The other decoder, run on the same search result, must give the same steps.
        pathfinder.Decode_Path(n[3], true);
        Assert_Route_Through_B(pathfinder);
        pathfinder.Generate_Spline_Vanilla(100);
        // The first spline point is expected at F's x of 10, compared to one decimal place.
        Assert.Equal(10f, pathfinder.path_spline.points[0].x, 1);

        XmlDocument xml = new XmlDocument();
        // The same four nodes in XML. c lists the uids of each node's links, matching Build_Graph.
        xml.LoadXml("<nodes><n uid='1' x='0' z='0' c='2,3'/><n uid='2' x='0' z='1' c='1,4'/><n uid='3' x='5' z='0.1' c='1,4'/><n uid='4' x='10' z='0' c='2,3'/></nodes>");
        YNAV_Pathfinder loaded = new YNAV_Pathfinder();
        loaded.Load_From_Xml_Node(xml.DocumentElement);
        loaded.Generate_Path_By_XZ(0, 10, 0, 0);
        Assert_Route_Through_B(loaded);
    }

    internal static YTriangle_Mesh Triangle_Mesh()
    {
        YTriangle_Mesh mesh = new YTriangle_Mesh(0);
        YTriangle t = new YTriangle();
        t.Set_Zero();
        t.a.position = new YVector(0, 0, 0);
        t.b.position = new YVector(1, 0, 0);
        t.c.position = new YVector(0, 1, 0);
        mesh.triangles.Add(t);
        return mesh;
    }

    [Fact]
    public void Background_Route_On_A_Graph_Built_In_Code_Gives_Metrics_And_Arrows()
    {
        YNAV_Pathfinder pathfinder = new YNAV_Pathfinder();
        YNAV_Pathfinder_Node[] n = Build_Graph(pathfinder);
        pathfinder.path_mesh_point = Triangle_Mesh();
        pathfinder.path_mesh_arrow = Triangle_Mesh();

        YNAV_Pathfinder_Thread thread = new YNAV_Pathfinder_Thread("route", pathfinder, null, 0, 0, 300, n[3]);
        // Wait blocks until the background run ends. errors is the empty string on success.
        thread.Wait();

        Assert.Equal("", thread.errors);
        Assert.InRange(pathfinder.metrics_path_length, 9.9, 10.5);
        Assert.Equal("10m", pathfinder.metrics_path_length_human_readable);
        // The trailing space is part of the expected text.
        Assert.Equal("8 sec ", pathfinder.metrics_path_seconds_human_readable);
        Assert.True(pathfinder.path_mesh.triangles.Count > 0);
        // Get_Results must report the same path mesh that the pathfinder holds.
        Assert.Equal(pathfinder.path_mesh.triangles.Count, pathfinder.Get_Results().path_mesh.triangles.Count);

        // Without the point template the run fails. The failure must show up in errors, not as an
        // exception thrown into the test.
        pathfinder.path_mesh_point = null;
        YNAV_Pathfinder_Thread failing = new YNAV_Pathfinder_Thread("route", pathfinder, null, 0, 0, 300, n[3]);
        failing.Wait();
        Assert.StartsWith("YNAV_Pathfinder_Thread.Process() - failed", failing.errors);
    }

    [Fact]
    public void Navigation_Points_And_Map_Net_Save_Load_And_Map_Both_Ways()
    {
        YNAV_Point_List points = new YNAV_Point_List();
        YNAV_Point point = points.Add_New();
        // A fractional x and a false flag must survive the save and load.
        point.x.value = 12.5;
        point.flag_in.value = false;
        XmlDocument xml = new XmlDocument();
        XmlNode root = xml.AppendChild(xml.CreateElement("root"));
        XmlNode points_node = root.AppendChild(xml.CreateElement("points"));
        points.Save_To_Xml_Node(xml, points_node);
        YNAV_Point_List loaded_points = new YNAV_Point_List();
        loaded_points.Load_From_Xml_Node(points_node);
        Assert.Single(loaded_points.list);
        Assert.Equal(12.5, loaded_points.list[0].x.value);
        Assert.False(loaded_points.list[0].flag_in.value);

        YMapNet net = new YMapNet();
        // The virtual corners (0,0), (100,0), (0,100) map to real (20,50), (21,50), (20,51). Point
        // (25,50) gives x = 20 + 0.25 × 1 = 20.25 and y = 50 + 0.5 × 1 = 50.5, and mapping back
        // must return (25,50).
        net.mesh.Add(new YVectorD_Pair_Triangle
        {
            a = new YVectorD_Pair(0, 0, 0, 0, 20, 50, 0, 0),
            b = new YVectorD_Pair(100, 0, 0, 0, 21, 50, 0, 0),
            c = new YVectorD_Pair(0, 100, 0, 0, 20, 51, 0, 0),
        });
        YVectorD real = net.Map_Virtual_To_Real(25, 50);
        Assert.Equal(20.25, real.x, 6);
        Assert.Equal(50.5, real.y, 6);
        YVectorD back = net.Map_Real_To_Virtual(real.x, real.y);
        Assert.Equal(25, back.x, 4);
        Assert.Equal(50, back.y, 4);
        // (90,90) lies outside the triangle, since 90 + 90 > 100, so the result is NaN.
        Assert.True(double.IsNaN(net.Map_Virtual_To_Real(90, 90).x));

        XmlNode net_node = root.AppendChild(xml.CreateElement("net"));
        net.Save_To_Xml_Node(xml, net_node);
        YMapNet loaded_net = new YMapNet();
        loaded_net.Load_From_Xml_Node(net_node);
        Assert.Equal(20.25, loaded_net.Map_Virtual_To_Real(25, 50).x, 6);
    }

    [Fact]
    public void Geometry_Generators_Give_Their_Triangles()
    {
        YTriangle_Mesh template = Triangle_Mesh();
        YSpline spline = new YSpline("");
        spline.Set_Size(3);
        spline.Set_Position_d(1, 2, 0, 0);
        spline.Set_Position_d(2, 4, 0, 0);
        // The border points are appended before the spline is handed to the fence generator.
        spline.Append_Border_Points_For_CTML_Spline();
        YTriangle_Mesh fence = YTools.Generate_Fence_v1_Repeated_Components(spline, template, Triangle_Mesh(), false, false, true, 2);
        // Neighbouring fence triangles share an edge with swapped ends. The a ≠ b check makes sure
        // that edge has length.
        Assert.Equal(fence.triangles[0].a.position.x, fence.triangles[1].b.position.x, 4);
        Assert.Equal(fence.triangles[0].b.position.x, fence.triangles[1].a.position.x, 4);
        Assert.NotEqual(fence.triangles[0].a.position.x, fence.triangles[0].b.position.x, 4);
        // The template's first vertex is still at x 0, so the generator must not move the
        // template.
        Assert.Equal(0f, template.triangles[0].a.position.x);

        List<YTriangle> cylinder = new List<YTriangle>();
        YTools.Generator_Simple_3d_Cylinder(new YVector(0, 0, 0), new YVector(10, 0, 0), 1, 6, cylinder);
        // Six segments give 12 triangles, two per segment.
        Assert.Equal(12, cylinder.Count);

        // Four vertices carry x y z r g b a, followed by a triangle face and a quad face. The quad
        // is split in two, giving 3 triangles. Vertex 1 is 255,0,0, so triangle 0's b has red
        // 255/255 = 1.
        string ply = "ply\nelement vertex 4\nelement face 2\nend_header\n0 0 0 255 255 255 255\n1 0 0 255 0 0 255\n1 1 0 0 255 0 255\n0 1 0 0 0 255 255\n3 0 1 2\n4 0 1 2 3";
        YTriangle_Mesh ply_mesh = YTools.Load_PLY_From_String(ply.Split('\n'));
        Assert.Equal(3, ply_mesh.triangles.Count);
        Assert.Equal(1f, ply_mesh.triangles[0].b.color.x);

        YTriangle_Indexed_Mesh indexed = new YTriangle_Indexed_Mesh("");
        foreach (float x in new[] { 0f, 0.05f, 5f })
        {
            YVertex v = new YVertex();
            v.Set_Zero();
            v.position = new YVector(x, 0, 0);
            indexed.vertices.Add(v);
        }
        // 0 and 0.05 are closer than 0.1, so both move to their midpoint 0.025; 5 is far off and
        // stays.
        new YVertexOptimizer().Optimize_By_Spacing(indexed, 0.1f);
        Assert.Equal(0.025f, indexed.vertices[0].position.x, 5);
        Assert.Equal(0.025f, indexed.vertices[1].position.x, 5);
        Assert.Equal(5f, indexed.vertices[2].position.x);
        // Vertices already merged to one place are not picked again, so the collapse steps end.
        Assert.False(indexed.Optimize_Vertices_Sphere_Collapse_Competitive(0.1f));

        YTriangle_Mesh grid = Triangle_Mesh();
        // Scaling by (7,-7,1) puts b at x 7 and c at y -7; snapping to a grid of 10 turns these
        // into 10 and -10.
        grid.Scale_Self(new YVector(7, -7, 1));
        grid.Collapse_Grid_Volume_Self(10);
        Assert.Equal(10f, grid.triangles[0].b.position.x);
        Assert.Equal(-10f, grid.triangles[0].c.position.y);

        YTriangle_Mesh flat = Triangle_Mesh();
        YTriangle corner = flat.triangles[0];
        // With c at (0,0,1) the triangle lies in the XZ plane. The OBJ text must hold a's texture
        // coordinate.
        corner.c.position = new YVector(0, 0, 1);
        corner.a.texture = new YVector(0.25f, 0.75f, 0);
        flat.triangles[0] = corner;
        Assert.Contains("vt 0.25 0.75", flat.Save_As_OBJ_String("flat", "grass"));
        // (0.2, 0.2) lies inside, since 0.2 + 0.2 < 1, so the triangle is split into 3.
        Assert.True(flat.Inject_Subdivision_Point_XZ(new YVector(0.2f, 0, 0.2f)));
        Assert.Equal(3, flat.triangles.Count);
    }

    [Fact]
    public void Quadtree_Hit_Finds_The_Child_Holding_The_Point()
    {
        YVector_Spatial_Tree_List tree = new YVector_Spatial_Tree_List();
        tree.range_hits.min_vector = new YVector(0, 0, 0);
        tree.range_hits.max_vector = new YVector(100, 10, 100);
        // The bounds are 0 to 100 in x and z and 0 to 10 in y, subdivided two levels deep.
        tree.Subdivide(2);

        Assert.Same(tree.sublists[1].sublists[2], tree.Get_Hit_XZ(60, 40));
        // Children keep the parent's full height of 10.
        Assert.Equal(10f, tree.sublists[3].range_hits.max_vector.y);
        // x 150 lies outside the root bounds, so there is no hit.
        Assert.Null(tree.Get_Hit_XZ(150, 40));
    }

    [Fact]
    public void Layout_Weights_And_Averages()
    {
        List<YWeightedElement> elements = new List<YWeightedElement>();
        YWeightedElement.Add_Fixed_Elemenet(elements, 20);
        YWeightedElement.Add_Relative_Elemenet(elements, 1);
        YWeightedElement.Add_Relative_Elemenet(elements, 3);
        // The fixed 20 of 100 takes 0 to 0.2. The remaining 0.8 is split 1:3, into 0.2 and 0.6,
        // giving 0.2 to 0.4 and 0.4 to 1.
        YWeightedElement.Calculate_Alphas(elements, 100);
        Assert.Equal(new[] { 0, 0.2, 0.2, 0.4, 0.4, 1 }, new[] { elements[0].alpha_from, elements[0].alpha_to, elements[1].alpha_from, elements[1].alpha_to, elements[2].alpha_from, elements[2].alpha_to }, new Tolerance());

        YVectorD_Timecode_List samples = new YVectorD_Timecode_List();
        samples.Add(new YVectorD_Timecode(new YVectorD(350, 0, 0, 0), DateTime.Now));
        samples.Add(new YVectorD_Timecode(new YVectorD(10, 0, 0, 0), DateTime.Now));
        // With true, 350 and 10 average to 360, as if 10 were 370 across the wrap; with false the
        // plain mean is 180.
        Assert.Equal(360, samples.Get_Average(true).x, 6);
        Assert.Equal(180, samples.Get_Average(false).x, 6);

        YVectorDList list = new YVectorDList();
        list.list.Add(new YVectorD(1, 2, 3, 4));
        list.list.Add(new YVectorD(3, 4, 5, 6));
        // The mean of x 1 and 3 is 2.
        Assert.Equal(2, list.Get_Average_XYZW().x, 6);

        YGameSystem_Texture_List textures = new YGameSystem_Texture_List();
        textures.Add(new YGameSystem_Texture());
        textures.Clear();
        Assert.Equal(0, textures.Count);

        YEngineTexture_Unity unmipped = new YEngineTexture_Unity { texture = new UnityEngine.Texture2D(2, 2) };
        unmipped.Remove_MipMaps();
        // The texture is read after Remove_MipMaps, since the call may replace it.
        UnityEngine.Texture2D made = (UnityEngine.Texture2D)unmipped.texture;
        YEngineTextureCollection collection = new YEngineTextureCollection();
        collection.textures.Add(unmipped);
        collection.Clear();
        // Clearing the collection must destroy its textures, and the stub's GetPixels throws once
        // the pixels are dropped.
        Assert.ThrowsAny<Exception>(() => made.GetPixels());
    }

    private class Tolerance : IEqualityComparer<double>
    {
        public bool Equals(double a, double b) { return Math.Abs(a - b) < 1e-9; }
        /// <summary>
        /// Every value hashes to 0, so values that are equal within the tolerance still share a
        /// hash code.
        /// </summary>
        public int GetHashCode(double value) { return 0; }
    }
}
