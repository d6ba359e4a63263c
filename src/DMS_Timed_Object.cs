
/// <summary>
/// Time-bound object, active by default, with a default range of 0 to 1.
/// </summary>
public class DMS_Timed_Object : DMS_Object
{
    public DMS dms_reference { get; set; }       // linked dms platform
    /// <summary>
    /// Read through dms_reference, so dms_reference must be set.
    /// </summary>
    public YEngine engine { get { return dms_reference.engine; } }              //linked yolkaengine
    public YEngine_Group_Object group { get; set; }       // yolkaengine graphiqual group
    public bool is_active { get; set; } = true;
    public DMS_Time_Range time_range { get; set; } = new DMS_Time_Range(0, 1);
    public DMS_Timed_Object(DMS dms_reference)
    {
        this.dms_reference = dms_reference;
    }
    /// <summary>
    /// Prepare is called just before Render() when 
    /// as Start() is used - to create a mesh objects and other very slow processing.
    /// should be no EIS accessed here
    /// all runs with time_normalized (range 0-1)
    /// </summary>
    /// <param name="time_normalized"></param>
    public virtual void Prepare(double time_normalized)
    {
    }
    /// <summary>
    /// Render
    /// inside render you should draw an image and EIS should be accessed here 
    /// all runs with time_normalized (range 0-1)
    /// </summary>
    /// <param name="time_normalized"></param>
    public virtual void Render(double time_normalized)
    {
    }
    /// <summary>
    /// Called by DMS_Timed_Object_List.Clear before each entry is dropped.
    /// </summary>
    public virtual void Discard()
    {
    }
    public virtual void Show()
    {
        // Show and Hide are no-ops while group is null.
        if (group != null)
        {
            group.Show();
        }
    }
    public virtual void Hide()
    {
        if (group != null)
        {
            group.Hide();
        }
    }
}
