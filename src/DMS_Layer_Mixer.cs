/*
 * Holds a list of DMS_Layer entries, created empty in the constructor; a construction failure is
 * rethrown with the class and method name.
 */
using System;
using System.Collections.Generic;

public class DMS_Layer_Mixer
{
    public List<DMS_Layer> list { get; set; }

    public DMS_Layer_Mixer()
    {
        try
        {
            list = new List<DMS_Layer>();
        }
        catch (Exception E) { throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + E.Message); }
    }
}
