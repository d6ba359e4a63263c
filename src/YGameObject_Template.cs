/// <summary>
/// Base for engine objects; every virtual here does nothing, and is_Present reports false until
/// overridden.
/// </summary>
public class YGameObject_Template
{
    public string id = ""; // object id for further updates
    public string hash = ""; // to check for updates
    public string data = ""; // to regenerate (if any)
    public object logic; // extended logic of the object (specific to a particular engine)
    // used as :
    // YGameObject_Unity_SimpleMesh (for Unity engine)

    // common engine interface to operate any kind of game object as a template:
    public YGameObject_Template_SimpleMesh simplemesh; // kind of "simple" 3d meshed GameObject

    public virtual void Show() { }
    public virtual void Hide() { }
    public virtual bool is_Present() { return false; }
    public virtual void Clear() { }
    /// <summary>
    /// Subclasses can extend this description node; the base records only id.
    /// </summary>
    public virtual YNode Get_Description()
    {
        YNode result = new YNode("ygameobject_template","");
        result.New("id", id); // custom object id
        return result;
    }
}
