/*
 * Exercises the YUI_Control layout tree loaded from XML. The tests cover docking by align
 * attributes, hit-testing clicks, and pointer down, move and up gestures that select, drag a
 * trackbar or scroll. They also check the C# constant mapping generated from ids. The remaining
 * tests check tree-node sorting, YCamera decoding, transitions and limits, the text translator's
 * XML round trip and the vertical angle controller. Every layout is realigned into the same
 * 300×100 area before its asserts.
 */
using System;
using System.Xml;
using Xunit;

public class InteractionTests
{
    /// <summary>
    /// A 20-high header with no click, a 10-high footer carrying a 0..100 trackbar, and a row
    /// filling the rest. The row holds the selection for two clickable, selectable children; cancel
    /// is 120 wide.
    /// </summary>
    private const string Layout =
        "<ui id='root'>" +
        "<c id='header' align='top' h='20'/>" +
        "<c id='footer' align='bottom' h='10' trackbar='20' trackbar_from='0' trackbar_to='100'/>" +
        "<c id='row' align='all' selection_holder=''>" +
        "<c id='ok' align='sh' click='' selectable=''/>" +
        "<c id='cancel' align='sh' click='' selectable='' w='120'/>" +
        "</c>" +
        "</ui>";

    private static YUI_Control Load_Layout(string layout = Layout)
    {
        YUI_Control root = new YUI_Control();
        root.Load_From_Xml_String(layout);
        // Bounds are inclusive, so 0..299 by 0..99 is a 300 by 100 area. For example, the footer's
        // 10 rows end at 99 and so start at 90.
        root.RealignCustom(0, 299, 0, 99, 1);
        return root;
    }

    [Fact]
    public void Layout_Docks_Clicks_And_Maps_Its_Controls()
    {
        YUI_Control root = Load_Layout();
        YUI_Control footer = root.By_Id("footer");
        YUI_Control ok = root.By_Id("ok");

        Assert.Equal(10, footer.range.height);
        Assert.Equal(90, footer.range.y_from);
        Assert.Equal(20, root.By_Id("header").range.height);
        Assert.Equal("ok", root.Click(50, 50));
        Assert.Equal("cancel", root.Click(250, 50));
        // (50, 5) falls in the header, which has no click attribute. Click then gives an empty
        // string and the deepest-clickable search gives null.
        Assert.Equal("", root.Click(50, 5));
        Assert.Same(ok, root.Find_Deepest_Clickable_At_Position(50, 50));
        Assert.Null(root.Find_Deepest_Clickable_At_Position(50, 5));
        Assert.False(root.By_Id("cancel").alignment_wrap_flag);

        // Each constant's name joins the ids from the root down with underscores, and its value is
        // the control's own id.
        string mapping = root.Generate_Mapping("Ids");
        Assert.Contains("public class Ids", mapping);
        Assert.Contains("public const string _root_row_ok = \"ok\";", mapping);
        Assert.Contains("public const string _root_footer = \"footer\";", mapping);

        YUI_Control row = root.By_Id("row");
        int height = ok.range.height;
        int top = ok.range.y_from;
        // Scrolling the row by 40 and realigning shifts its children up by 40 without resizing
        // them.
        row.scroll_y = 40;
        root.RealignCustom(0, 299, 0, 99, 1);
        Assert.Equal(height, ok.range.height);
        Assert.Equal(top - 40, ok.range.y_from);
    }

    [Fact]
    public void Docked_Bottom_And_Right_Children_Span_Their_Size()
    {
        YUI_Control root = new YUI_Control("root");
        YUI_Control right = root.Add("right");
        // Docked right with 50 units: 299 − 50 + 1 = 250 is the first column.
        right.Align_Right_As_Base_Unit_Factor(50);
        YUI_Control bottom = root.Add("bottom");
        // A quarter of the 100-row height is 25 rows, ending on the last row, 99.
        bottom.Align_Bottom_As_Height_Factor(0.25);
        root.RealignCustom(0, 299, 0, 99, 1);

        Assert.Equal(250, right.range.x_from);
        Assert.Equal(50, right.range.width);
        Assert.Equal(25, bottom.range.height);
        Assert.Equal(99, bottom.range.y_to);
    }

    [Fact]
    public void Pointer_Down_Move_Up_Selects_In_The_Holder_And_Moves_The_Trackbar()
    {
        YUI_Control root = Load_Layout();
        string changed = "";
        root.By_Id("row").events.OnSelectionChange = (string id) => { changed = id; return id; };

        // Pointer_Down returns the control under the pointer. A one-pixel move still counts as a
        // click, so Pointer_Up selects cancel in the row, the selection holder, and clears ok.
        Assert.Same(root.By_Id("cancel"), root.Pointer_Down(250, 50));
        root.Pointer_Move(251, 51);
        root.Pointer_Up(251, 51);
        Assert.True(root.By_Id("cancel").selected);
        Assert.False(root.By_Id("ok").selected);
        Assert.Equal("cancel", changed);

        YUI_Control footer = root.By_Id("footer");
        root.Pointer_Down(150, 95);
        // Dragging the footer near its right edge pins the trackbar at trackbar_to, 100.
        root.Pointer_Move(294, 95);
        Assert.Same(footer, root.Pointer_Up(294, 95));
        Assert.Equal(100, footer.trackbar.value);
    }

    [Fact]
    public void Scroll_List_Scrolls_When_Dragged_Over_A_Row_And_Maps_Safe_Names()
    {
        // Four 60-high rows need 240 rows, but the list only shows 100, so the list has room to
        // scroll.
        YUI_Control root = Load_Layout(
            "<ui id='root'><c id='list' align='all' scroll='limit' click=''>" +
            "<c id='row-1' align='top' h='60' click=''/><c id='row-2' align='top' h='60' click=''/>" +
            "<c id='row-3' align='top' h='60' click=''/><c id='row-4' align='top' h='60' click=''/>" +
            "</c></ui>");
        YUI_Control list = root.By_Id("list");
        YUI_Control row = root.By_Id("row-2");

        // Row-2 covers rows 60..119 before any scrolling, so a tap at y 70 with no movement hits
        // it.
        Assert.Same(row, root.Pointer_Down(150, 70));
        Assert.Same(row, root.Pointer_Up(150, 70));

        root.Pointer_Down(150, 70);
        // A 50-row upward drag scrolls the list by 50. Pointer_Up then returns null because the
        // gesture was a drag, not a click.
        root.Pointer_Move(150, 20);
        Assert.Equal(50, list.scroll_y);
        Assert.Null(root.Pointer_Up(150, 20));

        string mapping = root.Generate_Mapping("Ids");
        // The hyphen in row-4 becomes an underscore in the constant name, while the value keeps
        // the id as written.
        Assert.Contains("public const string _root_list_row_4 = \"row-4\";", mapping);
    }

    [Fact]
    public void Tree_Nodes_Sort_By_Their_Sorting_Text()
    {
        YUI_Control_Tree_Node tree = new YUI_Control_Tree_Node(null);
        YUI_Control_Tree_Node b = tree.Add("b");
        b.sorting_text = "beta";
        tree.Add("a").sorting_text = "alpha";
        b.Add("z").sorting_text = "zulu";
        b.Add("y").sorting_text = "yankee";

        // Sorting with true also reorders nested nodes, as b's children show: yankee comes before
        // zulu.
        tree.Sort(true);

        Assert.Equal("a", tree.nodes[0].id);
        Assert.Equal("y", b.nodes[0].id);
    }

    [Fact]
    public void Map_Camera_Decodes_Moves_And_Keeps_Its_Limits()
    {
        YCamera camera = new YCamera();
        camera.inclination_angle_controller.angle_forced = 45;
        camera.position_actual.distance = 1000;
        // At azimuth 0, a 45° inclination and distance 1000 put the eye at y = 1000·sin 45° ≈
        // 707.107 and z ≈ −707.107.
        camera.Decode();
        Assert.Equal(0, camera.eye_position_x, 3);
        Assert.Equal(707.107f, camera.eye_position_y, 2);
        Assert.Equal(-707.107f, camera.eye_position_z, 2);

        camera.Transition_Start_XZScaleAzimuth(100, 200, 500, 90);
        // Moving the start ten seconds back makes Transition_Update treat the transition as
        // finished. The camera then lands on x 100, magnet distance 500 and azimuth 90.
        camera.transition_start = DateTime.Now.AddSeconds(-10);
        camera.Transition_Update();
        Assert.False(camera.transition_is_active);
        Assert.Equal(100, camera.position_actual.position.x, 3);
        Assert.Equal(500, camera.position_magnet.distance, 3);
        Assert.Equal(90, camera.position_actual.angles.angle_azimuth, 3);

        camera.position_actual.distance = 5000;
        camera.position_magnet.distance = 9000;
        // Both distances are clamped to 2000, the actual one and the magnet one.
        camera.Decode_Limit_Distance();
        Assert.Equal(2000, camera.position_actual.distance);
        Assert.Equal(2000, camera.position_magnet.distance);

        camera.position_actual.distance = 400;
        // The fingers move from 100 apart to 200 apart. The magnet distance becomes 400 / 2 = 200,
        // the start distance divided by the spread ratio.
        camera.Two_Touch_Set_Start_Position(0, 0, 100, 0);
        camera.Two_Touch_Controller_Update_Current_Position(0, 0, 200, 0);
        camera.Two_Touch_Update_Distance();
        Assert.Equal(200, camera.position_magnet.distance, 3);
    }

    [Fact]
    public void Text_Translator_And_Vertical_Angle()
    {
        Yolka_Object_Text_Translator translator = new Yolka_Object_Text_Translator();
        translator.Add_Entry("en", "leaf");
        translator.Add_Entry("lv", "lapa");
        XmlDocument xml = new XmlDocument();
        XmlNode node = xml.AppendChild(xml.CreateElement("object"));
        translator.Save_To_Xml_Node(xml, node);
        Yolka_Object_Text_Translator loaded = new Yolka_Object_Text_Translator();
        // Both entries survive the XML round trip. The unknown language de gets leaf, the en
        // entry, which is also the one added first.
        loaded.Load_From_Xml_Node(node);
        Assert.Equal("lapa", loaded.Get_Text("lv"));
        Assert.Equal("leaf", loaded.Get_Text("de"));

        Yolka_Vertical_Angle_Controller angle = new Yolka_Vertical_Angle_Controller();
        Assert.Equal(42.5f, angle.Get_Vertical_Angle(515), 3);
        Assert.Equal(30f, angle.Get_Vertical_Angle(10));
    }
}
