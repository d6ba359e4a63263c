/// <summary>
/// Empty placeholder type with only a no-argument constructor.
/// </summary>
public class YEngine_Pointer_States
{
    public YEngine_Pointer_States()
    {
    }
}
