/// <summary>
/// Identifies a material by material_id, the key YEngineMaterialList.By_Id matches; shader setup
/// and alpha are override hooks.
/// </summary>
public class YEngineMaterial
{
    public string material_id;

    public virtual void Create_From_Shader(string shader_name)
    {
    }

    public virtual void Enable_Alpha()
    {
    }
}
