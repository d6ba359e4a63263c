/*
 * Holds engine game-object templates in one list and passes Show, Hide and Clear on to every
 * non-null entry in list order. Each method wraps any failure in a new exception whose message
 * starts with the class and method name, then the inner message. A failing entry therefore stops
 * the loop at that point, and later entries are not reached.
 */
using System;
using System.Collections.Generic;

public class YGameObject_Template_List
{
    /// <summary>
    /// May hold null entries, since Add passes its argument straight to List.Add; every loop below
    /// skips them.
    /// </summary>
    public List<YGameObject_Template> list = new List<YGameObject_Template>();
    public void Add(YGameObject_Template gameobject_template)
    {
        try
        {
            list.Add(gameobject_template);
        }
        catch (Exception e)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// cleanup items with their logic mostly and clean items themselves
    /// </summary>
    public void Clear()
    {
        try
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    // Each item releases its own logic before its slot is nulled, and list.Clear
                    // then brings Count to 0.
                    list[i].Clear();
                    list[i] = null;
                }
            }

            list.Clear();
        }
        catch (Exception e)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    public void Show()
    {
        try
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    list[i].Show();
                }
            }
        }
        catch (Exception e)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    public void Hide()
    {
        try
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    list[i].Hide();
                }
            }
        }
        catch (Exception e)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
}
