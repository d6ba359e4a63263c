/// <summary>
/// Holds an image name and a rectangle given as x and y ranges; applying the position, activation
/// and discarding are override hooks.
/// </summary>
public class YEngineUIImage
{
    public string uiimage_id { get; set; }
    public string image_name { get; set; }
    public float x_from { get; set; }
    public float x_to { get; set; }
    public float y_from { get; set; }
    public float y_to { get; set; }

    public virtual void Set_Active(bool value)
    {
    }

    public virtual void Apply_Position()
    {
    }

    public virtual void Discard()
    {
    }
}
