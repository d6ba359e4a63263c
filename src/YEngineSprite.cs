/// <summary>
/// Names a sprite by sprite_id; discarding and loading from a resource are override hooks.
/// </summary>
public class YEngineSprite
{
    public string sprite_id = "";

    public virtual void Discard()
    {
    }

    public virtual void Load_From_Resource(string resource_name)
    {
    }
}
