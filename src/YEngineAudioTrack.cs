/// <summary>
/// Names an audio track by id; loading by name is an override hook.
/// </summary>
public class YEngineAudioTrack
{
    public string id { get; set; }

    public YEngineAudioTrack()
    {
        id = "";
    }

    public virtual void Load_By_Name(string name, string source = "")
    {
    }
}
