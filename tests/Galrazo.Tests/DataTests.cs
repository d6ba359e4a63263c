/*
 * Checks the data layer by building values, saving them through one path, loading them through
 * another and comparing. The round trips cover YNode trees as XML text, tab-separated tables, YXML
 * node helpers, named parameter lists and the LZWFCompressor/LZWFDecompressor pair. One test
 * checks that a child node stays usable after its root is collected. The culture test swaps the
 * thread's current culture for one with a comma decimal separator and restores it in finally. That
 * test also reuses SpaceTests.Triangle_Mesh, so it depends on that fixture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using YLZWF;
using Xunit;

public class DataTests
{
    [Fact]
    public void Tree_Saved_As_String_Loads_Back_With_Unsafe_Text()
    {
        YNode root = new YNode("root");
        YNode item = root.Force_Path("items/item");
        // The title and contents hold quotes, angle brackets and ampersands, which XML must
        // escape; the loaded tree must give them back unchanged.
        item.Attributes_New("title", "a \"quoted\" <b> & c");
        item.contents = "x < y & y > \"z\"";
        // The bytes 0x0f, 0xa0, 0xff are expected back as "0FA0FF": upper-case, two digits a byte,
        // with the leading zero kept.
        root.Force_Path("items/other").Contents_Set_Binary_As_HEX(new byte[] { 0x0f, 0xa0, 0xff });

        YNode loaded = new YNode();
        loaded.Load_From_Xml_String(root.Save_As_String());

        Assert.Equal("x < y & y > \"z\"", loaded.Path("items/item").contents);
        Assert.Equal("a \"quoted\" <b> & c", loaded.Path("items/item").Attributes_Get_String("title"));
        Assert.Equal("0FA0FF", loaded.Path_Get_String("items/other"));
        // Get_String is a second text form; it is checked through System.Xml's parser and the
        // YNode(XmlNode) constructor instead of Load_From_Xml_String.
        Assert.Equal("x < y & y > \"z\"", new YNode(Load_Xml(root.Get_String()).DocumentElement).Path("items/item").contents);

        YNode mixed = new YNode(Load_Xml("<r><a>x<b/>y</a><c><![CDATA[1 < 2]]></c></r>").DocumentElement);
        // Text around the <b/> element is joined to "xy", and b still counts as the one child.
        // CDATA comes back as its bare text "1 < 2".
        Assert.Equal("xy", mixed.Path("a").contents);
        Assert.Equal(1, mixed.Path("a").count);
        Assert.Equal("1 < 2", mixed.Path("c").contents);
    }

    private static XmlDocument Load_Xml(string text)
    {
        XmlDocument document = new XmlDocument();
        document.LoadXml(text);
        return document;
    }

    [Fact]
    public void Force_Path_Creates_Next_To_A_Deeper_Node_Of_The_Same_Name()
    {
        YNode root = new YNode("root");
        YNode deep = root.Force_Path("a/b");
        YNode made = root.Force_Path("b");

        Assert.NotSame(deep, made);
        Assert.Same(made, root.Path("b"));
        Assert.Same(deep, root.Force_Path("a/b"));
        Assert.Equal(2, root.count);
    }

    [Fact]
    public void Csv_Rows_Take_Lowercase_Column_Names()
    {
        YNode table = new YNode("table");
        // The first row is the header, and "Name" and "Size" become the lowercase keys name and
        // size. The two data rows give count 2. ByIndex(1) is the second row, "root", whose size
        // text "7" is read as the int 7.
        table.Load_From_CSV_Tab_String("Name\tSize\r\nleaf\t3\r\nroot\t7");
        Assert.Equal(2, table.count);
        Assert.Equal("root", table.ByIndex(1).Path_Get_String("name"));
        Assert.Equal(7, table.ByIndex(1).Path_Get_Int("size"));
    }

    /// <summary>
    /// NoInlining keeps root a local of this frame, so once it returns nothing on the test's stack
    /// refers to root. Only the returned child keeps the tree reachable.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static YNode Child_Of_Dropped_Root()
    {
        YNode root = new YNode();
        root.Load_From_Xml_String("<spline><points><p x=\"1\"/><p x=\"2\"/></points></spline>");
        return root.Find_By_Name("points");
    }

    [Fact]
    public void A_Kept_Child_Survives_Collection_Of_Its_Root()
    {
        YNode points = Child_Of_Dropped_Root();
        // Collecting, waiting for finalizers and collecting again also frees what the finalizers
        // released. The child must still hold both p nodes and their attributes afterwards.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();
        Assert.Equal(2, points.count);
        Assert.Equal(2.0, points.ByIndex(1).Attributes_Get_Double("x"));
    }

    [Fact]
    public void Xml_Values_Written_Read_Back()
    {
        XmlDocument xml = new XmlDocument();
        XmlNode root = xml.AppendChild(xml.CreateElement("root"));
        YXML.Add_Float_Node(xml, root, "speed", 2.5);
        YXML.Add_String_Node(xml, root, "name", "fern");
        YXML.Add_Bool_Node_y_n(xml, root, "on", true);

        Assert.Equal(2.5, YXML.Read_Float_From_Xml_Path_Default(root, "speed", double.NaN));
        Assert.Equal("fern", YXML.Read_String_From_Xml_Path(root, "name"));
        Assert.True(YXML.Read_Boolean_From_Xml_Path_Default(root, "on", false));
        // A missing path gives back the supplied default. The plain string reader must throw;
        // Assert.Throws needs the exact type Exception, not a subclass.
        Assert.Equal(-1.0, YXML.Read_Float_From_Xml_Path_Default(root, "missing", -1.0));
        Assert.Throws<Exception>(() => YXML.Read_String_From_Xml_Path(root, "missing"));
    }

    [Fact]
    public void Named_Parameters_Save_And_Load_And_Missing_Ones_Return_To_Defaults()
    {
        YNamedParameterList saved = new YNamedParameterList("settings");
        saved.Create_Float("speed", "", 2.5, 1.0);
        saved.list.Add(new YNamedParameterBool("shadows", "", true, false));
        saved.list.Add(new YNamedParameterBoolThreadSafe("busy", "", true, false));
        saved.list.Add(new YNamedParameterString("title", "", "fern", "none"));
        XmlDocument xml = new XmlDocument();
        XmlNode node = xml.AppendChild(xml.CreateElement("settings"));
        saved.Save_To_Xml_Node_Direct(xml, node);
        // Removes the last saved entry. The test relies on it being title's, the one expected to
        // fall back to its default below.
        node.RemoveChild(node.LastChild);

        YNamedParameterList loaded = new YNamedParameterList("settings");
        loaded.Create_Float("speed", "", 0, 1.0);
        loaded.list.Add(new YNamedParameterBool("shadows", "", false, false));
        YNamedParameterBoolThreadSafe busy = new YNamedParameterBoolThreadSafe("busy", "", false, false);
        loaded.list.Add(busy);
        YNamedParameterString title = new YNamedParameterString("title", "", "changed", "none");
        loaded.list.Add(title);
        loaded.Load_From_Xml_Node_Direct(node);

        // Replace lets this check pass whether the number is written with a point or a comma.
        Assert.Equal("2.5", loaded.list[0].GetString().Replace(',', '.'));
        Assert.Equal("true", loaded.list[1].GetString());
        Assert.True(busy.value);
        // title was "changed" before loading and had no saved entry, so it must take "none", the
        // fourth constructor argument. A missing entry resets the value rather than keeping it.
        Assert.Equal("none", title.value);
    }

    [Fact]
    public void Lzw_Round_Trips_Every_Byte_Value_And_Text()
    {
        byte[] every_byte = new byte[512];
        // 512 bytes cover each value 0 to 255 twice.
        for (int i = 0; i < every_byte.Length; i++) every_byte[i] = (byte)(i % 256);
        byte[] text = Encoding.UTF8.GetBytes("TOBEORNOTTOBEORTOBEORNOT TOBEORNOTTOBEORTOBEORNOT");
        // Also covers a run of equal bytes and empty input; each must decompress to exactly the
        // input.
        foreach (byte[] data in new List<byte[]> { every_byte, text, new byte[] { 255, 255, 255, 255 }, new byte[0] })
        {
            byte[] packed = new LZWFCompressor().Compress(data);
            Assert.Equal(data, new LZWFDecompressor().Decompress(packed));
        }
        // The text is 49 bytes, so the packed form must be under 8 + 98 = 106 bytes; this is only
        // a loose bound.
        Assert.True(new LZWFCompressor().Compress(text).Length < 8 + text.Length * 2);
    }

    [Fact]
    public void Numbers_Saved_Under_A_Comma_Culture_Load_Back()
    {
        CultureInfo before = CultureInfo.CurrentCulture;
        // InvariantCulture is read-only, so it is cloned to get a writable copy with "," as the
        // decimal separator.
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        CultureInfo.CurrentCulture = comma;
        try
        {
            XmlDocument xml = new XmlDocument();
            XmlNode root = xml.AppendChild(xml.CreateElement("root"));
            YXML.Add_Float_Node(xml, root, "speed", 2.5);
            Assert.Equal(2.5, YXML.Read_Float_From_Xml_Path_Default(root, "speed", double.NaN));

            YNamedParameterList saved = new YNamedParameterList("settings");
            saved.Create_Float("speed", "", 2.5, 1.0);
            XmlNode node = root.AppendChild(xml.CreateElement("settings"));
            saved.Save_To_Xml_Node_Direct(xml, node);
            YNamedParameterList loaded = new YNamedParameterList("settings");
            loaded.Create_Float("speed", "", 0, 1.0);
            loaded.Load_From_Xml_Node_Direct(node);
            // No Replace here: even though the current culture writes "2,5", the loaded value must
            // read exactly "2.5".
            Assert.Equal("2.5", loaded.list[0].GetString());

            YMapNet net = new YMapNet();
            // The virtual corners are (0,0), (100,0), (0,100), and the real x values are 20, 21.5,
            // 20. Point (25,50) lies a quarter along x, so real x is 20 + 0.25 × 1.5 = 20.375.
            // That holds only if 21.5 survives saving under the comma culture.
            net.mesh.Add(new YVectorD_Pair_Triangle
            {
                a = new YVectorD_Pair(0, 0, 0, 0, 20, 50, 0, 0),
                b = new YVectorD_Pair(100, 0, 0, 0, 21.5, 50, 0, 0),
                c = new YVectorD_Pair(0, 100, 0, 0, 20, 51, 0, 0),
            });
            XmlNode net_node = root.AppendChild(xml.CreateElement("net"));
            net.Save_To_Xml_Node(xml, net_node);
            YMapNet loaded_net = new YMapNet();
            loaded_net.Load_From_Xml_Node(net_node);
            Assert.Equal(20.375, loaded_net.Map_Virtual_To_Real(25, 50).x, 6);

            YTriangle_Mesh mesh = SpaceTests.Triangle_Mesh();
            YTriangle t = mesh.triangles[0];
            // The fractional positions and colour put decimal separators into both the XYZ and RGB
            // strings.
            t.a.position = new YVector(0.5f, 0, 0);
            t.c.position = new YVector(0, 1.5f, 0);
            t.a.color = new YVector(0.5f, 0.5f, 0.5f, 1);
            mesh.triangles[0] = t;
            YTriangle_Mesh copy = new YTriangle_Mesh(0);
            // Positions and colours travel as two separate strings, and both must parse back under
            // the comma culture.
            copy.Set_From_XYZ_RGB_String(mesh.Get_XYZ_String(), mesh.Get_RGB_String());
            Assert.Equal(0.5f, copy.triangles[0].a.position.x);
            Assert.Equal(1.5f, copy.triangles[0].c.position.y);
            Assert.Equal(new YVector(0.5f, 0.5f, 0.5f, 1), copy.triangles[0].a.color);
        }
        finally
        {
            CultureInfo.CurrentCulture = before;
        }
    }
}
