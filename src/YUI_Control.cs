/*
 * Keeps a tree of UI controls and handles its layout, input routing, selection and loading from
 * XML. Each control holds flags, an inclusive pixel range, padding and size factors, styles, text
 * and an ordered list of children. Layout runs top-down from Realign, which fixes a control's
 * range and recursively places every child. Pointer input runs as Pointer_Down, then Pointer_Move,
 * then Pointer_Up: a press creates tracking objects, and later steps read and clear them. A
 * non-null overlay_reference takes hover, click and pointer input in place of the control's own
 * children. Most methods rethrow failures as a new Exception that puts the class and method name
 * before the inner message, so a failure deep in the tree reports one line per level.
 */
using System.IO;
using System.Xml;
using System;
using System.Collections.Generic;
using System.Reflection;


public class YUI_Control
{
  /// <summary>
  /// Compared by exact string equality in Find, By_Id, Click and the selection helpers. With an
  /// empty id, Click skips this control even when it is clickable, and Generate_Mapping_Walker
  /// emits no constant and adds no path segment for it.
  /// </summary>
  public String id;
  /// <summary>
  /// When false, Tap_For_Click, Find_Deepest_Clickable_At_Position, Click, Pointer_Down and
  /// Dynamic_Content_Update ignore this control and its whole subtree, and Pointer_Move clears the
  /// subtree's tracking.
  /// </summary>
  public bool enabled = true;

  /// <summary>
  /// Hidden controls fail hit tests, are left out of spread, gravity and docking layout, and are
  /// cut from visible-only lists together with all their descendants. Load_From_Xml_Node sets it
  /// from whether hide or hidden is present.
  /// </summary>
  public bool visible = true;
  /// <summary>
  /// Only Click reads this. When it is false, a press inside this control that the control does not
  /// take itself is not passed on to the children.
  /// </summary>
  public bool visible_children = true;

  /// <summary>
  /// Set by Select, Find_And_Set_Selection and Pointer_Up on a selection_holder parent. Cleared by
  /// Deselect, Select_None, Deselect_All and Select_Clear_Selection_For_All_SubControls, which
  /// differ in how far down the tree they reach.
  /// </summary>
  public bool selected;
  /// <summary>
  /// In Pointer_Up, a selection_holder parent selects a returned child only if this flag is set on
  /// the child. A selectable control that receives a click also skips its own OnClick events,
  /// because the parent raises them.
  /// </summary>
  public bool selectable;
  public bool selection_controller;
  /// <summary>
  /// When set, Pointer_Up makes a selectable descendant that took the release the only selected
  /// control under this one, and passes that descendant's id to OnSelectionChange.
  /// </summary>
  public bool selection_holder;
  /// <summary>
  /// Focus_Find returns the first focused control in pre-order. Nothing here keeps focus unique, so
  /// Focus_Clear must run first if only one control should be focused.
  /// </summary>
  public bool focused;

  /// <summary>
  /// Hover_Test recomputes this on every call. Hover_State_Set sets it only on hoverable controls,
  /// and Hover_State_Clear resets it.
  /// </summary>
  public bool hovered;
  /// <summary>
  /// Load_From_Xml_Node sets this only for the hover values over, under or replace. Without it,
  /// Hover_Test does not mark this control hovered, except on the overlay path.
  /// </summary>
  public bool hoverable;

  /// <summary>
  /// Controls hit tests in Tap_For_Click, Click, Find_Deepest_Clickable_At_Position and
  /// Pointer_Down. Only clickable controls, and a clickable scrollable ancestor, get a tracking
  /// object on a press.
  /// </summary>
  public bool clickable;

  /// <summary>
  /// Makes drags inside this control change scroll_y. It also makes Pointer_Up end, with no click,
  /// any release that none of the children takes.
  /// </summary>
  public bool scrollable_vertical;
  /// <summary>
  /// When set, each drag step recomputes scroll_y_max with
  /// Scrolling_System_Estimate_Max_Ranges_Simple and clamps scroll_y into 0..scroll_y_max.
  /// </summary>
  public bool scrollable_vertical_limited;
  public bool scrollable_inertial;

  public bool scrollable_horizontal;


  /// <summary>
  /// Tells the parent's Realign_Controls how to place this control. The first child's value also
  /// picks the parent's layout mode. NOTHING and ABSOLUTE are not handled by the docking loop, so
  /// such a child keeps its range and its own children are not realigned.
  /// </summary>
  public YUI_Control_Alignment alignment = YUI_Control_Alignment.YUI_Control_Alignment_NOTHING;

  public YUI_Control_Mode mode;
  /// <summary>
  /// When set and the first child is TOP-docked, Realign_Controls moves this control's own bottom
  /// edge to fit its content. With no visible children it collapses the control to one row.
  /// </summary>
  public bool alignment_wrap_flag;

  /// <summary>
  /// Realign builds the range from position and size. Realign_Controls writes each placed child's
  /// final top-left corner back here.
  /// </summary>
  public YUI_Control_Position position = new YUI_Control_Position();
  /// <summary>
  /// Holds pixel width and height plus factor fields. Update_Size_From_Parent skips any factor that
  /// is NaN, so a NaN factor means the factor is not set.
  /// </summary>
  public YUI_Control_Size size = new YUI_Control_Size();
  /// <summary>
  /// Inclusive pixel bounds used for hit tests and layout. Realign sets x_to to x_from + width - 1.
  /// The constructor starts it at 0..100 on both axes.
  /// </summary>
  public YUI_Range range;

  /// <summary>
  /// Holds factors, not pixels. Realign_Controls_Get_Padded_Range multiplies them by base_size at
  /// layout time.
  /// </summary>
  public YUI_Control_Padding padding;

  public YUI_Control_Styles styles;
  /// <summary>
  /// Holds the delegates raised by pointer handling. In Tap_For_Click and Pointer_Up,
  /// OnClickControl wins over OnClick, so only one of the two runs.
  /// </summary>
  public YUI_Control_Events events;

  public YUI_Control_Text text;
  /// <summary>
  /// Created only by Load_From_Xml_Node when a trackbar attribute exists. While it is non-null,
  /// presses and drags inside the range set trackbar.value from the pointer instead of going
  /// through normal click handling.
  /// </summary>
  public YUI_Control_Trackbar trackbar;

  public YGameObject_Template game_object_parent;

  //---------------------------------------------------

  public List<YUI_Control> controls;
  /// <summary>
  /// When set, hover, click and pointer input go to this control instead of the children.
  /// Realign_Controls stretches it over the whole parent range, ignoring padding and scroll.
  /// </summary>
  public YUI_Control overlay_reference;

  //---------------------------------------------------


  public YUI_Control_Pointer_Tracking tracking;

  public object reference;

  //---------------------------------------------------

  public int scroll_x;
  /// <summary>
  /// Subtracted from the padded range, so a larger scroll_y moves all children up. A downward drag
  /// (positive delta y) lowers it.
  /// </summary>
  public int scroll_y;
  /// <summary>
  /// Set by the Scrolling_System_Estimate_Max_Ranges methods to the content height beyond this
  /// control's height, never below 0. Scrolling_System_Clamp uses it as the upper bound.
  /// </summary>
  public int scroll_y_max;
  public int scroll_x_max;

  public YUI_Control_Data data;
  public String data_simple;

  //---------------------------------------------------

  public YUI_Control_Delegate EVENT_UserRenderer_Before;
  public YUI_Control_Delegate EVENT_UserRenderer_After;


  /// <summary>
  /// True from the press that Pointer_Down records on this control until the next clear of
  /// tracking. Find_Long_Pressed_With_Event_Assigned needs it to measure how long the press has
  /// lasted.
  /// </summary>
  public Boolean tracking_available
  {
    get
    {
      return (tracking != null);
    }
  }

  //---------------------------------------------------

  public bool game_objects_created;
  public bool game_objects_requested_to_be_recreated;
  /// <summary>
  /// Clear_GameObjects_For_Sub_Controls clears it and sets it to null. Show_Text_GameObject and
  /// Hide_Text_GameObject do nothing while it is null.
  /// </summary>
  public YGameObject_Template game_object_text;


  /// <summary>
  /// Creates every helper object except size and position, which come from field initializers, and
  /// trackbar, which only the XML loader creates. Tracking starts as null, so tracking_available is
  /// false until a press.
  /// </summary>
  public YUI_Control(String custom_id = "")
  {

    try
    {

      id = custom_id;

      //--------------------------------

      range = new YUI_Range(0, 100, 0, 100);

      //--------------------------------

      padding = new YUI_Control_Padding();

      //--------------------------------

      styles = new YUI_Control_Styles();

      //--------------------------------

      events = new YUI_Control_Events();

      //--------------------------------

      controls = new List<YUI_Control>();

      //--------------------------------

      text = new YUI_Control_Text();

      //--------------------------

      tracking = null;
      //--------------------------------

      data.object_reference = null;
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }

  ~YUI_Control()
  {
    try
    {
      data.object_reference = null;

      text = null;
      range= null ;

      padding = null;

      styles = null;
      events = null;
      size = null;
      position = null;

      tracking = null;
      trackbar = null;


      // Clear needs the child list, so it runs before controls is set to null. Clear returns at
      // once when controls is already null.
      Clear();


      controls = null;

    }
    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }

  public void Inertia_Controller_Force()
  {
      
  }

  /// <summary>
  /// Parses with float styles and the invariant culture, so "1.5" and "-2e3" parse the same in
  /// every locale while "1,5" fails. Null, empty or bad text returns NaN instead of throwing, and
  /// callers treat NaN as "not set".
  /// </summary>
  public static double String_To_Float_Default_Extended(String s)
  {
    double n = double.NaN;
    bool ok;

    ok = double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out n);
    if (ok == true)
    {
      return n;
    }
    else
    {
      return double.NaN;
    }
  }


    /// <summary>
    /// Visits every descendant but not this control. For each child that has styles, it releases
    /// the style game objects, marks them as not created so they can be built again, and releases
    /// the text object. It keeps going down even past children whose styles is null.
    /// </summary>
    public void Clear_GameObjects_For_Sub_Controls()
    {
        try
        {
          if (controls == null) return;

            int n, i;

            n = controls.Count;

            for (i = 0; i < n; i++)
            {

                YUI_Control c;

                c = controls[i];

                if (c.styles != null)
                {
                    c.styles.Clear_GameObjects();

                    c.game_objects_created = false;

                    if (c.game_object_text != null)
                    {
                        c.game_object_text.Clear();
                        c.game_object_text = null;
                    }

                }

                // Recursing after the child's own cleanup releases the deepest game objects last.
                // A child with null styles still has its subtree cleaned.
                c.Clear_GameObjects_For_Sub_Controls();
        
            }

        }
        catch (Exception e)
        {
          throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "(" + id + ") - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Releases the game objects of all descendants before the child list is emptied; once the list
    /// is empty they can no longer be reached from here. This control's own game objects are not
    /// touched.
    /// </summary>
    public void Clear()
    {

        try
        {
            if (controls == null) return;

            Clear_GameObjects_For_Sub_Controls();

            int i;

            for (i = 0; i < controls.Count; i++)
            {
                controls[i] = null;
            }

            controls.Clear();

        }

        catch (Exception e)
        {
          throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "(" + id + ") - failed\n" + e.Message);
        }

    }

    /// <summary>
    /// Resets tracking on this control only. Pointer_Up_Clear_Tracking resets the whole subtree.
    /// </summary>
    public void Tracking_Clear()
    {
      tracking = null;
    }

  
  public void Clear_Caches()
  {

  }

  /// <summary>
  /// Searches depth-first in pre-order: this control, then each child's subtree in list order. The
  /// first match wins, so with duplicate ids the control earliest in that order is returned.
  /// Returns null when nothing matches.
  /// </summary>
  public YUI_Control Find(String custom_id)
  {
    try
    {
      YUI_Control r = null;

      if (id == custom_id) return this;

      int i;

      for (i = 0; i < controls.Count; i++)
      {
        YUI_Control f;
        f = controls[i].Find(custom_id);
        if (f != null) return f;
      }

      return r;
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }

  /// <summary>
  /// Returns the first control in pre-order that has an OnLongClick handler and whose tracking
  /// reports a downtime of at least interval_ms. For example, a press held 1200 ms matches the
  /// default of 1000. Only controls that Pointer_Down left tracking on can match.
  /// </summary>
  public YUI_Control Find_Long_Pressed_With_Event_Assigned(int interval_ms = 1000)
  {
    try
    {
      if ((events.OnLongClick != null) && (tracking != null))
      {
        if (tracking.Downtime() >= interval_ms)
        {
          return this;
        }
      }

      int i;

      for (i = 0; i < controls.Count; i++)
      {
        YUI_Control r;

        r = controls[i].Find_Long_Pressed_With_Event_Assigned(interval_ms);
        if (r != null) return r;

      }

      return null;

    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }

  /// <summary>
  /// Edits captions on this control and every descendant, hidden ones included. Returns true if at
  /// least one caption changed. A null or empty search, or a null replacement, returns false and
  /// changes nothing; an empty replacement deletes the matches.
  /// </summary>
  public Boolean Find_And_Replace_All_Text_Values(String search_text, String replace_text)
  {
    try
    {
      Boolean r = false;

      if (search_text == null) return r;
      if (replace_text == null) return r;
      if (search_text == "") return r;

      List<YUI_Control> list;
      int i;

      list = Generate_List_Of_All_Controls(false);


      for (i = 0; i < list.Count; i++)
      {
        YUI_Control c;

        c = list[i];

        if (c.text.caption != null)
        {
          if (c.text.caption.IndexOf(search_text) >= 0)
          {
            c.text.caption = c.text.caption.Replace(search_text, replace_text);
            r = true;
          }
        }
      }
      list.Clear();
      list = null;


      return r;
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }

  /// <summary>
  /// Same lookup as Find, but a missing id throws. The outer catch wraps it again, so the message
  /// carries both "no such control" with the id and the method prefix.
  /// </summary>
  public YUI_Control Find_With_Validation(String custom_id)
  {
    try
    {
      YUI_Control c;

      c = Find(custom_id);
      if (c == null) throw new Exception("no such control\n" + custom_id);

      return c;

    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }

  /// <summary>
  /// Like the other Find_And_Set methods: finds the id in this subtree, returns null when it is
  /// absent, and otherwise sets one field and returns the control so the caller can check or chain.
  /// Setting focus does not clear focus elsewhere.
  /// </summary>
  public YUI_Control Find_And_Set_Focus(String custom_id, Boolean value)
  {
    try
    {
      YUI_Control c;

      c = Find(custom_id);
      if (c == null) return null;

      c.focused = value;

      return c;
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }

  /// <summary>
  /// A null custom_text is stored as is. Find_And_Replace_All_Text_Values later skips controls with
  /// a null caption.
  /// </summary>
  public YUI_Control Find_And_Set_Text(String custom_id, String custom_text)
  {
    try
    {
      YUI_Control c;

      c = Find(custom_id);
      if (c == null) return null;

      c.text.caption = custom_text;
      return c;

    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }


  /// <summary>
  /// NaN writes custom_nan instead of formatting. Other values use ToString with the current
  /// culture, so 3.14159 with "0.00" gives "3.14", or "3,14" in a culture that uses a decimal
  /// comma.
  /// </summary>
  public YUI_Control Find_And_Set_Text_Formatted_Double(String custom_id, double custom_value, string custom_format, string custom_nan = "NaN")
  {
    try
    {

      YUI_Control c;

      c = Find(custom_id);
      if (c == null) return null;

      if (double.IsNaN(custom_value))
      {
        c.text.caption = custom_nan;
      }
      else
      {
        c.text.caption = custom_value.ToString(custom_format);
      }


      return c;
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }

    /// <summary>
    /// Formats with the current culture, so 1234 gives "1234". The standard integer format adds no
    /// group separators.
    /// </summary>
    public YUI_Control Find_And_Set_Text_Int(string custom_id, int custom_value)
    {
        try
        {

            YUI_Control c;

            c = Find(custom_id);
            if (c == null) return null;

            c.text.caption = custom_value.ToString();

            return c;
        }

        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }

    }



  /// <summary>
  /// Changes only the flag; game objects are not shown or hidden here. Hidden children are skipped
  /// at the next layout.
  /// </summary>
  public YUI_Control Find_And_Set_Visibility(String custom_id, Boolean visibility_value)
  {
    try
    {
      YUI_Control c;

      c = Find(custom_id);
      if (c == null) return null;

      c.visible = visibility_value;

      return c;
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }


  }


  /// <summary>
  /// Changes only the target; siblings keep their selection. Select_By_Id clears the direct
  /// children first.
  /// </summary>
  public YUI_Control Find_And_Set_Selection(String custom_id, Boolean selection_value)
  {
    try
    {
      YUI_Control c;

      c = Find(custom_id);
      if (c == null) return null;

      c.selected = selection_value;

      return c;
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }

  /// <summary>
  /// Flips the current value, so two calls restore the original state.
  /// </summary>
  public YUI_Control Find_And_Toggle_Selection(String custom_id)
  {
    try
    {
      YUI_Control c;

      c = Find(custom_id);
      if (c == null) return null;

      c.selected = !c.selected;

      return c;

    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }


  }



  /// <summary>
  /// Adds what_control before its children, giving pre-order. With is_visible_only set, a hidden
  /// control cuts off its whole subtree, visible descendants included.
  /// </summary>
  protected void Generate_List_Of_All_Controls_Walker(List<YUI_Control> target, YUI_Control what_control, bool is_visible_only)
  {
    try
    {

      if (is_visible_only == true)
      {
        if (what_control.visible == false) return;
      }

      target.Add(what_control);

      int i;

      for (i = 0; i < what_control.controls.Count; i++)
      {
        Generate_List_Of_All_Controls_Walker(target, what_control.controls[i], is_visible_only);
      }


    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }
  }

  /// <summary>
  /// The list starts with this control. Example: a root with children A (hidden, holding A1) and B
  /// gives [root, B] in visible-only mode and [root, A, A1, B] otherwise. A hidden root in
  /// visible-only mode gives an empty list.
  /// </summary>
  public List<YUI_Control> Generate_List_Of_All_Controls(bool is_visible_only)
  {
    try
    {

      List<YUI_Control> r;

      r = new List<YUI_Control>();

      Generate_List_Of_All_Controls_Walker(r, this, is_visible_only);

      return r;
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }
  }


  /// <summary>
  /// Keeps the pre-order of Generate_List_Of_All_Controls and includes this control when it is
  /// clickable.
  /// </summary>
  public List<YUI_Control> Generate_List_Of_Clickable_Controls(bool is_visible_only)
  {
    try
    {
      List<YUI_Control> r;

      r = new List<YUI_Control>();


      List<YUI_Control> all;

      all = Generate_List_Of_All_Controls(is_visible_only);

      int i;

      for (i = 0; i < all.Count; i++)
      {

        YUI_Control c;

        c = all[i];

        if (c.clickable == true)
        {
          r.Add(c);
        }
      }

      all.Clear();
      all = null;

      return r;
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }
  }

  /// <summary>
  /// Covers hidden clickable controls and this control too, since the list is built with
  /// is_visible_only false. It overwrites any OnClick already set.
  /// </summary>
  public void Find_And_Set_Event_OnClick_All_Clickable(YUI_Event custom_event)
  {
    try
    {


      List<YUI_Control> list;
      int i;

      list = Generate_List_Of_Clickable_Controls(false);

      for (i = 0; i < list.Count; i++)
      {
        list[i].events.OnClick = custom_event;
      }

      list.Clear();
      list = null;
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }
  }


  /// <summary>
  /// In validation mode, a null or empty id, a null event or an unknown id throws. Otherwise a miss
  /// returns null, and a null event clears OnClick on the control that is found.
  /// </summary>
  public YUI_Control Find_And_Set_Event_OnClick(String custom_id, YUI_Event custom_event, Boolean is_validate = false)
  {
    try
    {

      if (is_validate == true)
      {
        if (custom_id == null) throw new Exception("invalid (null) id");
        if (custom_id == "") throw new Exception("invalid (empty) id");
        if (custom_event == null) throw new Exception("invalid (null) event");
      }

      YUI_Control c;

      c = Find(custom_id);
      if (c == null)
      {
        if (is_validate == true)
        {
          throw new Exception("not found");
        }
        else
        {
          return null;
        }
      }


      c.events.OnClick = custom_event;

      return c;
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }


  /// <summary>
  /// Replaces any earlier handler; Pointer_Up raises it on a selection_holder.
  /// </summary>
  public YUI_Control Find_And_Set_Event_OnSelectionChange(String custom_id, YUI_Event custom_event)
  {
    try
    {
      YUI_Control c;

      c = Find(custom_id);
      if (c == null) return null;

      c.events.OnSelectionChange = custom_event;

      return c;
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }

  public YUI_Control Find_And_Set_Event_OnKeyPress(String custom_id, YUI_Event custom_event)
  {
    try
    {
      YUI_Control c;

      c = Find(custom_id);
      if (c == null) return null;

      c.events.OnKeyPress = custom_event;

      return c;
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }


  //--------------------------------------------

  public int Visible_Controls_Count()
  {
    try
    {
      int r = 0;

      int i;


      // Counts direct children only. Spread layouts divide the padded range by this count, and the
      // wrap and scroll helpers use it to detect an empty container.
      for (i = 0; i < controls.Count; i++)
      {
        if (controls[i].visible == true)
        {

          r++;

        }
      }

      return r;
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }

  /// <summary>
  /// Exchange sort: each position i is compared with every later j, and the two children swap when
  /// String.Compare puts j's caption before i's. Example: captions b, a, c become a, b, c after the
  /// first swap. Children whose subtree has no control named custom_name never swap and keep their
  /// place.
  /// </summary>
  public void Sort_SubControls_By_Named_SubControl_Text(String custom_name)
  {
    try
    {
      int i;
      int j;

      for (i = 0; i < controls.Count; i++)
      {
        for (j = i + 1; j < controls.Count; j++)
        {
          YUI_Control c1;

          // c1 is looked up again for every j, so after a swap the comparison goes on with the
          // child that now sits at i. Find checks the child itself first, so a child whose own id
          // is custom_name is compared by its own caption.
          c1 = controls[i].Find(custom_name);
          if (c1 != null)
          {
            YUI_Control c2;

            c2 = controls[j].Find(custom_name);
            if (c2 != null)
            {
              if (String.Compare(c2.text.caption, c1.text.caption) < 0)
              {
                YUI_Control swap;

                swap = controls[i];
                controls[i] = controls[j];
                controls[j] = swap;
              }
            }

          }

        }
      }

    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }
  }




  public void Select()
  {
    selected = true;

  }

  public void Deselect()
  {
    selected = false;

  }

  /// <summary>
  /// Clears this control and every descendant. Select_None clears direct children only, and
  /// Select_Clear_Selection_For_All_SubControls clears descendants but not this control.
  /// </summary>
  public void Deselect_All()
  {

    try
    {
      selected = false;

      int i;

      for (i = 0; i < controls.Count; i++)
      {
        controls[i].Deselect_All();
      }
    }


    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }



  }


  /// <summary>
  /// Sets the flag only; Show_Style_Normal_GameObjects and the related methods show the game
  /// objects.
  /// </summary>
  public void Show()
  {
    visible = true;

  }



  /// <summary>
  /// Direct children only, so deeper hidden controls stay hidden and this control's own flag is
  /// unchanged.
  /// </summary>
  public void Show_All_Children()
  {

    try
    {

      int i;

      for (i = 0; i < controls.Count; i++)
      {
        controls[i].Show();
      }

    }


    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }


  }


  /// <summary>
  /// Does nothing when styles, the normal style or its game objects are missing. The Down and
  /// Selected variants below follow the same rule.
  /// </summary>
  public void Show_Style_Normal_GameObjects()
  {
    try
    {
      if (styles == null) return;
      if (styles.normal == null) return;
      if (styles.normal.game_objects == null) return;

      styles.normal.game_objects.Show();
    }


    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }


  }

  public void Show_Style_Down_GameObjects()
  {
    try
    {
      if (styles == null) return;
      if (styles.down == null) return;
      if (styles.down.game_objects == null) return;


      styles.down.game_objects.Show();
    }


    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }


  }

  public void Show_Style_Selected_GameObjects()
  {
    try
    {
      if (styles == null) return;
      if (styles.selected == null) return;
      if (styles.selected.game_objects == null) return;

      styles.selected.game_objects.Show();
    }


    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }

  /// <summary>
  /// Returns quietly when the text object has not been created or was released by
  /// Clear_GameObjects_For_Sub_Controls.
  /// </summary>
  public void Show_Text_GameObject()
  {
    if (game_object_text == null) return;
    game_object_text.Show();
  }


  public void Hide()
  {
    visible = false;

  }

  /// <summary>
  /// By default only direct children are hidden. With is_first_level_only false, every descendant
  /// is hidden. This control stays visible either way.
  /// </summary>
  public void Hide_All_Children(bool is_first_level_only = true)
  {

    try
    {

      int i;

      for (i = 0; i < controls.Count; i++)
      {
        controls[i].Hide();
        if (is_first_level_only == false) controls[i].Hide_All_Children(is_first_level_only);
      }

    }


    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }


  }

  public void Hide_Text_GameObject()
  {
    if (game_object_text == null) return;

    game_object_text.Hide();
  }

  public void Hide_Style_Normal_GameObjects()
  {
    try
    {
      if (styles == null) return;
      if (styles.normal == null) return;
      if (styles.normal.game_objects == null) return;


      styles.normal.game_objects.Hide();
    }


    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }


  }

  public void Hide_Style_Down_GameObjects()
  {
    try
    {
      if (styles == null) return;
      if (styles.down == null) return;
      if (styles.down.game_objects == null) return;
      styles.down.game_objects.Hide();
    }


    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }


  }

  public void Hide_Style_Selected_GameObjects()
  {
    try
    {
      if (styles == null) return;
      if (styles.selected == null) return;
      if (styles.selected.game_objects == null) return;
      styles.selected.game_objects.Hide();
    }


    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }



  /// <summary>
  /// With is_children false only this control is reset. Otherwise the whole subtree is reset, as
  /// Hover_Test does when the pointer leaves.
  /// </summary>
  public void Hover_State_Clear(bool is_children = true)
  {
    try
    {

      int i;

      hovered = false;

      if (is_children == true)
      {
        for (i = 0; i < controls.Count; i++)
        {
          controls[i].Hover_State_Clear(is_children);
        }
      }

    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }


  }

  /// <summary>
  /// Checks neither position nor visibility; only the hoverable flag is tested.
  /// </summary>
  public void Hover_State_Set()
  {
    try
    {

      if (hoverable == true)
      {
        hovered = true;
      }

    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }


  }




  /// <summary>
  /// Recomputes hover for this subtree. The control is hovered when it is hoverable, visible and
  /// contains the point. Children are tested only while the point is inside this control; outside,
  /// every descendant is reset. When an overlay is set, it is tested instead of the children.
  /// </summary>
  public void Hover_Test(double x, double y, bool is_children = true)
  {
    try
    {

      int i;

      hovered = false;
      bool is_inside;


      is_inside = range.is_Position_Inside(x, y);

      if (hoverable == true)
      {
        if ((is_inside == true) && (visible == true))
        {
          hovered = true;
        }
      }

      // an overlay is present and should take priority as target-holder
      if (overlay_reference != null)
      {
        // Clearing first wipes the value set just above, so under an overlay this control is
        // hovered whenever it is visible and holds the point, whether or not it is hoverable.
        Hover_State_Clear(true);

        if (range.is_Position_Inside(x, y) == true && visible == true)
        {
          hovered = true;
        }

        overlay_reference.Hover_Test(x, y, true);
        return;
      }
      else
      {
        // When is_children is false and the point is inside, the children keep their previous
        // hover state.
        if (is_inside == true)
        {
          if (is_children == true)
          {
            for (i = 0; i < controls.Count; i++)
            {
              controls[i].Hover_Test(x, y, is_children);
            }
          }
        }
        else
        {
          for (i = 0; i < controls.Count; i++)
          {
            controls[i].Hover_State_Clear(true);
          }
        }

      }


    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }


  }


  /// <summary>
  /// The new child goes at the end of the list. Tap_For_Click and Pointer_Down test children from
  /// last to first, so the newest child wins over earlier ones that overlap it. The child is
  /// returned for further setup.
  /// </summary>
  public YUI_Control Add(String custom_id = "")
  {
    try
    {
      YUI_Control r;

      r = new YUI_Control(custom_id);

      controls.Add(r);

      return r;
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "(" + id + ") - failed\n" + e.Message);
    }


  }



  /// <summary>
  /// Reads index 0 directly, so it throws on an empty list without the usual method prefix. Last
  /// does the same with the final index.
  /// </summary>
  public YUI_Control First
  {
    get
    {
      return controls[0];
    }
  }

  public YUI_Control Last
  {
    get
    {
      return controls[controls.Count - 1];
    }
  }




  /// <summary>
  /// Applies the factors in a fixed order, and later ones overwrite earlier ones. For height:
  /// base_size, then parent height, then parent width, and the same for width. Example: base_size
  /// 40 and height_factor 1.5 give 60, but height_as_parent_width_factor 0.25 with a parent 300
  /// wide then overrides that with 75. Casts truncate toward zero.
  /// </summary>
  public void Update_Size_From_Parent(YUI_Range parent_range, double base_size)
  {
    try
    {
      if (parent_range != null)
      {
        // With a null parent_range nothing changes, not even the base_size factors. When every
        // factor is NaN, the explicit width and height stay as they are.
        if (double.IsNaN(size.height_factor) == false)
        {
          size.height = (int)(size.height_factor * base_size);
        }

        if (double.IsNaN(size.height_as_parent_height_factor) == false)
        {
          size.height = (int)(size.height_as_parent_height_factor * parent_range.height);
        }

        if (double.IsNaN(size.height_as_parent_width_factor) == false)
        {
          size.height = (int)(size.height_as_parent_width_factor * parent_range.width);
        }

        if (double.IsNaN(size.width_factor) == false)
        {
          size.width = (int)(size.width_factor * base_size);
        }

        if (double.IsNaN(size.width_as_parent_width_factor) == false)
        {
          size.width = (int)(size.width_as_parent_width_factor * parent_range.width);
        }

        if (double.IsNaN(size.width_as_parent_height_factor) == false)
        {
          size.width = (int)(size.width_as_parent_height_factor * parent_range.height);
        }
      }

    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }


  }


  protected YUI_Range Realign_Controls_Get_Padded_Range(double base_size)
  {
    YUI_Range r;

    // Works on a clone so the control's own range keeps its unpadded bounds. Example: y 0..99 with
    // top_factor 0.2, base_size 50 and scroll_y 30 gives y_from 0 + 10 - 30 = -20 and y_to 99 - 30
    // = 69: the area keeps its padded height and moves up by 30.
    r = range.Clone();

    // padding, then the whole range moves by the scroll
    r.x_from += ((int)(padding.left_factor * base_size) - scroll_x);
    r.x_to -= ((int)(padding.right_factor * base_size) + scroll_x);
    r.y_from += ((int)(padding.top_factor * base_size) - scroll_y);
    r.y_to -= ((int)(padding.bottom_factor * base_size) + scroll_y);

    return r;
  }



  /// <summary>
  /// Places the children inside parent_range, which is normally a clone of this control's own
  /// range. The first child's alignment picks the mode: SPREAD splits the space equally, GRAVITY
  /// packs children at their own sizes around the centre, and any other value runs the docking
  /// loop. Each placed child gets position and size written back, then is laid out with a clone of
  /// its new range.
  /// </summary>
  protected void Realign_Controls(YUI_Range parent_range, double base_size)
  {
    try
    {

      if (overlay_reference != null)
      {

        // The overlay covers parent_range exactly, with no padding or scroll, and is laid out even
        // when this control has no children.
        overlay_reference.range = parent_range.Clone();

        overlay_reference.position.left = parent_range.x_from;
        overlay_reference.position.top = parent_range.y_from;
        overlay_reference.size.width = parent_range.width;
        overlay_reference.size.height = parent_range.height;

        overlay_reference.Realign_Controls(parent_range, base_size);

      }

      // With no children the method ends here, including the wrap step, so a wrap-flagged control
      // with an empty list keeps its size.
      if (controls.Count <= 0)
      {
        return;
      }



      //---------------------------------------

      YUI_Range range_padded;
      range_padded = Realign_Controls_Get_Padded_Range(base_size);

      YUI_Control_Alignment first_alignment;

      // In spread and gravity modes, the other children's alignments are ignored. A hidden first
      // child still picks the mode.
      first_alignment = controls[0].alignment;

      if (first_alignment == YUI_Control_Alignment.YUI_Control_Alignment_SPREAD_HORIZONTAL)
      {

        int visible_count;
        int visible_index;

        visible_count = Visible_Controls_Count();

        visible_index = 0;

        int i;

        for (i = 0; i < controls.Count; i++)
        {
          YUI_Control c;

          c = controls[i];

          if (c.visible == true)
          {
            double alpha_x;
            double alpha_y;

            // alpha_x and alpha_y are the start and end fractions of the padded width. With 4
            // visible children, the child at visible index 2 spans 0.5..0.75. Hidden children keep
            // their old ranges.
            alpha_x = (double)visible_index / (double)visible_count;
            alpha_y = ((double)visible_index + 1) / (double)visible_count;


            c.range.x_from = range_padded.Get_Alpha_X(alpha_x);
            c.range.x_to = range_padded.Get_Alpha_X(alpha_y);
            c.range.y_from = range_padded.y_from;
            c.range.y_to = range_padded.y_to;

            // Each later child starts one pixel after the edge where the previous child ended,
            // since both ends come from the same Get_Alpha_X fraction, so neighbours never share a
            // column. The vertical branch below does the same with rows.
            if (visible_index > 0)
            {
              c.range.x_from += 1;
            }

            c.position.left = c.range.x_from;
            c.position.top = c.range.y_from;
            c.size.width = c.range.width;
            c.size.height = c.range.height;


            YUI_Range subrange;

            subrange = c.range.Clone();

            c.Realign_Controls(subrange, base_size);



            subrange = null;

            visible_index++;
          }


        }

        range_padded = null;


        return;
      }

      if (first_alignment == YUI_Control_Alignment.YUI_Control_Alignment_SPREAD_VERTICAL)
      {
        int visible_count;
        int visible_index;

        visible_count = Visible_Controls_Count();

        visible_index = 0;

        int i;

        for (i = 0; i < controls.Count; i++)
        {
          YUI_Control c;

          c = controls[i];

          if (c.visible == true)
          {
            double alpha_x;
            double alpha_y;

            alpha_x = (double)visible_index / (double)visible_count;
            alpha_y = ((double)visible_index + 1.0) / (double)visible_count;


            c.range.y_from = range_padded.Get_Alpha_Y(alpha_x);
            c.range.y_to = range_padded.Get_Alpha_Y(alpha_y);
            c.range.x_from = range_padded.x_from;
            c.range.x_to = range_padded.x_to;

            if (visible_index > 0)
            {
              c.range.y_from += 1;
            }

            c.position.left = c.range.x_from;
            c.position.top = c.range.y_from;
            c.size.width = c.range.width;
            c.size.height = c.range.height;


            YUI_Range subrange;

            subrange = c.range.Clone();

            c.Realign_Controls(subrange, base_size);
            subrange = null;

            visible_index++;
          }


        }

        range_padded = null;


        return;
      }

      // The first pass sizes each visible child against the padded range and adds up the widths.
      // The second pass places the children left to right at those widths, each taking the full
      // padded height whatever its own height was.
      if (first_alignment == YUI_Control_Alignment.YUI_Control_Alignment_GRAVITY_HORIZONTAL)
      {

        int length_total = 0;

        int i;

        for (i = 0; i < controls.Count; i++)
        {
          YUI_Control c;
          c = controls[i];
          if (c.visible == true)
          {
            c.Update_Size_From_Parent(range_padded, base_size);
            length_total += c.size.width;
          }
        }

        int x_start;

        // Centres the row. Example: center_x 150 with widths 40 and 60 gives a total of 100 and
        // x_start 100, so the children span 100..139 and 140..199. A total wider than the padded
        // range spreads past both sides.
        x_start = range_padded.center_x - (int)length_total / 2;


        for (i = 0; i < controls.Count; i++)
        {
          YUI_Control c;

          c = controls[i];

          if (c.visible == true)
          {
            // Inclusive end: a width of 40 from x_start 100 ends at 139, and the next child starts
            // at 140.
            c.range.SetX(x_start, x_start + c.size.width - 1);
            c.range.SetY(range_padded.y_from, range_padded.y_to);

            c.position.left = c.range.x_from;
            c.position.top = c.range.y_from;
            c.size.width = c.range.width;
            c.size.height = c.range.height;

            x_start += (c.size.width);



            YUI_Range subrange;

            subrange = c.range.Clone();

            c.Realign_Controls(subrange, base_size);

            subrange = null;

          }



        }
        range_padded = null;


        return;

      }

      // Mirrors the horizontal gravity mode on the y axis: heights are added and centred on
      // center_y, and each child takes the full padded width.
      if (first_alignment == YUI_Control_Alignment.YUI_Control_Alignment_GRAVITY_VERTICAL)
      {


        int length_total = 0;

        int i;

        for (i = 0; i < controls.Count; i++)
        {
          YUI_Control c;
          c = controls[i];
          if (c.visible == true)
          {
            c.Update_Size_From_Parent(range_padded, base_size);
            length_total += c.size.height;
          }
        }

        int y_start;

        y_start = range_padded.center_y - (int)length_total / 2;


        for (i = 0; i < controls.Count; i++)
        {
          YUI_Control c;

          c = controls[i];

          if (c.visible == true)
          {
            c.range.SetY(y_start, y_start + c.size.height - 1);
            c.range.SetX(range_padded.x_from, range_padded.x_to);

            c.position.left = c.range.x_from;
            c.position.top = c.range.y_from;
            c.size.width = c.range.width;
            c.size.height = c.range.height;


            y_start += (c.size.height);


            YUI_Range subrange;

            subrange = c.range.Clone();

            c.Realign_Controls(subrange, base_size);
            subrange = null;


          }



        }
        range_padded = null;

        return;

      }

      //-----------------------------------------------------------


      YUI_Range remaining_working_range;

      // TOP, BOTTOM, LEFT and RIGHT children each take a strip from one edge of this working range
      // and shrink it, so list order matters: a TOP child listed before a LEFT child spans the
      // full width, and one listed after spans only what is left. FIT, SQUARE and ALL use what
      // remains without shrinking it, so later docked children can overlap them.
      remaining_working_range = range_padded.Clone();


      int maximum_visible_child_bottom;

      maximum_visible_child_bottom = 0;

      int i2;

      for (i2 = 0; i2 < controls.Count; i2++)
      {
        YUI_Control c;

        c = controls[i2];

        if (c.visible == false)
        {
          continue;
        }

        //---------------------------------------



        if (c.alignment == YUI_Control_Alignment.YUI_Control_Alignment_FIT)
        {
          // width_factor, also loaded from the aspect attribute, is passed to Fit_Inside. A NaN
          // factor becomes 1.0, the same value SQUARE uses. The child's range is replaced by the
          // new object that Fit_Inside returns.
          double f;

          f = c.size.width_factor;
          if (double.IsNaN(f) == true) f = 1.0;

          c.range = remaining_working_range.Fit_Inside(f);
          c.position.left = c.range.x_from;
          c.position.top = c.range.y_from;
          c.size.width = c.range.width;
          c.size.height = c.range.height;

          YUI_Range subrange;

          subrange = c.range.Clone();

          c.Realign_Controls(subrange, base_size);

          subrange = null;

        }

        // Same as FIT with the factor fixed at 1.0, whatever width_factor holds.
        if (c.alignment == YUI_Control_Alignment.YUI_Control_Alignment_SQUARE)
        {

          c.range = remaining_working_range.Fit_Inside(1.0);
          c.position.left = c.range.x_from;
          c.position.top = c.range.y_from;
          c.size.width = c.range.width;
          c.size.height = c.range.height;


          YUI_Range subrange;

          subrange = c.range.Clone();

          c.Realign_Controls(subrange, base_size);

          subrange = null;

        }

        // Copies the remaining range's bounds into the child's existing range object instead of
        // replacing the object as FIT does.
        if (c.alignment == YUI_Control_Alignment.YUI_Control_Alignment_ALL)
        {
          c.range.x_from = remaining_working_range.x_from;
          c.range.x_to = remaining_working_range.x_to;
          c.range.y_from = remaining_working_range.y_from;
          c.range.y_to = remaining_working_range.y_to;

          c.position.left = c.range.x_from;
          c.position.top = c.range.y_from;
          c.size.width = c.range.width;
          c.size.height = c.range.height;

          YUI_Range subrange;

          subrange = c.range.Clone();

          c.Realign_Controls(subrange, base_size);

          subrange = null;

        }

        if (c.alignment == YUI_Control_Alignment.YUI_Control_Alignment_TOP)
        {
          // TOP sizes the child against the full padded range, not the remaining one as BOTTOM,
          // LEFT and RIGHT do. Its width always comes from the remaining range. Example: remaining
          // y 0..99 and height 20 give the child 0..19, and the remaining range then starts at 20.
          c.Update_Size_From_Parent(range_padded, base_size);

          c.range.x_from = remaining_working_range.x_from;
          c.range.x_to = remaining_working_range.x_to;

          c.range.y_from = remaining_working_range.y_from;
          c.range.y_to = c.range.y_from + c.size.height - 1;

          c.position.left = c.range.x_from;
          c.position.top = c.range.y_from;
          c.size.width = c.range.width;
          c.size.height = c.range.height;

          YUI_Range subrange;

          subrange = c.range.Clone();
          c.Realign_Controls(subrange, base_size);
          subrange = null;

          // This reads c.range after the child's own layout. A wrap-flagged TOP child may have
          // changed its bottom edge there, and the next sibling then starts right below the new
          // edge.
          remaining_working_range.y_from = c.range.y_to + 1;

        }

        if (c.alignment == YUI_Control_Alignment.YUI_Control_Alignment_BOTTOM)
        {
          // Sized against what remains, so factors relative to the parent use the space left after
          // earlier docked children.
          c.Update_Size_From_Parent(remaining_working_range, base_size);

          c.range.x_from = remaining_working_range.x_from;
          c.range.x_to = remaining_working_range.x_to;
          // With y_to 99 and height 10, this sets y_from to 90, so the child spans rows 90..99.
          // The working range then ends at row 89.
          c.range.y_from = remaining_working_range.y_to - c.size.height + 1;
          c.range.y_to = remaining_working_range.y_to;

          c.position.left = c.range.x_from;
          c.position.top = c.range.y_from;
          c.size.width = c.range.width;
          c.size.height = c.range.height;

          YUI_Range subrange;

          subrange = c.range.Clone();
          c.Realign_Controls(subrange, base_size);
          subrange = null;

          remaining_working_range.y_to = c.range.y_from - 1;

        }

        if (c.alignment == YUI_Control_Alignment.YUI_Control_Alignment_LEFT)
        {
          // Example: remaining x 0..299 and width 50 give the child 0..49, and the remaining range
          // then starts at column 50.
          c.Update_Size_From_Parent(remaining_working_range, base_size);

          c.range.x_from = remaining_working_range.x_from;
          c.range.x_to = remaining_working_range.x_from + c.size.width - 1;
          c.range.y_from = remaining_working_range.y_from;
          c.range.y_to = remaining_working_range.y_to;

          c.position.left = c.range.x_from;
          c.position.top = c.range.y_from;
          c.size.width = c.range.width;
          c.size.height = c.range.height;

          YUI_Range subrange;

          subrange = c.range.Clone();
          c.Realign_Controls(subrange, base_size);
          subrange = null;

          remaining_working_range.x_from = c.range.x_to + 1;
        }

        if (c.alignment == YUI_Control_Alignment.YUI_Control_Alignment_RIGHT)
        {
          // Sized against the remaining range, like LEFT, and it always takes the remaining
          // height.
          c.Update_Size_From_Parent(remaining_working_range, base_size);

          // With x_to 299 and width 50, this sets x_from to 250, so the child spans columns
          // 250..299. The working range then ends at column 249.
          c.range.x_from = remaining_working_range.x_to - c.size.width + 1;
          c.range.x_to = remaining_working_range.x_to;
          c.range.y_from = remaining_working_range.y_from;
          c.range.y_to = remaining_working_range.y_to;

          c.position.left = c.range.x_from;
          c.position.top = c.range.y_from;
          c.size.width = c.range.width;
          c.size.height = c.range.height;

          YUI_Range subrange;

          subrange = c.range.Clone();
          c.Realign_Controls(subrange, base_size);
          subrange = null;

          remaining_working_range.x_to = c.range.x_from - 1;

        }

        //--------------------
        maximum_visible_child_bottom = Math.Max(c.range.y_to, maximum_visible_child_bottom);

      }


      // Only layouts whose first child is TOP change this control's own height. A wrap-flagged
      // control whose children are all hidden collapses to one row whatever the first child's
      // alignment is.
      if (alignment_wrap_flag == true)
      {

        if (Visible_Controls_Count() > 0)
        {
          if (first_alignment == YUI_Control_Alignment.YUI_Control_Alignment_TOP)
          {

            // The added difference is range.y_to minus padded y_to, which is the bottom padding
            // plus scroll_y. Example: range 0..499 with 10 px of bottom padding and no scroll
            // gives padded y_to 489. If the last child ends at 219, y_to becomes 229 and the
            // height becomes 230.
            range.y_to = Get_Last_Visible_SubControl().range.y_to + (range.y_to - range_padded.y_to);
            size.height = range.height;
          }
        }
        else
        {
          // The parent reads this changed range after the call returns. In a TOP-docked parent,
          // the next sibling starts right after this single row.
          range.y_to = range.y_from;
          size.height = 1;
        }

      }

      range_padded = null;
      remaining_working_range = null;


    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }

    /// <summary>
    /// Entry point for a root control. It rebuilds the inclusive range from position and size (left
    /// 10 and width 100 give x 10..109), then lays out the overlay and children against a clone of
    /// that range.
    /// </summary>
    public void Realign(double base_size)
    {

        try
        {

            range.x_from = position.left;
            range.x_to = range.x_from + size.width - 1;
            range.y_from = position.top;
            range.y_to = range.y_from + size.height - 1;

            Realign_Controls(range.Clone(), base_size);

        }
        catch (Exception e)
        {

          throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);

        }
    }


  /// <summary>
  /// Takes explicit inclusive bounds, writes them back to position and size, then lays out the
  /// overlay and children.
  /// </summary>
  public void RealignCustom(int x_from, int x_to, int y_from, int y_to, double base_size)
  {

      try
      {

          range.x_from = x_from;
          range.x_to = x_to;
          range.y_from = y_from;
          range.y_to = y_to;

          position.left = x_from;
          position.top = y_from;
          size.width = range.width;
          size.height = range.height;

          Realign_Controls(range.Clone(), base_size);

      }
      catch (Exception e)
      {

        throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);

      }
  }


  public void RealignCustomRange(YUI_Range range, double base_size)
  {

    try
    {

      // The parameter named range hides the field here. A null range, or a base_size that is NaN
      // or not positive, returns with nothing changed.
      if (range == null) return;
      if (double.IsNaN(base_size) == true) return;
      if (base_size <= 0) return;

      RealignCustom(range.x_from, range.x_to, range.y_from, range.y_to, base_size);

    }
    catch (Exception e)
    {

      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);

    }

  }




  /// <summary>
  /// Takes effect when the parent runs its docking loop; the child then fills the range that
  /// remains.
  /// </summary>
  public void Align_All()
  {
    alignment = YUI_Control_Alignment.YUI_Control_Alignment_ALL;

  }

  /// <summary>
  /// Only sets the alignment. It changes the parent's layout only when this control is the parent's
  /// first child.
  /// </summary>
  public void Align_Spread_Horizontal(double weight = 1.0)
  {
    alignment = YUI_Control_Alignment.YUI_Control_Alignment_SPREAD_HORIZONTAL;

  }

  public void Align_Spread_Vertical(double weight = 1.0)
  {
    alignment = YUI_Control_Alignment.YUI_Control_Alignment_SPREAD_VERTICAL;

  }

  //------------------------------------------------------
  public void Align_Top_As_Width_Factor(double height_as_width_factor)
  {
    // The height becomes a fraction of the parent's width, e.g. 0.1 with a parent 400 wide gives
    // 40. Factors set earlier stay in place, but height_as_parent_width_factor is applied last for
    // height, so this one wins. The docking code takes the width from the remaining range in any
    // case.
    try
    {

      alignment = YUI_Control_Alignment.YUI_Control_Alignment_TOP;
        
      size.height_as_parent_width_factor = height_as_width_factor;
        
      size.width_as_parent_width_factor = 1.0;

    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }

  /// <summary>
  /// A height_as_parent_width_factor set earlier on this control is applied after this factor in
  /// Update_Size_From_Parent and would override it.
  /// </summary>
  public void Align_Top_As_Height_Factor(double height_as_height_factor)
  {
      try
      {

          alignment = YUI_Control_Alignment.YUI_Control_Alignment_TOP;

          size.height_as_parent_height_factor = height_as_height_factor;
        
          size.width_as_parent_width_factor = 1.0;

      }
      catch (Exception e)
      {
        throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
      }
  }

  /// <summary>
  /// The height becomes base_unit_factor times base_size, e.g. 1.5 with a base_size of 40 gives 60.
  /// Either parent-relative height factor set earlier overrides it.
  /// </summary>
  public void Align_Top_As_Base_Unit_Factor(double base_unit_factor)
  {
      try
      {

          alignment = YUI_Control_Alignment.YUI_Control_Alignment_TOP;

          size.height_factor = base_unit_factor;
        
          size.width_as_parent_width_factor = 1.0;

      }

      catch (Exception e)
      {
        throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
      }

  }

  //-----------------------------------------------------------------
  public void Align_Bottom_As_Width_Factor(double height_as_width_factor)
  {
      // Same factors as Align_Top_As_Width_Factor. For BOTTOM, the parent sizes the child against
      // the remaining range, not the full padded one.
      try
      {
          alignment = YUI_Control_Alignment.YUI_Control_Alignment_BOTTOM;

          size.height_as_parent_width_factor = height_as_width_factor;
        
          size.width_as_parent_width_factor = 1.0;

      }
      catch (Exception e)
      {
        throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
      }
  }

  public void Align_Bottom_As_Height_Factor(double height_as_height_factor)
  {
      try
      {

          alignment = YUI_Control_Alignment.YUI_Control_Alignment_BOTTOM;

          size.height_as_parent_height_factor = height_as_height_factor;
        
          size.width_as_parent_width_factor = 1.0;

      }

      catch (Exception e)
      {
        throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
      }

  }

  public void Align_Bottom_As_Base_Unit_Factor(double base_unit_factor)
  {
      try
      {
          alignment = YUI_Control_Alignment.YUI_Control_Alignment_BOTTOM;

          size.height_factor = base_unit_factor;
        
          size.width_as_parent_width_factor = 1.0;

      }
      catch (Exception e)
      {
        throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
      }
  }

  //-------------------------------
  public void Align_Left_As_Width_Factor(double width_as_width_factor)
  {
      // The width becomes a fraction of the remaining width. The docking code takes the height
      // from the remaining range whatever the height factor is.
      try
      {

          alignment = YUI_Control_Alignment.YUI_Control_Alignment_LEFT;
        
          size.width_as_parent_width_factor = width_as_width_factor;
        
          size.height_as_parent_height_factor = 1.0;

      }
      catch (Exception e)
      {
        throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
      }
  }

  /// <summary>
  /// The width comes from the parent's height, so a factor of 1.0 gives a square strip as tall as
  /// the remaining range.
  /// </summary>
  public void Align_Left_As_Height_Factor(double width_as_height_factor)
  {
      try
      {

          alignment = YUI_Control_Alignment.YUI_Control_Alignment_LEFT;

          size.width_as_parent_height_factor = width_as_height_factor;
        
          size.height_as_parent_height_factor = 1.0;

      }

      catch (Exception e)
      {
        throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
      }

  }

  public void Align_Left_As_Base_Unit_Factor(double base_unit_factor)
  {
      try
      {

          alignment = YUI_Control_Alignment.YUI_Control_Alignment_LEFT;

          size.width_factor = base_unit_factor;
        
          size.height_as_parent_height_factor = 1.0;

      }

      catch (Exception e)
      {
        throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
      }

  }


  //-----------------------------------

  public void Align_Right_As_Width_Factor(double width_as_width_factor)
  {
      try
      {

          alignment = YUI_Control_Alignment.YUI_Control_Alignment_RIGHT;

          size.width_as_parent_width_factor = width_as_width_factor;
        
          size.height_as_parent_height_factor = 1.0;

      }

      catch (Exception e)
      {
        throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
      }
  }

  public void Align_Right_As_Height_Factor(double width_as_height_factor)
  {
      try
      {

          alignment = YUI_Control_Alignment.YUI_Control_Alignment_RIGHT;

          size.width_as_parent_height_factor = width_as_height_factor;
        
          size.height_as_parent_height_factor = 1.0;

      }

      catch (Exception e)
      {
        throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
      }

  }

  public void Align_Right_As_Base_Unit_Factor(double base_unit_factor)
  {
      try
      {

          alignment = YUI_Control_Alignment.YUI_Control_Alignment_RIGHT;

          size.width_factor = base_unit_factor;
        
          size.height_as_parent_height_factor = 1.0;

      }
      catch (Exception e)
      {
        throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
      }
  }


  //------------------------------------
  public void Align_Gravity_Horizontal_As_Width_Factor(double width_as_width_factor)
  {

      // In gravity layout this width counts toward the centred total. The height is always taken
      // from the padded range.
      try
      {

          alignment = YUI_Control_Alignment.YUI_Control_Alignment_GRAVITY_HORIZONTAL;

          size.width_as_parent_width_factor = width_as_width_factor;
        
          size.height_as_parent_height_factor = 1.0;

      }
      catch (Exception e)
      {
        throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
      }

  }

  public void Align_Gravity_Horizontal_As_Height_Factor(double width_as_height_factor)
  {
      try
      {

          alignment = YUI_Control_Alignment.YUI_Control_Alignment_GRAVITY_HORIZONTAL;

          size.width_as_parent_height_factor = width_as_height_factor;
        
          size.height_as_parent_height_factor = 1.0;

      }

      catch (Exception e)
      {
        throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
      }

  }

  public void Align_Gravity_Horizontal_As_Base_Unit_Factor(double base_unit_factor)
  {

      try
      {

          alignment = YUI_Control_Alignment.YUI_Control_Alignment_GRAVITY_HORIZONTAL;

          size.width_factor = base_unit_factor;
        
          size.height_as_parent_height_factor = 1.0;

      }

      catch (Exception e)
      {
        throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
      }

  }


  //--------------------------------
  public void Align_Gravity_Vertical_As_Width_Factor(double width_as_width_factor)
  {
      // The parameter sets height_as_parent_width_factor, so the height is a fraction of the
      // padded width. In gravity vertical layout the width is overwritten by the padded width
      // anyway.
      try
      {

          alignment = YUI_Control_Alignment.YUI_Control_Alignment_GRAVITY_VERTICAL;

          size.height_as_parent_width_factor = width_as_width_factor;
        
          size.width_as_parent_height_factor = 1.0;

      }

      catch (Exception e)
      {
        throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
      }

  }

  public void Align_Gravity_Vertical_As_Height_Factor(double width_as_height_factor)
  {


      try
      {

          alignment = YUI_Control_Alignment.YUI_Control_Alignment_GRAVITY_VERTICAL;

          size.height_as_parent_height_factor = width_as_height_factor;
        
          size.width_as_parent_height_factor = 1.0;
      }

      catch (Exception e)
      {
        throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
      }

  }

  public void Align_Gravity_Vertical_As_Base_Unit_Factor(double base_unit_factor)
  {


      try
      {

          alignment = YUI_Control_Alignment.YUI_Control_Alignment_GRAVITY_VERTICAL;

          size.height_factor = base_unit_factor;
        
          size.width_as_parent_height_factor = 1.0;

      }

      catch (Exception e)
      {
        throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
      }
  }




  //------------------------------------
  public YUI_Control By_Id(string id)
  {
    // Same pre-order search as Find but without the rethrow. The parameter hides the field, so
    // this.id is needed for the comparison.
    if (this.id == id) return this;
    int i;
    YUI_Control r;


    for (i = 0; i < controls.Count; i++)
    {
      r = controls[i].By_Id(id);
      if (r != null) return r;
    }

    return null;
  }


  /// <summary>
  /// Looks only at direct children. It returns the child right after the first child with that id,
  /// or null for an unknown id or the last child. With children A, B, C: the next of B is C, and
  /// the next of C is null.
  /// </summary>
  public YUI_Control By_Id_Next_Linear(string id)
  {
    try
    {

      if (id == null) return null;
      if (id == "") return null;

      int i;


      for (i = 0; i < controls.Count - 1; i++)
      {
        if (controls[i].id == id)
        {
          return controls[i + 1];
        }
      }

      return null;
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }

  /// <summary>
  /// Starts at index 1, so the first child never matches. With children A, B, C: the previous of B
  /// is A, and the previous of A is null.
  /// </summary>
  public YUI_Control By_Id_Previous_Linear(string id)
  {
    try
    {

      if (id == null) return null;
      if (id == "") return null;

      int i;


      for (i = 1; i < controls.Count; i++)
      {
        if (controls[i].id == id)
        {
          return controls[i - 1];
        }
      }

      return null;
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }

  /// <summary>
  /// The exception is not wrapped, so its message has no method prefix.
  /// </summary>
  public YUI_Control By_Id_With_Validation(string id)
  {

    YUI_Control r;

    r = By_Id(id);

    if (r == null)
    {
      throw new Exception("no such control id=" + id);
    }

    return r;
  }

  /// <summary>
  /// Direct children only; deeper selections and this control's own flag stay as they were.
  /// </summary>
  public void Select_None()
  {
    try
    {
      int i;

      for (i = 0; i < controls.Count; i++)
      {
        controls[i].Deselect();
      }
    }


    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }


  }

  /// <summary>
  /// Clears every descendant but not this control, the scope a selection_holder needs before it
  /// marks one child.
  /// </summary>
  public void Select_Clear_Selection_For_All_SubControls()
  {
    try
    {


      int i;

      for (i = 0; i < controls.Count; i++)
      {

        YUI_Control c;
        c = controls[i];

        c.selected = false;

        c.Select_Clear_Selection_For_All_SubControls();

      }

    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }



  /// <summary>
  /// Clears before checking the index, so an out-of-range index, such as 3 with three children,
  /// leaves no direct child selected.
  /// </summary>
  public void Select_By_Index(int index)
  {

    try
    {
      Select_None();

      if (index < 0) return;
      if (index >= controls.Count) return;

      controls[index].Select();
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }

  /// <summary>
  /// Select_None clears direct children only, while By_Id searches the whole subtree including this
  /// control. Selecting a grandchild leaves deeper selections as they were.
  /// </summary>
  public void Select_By_Id(string id)
  {
    try
    {
      Select_None();

      YUI_Control c;


      c = By_Id(id);
      if (c == null) return;

      c.Select();
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }

  /// <summary>
  /// Marks every descendant whose id matches, never this control, and clears nothing, so several
  /// controls can end up selected.
  /// </summary>
  public void Select_By_Id_AllControls(string id)
  {
    try
    {

      int i;


      for (i = 0; i < controls.Count; i++)
      {

        YUI_Control c;

        c = controls[i];

        if (c.id == id)
        {
          c.selected = true;
        }

        c.Select_By_Id_AllControls(id);
      }



    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }
  }


  /// <summary>
  /// The control does not need to be a child. Only the direct children are cleared before it is
  /// selected.
  /// </summary>
  public void Select_By_Control(YUI_Control control)
  {
    try
    {
      Select_None();
      if (control == null) return;
      control.Select();
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }
  }

  /// <summary>
  /// Pre-order over descendants, not this control. A selected control is returned before its own
  /// children are checked.
  /// </summary>
  public YUI_Control Select_Find_First_Selected_AllControls()
  {
    try
    {

      int i;


      for (i = 0; i < controls.Count; i++)
      {

        YUI_Control c;

        c = controls[i];

        if (c.selected == true)
        {
          return c;
        }

        YUI_Control f;

        f = c.Select_Find_First_Selected_AllControls();
        if (f != null) return f;

      }


      return null;
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }
  }

  /// <summary>
  /// Returns "" both when nothing is selected and when the selected control has an empty id.
  /// </summary>
  public string Select_Find_First_Selected_Id_AllControls()
  {
    try
    {

      YUI_Control c;
      c = Select_Find_First_Selected_AllControls();

      if (c == null) return "";
      return c.id;
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }
  }




  /// <summary>
  /// Resets this control and every descendant; Find_And_Set_Focus does not clear other controls.
  /// </summary>
  public void Focus_Clear()
  {
    try
    {
      focused = false;

      int i;
      for (i = 0; i < controls.Count; i++)
      {
        controls[i].Focus_Clear();
      }
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }
  }

  /// <summary>
  /// Checks this control first, then children in list order, so the outermost focused control wins.
  /// </summary>
  public YUI_Control Focus_Find()
  {
    try
    {
      if (focused == true)
      {
        return this;
      }

      int i;

      for (i = 0; i < controls.Count; i++)
      {
        YUI_Control c;

        c = controls[i].Focus_Find();
        if (c != null) return c;
      }

      return null;
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }
  }

  //-------------------

  public Boolean Tap_For_Click(double x, double y)
  {
    try
    {
      // Returns true when the tap was consumed, either by a child or by this control being
      // clickable, even with no handler set. It returns false only when the control is hidden,
      // disabled, missed or not clickable. Unlike Click, it does not go to overlay_reference.
      if (visible == false) return false;
      if (enabled == false) return false;
      if (range.is_Position_Inside(x, y) == false) return false;

      // SubControls must have priority from back to front
      for (int i = controls.Count - 1; i >= 0; i--)
      {

        if (controls[i].Tap_For_Click(x, y) == true) return true;
      }


      // RULE : we clicked on the control without clicking the SUBCONTROLS

      if (clickable == false) return false;

      // OnClickControl receives the control and wins over OnClick, which receives only the id, so
      // one tap raises at most one of the two.
      if (events.OnClickControl != null)
      {
        events.OnClickControl(this);
        return true;
      }

      if (events.OnClick != null)
      {
        events.OnClick(id);
        return true;
      }


      return true;
    }
    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }
  }

  /// <summary>
  /// Same hit order as Tap_For_Click, front child first and deepest first, but it raises no events,
  /// so callers can find the target without clicking it.
  /// </summary>
  public YUI_Control Find_Deepest_Clickable_At_Position(double x, double y)
  {
    try
    {
      if (visible == false) return null;
      if (enabled == false) return null;
      if (range.is_Position_Inside(x, y) == false) return null;

      // SubControls must have priority from back to front
      for (int i = controls.Count - 1; i >= 0; i--)
      {
        YUI_Control c = controls[i].Find_Deepest_Clickable_At_Position(x, y);
        if (c != null) return c;
      }

      if (clickable == false) return null;

      return this;
    }
    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }
  }



  /// <summary>
  /// Returns the id of the hit control, or "" for none. Unlike Tap_For_Click, it checks this
  /// control before its children, and children in list order. A clickable parent with an id
  /// therefore wins over clickable children inside it.
  /// </summary>
  public String Click(double x, double y)
  {

    try
    {
      if (visible == false) return "";
      if (enabled == false) return "";

      // The overlay is checked before the range test, so while an overlay is set, clicks outside
      // this control's range still reach it.
      if (overlay_reference != null)
      {
        return overlay_reference.Click(x, y);
      }

      int subcontrol_count;

      if (range.is_Position_Inside(x, y) == true)
      {
        if ((clickable == true) && (id != ""))
        {
          return id;
        }

        if (visible_children == false) return "";

        subcontrol_count = controls.Count;

        for (int i = 0; i < subcontrol_count; i++)
        {
          String c;

          c = controls[i].Click(x, y);
          if (c != "") return c;

        }

      }



      return "";

    }

    catch (Exception e)
    {

      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);

    }

  }

  //----------------------------------------------

  public String Get_Xml_Attribute_As_String(XmlElement node, String attribute_name, String default_value = "")
  {
    try
    {
      // An attribute that is present but empty returns "", not default_value. The name must match
      // exactly, including case.
      if (node == null) return default_value;
      if (attribute_name == "") return default_value;

      if (node.HasAttribute(attribute_name)) return node.GetAttribute(attribute_name);


      return default_value;
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }

  public String Get_Xml_Attribute_As_String_Any(XmlElement node, String attribute_names, String default_value = "")
  {
    try
    {
      if (node == null) return default_value;
      if (attribute_names == "") return default_value;

      int i;

      String[] list;

      // Names are tried left to right, and the first present attribute wins even when its value is
      // empty. Nothing is trimmed, so "id, identifier" would look for " identifier" with a leading
      // space.
      list = attribute_names.Split(',');

      for (i = 0; i < list.Length; i++)
      {
        if (node.HasAttribute(list[i])) return node.GetAttribute(list[i]);
      }

      list = null;


      return default_value;
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }

  public double Get_Xml_Attribute_As_Double_Any(XmlElement node, String attribute_names, Double default_value = double.NaN)
  {
    try
    {

      String s;
      s = Get_Xml_Attribute_As_String_Any(node, attribute_names, "");

      // An absent or empty attribute gives default_value. A present but unreadable value gives
      // NaN, because String_To_Float_Default_Extended returns NaN instead of throwing;
      // padding_top="abc" therefore yields NaN, not 0.
      if (s == "") return default_value;

      try
      {
        return String_To_Float_Default_Extended(s);
      }
      catch
      {
        return default_value;
      }


    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }

  /// <summary>
  /// Checks presence only, so wrap="false" or hidden="" still counts as set. default_value plays no
  /// part in the result.
  /// </summary>
  public Boolean Get_Xml_Attribute_Exists_Any(XmlElement node, String attribute_names, String default_value = "")
  {
    try
    {
      if (node == null) return false;
      if (attribute_names == "") return false;

      int i;

      String[] list;

      list = attribute_names.Split(',');

      for (i = 0; i < list.Length; i++)
      {
        if (node.HasAttribute(list[i])) return true;
      }

      list = null;


      return false;
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }


  public YUI_Control_Alignment Decode_Alignment_From_String(String s)
  {
    try
    {

      String c;
      // Matching ignores case through ToLower. Unknown or empty text gives NOTHING, which the
      // docking loop leaves unplaced.
      c = s.ToLower();

      if (c == "top") return YUI_Control_Alignment.YUI_Control_Alignment_TOP;
      if (c == "bottom") return YUI_Control_Alignment.YUI_Control_Alignment_BOTTOM;
      if (c == "left") return YUI_Control_Alignment.YUI_Control_Alignment_LEFT;
      if (c == "right") return YUI_Control_Alignment.YUI_Control_Alignment_RIGHT;

      if (c == "t") return YUI_Control_Alignment.YUI_Control_Alignment_TOP;
      if (c == "b") return YUI_Control_Alignment.YUI_Control_Alignment_BOTTOM;
      if (c == "l") return YUI_Control_Alignment.YUI_Control_Alignment_LEFT;
      if (c == "r") return YUI_Control_Alignment.YUI_Control_Alignment_RIGHT;

      if (c == "shor") return YUI_Control_Alignment.YUI_Control_Alignment_SPREAD_HORIZONTAL;
      if (c == "sver") return YUI_Control_Alignment.YUI_Control_Alignment_SPREAD_VERTICAL;
      if (c == "ghor") return YUI_Control_Alignment.YUI_Control_Alignment_GRAVITY_HORIZONTAL;
      if (c == "gver") return YUI_Control_Alignment.YUI_Control_Alignment_GRAVITY_VERTICAL;

      if (c == "sh") return YUI_Control_Alignment.YUI_Control_Alignment_SPREAD_HORIZONTAL;
      if (c == "sv") return YUI_Control_Alignment.YUI_Control_Alignment_SPREAD_VERTICAL;
      if (c == "gh") return YUI_Control_Alignment.YUI_Control_Alignment_GRAVITY_HORIZONTAL;
      if (c == "gv") return YUI_Control_Alignment.YUI_Control_Alignment_GRAVITY_VERTICAL;



      if (c == "absolute") return YUI_Control_Alignment.YUI_Control_Alignment_ABSOLUTE;
      if (c == "all") return YUI_Control_Alignment.YUI_Control_Alignment_ALL;
      if (c == "a") return YUI_Control_Alignment.YUI_Control_Alignment_ALL;


      if (c == "square") return YUI_Control_Alignment.YUI_Control_Alignment_SQUARE;
      if (c == "sq") return YUI_Control_Alignment.YUI_Control_Alignment_SQUARE;

      if (c == "fit") return YUI_Control_Alignment.YUI_Control_Alignment_FIT;

      return YUI_Control_Alignment.YUI_Control_Alignment_NOTHING;

    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }


  /// <summary>
  /// Rebuilds this control from an element. Flags are set from whether attributes exist, so a
  /// missing attribute resets its flag to false. Then the children are replaced by new controls
  /// built recursively from the child nodes. Events, overlay_reference and scroll offsets keep
  /// their values.
  /// </summary>
  public void Load_From_Xml_Node(XmlElement node)
  {

    try
    {


      // Children are loaded from node.ChildNodes cast with as XmlElement, so a text node or an XML
      // comment under an element arrives here as null and fails the whole load.
      if (node == null) throw new Exception("invalid (null) node");

      // An element named comment, in any case, returns here. Its parent has already added a
      // default child for it, so an empty control with default values stays in the list.
      if (node.Name.ToLower() == "comment") return;

      //--------------------------------------------

      id = Get_Xml_Attribute_As_String_Any(node, "id,identifier", "");

      //----------

      String alignment_string;
      // Three alias names, with "t", "sh", "gv" and the like accepted as values by
      // Decode_Alignment_From_String.
      alignment_string = Get_Xml_Attribute_As_String_Any(node, "align,alignment,al", "");

      alignment = Decode_Alignment_From_String(alignment_string);

      // Presence alone turns wrapping on; the value is not read.
      alignment_wrap_flag = Get_Xml_Attribute_Exists_Any(node, "wrap,wrp,align_wrap,alw", "");

      //----------

      selected = Get_Xml_Attribute_Exists_Any(node, "sel,select,selected", "");

      selectable = Get_Xml_Attribute_Exists_Any(node, "selectable,selble", "");

      selection_controller = Get_Xml_Attribute_Exists_Any(node, "selc,selctr,selctrl,selection_controller,selcontroller,scontroller,selectioncontroller", "");

      selection_holder = Get_Xml_Attribute_Exists_Any(node, "selection_group,selection_holder", "");



      //-------------------------------
      visible = true;

      // hide or hidden with any value hides the control.
      visible = !Get_Xml_Attribute_Exists_Any(node, "hide,hidden", "");

      //-------------------------------

      enabled = !Get_Xml_Attribute_Exists_Any(node, "disabled,off", "");

      //--------------------------------------------

      clickable = Get_Xml_Attribute_Exists_Any(node, "click,clickable", "");

      text.is_width_limited = Get_Xml_Attribute_Exists_Any(node, "text_limit,tlimit,textlimit,text_limited,textlimited,textlim", "");

      text.is_multi_line = Get_Xml_Attribute_Exists_Any(node, "text_multi,textmulti,text_multiline,textmultiline", "");

      // The same alias list is read twice: once for presence, to turn scrolling on, and once for
      // its value. scroll="limit inertial" turns on both sub-modes, while scroll="" only turns on
      // scrolling.
      scrollable_vertical = Get_Xml_Attribute_Exists_Any(node, "scroll,scrollable,scroll_vertical,scrollable_vertical,scrollv,scroll_v", "");
      scrollable_vertical_limited = false;
      scrollable_inertial = false;

      if (scrollable_vertical == true)
      {
        string ds;

        ds = Get_Xml_Attribute_As_String_Any(node, "scroll,scrollable,scroll_vertical,scrollable_vertical,scrollv,scroll_v", "");

        if (ds.ToLower().IndexOf("limit")>=0)
        {
          scrollable_vertical_limited = true;
        }

        if (ds.ToLower().IndexOf("inert")>= 0)
        {
          scrollable_inertial = true;
        }

      }

      scrollable_horizontal = Get_Xml_Attribute_Exists_Any(node, "scroll_horizontal,scrollable_horizontal,scrollh,scroll_h", "");


      //--------------------------------------------------

      try
      {
        // Missing factors fall back to 0. padding_all, when present, then overrides top, left,
        // right and bottom but not inner; pall="0.1" with a base_size of 50 gives 5 px on each
        // side.
        padding.top_factor = Get_Xml_Attribute_As_Double_Any(node, "padding_top,paddingtop,p_top,ptop", 0);
        padding.bottom_factor = Get_Xml_Attribute_As_Double_Any(node, "padding_bottom,paddingbottom,p_bottom,pbottom", 0);
        padding.left_factor = Get_Xml_Attribute_As_Double_Any(node, "padding_left,paddingleft,p_left,pleft", 0);
        padding.right_factor = Get_Xml_Attribute_As_Double_Any(node, "padding_right,paddingright,p_right,pright", 0);
        padding.inner_factor = Get_Xml_Attribute_As_Double_Any(node, "padding_inner,paddinginner,p_inner,pinner", 0);

        // NaN is the default here, so NaN means padding_all is absent. The attribute is read a
        // second time to get the value.
        if (double.IsNaN(Get_Xml_Attribute_As_Double_Any(node, "padding_all,paddingall,p_all,pall")) == false)
        {
          padding.top_factor = Get_Xml_Attribute_As_Double_Any(node, "padding_all,paddingall,p_all,pall");
          padding.left_factor = padding.top_factor;
          padding.right_factor = padding.top_factor;
          padding.bottom_factor = padding.top_factor;
        }
      }
      catch (Exception e)
      {
        throw new Exception("failed to decode padding\n" + e.Message);
      }

      //---------------------------------------------------


      try
      {
        // The factors stay NaN when absent, which Update_Size_From_Parent treats as not set. An
        // explicit width or height can then come from the XML.
        size.height = (int)Get_Xml_Attribute_As_Double_Any(node, "height,h");
        size.height_factor = Get_Xml_Attribute_As_Double_Any(node, "height_factor,heightfactor,hf");
        size.height_as_parent_height_factor = Get_Xml_Attribute_As_Double_Any(node, "height_factor_parent_height,hfph,height_parent_height");
        size.height_as_parent_width_factor = Get_Xml_Attribute_As_Double_Any(node, "height_factor_parent_width,hfpw,height_parent_width");

        size.width = (int)Get_Xml_Attribute_As_Double_Any(node, "width,w");
        size.width_factor = Get_Xml_Attribute_As_Double_Any(node, "width_factor,widthfactor,wf,aspect");
        size.width_as_parent_height_factor = Get_Xml_Attribute_As_Double_Any(node, "width_factor_parent_height,wfph,width_parent_height");
        size.width_as_parent_width_factor = Get_Xml_Attribute_As_Double_Any(node, "width_factor_parent_width,wfpw,width_parent_width");
      }
      catch (Exception e)
      {
        throw new Exception("failed to decode sizes\n" + e.Message);
      }

      //----------------------------------------------------------

      string hover, hover_fill, hover_pad, hover_hpad_ratio;
      double hover_pad_size;

      // Read by exact name only, with no alias lists. hover_pad_size falls back to 1.0.
      hover = Get_Xml_Attribute_As_String(node, "hover", "");
      hover_fill = Get_Xml_Attribute_As_String(node, "hover_fill", "");
      hover_pad = Get_Xml_Attribute_As_String(node, "hover_pad", "");
      hover_hpad_ratio = Get_Xml_Attribute_As_String_Any(node, "hover_hpad,hover_horizontal_pad", "");

      hover_pad_size = Get_Xml_Attribute_As_Double_Any(node, "hover_pad_size,hover_size,hover_hpad_size", 1.0);

      hoverable = false;

      // Values are compared with exact case, so "Over" enables nothing. "replace" marks the
      // control hoverable but leaves its styles unchanged.
      if (hover == "over")
      {
        hoverable = true;
        styles.Force_Hover_Over();

        if (hover_fill != "")
        {
          styles.hover_over.background.Set_Fill(hover_fill);
        }

        if (hover_pad != "")
        {
          styles.hover_over.background.Set_Pad(hover_pad, hover_pad_size);

        }

        if (hover_hpad_ratio != "")
        {
          styles.hover_over.background.Set_Horizontal_Pad(hover_hpad_ratio, hover_pad_size);
        }

      }

      if (hover == "under")
      {
        hoverable = true;
        styles.Force_Hover_Under();

        if (hover_fill != "")
        {
          styles.hover_under.background.Set_Fill(hover_fill);
        }

        if (hover_pad != "")
        {
          styles.hover_under.background.Set_Pad(hover_pad, hover_pad_size);
        }

        if (hover_hpad_ratio != "")
        {
          styles.hover_under.background.Set_Horizontal_Pad(hover_hpad_ratio, hover_pad_size);
        }

      }

      if (hover == "replace")
      {
        hoverable = true;
      }


      //----------------------------------------------------------


      try
      {
        text.cropped = Get_Xml_Attribute_Exists_Any(node, "text_crop,crop,cropped", "");

        // The alias "t" is an attribute name here, separate from the "t" value that alignment
        // accepts.
        text.caption = Get_Xml_Attribute_As_String_Any(node, "text,txt,t", "");

        text.bold = Get_Xml_Attribute_Exists_Any(node, "bold,text_bold", "");


        // -1 is the result when no width_define alias is present.
        text.width_defining = (int)Get_Xml_Attribute_As_Double_Any(node, "width_define,width_def,wdef", -1);


        String s;

        // A colour is applied only when it is exactly seven characters and starts with '#'.
        // Shorter forms such as a three-digit code, or colour names, are ignored without error,
        // and the previous colour stays. The other colour attributes below use the same check.
        s = Get_Xml_Attribute_As_String_Any(node, "text_color,text_colour,text_clr,text_c,textcolor,textcolour,textc", "");


        if (s != "")
        {
          if (s.Length == 7)
          {
            if (s[0] == '#')
            {
              text.color_normal = new YUI_Color(s);
            }
          }
        }


        s = Get_Xml_Attribute_As_String_Any(node, "text_color_selected,text_colour_selected,text_clr_sel,text_cs,textcolorselected,textcolourselected,textcs", "");


        if (s != "")
        {
          if (s.Length == 7)
          {
            if (s[0] == '#')
            {
              text.color_selected = new YUI_Color(s);
            }
          }
        }


        // A missing size gives a factor of 1.0, and missing shifts give 0.
        text.size_factor = (float)Get_Xml_Attribute_As_Double_Any(node, "text_size,textsize,texts,tsize", 1.0);
        text.shift_x = (float)Get_Xml_Attribute_As_Double_Any(node, "text_shift_x,text_shiftx,textshiftx,tshx", 0.0);
        text.shift_y = (float)Get_Xml_Attribute_As_Double_Any(node, "text_shift_y,text_shifty,textshifty,tshy", 0.0);



        string primary_color;

        primary_color = Get_Xml_Attribute_As_String_Any(node, "color,clr,col,colour", "");

        if (primary_color != "")
        {
          if (primary_color.Length == 7)
          {
            if (primary_color[0] == '#')
            {
              styles.normal.colors.primary = new YUI_Color(primary_color);
            }
          }
        }

        String secondary_color;

        secondary_color = Get_Xml_Attribute_As_String_Any(node, "secondary_color,sclr,scol,secondary_colour", "");

        if (secondary_color != "")
        {
          if (secondary_color.Length == 7)
          {
            if (secondary_color[0] == '#')
            {
              styles.normal.colors.secondary = new YUI_Color(secondary_color);
            }
          }
        }

        //-----------------------

        String pad_fill, pad_pad, pad_hpad_ratio, pad_solid;
        double pad_size, pad_solid_alpha;

        // fill, pad and solid are read by exact name, and only non-empty values change the normal
        // style's background.
        pad_fill = Get_Xml_Attribute_As_String(node, "fill", "");
        pad_pad = Get_Xml_Attribute_As_String(node, "pad", "");
        pad_hpad_ratio = Get_Xml_Attribute_As_String_Any(node, "hpad,horizontal_pad", "");
        pad_solid = Get_Xml_Attribute_As_String(node, "solid", "");

        pad_solid_alpha = Get_Xml_Attribute_As_Double_Any(node, "solid_alpha", 1.0);

        pad_size = Get_Xml_Attribute_As_Double_Any(node, "pad_size,hpad_size,horizontal_pad_size", 1.0);

        if (pad_fill != "")
        {
          styles.normal.background.Set_Fill(pad_fill);
        }

        if (pad_pad != "")
        {
          styles.normal.background.Set_Pad(pad_pad, pad_size);

        }

        if (pad_hpad_ratio != "")
        {
          styles.normal.background.Set_Horizontal_Pad(pad_hpad_ratio, pad_size);
        }

        if (pad_solid != "")
        {
          styles.normal.background.Set_Solid_Color(pad_solid, pad_solid_alpha);
        }


        //-----------------------

        String selected_color;

        selected_color = Get_Xml_Attribute_As_String_Any(node, "color_selected,clrsel,colsel,colour_selected", "");

        if (selected_color != "")
        {
          if (selected_color.Length == 7)
          {
            if (selected_color[0] == '#')
            {
              styles.selected.colors.primary = new YUI_Color(selected_color);
            }
          }
        }

        String secondary_color_selected;

        secondary_color_selected = Get_Xml_Attribute_As_String_Any(node, "secondary_color_selected,sclrsel,scolsel,secondary_colour_selected", "");

        if (secondary_color_selected != "")
        {
          if (secondary_color_selected.Length == 7)
          {
            if (secondary_color_selected[0] == '#')
            {
              styles.selected.colors.secondary = new YUI_Color(secondary_color_selected);
            }
          }
        }



        //-----------------------


        String selected_fill, selected_pad, selected_hpad_ratio;
        double selected_pad_size;

        selected_fill = Get_Xml_Attribute_As_String_Any(node, "fill_selected,fillselected,fill_sel,fillsel", "");
        selected_pad = Get_Xml_Attribute_As_String_Any(node, "pad_selected,padselected,pad_sel,padsel", "");
        selected_hpad_ratio = Get_Xml_Attribute_As_String_Any(node, "hpad_selected,hpad_sel,hpadselected,horizontal_pad_selected", "");

        // The alias list ends with pad_size and hpad_size, so a node that only sets pad_size uses
        // the same size for its selected padding. pad_size_selected comes first and wins when both
        // are present.
        selected_pad_size = Get_Xml_Attribute_As_Double_Any(node, "pad_size_selected,pad_size_sel,padsizeselected,pad_size,hpad_size,horizontal_pad_size", 1.0);

        if (selected_fill != "")
        {
          styles.selected.background.Set_Fill(selected_fill);
        }

        if (selected_pad != "")
        {
          styles.selected.background.Set_Pad(selected_pad, selected_pad_size);
        }

        if (selected_hpad_ratio != "")
        {
          styles.selected.background.Set_Horizontal_Pad(selected_hpad_ratio, selected_pad_size);
        }

        //-----------------------

        String down_fill, down_pad, down_hpad_ratio;
        double down_pad_size;

        down_fill = Get_Xml_Attribute_As_String(node, "fill_down", "");
        down_pad = Get_Xml_Attribute_As_String(node, "pad_down", "");
        down_hpad_ratio = Get_Xml_Attribute_As_String_Any(node, "hpad_down,horizontal_pad_down", "");

        down_pad_size = Get_Xml_Attribute_As_Double_Any(node, "pad_size_down,hpad_size_down,horizontal_pad_size_down", 1.0);

        // Force_Down is called before each use of styles.down, so any one of the three down
        // attributes is enough.
        if (down_fill != "")
        {
          styles.Force_Down();
          styles.down.background.Set_Fill(down_fill);
        }

        if (down_pad != "")
        {
          styles.Force_Down();
          styles.down.background.Set_Pad(down_pad, down_pad_size);
        }

        if (down_hpad_ratio != "")
        {
          styles.Force_Down();
          styles.down.background.Set_Horizontal_Pad(down_hpad_ratio, down_pad_size);
        }


        //-------------------------------------------------------

        controls.Clear();

      }
      catch (Exception e)
      {
        throw new Exception("failed to decode styles of "+id+"\n" + e.Message);
      }

      //----------------------------------------------------------
      try
      {
        // The children were emptied inside the styles block just above, so a styles failure leaves
        // the old list cleared. Each new child is added before it is loaded, so a failing child
        // stays in the list, partly loaded, when the exception propagates.
        foreach (XmlNode n in node.ChildNodes)
        {
          YUI_Control c;
          c = new YUI_Control();

          controls.Add(c);

          c.Load_From_Xml_Node(n as XmlElement);
        }
      }
      catch (Exception e)
      {
        throw new Exception("failed to decode subcontrols of "+id+"\n" + e.Message);
      }
      //----------------------------------------------------------

      if (Get_Xml_Attribute_Exists_Any(node, "trackbar", "") == true)
      {
        // Created only when the attribute exists, and its value is the initial position, e.g.
        // trackbar="25" with trackbar_to="50". An existing trackbar is kept when the attribute is
        // missing.
        trackbar = new YUI_Control_Trackbar();

        trackbar.value = Get_Xml_Attribute_As_Double_Any(node, "trackbar", 50.0);
        trackbar.value_from = Get_Xml_Attribute_As_Double_Any(node, "trackbar_from", 0.0);
        trackbar.value_to = Get_Xml_Attribute_As_Double_Any(node, "trackbar_to", 100.0);
      }

      //--------------------------------------------------------
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }

  public void Load_From_Xml_File(String file_name)
  {
    try
    {
      // File.ReadAllText detects the encoding from a byte order mark and otherwise reads UTF-8.
      Load_From_Xml_String(File.ReadAllText(file_name));
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }


  public void Load_From_Xml_String(String xml)
  {

    try
    {
      if (xml == null) throw new Exception("xml is null");
      if (xml == "") throw new Exception("xml is empty");

      XmlDocument doc;

      doc = new XmlDocument();
      // A null XmlResolver stops the parser from resolving external resources such as referenced
      // DTDs or entities.
      doc.XmlResolver = null;
      doc.LoadXml(xml);

      // The root element is normally the document's last child. If a comment or processing
      // instruction follows the root element, LastChild is not an element and the load fails with
      // the null-node error.
      Load_From_Xml_Node(doc.LastChild as XmlElement);

      doc = null;

    }
    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }


  }

  /// <summary>
  /// Returns the first visible control in pre-order that scrolls vertically; hidden subtrees are
  /// skipped and enabled is not checked.
  /// </summary>
  public YUI_Control Scrolling_System_Get_First_Scrollable_Control()
  {
    try
    {
      if (visible == false) return null;

      if (scrollable_vertical == true)
      {
        return this;
      }

      int i;

      for (i = 0; i < controls.Count; i++)
      {
        YUI_Control c;

        c = controls[i].Scrolling_System_Get_First_Scrollable_Control();
        if (c != null) return c;
      }

      return null;
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }


  /// <summary>
  /// Direct children only. This and Get_Last_Visible_SubControl mark the content extent that the
  /// scroll helpers measure.
  /// </summary>
  public YUI_Control Get_First_Visible_SubControl()
  {
    try
    {

      int i;

      for (i = 0; i < controls.Count; i++)
      {
        if (controls[i].visible == true)
        {
          return controls[i];
        }
      }

      return null;
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }

  public YUI_Control Get_Last_Visible_SubControl()
  {
    try
    {

      int i;

      for (i = controls.Count - 1; i >= 0; i--)
      {
        if (controls[i].visible == true)
        {
          return controls[i];
        }
      }

      return null;
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }



  public void Enable_Text_Limit_By_Width()
  {
    text.is_width_limited = true;
  }

  public void Enable_MultiLine()
  {
    text.is_multi_line = true;
  }

  /// <summary>
  /// Measures from the first visible child's top to the last visible child's bottom in list order.
  /// Child ranges already include the scroll shift, but both ends move by the same amount, so the
  /// span does not change. Hidden children have no effect.
  /// </summary>
  public void Scrolling_System_Estimate_Max_Ranges(double base_size)

  {

    try
    {
      if (Visible_Controls_Count() <= 0)
      {
        scroll_x_max = 0;
        scroll_y_max = 0;
      }


      YUI_Control c1;
      YUI_Control c2;

      c1 = Get_First_Visible_SubControl();
      c2 = Get_Last_Visible_SubControl();

      if (c1 != null)
      {

        int top1;
        int bottom2;

        top1 = c1.range.y_from;
        bottom2 = c2.range.y_to;

        double padding_y;

        // Vertical padding in pixels. With top and bottom factors of 0.1 and a base_size of 50,
        // this adds 10.
        padding_y = padding.top_factor * base_size + padding.bottom_factor * base_size;

        double v;

        // Example: first top 0, last bottom 799, height 400 and 10 px of padding give 799 - 400 +
        // 10 = 409. Content shorter than the control gives 0.
        v = Math.Max(0, (bottom2 - top1) - range.height + padding_y);


        scroll_y_max = (int)v;

      }
      else
      {
        scroll_y_max = 0;
      }

    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }


  /// <summary>
  /// Same measurement without padding and in integers: with the numbers above, 799 - 400 = 399.
  /// Drag scrolling on a limited control calls this form.
  /// </summary>
  public void Scrolling_System_Estimate_Max_Ranges_Simple()

  {

    try
    {
      YUI_Control c1;
      YUI_Control c2;

      if (Visible_Controls_Count() <= 0)
      {
        scroll_x_max = 0;
        scroll_y_max = 0;
      }


      c1 = Get_First_Visible_SubControl();
      c2 = Get_Last_Visible_SubControl();

      if (c1 != null)
      {

        int top1;
        int bottom2;

        top1 = c1.range.y_from;
        bottom2 = c2.range.y_to;

        int padding_y;

        padding_y = 0;


        int v;

        // Math.Max with an int argument gives an int here, so there is no truncation step as in
        // the padded form.
        v = Math.Max(0, (bottom2 - top1) - range.height + padding_y);


        scroll_y_max = v;

      }
      else
      {
        scroll_y_max = 0;
      }

    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }



  /// <summary>
  /// Clamps only the vertical offset. Example: -5 becomes 0, and 450 becomes 399 when scroll_y_max
  /// is 399.
  /// </summary>
  public void Scrolling_System_Clamp()

  {

    try
    {

      if (scroll_y < 0) scroll_y = 0;
      else
        if (scroll_y > scroll_y_max) scroll_y = scroll_y_max;

    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }



  /// <summary>
  /// Returns how far the content has scrolled, as scroll_y divided by the content span minus this
  /// control's height, with no padding. Example: span 799, height 400 and scroll_y 133 give about
  /// 0.33. The result is not clamped.
  /// </summary>
  public double Scrolling_System_Get_Fill_Value()
  {

    if (Visible_Controls_Count() <= 0) return double.NaN;

    double v;
    double r;
    double t;
    double m;
    double x;


    v = scroll_y;
    r = Get_First_Visible_SubControl().range.y_from;

    t = Get_Last_Visible_SubControl().range.y_to - r;

    m = range.height;

    x = t - m;

    // NaN when the content fits in the control, so there is nothing to scroll and no division by
    // zero.
    if (x <= 0) return double.NaN;

    return v / x;
  }


  //--------------------------------------

  public YUI_Control Pointer_Down(double x, double y)
  {
    // Returns the deepest clickable control under the point, or null. It searches children from
    // last to first, the same front-to-back order Tap_For_Click uses.
    try
    {

      // Tracking is wiped for this whole subtree at every level of the recursion. After a press,
      // only the control returned holds a tracking object, and a clickable vertically scrollable
      // control above it, so a drag over its items can scroll it.
      Pointer_Up_Clear_Tracking();

      int i;

      // The press goes only to the overlay. This control's children are not tested, and its own
      // tracking stays cleared.
      if (overlay_reference != null)
      {
        return overlay_reference.Pointer_Down(x, y);
      }

      if (!enabled) return null;
      if (!visible) return null;

      int n;

      n = controls.Count;

      if (range.is_Position_Inside(x, y) == true)
      {

        // go through subcontrols from last to first

        for (i = 0; i < n; i++)
        {
          YUI_Control r;

          // Indexing with Count - 1 - i visits the last child first. The first child that returns
          // a control ends the search.
          r = controls[controls.Count - 1 - i].Pointer_Down(x, y);

          if (r != null)
          {
            if ((scrollable_vertical == true) && (clickable == true))
            {
              tracking = new YUI_Control_Pointer_Tracking();
              tracking.Pointer_Down(x, y);
              tracking.Pointer_Move(x, y);
            }

            return r;
          }
        }

        // Reached only when no child took the press, so a clickable container tracks presses on
        // its own empty area.
        if (clickable == true)
        {
          tracking = new YUI_Control_Pointer_Tracking();

          tracking.Pointer_Down(x, y);
          tracking.Pointer_Move(x, y);

          return this;
        }


      }

      Pointer_Up_Clear_Tracking();
      return null;

    }
    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }
  }

  /// <summary>
  /// Resets this control and every descendant. Pointer_Up and the outside branch of Pointer_Move
  /// use it to end a gesture.
  /// </summary>
  public void Pointer_Up_Clear_Tracking()
  {
    try
    {
      int i;

      tracking = null;

      for (i = 0; i < controls.Count; i++)
      {
        controls[i].Pointer_Up_Clear_Tracking();
      }

    }
    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }
  }

  /// <summary>
  /// Keeps this control's tracking. Once a drag goes past 8 on y, the scrolling control stays
  /// tracked while its children can no longer treat the gesture as a press.
  /// </summary>
  public void Pointer_Up_Clear_Tracking_Sub_Controls_Only()
  {
    try
    {
      int i;


      for (i = 0; i < controls.Count; i++)
      {
        controls[i].Pointer_Up_Clear_Tracking();
      }

    }
    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }
  }


  /// <summary>
  /// Decides what a release does: an overlay takes it, a release outside clears tracking, and a
  /// trackbar takes the final value. Otherwise the first child, in list order, that returns a
  /// control wins. A scrollable control ends the gesture without a click, and only then is this
  /// control's own tracked click checked. The default allowance of 65536 treats almost any movement
  /// as a click.
  /// </summary>
  public YUI_Control Pointer_Up(double x, double y, double offset_allowance = 65536)
  {
    try
    {

      int i;

      if (overlay_reference != null)
      {
        return overlay_reference.Pointer_Up(x, y, offset_allowance);
      }

      if (range.is_Position_Inside(x, y) == true)
      {
        // SELECT BY TOUCH
        if (trackbar != null)
        {
          // Sets the final value from the release point and clears tracking before the event, so
          // the handler sees a finished gesture.
          trackbar.value = trackbar.Decode_Value_From_Pointer(x, y, range);
          Pointer_Up_Clear_Tracking();
          if (trackbar.EVENT_OnChange != null) trackbar.EVENT_OnChange(id);

          return this;
        }

        // Children are tried in list order here, not the reverse order that Pointer_Down uses.
        for (i = 0; i < controls.Count; i++)
        {
          YUI_Control c;

          c = controls[i].Pointer_Up(x, y, offset_allowance);

          if (c != null)
          {
            // Each ancestor on the return path that is a selection_holder repeats this for the
            // same control, raising its own OnSelectionChange. The selected control's click events
            // run here because its own Pointer_Up skips them when it is selectable.
            if ((selection_holder == true) && (c.selectable == true))
            {
              Select_Clear_Selection_For_All_SubControls();
              c.selected = true;

              if (events.OnSelectionChange != null)
              {
                events.OnSelectionChange(c.id);
              }

              // Only one of the child's handlers runs, with OnClickControl first.
              if (c.events.OnClickControl != null) c.events.OnClickControl(c);
              else
                if (c.events.OnClick != null) c.events.OnClick(c.id);
            }

            Pointer_Up_Clear_Tracking();
            return c;


          }


        }

        // After a drag past 8 on y, the move handler has already cleared the children's tracking,
        // so they return null and the release ends here without a click, even on a clickable
        // container.
        if (scrollable_vertical)
        {
          Pointer_Up_Clear_Tracking();
          return null;
        }

        if (tracking != null)
        {
          tracking.Pointer_Up(x, y);

          if (clickable)
          {
            // The release counts as a click only if the largest offset recorded during the press
            // stays within offset_allowance. With an allowance of 10, a press that wandered 12
            // does not count.
            if (tracking.max_offset.Get_XY_Distance() <= offset_allowance)
            {
              if (selection_holder)
              {
                if (!scrollable_vertical)
                {
                  Select_Clear_Selection_For_All_SubControls();
                }

              }
              Pointer_Up_Clear_Tracking();

              // Selectable controls skip their own handlers, since the selection_holder parent
              // raises them. The OnClickControl path falls through to the same return value.
              if (!selectable)
              {
                if (events.OnClickControl != null)
                {
                  events.OnClickControl(this);
                }
                else
                if (events.OnClick != null)
                {
                  events.OnClick(id);
                  return this;
                }


              }
              return this;
            }
          }
        }

        // Reached when a holder receives the release but no child took it. It clears every
        // selection below it and passes its own id, not a child's, to OnSelectionChange.
        if (selection_holder == true)
        {
          Select_Clear_Selection_For_All_SubControls();
          if (events.OnSelectionChange != null) events.OnSelectionChange(id);
        }

        //------------------

      }
      else
      {
        Pointer_Up_Clear_Tracking();
        return null;
      }

      //--------------------------------

      return null;

    }
    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }
  }

  /// <summary>
  /// Returns "" both when nothing took the release and when the control that took it has an empty
  /// id.
  /// </summary>
  public String Pointer_Up_ID(double x, double y, double offset_allowance = 65536)
  {
    try
    {

      YUI_Control c;

      c = Pointer_Up(x, y, offset_allowance);

      if (c == null) return "";

      return c.id;



    }
    catch (Exception e)
    {

      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);

    }


  }

  /// <summary>
  /// With tracking active, each move updates the tracker. A trackbar takes the drag and returns
  /// before the children are moved. A scrollable control shifts scroll_y by the vertical step, and
  /// OnDrag receives the step as text. Children are always forwarded the move afterwards.
  /// </summary>
  protected void Pointer_Move_Position_Inside(double x, double y, int index = 0)
  {

    int i;

    if (tracking != null)
    {
      tracking.Pointer_Move(x, y);

      if (trackbar != null)
      {

        trackbar.value = trackbar.Decode_Value_From_Pointer(x, y, range);
        if (trackbar.EVENT_OnChange != null) trackbar.EVENT_OnChange(id);
        return;
      }

      if (scrollable_vertical)
      {
        // Subtracting the step makes content follow the finger: a step of +15 on y lowers scroll_y
        // by 15, moving the children down.
        scroll_y -= (int)tracking.last_delta.y;

        if (events.OnScroll != null)
        {
          events.OnScroll(id);
        }

        // The comparison uses the largest vertical offset seen so far, so once passed, every later
        // step also clears the children's tracking.
        if (tracking.max_offset.y > 8)
        {
          Pointer_Up_Clear_Tracking_Sub_Controls_Only();
        }

        // Recomputed on every step because content height may change while scrolling. The clamp
        // keeps scroll_y within 0..scroll_y_max.
        if (scrollable_vertical_limited)
        {
          Scrolling_System_Estimate_Max_Ranges_Simple();
          Scrolling_System_Clamp();
        }

      }

      if (events.OnDrag != null)
      {
        // Steps are truncated to int. A step of 3 and -7 gives
        // "<drag><dx>3</dx><dy>-7</dy></drag>".
        events.OnDrag(
         "<drag>"
          + "<dx>" + ((int)tracking.last_delta.x).ToString() + "</dx>"
          + "<dy>" + ((int)tracking.last_delta.y).ToString() + "</dy>"
        + "</drag>"
        );
      }
    }

    // Each child runs its own inside-or-outside test in Pointer_Move, so children the pointer left
    // lose their tracking.
    for (i = 0; i < controls.Count; i++)
    {
      controls[i].Pointer_Move(x, y);
    }
  }

  /// <summary>
  /// Leaving the range clears tracking for the whole subtree, so the release then gives neither a
  /// click nor a scroll from this press.
  /// </summary>
  public void Pointer_Move_Position_Outside(double x, double y, int index = 0)
  {

      Pointer_Up_Clear_Tracking();
    
  }

  /// <summary>
  /// NaN coordinates are ignored without side effects. A disabled or hidden control, or one with an
  /// overlay, clears tracking in its subtree, so a press started there cannot finish as a click.
  /// </summary>
  public void Pointer_Move(double x, double y, int index = 0)
  {
    try
    {

      if (Double.IsNaN(x)) return;
      if (Double.IsNaN(y)) return;

      // The move is passed on to the overlay while this control's own subtree stops tracking.
      if (overlay_reference != null)
      {
        overlay_reference.Pointer_Move(x, y);
        Pointer_Up_Clear_Tracking();
        return;
      }

      if (!enabled)
      {
        Pointer_Up_Clear_Tracking();
        return;
      }

      if (visible == false)
      {
        Pointer_Up_Clear_Tracking();
        return;
      }

      if (range.is_Position_Inside(x, y) == true)
      {
        Pointer_Move_Position_Inside(x, y);

      }
      else
      {
        // outside,pointer has moved
        Pointer_Move_Position_Outside(x, y);

        
      }

    }
    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }
  }

  public void Pointer_Reset()
  {

  }

  /// <summary>
  /// Skips hidden or disabled subtrees. It returns true only if some child's call returns true, and
  /// a control with no children returns false. custom_height is only passed down.
  /// </summary>
  public Boolean Dynamic_Content_Update(int custom_height)
  {
    try
    {

      if (visible == false) return false;
      if (enabled == false) return false;


      int i;
      Boolean r;

      r = false;

      for (i = 0; i < controls.Count; i++)
      {
        if (controls[i].Dynamic_Content_Update(custom_height))
        {
          r = true;
        }
      }


      return r;
    }
    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }

  //-----------------------------

  public string Generate_Mapping_Get_Safe_Id(String id)
  {
    try
    {
      // Example: "main-menu.ok" becomes "main_menu_ok". Char.IsLetterOrDigit also accepts
      // non-ASCII letters, which are kept.
      String s = "";

      // Every character that can't stand in a C# name becomes '_'.
      foreach (char c in id) s += (Char.IsLetterOrDigit(c) || (c == '_')) ? c : '_';

      return s;
    }
    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }
  }


  /// <summary>
  /// Builds constant names from ancestors' ids joined with '_', skipping controls with no id.
  /// Example: root "main", then an unnamed panel, then "ok" gives the name "_main_ok" with the
  /// value "ok".
  /// </summary>
  public void Generate_Mapping_Walker(List<string> collector, String current_namepath)
  {
    try
    {

      String namepath;

      namepath = current_namepath;

      if (id != null)
      {
        if (id != "")
        {
          // Names always start with '_' because the root's path is "". Two controls with the same
          // path give two constants with the same name. The id is placed inside quotes without
          // escaping.
          namepath += "_" + Generate_Mapping_Get_Safe_Id(id);
          collector.Add("  public const string " + namepath + " = \"" + id + "\";");
        }
      }

      for (int i = 0; i < controls.Count; i++)
      {
        controls[i].Generate_Mapping_Walker(collector, namepath);
      }
    }

    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }

  }

  /// <summary>
  /// Produces source text for a class named custom_class_name with one string constant per named
  /// control, in pre-order, joined with "\n".
  /// </summary>
  public string Generate_Mapping(String custom_class_name)
  {
    try
    {
      string s;

      s = "";

      List<string> lines;

      lines = new List<string>();

      lines.Add("using System;");
      lines.Add("");
      lines.Add("public class " + custom_class_name);
      lines.Add("{");
      lines.Add("");


      Generate_Mapping_Walker(lines, "");



      lines.Add("");
      lines.Add("}");

      // Lines are joined with "\n" only, whatever line ending the platform uses.
      s = String.Join("\n", lines);

      return s;
    }
    catch (Exception e)
    {
      throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }


  }




  /// <summary>
  /// Changes the caption only. The text game object is not rebuilt here, and a null caption is
  /// skipped by Find_And_Replace_All_Text_Values.
  /// </summary>
  public void Set_Text(String new_text)
  {
    text.caption = new_text;
  }
}
