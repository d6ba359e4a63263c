/// <summary>
/// Represents a placed object with position, scale and rotation vectors and one YEngineMesh, which
/// starts as a fresh mesh of its own. Scale defaults to (1,1,1). Most methods are empty virtual
/// hooks; YEngine's builders call Create_Mesh, then Create_Render, then Set_Material on a subclass
/// instance. The transform setters take no arguments, so a caller changes the vector first and then
/// calls the matching Set_Position, Set_Scale or Set_Rotation.
/// </summary>
public class YEngineMeshObject
{
    public string meshobject_id = "";
    public YVector position = new YVector();
    public YVector scale = new YVector(1, 1, 1, 0);
    public YVector rotation = new YVector();
    public YEngineMesh mesh = new YEngineMesh();
    public bool is_mesh_shared = false; //just reflects wether the mesh shared is master or not

    /// <summary>
    /// Reads through to the current mesh, so after Assign_Mesh it returns the assigned mesh's
    /// model; a null mesh makes this getter throw.
    /// </summary>
    public YTriangle_Mesh model
    {
        get { return mesh.model; }
    }

    public YTriangle_Indexed_Mesh model_indexed
    {
        get { return mesh.model_indexed; }
    }


    public virtual void Show()
    {
    }

    public virtual void Hide()
    {
    }

    /// <summary>
    /// Replaces the mesh created by the field initializer and sets is_mesh_shared to true; nothing
    /// in this class sets it back to false.
    /// </summary>
    public virtual void Assign_Mesh(YEngineMesh mesh)
    {
        this.mesh = mesh;
        is_mesh_shared = true;
    }

    public virtual void Create_Mesh()
    {
    }

    public virtual void Update_Mesh()
    {
    }

    public virtual void Set_Queue(int value)
    {
    }

    public virtual void Create_Render()
    {
    }

    public virtual void Set_Material(YEngineMaterial material)
    {
    }

    public virtual void Set_Material_Parameter_Float(string parameter_name, float parameter_value)
    {
    }

    public virtual void Set_Material_Parameter_Float4(string parameter_name, float v0, float v1, float v2, float v3)
    {
    }

    public virtual void Set_Material_Shadow_Cast(bool value)
    {
    }

    public virtual void Set_Material_Shadow_Receive(bool value)
    {
    }

    public virtual void Set_Material_Enable_Alpha_Test()
    {
    }

    public virtual void Set_Material_Disable_Culling()
    {
    }

    public virtual void Set_Texture(YEngineTexture texture)
    {
    }

    public virtual void Set_Position()
    {
    }

    public virtual void Set_Scale()
    {
    }

    public virtual void Set_Rotation()
    {
    }

    public virtual void Set_Layer(string layer_name)
    {
    }

    public virtual void Destroy_Completely()
    {
    }

    public virtual void Set_Group(YEngine_Group_Object group)
    {
    }

    /// <summary>
    /// The null check covers a mesh set to null through Assign_Mesh.
    /// </summary>
    public virtual void Disable_Mesh_Normal_Recalculation()
    {
        if (mesh != null)
        {
            mesh.is_recalculate_normals = false;
        }
    }
}
