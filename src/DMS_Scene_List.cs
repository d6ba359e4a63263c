/*
 * Thin wrapper over a list of scenes. Count forwards the list size, and Add appends without
 * checking for duplicates or null.
 */
using System;
using System.Collections.Generic;

public class DMS_Scene_List
{
    public List<DMS_Scene> list { get; set; }
    public int Count { get { return list.Count; } }
    public DMS_Scene_List()
    {
        try
        {
            list = new List<DMS_Scene>();
        }
        catch (Exception E)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + E.Message);
        }
    }
    public void Add(DMS_Scene scene)
    {
        list.Add(scene);
    }
}
