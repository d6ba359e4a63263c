/// <summary>
/// Timed object whose constructor only passes its argument to the base.
/// </summary>
public class Galrazo_Scene_Intro_Sparks : DMS_Timed_Object
{
    public Galrazo_Scene_Intro_Sparks(DMS dms_reference) : base(dms_reference)
    {}
}
