/// <summary>
/// Links one scene to a range on the world timeline and a range within the scene.
/// </summary>
public class DMS_Sequence
{
    public DMS_Scene scene_reference { get; set; }   // linked scene
    public DMS_Time_Range world_time { get; set; } = new DMS_Time_Range();
    public DMS_Time_Range scene_time { get; set; } = new DMS_Time_Range();

    public DMS_Sequence()
    {
    }
}
