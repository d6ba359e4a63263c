/// <summary>
/// Names a texture by texture_id; the base aspect returns NaN, and discarding and mipmap removal
/// are override hooks.
/// </summary>
public class YEngineTexture
{
    public string texture_id = "";

    public bool mipmaps_removed { get; set; }

    public virtual float Get_Aspect()
    {
        return float.NaN;
    }

    public virtual void Discard()
    {
    }

    public virtual void Remove_MipMaps()
    {
    }
}
