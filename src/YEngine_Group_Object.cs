/// <summary>
/// Groups objects under an id; nesting in another group, showing and hiding are override hooks.
/// </summary>
public class YEngine_Group_Object
{
    public string id { get; set; }

    public YEngine_Group_Object()
    {
    }

    public virtual void Set_Group(YEngine_Group_Object group)
    {
    }

    public virtual void Show()
    {
    }

    public virtual void Hide()
    {
    }
}
