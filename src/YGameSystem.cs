using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;

// place to log any system related events here out of formal logging mechanism
// just to check efficiency and debug backend algos
public class YGameSystemLog
{
    /// <summary>
    /// Builds a fixed tree log_root/ui/create and log_root/ui/update, so the child fields are never
    /// null after construction.
    /// </summary>
    public YGameSystemLog()
    {
        try
        {
            // setup main log root:
            log_root = new YNode("log_root", "");

            log_ui = log_root.New("ui", "");
            log_ui_create = log_ui.New("create", "");
            log_ui_update = log_ui.New("update", "");
        }
        catch (Exception e)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    public YNode log_root; // root
    public YNode log_ui;
    public YNode log_ui_create;
    public YNode log_ui_update;
}


/// <summary>
/// Base texture; Get_Aspect returns NaN until a subclass knows the real size, so callers should
/// test with float.IsNaN.
/// </summary>
public class YGameSystem_Texture // can be image loaded from resource or dynamically generated
{
    // system name (identifier) for refernce:
    public string id = "";

    // get back texture aspect of w/h - may be more complex depending on a reality:
    public virtual float Get_Aspect()
    {
        return float.NaN;
    }
}


public class YGameSystem_Texture_List
{
    public void Clear()
    {
        list.Clear();
    }


    public List<YGameSystem_Texture> list = new List<YGameSystem_Texture>();

    public int Count { get { return list.Count; } }

    /// <summary>
    /// Throws on an index out of range; First and Last therefore throw on an empty list.
    /// </summary>
    public YGameSystem_Texture By_Index(int index)
    {
        return list[index];
    }

    public YGameSystem_Texture First()
    {
        return By_Index(0);
    }

    public YGameSystem_Texture Last()
    {
        return By_Index(Count - 1);
    }

    public void Add(YGameSystem_Texture texture)
    {
        list.Add(texture);
    }
}





// provide material wrapper around underlying GPU system:
// interface
public class YGameSystem_Material
{
    // name identifier of this material:
    public string id = "";

    // depth testing
    public bool ztest = true;

    // nexsted
    public string layer = "";

    // blending
    public bool transparent = false;

    // handling depth (z) component:
    public bool zwrite = false;

    // additional material parameters to fine-tune rendering of this material sorted in overall scene fx:
    public float order = 0;

    public virtual void Init() { }
    public virtual void Deinit() { }
    
}


// simple list of materials
public class YGameSystem_Material_List
{
    /// <summary>
    /// Linear lookup by id; returns the first match or null when none matches.
    /// </summary>
    public List<YGameSystem_Material> list = new List<YGameSystem_Material>();

    public YGameSystem_Material By_Id(string custom_id)
    {
        foreach (var mat in list)
        {
            if (mat.id == custom_id)
            {
                return mat;
            }
        }

        return null;
    }
}

/// <summary>
/// Engine facade. Most members are no-op virtuals returning null, false or "notimplemented" until
/// an engine subclass overrides them, so callers must handle those values.
/// </summary>
public class YGameSystem
{
    public virtual void Sync_UI()
    {

    }

    // Log any text message to the console:
    public virtual void Console_Log(string msg)
    {

    }

    // logging
    public YGameSystemLog log = new YGameSystemLog();

    // logging control:
    public bool is_debug_log_allowed = true;

    /// <summary>
    /// Synchronous resource load by name
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public virtual Byte[] Load_Resource_Bytes_By_Name(string name)
    {
        return null;
    }
    public virtual string Load_Resource_Text_By_Name(string name)
    {
        return null;
    }

    // load larger combo atlas
    public virtual void Font_Set_Main(string name, string options = "")
    {

    }

    /// <summary>
    /// Takes binary array of bytes and loads an image from it
    /// creating respective texture and sprite in engine specific manner
    /// </summary>
    /// <param name="texture_name"></param>
    /// <param name="texture_bytes"></param>
    /// <param name="options"></param>
    /// <returns></returns>
    public virtual bool Load_Texture_And_Sprite_From_Bytes(string texture_name, Byte[] texture_bytes, string options = "")
    {
        return false;
    }

    /// <summary>
    /// basically facade on top of bytes loader
    /// where base64 is an initial source of data
    /// to parse
    /// </summary>
    /// <param name="texture_name"></param>
    /// <param name="texture_base64"></param>
    /// <param name="options"></param>
    /// <returns></returns>
    public virtual bool Load_Texture_And_Sprite_From_Base64(string texture_name, string texture_base64, string options = "")
    {
        return false;
    }


    /// <summary>
    /// Reads one zip entry fully into memory and registers it as a texture named prefix plus the
    /// lower-cased file name without extension. For example, "Icons/Tree.PNG" with prefix "ui_"
    /// becomes "ui_tree".
    /// </summary>
    public void Load_Textures_And_Sprites_From_Zip_Entry(System.IO.Compression.ZipArchiveEntry zip_entry, string texture_name_prefix = "", string options = "")
    {
        try
        {
            // get the name of the file w/o the path and convert it to lower case for our purposes:
            string name_of_the_texture = Path.GetFileNameWithoutExtension(zip_entry.Name.ToLower());
            try
            {
                // open the entry safely:
                Stream stream_for_entry = zip_entry.Open();

                // allocate the memory for the data:
                Byte[] data = null;

                try
                {
                    // expected source format is BIT_32_RGBA - so do not treat it as rag but more traditionally:
                    using (BinaryReader br = new BinaryReader(stream_for_entry))
                    {
                        // The entry's uncompressed Length is cast to int, so entries over 2 GB
                        // cannot be read this way.
                        data = br.ReadBytes((int)zip_entry.Length);
                    }
                }
                catch (Exception e)
                {
                    throw new Exception("failed to read data\n" + this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
                }

                try
                {
                    // close the zip entry safely - so do not hold some locks:
                    stream_for_entry.Close();
                    stream_for_entry = null;
                }
                catch (Exception e)
                {
                    throw new Exception("failed to finalize stream\n" + this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
                }

                // load texture with custom prefix:
                Load_Texture_And_Sprite_From_Bytes(texture_name_prefix + name_of_the_texture, data, options);

                // and cleanup:
                data = null;
            }
            catch (Exception e)
            {
                throw new Exception("failed to handle stream\n" + this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
            }
        }
        catch (Exception e)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// A null archive is ignored silently. Every entry is loaded, including non-image files, and
    /// the first failure aborts the rest.
    /// </summary>
    public void Load_Textures_And_Sprites_From_Zip_Archive(System.IO.Compression.ZipArchive zip_archive, string texture_name_prefix = "", string options = "")
    {
        try
        {
            if (zip_archive == null)
            {
                return;
            }

            // go thrugh all the zip entries:
            foreach (var zip_entry in zip_archive.Entries)
            {
                this.Load_Textures_And_Sprites_From_Zip_Entry(zip_entry, texture_name_prefix, options);
            }
        }
        catch (Exception e)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    public void Load_Textures_And_Sprites_From_Zip_Stream(System.IO.Stream zip_stream, string texture_name_prefix = "", string options = "")
    {
        try
        {
            if (zip_stream == null)
            {
                return;
            }

            // create zip archive reader over the stream:
            ZipArchive zip_archive = new ZipArchive(zip_stream, ZipArchiveMode.Read);

            // load from zip archive:
            this.Load_Textures_And_Sprites_From_Zip_Archive(zip_archive, texture_name_prefix, options);

            zip_archive = null;
        }
        catch (Exception e)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }

    }

    /// <summary>
    /// Copies data into a memory stream rewound to 0 before the zip reader sees it. Null data
    /// throws and gets wrapped.
    /// </summary>
    public void Load_Textures_And_Sprites_From_Zip_Bytes(Byte[] data, string texture_name_prefix = "", string options = "")
    {
        try
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            ms.Write(data, 0, data.Length);
            ms.Position = 0;

            Load_Textures_And_Sprites_From_Zip_Stream(ms, texture_name_prefix, options);

            ms = null;
        }
        catch (Exception e)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }



    ///////////////////////////////////////////////////////////////////////////////////
    //
    // Data flow methods
    //

    // set up shadow cast / receive for simple mesh type game object
    public virtual void SimpleMesh_Set_Shadow_Cast(YGameObject_Template gobj, bool state)
    {
    }
    public virtual void SimpleMesh_Set_Shadow_Receive(YGameObject_Template gobj, bool state)
    {
    }

    // setup non-pbr material
    public virtual void SimpleMesh_Set_Material(YGameObject_Template gobj, string material_name, string options = "")
    {
    }
    public virtual string SimpleMesh_Update_Geometry(YGameObject_Template gobj)
    {
        return "notimplemented";
    }



    // update transform for object
    public virtual void SimpleMesh_Apply_Position(YGameObject_Template gobj)
    {
    }
    // Update transform for object
    public virtual void SimpleMesh_Apply_Scale(YGameObject_Template gobj)
    {
    }

    // Update transform for object.
    public virtual void SimpleMesh_Apply_Rotation(YGameObject_Template gobj)
    {
    }

    // Special material for masked / cutout
    public virtual void SimpleMesh_Set_Material_Cutout(YGameObject_Template gobj)
    {
    }

    /// <summary>
    /// create new empty game object
    /// with optional id
    /// if id is not given - it will be created as "new" unique id
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public virtual YGameObject_Template Create_Object(string id = "")
    {
        return null;
    }

    // Add a collision triggering to an existing object
    // collider must be created simultaneously with its source
    public virtual void Collision_Add(YGameObject_Template gobj)
    {
    }
    public virtual void Collision_Set(YGameObject_Template gobj, bool state)
    {
    }

    // create or update material with texture
    public virtual YGameSystem_Material Material_Create_Standard_Texture(string material_id, string texture_name, string texture_alternative_name = "")
    {
        return null;
    }

    // create or update material of the shader type
    public virtual YGameSystem_Material Material_Create_From_Shader(string material_id, string shader_name)
    {
        return null;
    }


    // assign material to gameobject
    public virtual string Material_Assign_By_Id(YGameObject_Template gobj, string material_id, string options = "")
    {
        return "not_implemented";
    }

    /// <summary>
    /// assign material from standard textures-based types of materials
    /// </summary>
    /// <param name="gobj"></param>
    /// <param name="texture_name"></param>
    public virtual void Material_Assign_Texture_By_Name(YGameObject_Template gobj, string texture_name, string alternative_texture_name="")
    {
    }

    /// <summary>
    /// move an object to corresponding rendering layer by its name
    /// </summary>
    /// <param name="gobj"></param>
    /// <param name="layer_name"></param>
    public virtual void Layer_Assign_By_Name(YGameObject_Template gobj, string layer_name)
    {

    }

    // UI root:
    public YUI_Control main_ui = new YUI_Control("");

    public bool main_ui_update = true; // do not forget to set update mode...
    public int main_ui_width;
    public int main_ui_height;

    // how many units per 1000 width were taken on overall: this factor will inflate or shrink all the ui
    // allowing to save same integrity of all the labels at various resolutions:
    public float main_ui_base_size = 16;
    /// <summary>
    /// Together with main_ui_base_size this scales the UI with screen width so labels keep their
    /// proportions at any resolution.
    /// </summary>
    public float main_ui_width_factor = 32;

    public bool main_ui_create = true; // do not forget to set create mode...

    // point in the place pointed by second controller:
    public YVector pointer_position;

    // ray:
    public YVector pointer_origin;
    public YVector pointer_direction;

    #region ///////////////////////////////////////// TEXTURES

    public YGameSystem_Texture_List textures = new YGameSystem_Texture_List();

    #endregion

    #region ///////////////////////////////////////// MATERIALS


    // main materials storage
    public YGameSystem_Material_List materials = new YGameSystem_Material_List();
    #endregion
}
