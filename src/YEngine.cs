/*
 * Defines an engine base that is not tied to one platform. Most of its factory, resource,
 * debug-draw, screen and file methods are virtual, and in the base they return null, zero or an
 * empty string, or do nothing, until a subclass overrides them. The constructor sets up the engine
 * and errors YNode instances, the event holder, a YUID and an empty sprite list. Materials,
 * textures, meshes and mesh objects sit in collection fields exposed through shortcut properties.
 * The concrete methods are built from the virtual ones: the mesh-object builders call
 * Create_MeshObject, Create_Mesh, Create_Render and Set_Material in that order, the OBJ loaders
 * pass Resources_Get_XML text to mesh and spline parsers, and the outline helpers reduce to
 * DebugLine calls.
 */
using System;

public class YEngine
{
    public string engine_id { get; set; }
    /// <summary>
    /// Not set by the constructor, so it is null until a caller assigns it.
    /// </summary>
    public YEngine_Pointer_States pointer_states { get; set; }

    public YNode nodes { get; set; }
    public YNode errors { get; set; }
    public YEngine_Events events { get; set; }
    /// <summary>
    /// Left null by the constructor, and the base Create_Camera also returns null, so a camera
    /// exists only once a subclass or caller supplies one.
    /// </summary>
    public YEngineCamera camera { get; set; }
    public YUID uid { get; set; }

    /// <summary>
    /// The collection fields run their initializers before this body, so materials, textures,
    /// meshes and meshobjects are already usable here; sprites is the only list created in the
    /// constructor.
    /// </summary>
    public YEngine()
    {
        engine_id = "";
        uid = new YUID();
        nodes = new YNode("engine");
        errors = new YNode("errors");
        events = new YEngine_Events();
        camera = null;
        sprites = new YEngineSpriteList();
    }

    // ------------------------------------------------------------------
    // Process events if active provider do not
    // ------------------------------------------------------------------
    public virtual void Process_Pointer_Events() { }

    // ------------------------------------------------------------------
    //    error support
    // ------------------------------------------------------------------
    public void Clear_Errors()
    {
        errors.Clear();
    }

    public void Add_Error(string error_string)
    {
        // Each entry is a child named error whose value is the local time in the sortable "u"
        // pattern, then " : ", then the message, so entries compare in time order as text.
        errors.New("error", DateTime.Now.ToString("u") + " : " + error_string);
    }


    // ------------------------------------------------------------------
    //    basic
    // ------------------------------------------------------------------

    public virtual void Quit()
    {
    }

    // ------------------------------------------------------------------
    //    Creators
    // ------------------------------------------------------------------

    // ----- camera ---------------

    public virtual YEngineCamera Create_Camera(string unity_camea_name)
    {
        return null;
    }

    // ----- material and shader ---------------

    public virtual YEngineMaterial Create_Material(string id)
    {
        //returns base implementation
        return null;
    }

    // ----- meshobject ---------------
    public virtual YEngineMeshObject Create_MeshObject(string id)
    {
        return null;
    }

    public virtual YEngineMeshObject Create_MeshObject_With_Mesh(string id, YEngineMesh custom_mesh)
    {
        return null;
    }

    /// <summary>
    /// The material is looked up by id first, so a missing id fails before any object is created.
    /// The object itself comes from the virtual Create_MeshObject, which returns null in the base,
    /// so this only produces a result with a subclass that overrides it.
    /// </summary>
    public virtual YEngineMeshObject Create_MeshObject_With_Mesh_And_Material(string id, string material_id,
        bool is_non_indexed_model = true)
    {
        try
        {
            YEngineMaterial material = materials.By_Id(material_id);
            // By_Id scans only the top-level material list and returns the first exact id match.
            if (material == null)
            {
                throw new Exception("material " + material_id + " is not found when creating " + id);
            }

            YEngineMeshObject result = Create_MeshObject(id);
            // The mesh has to exist before its model can be set; only the chosen model is reset to
            // an empty one, and the other keeps what it had.
            result.Create_Mesh();
            if (is_non_indexed_model)
            {
                result.mesh.model = new YTriangle_Mesh(0);
            }
            else
            {
                result.mesh.model_indexed = new YTriangle_Indexed_Mesh();
            }

            // Create_Render comes before Set_Material, the order both builders follow.
            result.Create_Render();
            result.Set_Material(material);

            return result;
        }
        catch (Exception e)
        {
            // The new message is the runtime class name, the method name, "() - failed" and a
            // newline, followed by the inner message, so nested wrappers stack into one chain of
            // lines.
            throw new Exception(
                this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name +
                "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Same steps as the id overload, but the caller passes the material object: there is no lookup
    /// and no null check, so a null material goes straight to Set_Material.
    /// </summary>
    public virtual YEngineMeshObject Create_MeshObject_With_Mesh_And_Material(string id, YEngineMaterial material,
        bool is_non_indexed_model = true)
    {
        try
        {
            YEngineMeshObject result = Create_MeshObject(id);
            result.Create_Mesh();
            if (is_non_indexed_model)
            {
                result.mesh.model = new YTriangle_Mesh(0);
            }
            else
            {
                result.mesh.model_indexed = new YTriangle_Indexed_Mesh();
            }

            result.Create_Render();
            result.Set_Material(material);

            return result;
        }
        catch (Exception e)
        {
            throw new Exception(
                this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name +
                "() - failed\n" + e.Message);
        }
    }


    // ----- texture ---------------

    public virtual YEngineTexture Create_Texture_From_Resource(string resource_name,
        bool is_allowed_to_use_cache = true)
    {
        //returns base implementation
        return null;
    }

    public virtual YEngineTexture Create_Texture_Empty(int width, int height, bool point_filter = false)
    {
        return null;
    }

    public virtual void Update_Texture_Pixels_RAW(YEngineTexture texture, byte[] data, bool mipmaps = false)
    {
    }

    // ----- audio  ---------------

    public virtual YEngineAudioSource Create_AudioSource(string id)
    {
        return null;
    }

    public virtual YEngineAudioTrack Create_AudioTrack(string id)
    {
        return null;
    }

    // ----- sprite ---------------

    public virtual YEngineSprite Create_Sprite(string id)
    {
        return null;
    }

    // ----- group ---------------

    public virtual YEngine_Group_Object Create_Group_Object(string id)
    {
        return null;
    }

    public virtual YEngineUIImage Create_UIImage(string id)
    {
        return null;
    }

    // ------------------------------------------------------------------
    //    Resources
    // ------------------------------------------------------------------

    public virtual string Resources_Get_XML(string resource_name)
    {
        return "";
    }

    /// <summary>
    /// Fetches the resource text through the virtual Resources_Get_XML and parses it as OBJ into
    /// separate meshes; the base returns an empty string, so the result depends on a subclass
    /// override.
    /// </summary>
    public virtual YTriangle_MultiMesh Resources_Load_OBJ_MultiMesh(string resource_name)
    {
        try
        {
            string xml_data = Resources_Get_XML(resource_name);
            YTriangle_MultiMesh multi_mesh = new YTriangle_MultiMesh();
            multi_mesh.Load_From_OBJ_String(xml_data);
            return multi_mesh;
        }
        catch (Exception e)
        {
            throw new Exception(
                this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name +
                "() - failed\n" + e.Message);
        }
    }

    public virtual YTriangle_Mesh Resources_Load_OBJ_MergedMesh(string xml_resource_name,
        bool isBlenderPostprocessing = true)
    {
        try
        {
            YTriangle_MultiMesh result = Resources_Load_OBJ_MultiMesh(xml_resource_name);
            // An empty result is only logged; merging still runs on zero meshes.
            if (result.meshes_count <= 0)
                Log("error - no meshes in " + xml_resource_name);

            // Mirroring X and flipping texture V is applied only when isBlenderPostprocessing is
            // true.
            YTriangle_Mesh merged_mesh = result.Merge_Meshes();
            if (isBlenderPostprocessing)
            {
                merged_mesh.Mirror_X_With_Normal_Control();
                merged_mesh.Mirror_Texture_Vs();
            }
            // Bounds are recomputed last, so they reflect any mirrored positions.
            merged_mesh.Boundaries_Update();
            return merged_mesh;
        }
        catch (Exception e)
        {
            throw new Exception(
                this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name +
                "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Unlike the other loaders this one has no try/catch, so parse errors reach the caller
    /// unwrapped.
    /// </summary>
    public virtual YSpline Resources_Load_OBJ_Spline(string xml_resource_name)
    {
        YSpline spline = new YSpline();
        string xml_data = Resources_Get_XML(xml_resource_name);
        spline.Load_OBJ_Spline_Simplest(xml_data);
        return spline;
    }

    // ------------------------------------------------------------------
    //    Lists, Collections, Collectors
    // ------------------------------------------------------------------

    // ----- materials ---------------

    public YEngineMaterialCollection material_collection = new YEngineMaterialCollection();

    /// <summary>
    /// Shortcut to the top-level list of material_collection; lists held in its nodes are not
    /// reached through this property.
    /// </summary>
    public YEngineMaterialList materials
    {
        get { return material_collection.materials; }
    }

    // ----- textures ---------------

    public YEngineTextureCollection texture_collection = new YEngineTextureCollection();

    /// <summary>
    /// Shortcut to the top-level texture list; child collections are searched only through
    /// texture_collection.By_Id.
    /// </summary>
    public YEngineTextureList textures
    {
        get { return texture_collection.textures; }
    }

    // ----- meshes ---------------
    public YEngineMeshCollection mesh_collection = new YEngineMeshCollection();

    /// <summary>
    /// Shortcut to the top-level mesh list; mesh_collection.By_Id also looks one level into child
    /// collections.
    /// </summary>
    public YEngineMeshList meshes
    {
        get { return mesh_collection.meshes; }
    }


    // ----- yengine_meshobjects ---------------
    public YEngineMeshObjectCollection meshobject_collection = new YEngineMeshObjectCollection();

    /// <summary>
    /// Shortcut to the top-level list of meshobject_collection.
    /// </summary>
    public YEngineMeshObjectList meshobjects
    {
        get { return meshobject_collection.meshobjects; }
    }

    // ----- sprites ---------------
    public YEngineSpriteList sprites { get; set; }

    // ------------------------------------------------------------------
    //    generic
    // ------------------------------------------------------------------

    public virtual void Log(string msg)
    {
    }

    /// <summary>
    /// print text on screen
    /// </summary>
    /// <param name="s"></param>
    /// <param name="index"></param>
    /// <param name="line_height"></param>
    public virtual void DebugGUI(string s, int index, int line_height)
    {
    }

    /// <summary>
    /// Display line from (x1,y1,z1) to (x2,y2,z2)
    /// </summary>
    /// <param name="x1"></param>
    /// <param name="y1"></param>
    /// <param name="z1"></param>
    /// <param name="x2"></param>
    /// <param name="y2"></param>
    /// <param name="z2"></param>
    public virtual void DebugLine(float x1, float y1, float z1, float x2, float y2, float z2)
    {
    }

    /// <summary>
    /// Forwards the two points' x, y and z, so every debug line ends up in the six-float virtual
    /// overload that a subclass draws with.
    /// </summary>
    public void DebugLine(YVector a, YVector b)
    {
        DebugLine(a.x, a.y, a.z, b.x, b.y, b.z);
    }

    /// <summary>
    /// Display line for triangle contour
    /// </summary>
    /// <param name="t"></param>
    public void DebugLineTriangle(YEngineTriangle t)
    {
        // The three edges a to b, b to c and c to a close the outline.
        DebugLine(t.a.position.x, t.a.position.y, t.a.position.z, t.b.position.x, t.b.position.y, t.b.position.z);
        DebugLine(t.b.position.x, t.b.position.y, t.b.position.z, t.c.position.x, t.c.position.y, t.c.position.z);
        DebugLine(t.c.position.x, t.c.position.y, t.c.position.z, t.a.position.x, t.a.position.y, t.a.position.z);
    }

    /// <summary>
    /// Display line for quad contour
    /// </summary>
    /// <param name="t"></param>
    public void DebugLineQuad(YEngineQuad t)
    {
        // The four edges run in a, b, c, d order; the a–c diagonal that Get_Triangle_One and
        // Get_Triangle_Two share is not drawn.
        DebugLine(t.a.position.x, t.a.position.y, t.a.position.z, t.b.position.x, t.b.position.y, t.b.position.z);
        DebugLine(t.b.position.x, t.b.position.y, t.b.position.z, t.c.position.x, t.c.position.y, t.c.position.z);
        DebugLine(t.c.position.x, t.c.position.y, t.c.position.z, t.d.position.x, t.d.position.y, t.d.position.z);
        DebugLine(t.d.position.x, t.d.position.y, t.d.position.z, t.a.position.x, t.a.position.y, t.a.position.z);
    }

    // ------------------------------------------------------------------
    //    screen related
    // ------------------------------------------------------------------
    public virtual void Bloom_Intensity(float value)
    {
    }

    public virtual void Quality_Set_Shadows_Distance(float value)
    {
    }

    public virtual int Screen_Width()
    {
        return 0;
    }

    public virtual int Screen_Height()
    {
        return 0;
    }

    // ----- Email ---------------

    public virtual void Email_Create(string subject, string body, string attachment_name = "",
        string attachment_body = "")
    {
    }

    // ------------------------------------------------------------------
    //    mobile file writer
    // ------------------------------------------------------------------
    public virtual void File_Downloads_Write(string fileName, string content, bool is_append)
    {
    }

    // ------------------------------------------------------------------
    //    capabilities
    // ------------------------------------------------------------------
    public virtual long Get_Unity_Memory_Usage()
    {
        //zero for default implementation
        return 0;
    }

    // ------------------------------------------------------------------
    //    events
    // ------------------------------------------------------------------
    public virtual void Cursor_Hide()
    {
    }
}
