
/// <summary>
/// Empty placeholder type with only a no-argument constructor.
/// </summary>
public class DMS_Audio_Track
{
    public DMS_Audio_Track()
    {

    }
}
