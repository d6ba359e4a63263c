/*
 * Base class for a scene. It holds a user id, the owning DMS (from which engine is read) and an
 * optional engine group that Show and Hide toggle; both do nothing when group is null. The
 * constructor stores the DMS before calling the virtual Prepare. An override therefore runs before
 * the derived constructor body but can already reach engine.
 */
using UnityEngine;
using System;


public class DMS_Scene
{
    public string id { get; set; }               // name for user-defined identifier scene,sequence,layer and etc...
    public DMS dms_reference { get; set; }
    public YEngine engine { get { return dms_reference.engine; } }
    public YEngine_Group_Object group { get; set; }

    public virtual void RePrepare()
    {
    }

    public virtual void Prepare()
    {
        // nothing to do here
    }

    public virtual void Render(double time_normalized)
    {
        // nothing to do here

    }

    public virtual void Hide()
    {
        if(group==null) { return; }
        group.Hide();
    }

    public virtual void Show()
    {
        if (group == null) return;
        group.Show();
    }

    public DMS_Scene(DMS custom_dms)
    {
        try
        {
            dms_reference = custom_dms;
            Prepare();
        }
        catch (Exception E)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + E.Message);
        }
    }
}
