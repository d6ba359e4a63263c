/// <summary>
/// Empty base type that DMS_Timed_Object_List derives from.
/// </summary>
public class DMS_Object
{
    public DMS_Object() { }
}
