/*
 * List of timed objects, with index access and a Clear that lets each object release its resources
 * through Discard before the list is emptied.
 */
using System;
using System.Collections.Generic;

public class DMS_Timed_Object_List : DMS_Object
{
    public List<DMS_Timed_Object> list { get; set; } = new List<DMS_Timed_Object>();
    public int Count { get { return list.Count; } }
    public DMS_Timed_Object By_Index(int index)
    {
        return list[index];
    }
    public void Clear()
    {
        try
        {
            // Each entry's Discard runs before its slot is nulled. A null entry throws here, and
            // the error is rethrown wrapped with the class and method name.
            for (int i = 0; i < list.Count; i++)
            {
                list[i].Discard();
                list[i] = null;
            }
            list.Clear();
        }
        catch (Exception E)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + E.Message);
        }
    }
}
