/// <summary>
/// Timed object whose constructor only creates and keeps an engine mesh object named "ttext".
/// </summary>
public class Galrazo_Scene_Intro_Tweeds : DMS_Timed_Object
{
    public YEngineMeshObject mesh_text { get; set; }

    public Galrazo_Scene_Intro_Tweeds(DMS dms_reference) : base(dms_reference)
    {
        this.mesh_text = this.dms_reference.engine.Create_MeshObject("ttext");
    }
}
