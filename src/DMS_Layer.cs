/*
 * A layer with its own sequence list and an integer order, both set in the constructor, with order
 * starting at 0.
 */
using System;

public class DMS_Layer
{
    public DMS_Sequence_List sequences { get; set; }
    public int order { get; set; }

    public DMS_Layer()
    {
        try
        {
            sequences = new DMS_Sequence_List();
            order = 0;
        }
        catch (Exception E) { throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + E.Message); }
    }
}
