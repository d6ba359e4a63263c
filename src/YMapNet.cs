/*
 * Maps points between two coordinate spaces through a list of triangles, where each corner pairs a
 * primary vector with a secondary vector. Each mapping method scans the triangles in list order
 * and returns the first result the solver or barycentric helper accepts. If none accepts, it
 * returns a vector with all four components set to NaN. The virtual/real pair uses
 * CalculatorMachine_BarycentricTrianglePositionSolver and records which triangle answered, while
 * the primary/secondary pair uses YVectorD.GetBarycentric_UV_XY. The mesh is saved to and loaded
 * from an XML layout of t, a/b/c, p/s and x/y/z/w elements.
 */
using System.Collections.Generic;

public class YMapNet {
    /// <summary>
    /// List order decides the result wherever triangles overlap, because the searches stop at the
    /// first match.
    /// </summary>
    public List<YVectorD_Pair_Triangle> mesh;
    public double allowance_factor = 1.0001;
    /// <summary>
    /// Index of the triangle that answered the last Map_Real_To_Virtual call, or -1 if none
    /// matched.
    /// </summary>
    public int real_to_virtual_index = -1;
    /// <summary>
    /// Index of the triangle that answered the last Map_Virtual_To_Real call, or -1 if none
    /// matched.
    /// </summary>
    public int virtual_to_real_index = -1;
    public YMapNet() {
        mesh = new List<YVectorD_Pair_Triangle>();
    }
    ~YMapNet() {
        mesh = null;
    }
    /// <summary>
    /// Maps from primary to secondary coordinates: each triangle's primary corners are given to the
    /// solver as positions and its secondary corners as the values to interpolate. The result is
    /// the solver's output_texture from the first triangle it succeeds on. This is a linear scan,
    /// so cost grows with the mesh size.
    /// </summary>
    public YVectorD Map_Virtual_To_Real(double x, double z) {
        // Reset before the search so a miss leaves -1 instead of the index from an earlier call.
        virtual_to_real_index = -1;
        // One solver instance serves every triangle; only its inputs are replaced on each pass.
        CalculatorMachine_BarycentricTrianglePositionSolver solver = new CalculatorMachine_BarycentricTrianglePositionSolver();
        // The virtual z value goes into the second component of the test vector; the third and
        // fourth components are 0.
        solver.input_test_position = new YVectorD(x, z, 0, 0);
        for (int i = 0; i < mesh.Count; i++) {
            YVectorD_Pair_Triangle pair = mesh[i];
            solver.input_a_position = pair.a.primary;
            solver.input_b_position = pair.b.primary;
            solver.input_c_position = pair.c.primary;
            solver.input_a_texture = pair.a.secondary;
            solver.input_b_texture = pair.b.secondary;
            solver.input_c_texture = pair.c.secondary;
            solver.Solve_V5();
            // The first triangle the solver reports success on wins, and later triangles are never
            // tried.
            if (solver.output_is_success) {
                virtual_to_real_index = i;
                return solver.output_texture;
            }
        }
        solver = null;
        // An all-NaN vector is the only signal of a miss, so callers must test for NaN before
        // using the result.
        return new YVectorD(double.NaN, double.NaN, double.NaN, double.NaN);
    }
    /// <summary>
    /// Mirror of Map_Virtual_To_Real with the roles swapped: secondary corners are the positions
    /// and primary corners are the interpolated values. Longitude is placed in the first component
    /// and latitude in the second.
    /// </summary>
    public YVectorD Map_Real_To_Virtual(double longitude, double latitude) {
        real_to_virtual_index = -1;
        // As in Map_Virtual_To_Real, one solver is reused across all triangles.
        CalculatorMachine_BarycentricTrianglePositionSolver solver = new CalculatorMachine_BarycentricTrianglePositionSolver();
        solver.input_test_position = new YVectorD(longitude, latitude, 0, 0);
        for (int i = 0; i < mesh.Count; i++) {
            YVectorD_Pair_Triangle pair = mesh[i];
            solver.input_a_position = pair.a.secondary;
            solver.input_b_position = pair.b.secondary;
            solver.input_c_position = pair.c.secondary;
            solver.input_a_texture = pair.a.primary;
            solver.input_b_texture = pair.b.primary;
            solver.input_c_texture = pair.c.primary;
            solver.Solve_V5();
            // Stops at the first success and records its index in real_to_virtual_index.
            if (solver.output_is_success) {
                real_to_virtual_index = i;
                return solver.output_texture;
            }
        }
        solver = null;
        return new YVectorD(double.NaN, double.NaN, double.NaN, double.NaN);
    }
    /// <summary>
    /// Same primary-to-secondary direction as Map_Virtual_To_Real, but through the static
    /// GetBarycentric_UV_XY helper. It takes the full input vector and does not update either index
    /// field.
    /// </summary>
    public YVectorD Map_Primary_To_Secondary(YVectorD what) {
        try {
            for (int i = 0; i < mesh.Count; i++) {
                YVectorD_Pair_Triangle pair = mesh[i];
                YVectorD res = YVectorD.GetBarycentric_UV_XY(pair.a.primary, pair.b.primary, pair.c.primary,
                                                            pair.a.secondary, pair.b.secondary, pair.c.secondary,
                                                            what, false);
                // Success is judged only by the x component not being NaN.
                if (!res.is_NaN_X()) {
                    return res;
                }
            }
            return new YVectorD(double.NaN, double.NaN, double.NaN, double.NaN);
        }
        catch (System.Exception ex) {
            throw new System.Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
        }
    }
    /// <summary>
    /// Reverse of Map_Primary_To_Secondary: the secondary corners are the search triangle and the
    /// primary corners supply the result. As there, the first non-NaN x wins, and an all-NaN vector
    /// means no match.
    /// </summary>
    public YVectorD Map_Secondary_To_Primary(YVectorD what) {
        try {
            for (int i = 0; i < mesh.Count; i++) {
                YVectorD_Pair_Triangle pair = mesh[i];
                YVectorD res = YVectorD.GetBarycentric_UV_XY(pair.a.secondary, pair.b.secondary, pair.c.secondary,
                                                            pair.a.primary, pair.b.primary, pair.c.primary,
                                                            what, false);
                if (!res.is_NaN_X()) {
                    return res;
                }
            }
            return new YVectorD(double.NaN, double.NaN, double.NaN, double.NaN);
        }
        catch (System.Exception ex) {
            throw new System.Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
        }
    }
    /// <summary>
    /// Appends one "t" element per triangle to target_node, in mesh order. Each has "a", "b" and
    /// "c" children, each holding "p" for primary and "s" for secondary, with x, y, z and w text
    /// nodes written through YXML.Add_String_Node. Invariant culture keeps the decimal separator a
    /// dot whatever the machine locale, which matches the invariant parsing in Load_From_Xml_Node.
    /// </summary>
    public void Save_To_Xml_Node(System.Xml.XmlDocument xml, System.Xml.XmlNode target_node) {
        try {
            for (int i = 0; i < mesh.Count; i++) {
                YVectorD_Pair_Triangle tr = mesh[i];
                System.Xml.XmlElement node_t = xml.CreateElement("t");
                target_node.AppendChild(node_t);
                System.Xml.XmlElement node_a = xml.CreateElement("a");
                node_t.AppendChild(node_a);
                System.Xml.XmlElement node_a_p = xml.CreateElement("p");
                node_a.AppendChild(node_a_p);
                // Primary x and y use the "0.##" format, which keeps at most two decimals: 12.3456
                // is written as "12.35" and 3.0 as "3". A save followed by a load therefore
                // returns primary x and y rounded to two places.
                YXML.Add_String_Node(xml, node_a_p, "x", tr.a.primary.x.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
                YXML.Add_String_Node(xml, node_a_p, "y", tr.a.primary.y.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
                // Primary z and w, and all four secondary components, are written with the default
                // format and no rounding.
                YXML.Add_String_Node(xml, node_a_p, "z", tr.a.primary.z.ToString(System.Globalization.CultureInfo.InvariantCulture));
                YXML.Add_String_Node(xml, node_a_p, "w", tr.a.primary.w.ToString(System.Globalization.CultureInfo.InvariantCulture));
                System.Xml.XmlElement node_a_s = xml.CreateElement("s");
                node_a.AppendChild(node_a_s);
                YXML.Add_String_Node(xml, node_a_s, "x", tr.a.secondary.x.ToString(System.Globalization.CultureInfo.InvariantCulture));
                YXML.Add_String_Node(xml, node_a_s, "y", tr.a.secondary.y.ToString(System.Globalization.CultureInfo.InvariantCulture));
                YXML.Add_String_Node(xml, node_a_s, "z", tr.a.secondary.z.ToString(System.Globalization.CultureInfo.InvariantCulture));
                YXML.Add_String_Node(xml, node_a_s, "w", tr.a.secondary.w.ToString(System.Globalization.CultureInfo.InvariantCulture));
                System.Xml.XmlElement node_b = xml.CreateElement("b");
                node_t.AppendChild(node_b);
                System.Xml.XmlElement node_b_p = xml.CreateElement("p");
                node_b.AppendChild(node_b_p);
                YXML.Add_String_Node(xml, node_b_p, "x", tr.b.primary.x.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
                YXML.Add_String_Node(xml, node_b_p, "y", tr.b.primary.y.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
                YXML.Add_String_Node(xml, node_b_p, "z", tr.b.primary.z.ToString(System.Globalization.CultureInfo.InvariantCulture));
                YXML.Add_String_Node(xml, node_b_p, "w", tr.b.primary.w.ToString(System.Globalization.CultureInfo.InvariantCulture));
                System.Xml.XmlElement node_b_s = xml.CreateElement("s");
                node_b.AppendChild(node_b_s);
                YXML.Add_String_Node(xml, node_b_s, "x", tr.b.secondary.x.ToString(System.Globalization.CultureInfo.InvariantCulture));
                YXML.Add_String_Node(xml, node_b_s, "y", tr.b.secondary.y.ToString(System.Globalization.CultureInfo.InvariantCulture));
                YXML.Add_String_Node(xml, node_b_s, "z", tr.b.secondary.z.ToString(System.Globalization.CultureInfo.InvariantCulture));
                YXML.Add_String_Node(xml, node_b_s, "w", tr.b.secondary.w.ToString(System.Globalization.CultureInfo.InvariantCulture));
                System.Xml.XmlElement node_c = xml.CreateElement("c");
                node_t.AppendChild(node_c);
                System.Xml.XmlElement node_c_p = xml.CreateElement("p");
                node_c.AppendChild(node_c_p);
                YXML.Add_String_Node(xml, node_c_p, "x", tr.c.primary.x.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
                YXML.Add_String_Node(xml, node_c_p, "y", tr.c.primary.y.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
                YXML.Add_String_Node(xml, node_c_p, "z", tr.c.primary.z.ToString(System.Globalization.CultureInfo.InvariantCulture));
                YXML.Add_String_Node(xml, node_c_p, "w", tr.c.primary.w.ToString(System.Globalization.CultureInfo.InvariantCulture));
                System.Xml.XmlElement node_c_s = xml.CreateElement("s");
                node_c.AppendChild(node_c_s);
                YXML.Add_String_Node(xml, node_c_s, "x", tr.c.secondary.x.ToString(System.Globalization.CultureInfo.InvariantCulture));
                YXML.Add_String_Node(xml, node_c_s, "y", tr.c.secondary.y.ToString(System.Globalization.CultureInfo.InvariantCulture));
                YXML.Add_String_Node(xml, node_c_s, "z", tr.c.secondary.z.ToString(System.Globalization.CultureInfo.InvariantCulture));
                YXML.Add_String_Node(xml, node_c_s, "w", tr.c.secondary.w.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }
        catch (System.Exception ex) {
            throw new System.Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
        }
    }
    /// <summary>
    /// The mesh is cleared first, so a null source leaves it empty rather than unchanged. Any
    /// exception along the way is rethrown with the class and method name.
    /// </summary>
    public void Load_From_Xml_Node(System.Xml.XmlNode source_node) {
        try {
            mesh.Clear();
            if (source_node == null) {
                return;
            }
            // The "t" XPath selects only direct child elements named t of source_node.
            foreach (System.Xml.XmlNode tr_node in source_node.SelectNodes("t")) {
                System.Xml.XmlNode node_a = tr_node.SelectSingleNode("a");
                System.Xml.XmlNode node_b = tr_node.SelectSingleNode("b");
                System.Xml.XmlNode node_c = tr_node.SelectSingleNode("c");
                // The nested checks add a triangle only when all 24 value nodes exist (3 corners,
                // 2 vectors, 4 components). Any triangle missing even one element is skipped
                // silently, and the rest still load.
                if ((node_a != null) && (node_b != null) && (node_c != null)) {
                    System.Xml.XmlNode node_a_p = node_a.SelectSingleNode("p");
                    System.Xml.XmlNode node_a_s = node_a.SelectSingleNode("s");
                    System.Xml.XmlNode node_b_p = node_b.SelectSingleNode("p");
                    System.Xml.XmlNode node_b_s = node_b.SelectSingleNode("s");
                    System.Xml.XmlNode node_c_p = node_c.SelectSingleNode("p");
                    System.Xml.XmlNode node_c_s = node_c.SelectSingleNode("s");
                    if ((node_a_p != null) && (node_a_s != null) && (node_b_p != null) && (node_b_s != null) && (node_c_p != null) && (node_c_s != null)) {
                        System.Xml.XmlNode node_a_p_x = node_a_p.SelectSingleNode("x");
                        System.Xml.XmlNode node_a_p_y = node_a_p.SelectSingleNode("y");
                        System.Xml.XmlNode node_a_p_z = node_a_p.SelectSingleNode("z");
                        System.Xml.XmlNode node_a_p_w = node_a_p.SelectSingleNode("w");
                        System.Xml.XmlNode node_a_s_x = node_a_s.SelectSingleNode("x");
                        System.Xml.XmlNode node_a_s_y = node_a_s.SelectSingleNode("y");
                        System.Xml.XmlNode node_a_s_z = node_a_s.SelectSingleNode("z");
                        System.Xml.XmlNode node_a_s_w = node_a_s.SelectSingleNode("w");
                        if ((node_a_p_x != null) && (node_a_p_y != null) && (node_a_p_z != null) && (node_a_p_w != null) && (node_a_s_x != null) && (node_a_s_y != null) && (node_a_s_z != null) && (node_a_s_w != null)) {
                            System.Xml.XmlNode node_b_p_x = node_b_p.SelectSingleNode("x");
                            System.Xml.XmlNode node_b_p_y = node_b_p.SelectSingleNode("y");
                            System.Xml.XmlNode node_b_p_z = node_b_p.SelectSingleNode("z");
                            System.Xml.XmlNode node_b_p_w = node_b_p.SelectSingleNode("w");
                            System.Xml.XmlNode node_b_s_x = node_b_s.SelectSingleNode("x");
                            System.Xml.XmlNode node_b_s_y = node_b_s.SelectSingleNode("y");
                            System.Xml.XmlNode node_b_s_z = node_b_s.SelectSingleNode("z");
                            System.Xml.XmlNode node_b_s_w = node_b_s.SelectSingleNode("w");
                            if ((node_b_p_x != null) && (node_b_p_y != null) && (node_b_p_z != null) && (node_b_p_w != null) && (node_b_s_x != null) && (node_b_s_y != null) && (node_b_s_z != null) && (node_b_s_w != null)) {
                                System.Xml.XmlNode node_c_p_x = node_c_p.SelectSingleNode("x");
                                System.Xml.XmlNode node_c_p_y = node_c_p.SelectSingleNode("y");
                                System.Xml.XmlNode node_c_p_z = node_c_p.SelectSingleNode("z");
                                System.Xml.XmlNode node_c_p_w = node_c_p.SelectSingleNode("w");
                                System.Xml.XmlNode node_c_s_x = node_c_s.SelectSingleNode("x");
                                System.Xml.XmlNode node_c_s_y = node_c_s.SelectSingleNode("y");
                                System.Xml.XmlNode node_c_s_z = node_c_s.SelectSingleNode("z");
                                System.Xml.XmlNode node_c_s_w = node_c_s.SelectSingleNode("w");
                                if ((node_c_p_x != null) && (node_c_p_y != null) && (node_c_p_z != null) && (node_c_p_w != null) && (node_c_s_x != null) && (node_c_s_y != null) && (node_c_s_z != null) && (node_c_s_w != null)) {
                                    YVectorD_Pair_Triangle yt;
                                    yt = new YVectorD_Pair_Triangle();
                                    // Every component is parsed with double.NaN passed as the
                                    // fallback argument to StringToFloatInvariantD.
                                    yt.a.primary.x = YVector.StringToFloatInvariantD(node_a_p_x.InnerText, double.NaN);
                                    yt.a.primary.y = YVector.StringToFloatInvariantD(node_a_p_y.InnerText, double.NaN);
                                    yt.a.primary.z = YVector.StringToFloatInvariantD(node_a_p_z.InnerText, double.NaN);
                                    yt.a.primary.w = YVector.StringToFloatInvariantD(node_a_p_w.InnerText, double.NaN);
                                    yt.b.primary.x = YVector.StringToFloatInvariantD(node_b_p_x.InnerText, double.NaN);
                                    yt.b.primary.y = YVector.StringToFloatInvariantD(node_b_p_y.InnerText, double.NaN);
                                    yt.b.primary.z = YVector.StringToFloatInvariantD(node_b_p_z.InnerText, double.NaN);
                                    yt.b.primary.w = YVector.StringToFloatInvariantD(node_b_p_w.InnerText, double.NaN);
                                    yt.c.primary.x = YVector.StringToFloatInvariantD(node_c_p_x.InnerText, double.NaN);
                                    yt.c.primary.y = YVector.StringToFloatInvariantD(node_c_p_y.InnerText, double.NaN);
                                    yt.c.primary.z = YVector.StringToFloatInvariantD(node_c_p_z.InnerText, double.NaN);
                                    yt.c.primary.w = YVector.StringToFloatInvariantD(node_c_p_w.InnerText, double.NaN);
                                    yt.a.secondary.x = YVector.StringToFloatInvariantD(node_a_s_x.InnerText, double.NaN);
                                    yt.a.secondary.y = YVector.StringToFloatInvariantD(node_a_s_y.InnerText, double.NaN);
                                    yt.a.secondary.z = YVector.StringToFloatInvariantD(node_a_s_z.InnerText, double.NaN);
                                    yt.a.secondary.w = YVector.StringToFloatInvariantD(node_a_s_w.InnerText, double.NaN);
                                    yt.b.secondary.x = YVector.StringToFloatInvariantD(node_b_s_x.InnerText, double.NaN);
                                    yt.b.secondary.y = YVector.StringToFloatInvariantD(node_b_s_y.InnerText, double.NaN);
                                    yt.b.secondary.z = YVector.StringToFloatInvariantD(node_b_s_z.InnerText, double.NaN);
                                    yt.b.secondary.w = YVector.StringToFloatInvariantD(node_b_s_w.InnerText, double.NaN);
                                    yt.c.secondary.x = YVector.StringToFloatInvariantD(node_c_s_x.InnerText, double.NaN);
                                    yt.c.secondary.y = YVector.StringToFloatInvariantD(node_c_s_y.InnerText, double.NaN);
                                    yt.c.secondary.z = YVector.StringToFloatInvariantD(node_c_s_z.InnerText, double.NaN);
                                    yt.c.secondary.w = YVector.StringToFloatInvariantD(node_c_s_w.InnerText, double.NaN);
                                    // The triangle is added only after all 24 components have been
                                    // assigned, so it always keeps its a, b, c position in the
                                    // file's order.
                                    mesh.Add(yt);
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (System.Exception ex) {
            throw new System.Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
        }
    }
}
