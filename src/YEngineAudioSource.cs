/// <summary>
/// Holds an id and the active track for an audio player whose playback methods are empty virtual
/// hooks; the base time and length return NaN, which equals no number, not even itself.
/// </summary>
public class YEngineAudioSource
{
    public string id { get; set; }
    public YEngineAudioTrack active_track;

    public YEngineAudioSource()
    {
        id = "";
    }

    public virtual void Create_Source()
    {
    }

    public virtual void Playback_Start(YEngineAudioTrack track)
    {
    }

    public virtual void Playback_Stop()
    {
    }

    public virtual float Playback_Time(bool is_normalized = false)
    {
        return float.NaN;
    }

    public virtual float Playback_Length()
    {
        return float.NaN;
    }

    public virtual void Playback_Move(double playback_time)
    {
    }
}
