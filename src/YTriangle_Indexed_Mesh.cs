/*
 * Holds a triangle mesh as one shared vertex list plus triangles that refer to those vertices by
 * index, and converts it to and from the unindexed YTriangle_Mesh and several text encodings.
 * Triangles come in through the Add_Triangle and Append_From_Mesh methods, which weld each corner
 * onto a stored vertex found within a distance (and, in some variants, with the same colour and
 * texture coordinate), or they are generated directly as a tube along a spline. Generate_Mesh and
 * Get_As_Mesh_No_Checks expand the indices back into full triangles. Ribs, adjacency lists,
 * boundaries and normals are not kept current automatically; each must be rebuilt by its own
 * method after vertices or triangles change. Save_As_Node and Load_From_Node_Strings share a
 * semicolon format in which an empty field repeats the previous value, and version 1 stores
 * triangle indices as differences from the previous triangle.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;


public class YTriangle_Indexed_Mesh
{
    public string id="";//id for the mesh as a whole

    /// <summary>
    /// Every index stored in triangles, ribs and adjacency lists points into this list, so
    /// reordering or removing entries invalidates them; the Add_New_Vertex methods only ever
    /// append.
    /// </summary>
    public List<YVertex> vertices = new List<YVertex>(); //vertices array
    public List<YTriangleIndexed> triangles = new List<YTriangleIndexed>(); //triangles array
    /// <summary>
    /// Nothing in this class fills it; Clear sets it to null.
    /// </summary>
    public YVertex[] verticed_transformed; //transformed(perspective) equivalentes for vertices array
    /// <summary>
    /// Null until Ribs_Rebuild creates it; Ribs_Find_Index requires it to be non-null.
    /// </summary>
    public List<YRibIndexed> ribs; //ribs array of triangles
    /// <summary>
    /// One entry per vertex, filled by Adjacent_Vertices_Calculate_Basic_By_Triangles; a vertex
    /// used by no triangle keeps a null entry.
    /// </summary>
    public List<List<int>> adjacent_vertices; //all adjacent vertices to the current vertex
    /// <summary>
    /// Recomputed only by Boundaries_Update, from vertex positions.
    /// </summary>
    public YVector_Boundaries_Cube boundaries; //screen area that mesh covers. This value can be used in overal display regions adequat assessment
    public YTriangle_Indexed_Mesh(string id="")
    { 
        this.id=id;
        // Starts the boundaries empty so a later Boundaries_Update expands from nothing.
        boundaries.Reset();

    }
    /// <summary>
    /// Clear empties the lists; anything it throws while finalizing stays in the finalizer.
    /// </summary>
    ~YTriangle_Indexed_Mesh()
    {
        try
        {
            Clear();
            vertices=null;
            triangles=null;
        }
        catch(Exception)
        {
           // nothing more can be done while finalizing; exceptions stay here.
        }
    }
    /// <summary>
    /// Returns the index of the first stored vertex whose position lies within precision of the new
    /// one; otherwise it appends the vertex and returns the new last index. The search is linear,
    /// so adding n vertices costs about n*n/2 comparisons. On a match the stored vertex is kept
    /// unchanged and the colour, texture and other fields of the new one are dropped.
    /// </summary>
    public int Add_New_Vertex_Position_Optimized_XYZ(YVertex vertex, float precision=0.000001f)
    {
        // Comparing squared distances avoids a square root per vertex; with the default 0.000001
        // the threshold is 1e-12, and the test is inclusive.
        float SQprecision=precision*precision;
        for (int a=0;a<this.vertices.Count;a++)
        {
            YVertex vv=this.vertices[a];
            if (vv.position.Distance_To_XYZ_Square(vertex.position)<=SQprecision)
            {
                return a;
            }
        }
        this.vertices.Add(vertex);
        return this.vertices.Count-1;
        
    }
    /// <summary>
    /// Welds only when the position is within precision and the r, g and b channels are exactly
    /// equal as floats. Two corners at one place with different colours therefore get separate
    /// vertices, which keeps hard colour edges. Alpha is not compared.
    /// </summary>
    public int Add_New_Vertex_Position_Optimized_XYZ_RGB(YVertex vertex, float precision=0.000001f)
    {
        float SQprecision=precision*precision;
        for (int a=0;a<this.vertices.Count;a++)
        {
            YVertex vv=this.vertices[a];
            if (vv.position.Distance_To_XYZ_Square(vertex.position)<=SQprecision)
            {
                if (vertex.color.r==this.vertices[a].color.r)
                {
                    if (vertex.color.g==this.vertices[a].color.g)
                    {
                        if (vertex.color.b==this.vertices[a].color.b)
                        {
                            return a;
                        }
                    }
                }
            }
        }
        this.vertices.Add(vertex);
        return this.vertices.Count-1;
        
    }
    /// <summary>
    /// Same as the RGB variant, but both texture coordinates must also be exactly equal, so a seam
    /// where one position carries two UVs stays split into two vertices.
    /// </summary>
    public int Add_New_Vertex_Position_Optimized_XYZ_RGB_UV(YVertex vertex, float precision=0.000001f)
    {
        float SQprecision=precision*precision;
        for (int a=0;a<this.vertices.Count;a++)
        {
            YVertex vv=this.vertices[a];
            if (vv.position.Distance_To_XYZ_Square(vertex.position)<=SQprecision)
            {
                if (vertex.color.r==this.vertices[a].color.r)
                {
                    if (vertex.color.g==this.vertices[a].color.g)
                    {
                        if (vertex.color.b==this.vertices[a].color.b)
                        {
                            if (vertex.texture.x==this.vertices[a].texture.x)
                            {
                                if (vertex.texture.y==this.vertices[a].texture.y)
                                {
                                    return a;
                                }
                            }
                        }
                    }
                }
            }
        }
        this.vertices.Add(vertex);
        return this.vertices.Count-1;
        
    }
    /// <summary>
    /// A match does not leave the stored vertex alone; it moves it to the running average of all
    /// positions merged into it, and weight counts those positions. Example: a stored x=1.0 with
    /// weight 2 and a new x=1.3 give (1.0*2+1.3)/3=1.1 and weight 3. Later searches compare against
    /// the moved position, so a cluster can drift.
    /// </summary>
    public int Add_New_Vertex_Position_Optimized_Weighted(YVertex vertex, float precision=0.000001f)
    {
        float SQprecision=precision*precision;
        for (int a=0;a<this.vertices.Count;a++)
        {
            YVertex vv=this.vertices[a];
            if (vv.position.Distance_To_XYZ_Square(vertex.position)<=SQprecision)
            {
            //found one
            //change vertex[a] slightly towards vertex
                YVertex vvv=this.vertices[a];
                // The average relies on weight already counting merged samples; vertices added by
                // this method start at 1, but one added by another method keeps whatever weight it
                // carried.
                vvv.position.x=((vvv.position.x*vvv.weight)+vertex.position.x)/(vvv.weight+1.0f);
                vvv.position.y=((vvv.position.y*vvv.weight)+vertex.position.y)/(vvv.weight+1.0f);
                vvv.position.z=((vvv.position.z*vvv.weight)+vertex.position.z)/(vvv.weight+1.0f);
                vvv.weight+=1.0f;
                this.vertices[a]=vvv;
                return a;
            }
        }
        YVertex m=vertex;
        // Weight 1 means this position stands for a single sample so far.
        m.weight=1.0f;
        this.vertices.Add(m);
        return this.vertices.Count-1;
        
    }
    
    /// <summary>
    /// Each corner is welded separately, so if two corners fall within precision of the same vertex
    /// the triangle gets a repeated index; it is still added.
    /// </summary>
    public void Add_Triangle_Position_Optimized_XYZ_RGB(YTriangle triangle, float precision=0.000001f)
    {
        YTriangleIndexed tr=new YTriangleIndexed();
        
        tr.a_index=Add_New_Vertex_Position_Optimized_XYZ_RGB(triangle.a,precision);
        tr.b_index=Add_New_Vertex_Position_Optimized_XYZ_RGB(triangle.b,precision);
        tr.c_index=Add_New_Vertex_Position_Optimized_XYZ_RGB(triangle.c,precision);
        this.triangles.Add(tr);
    }
    /// <summary>
    /// Same welding as the XYZ_RGB variant, with texture coordinates also required to match.
    /// </summary>
    public void Add_Triangle_Position_Optimized_XYZ_RGB_UV(YTriangle triangle, float precision=0.000001f)
    {
        YTriangleIndexed tr=new YTriangleIndexed();
        
        tr.a_index=Add_New_Vertex_Position_Optimized_XYZ_RGB_UV(triangle.a,precision);
        tr.b_index=Add_New_Vertex_Position_Optimized_XYZ_RGB_UV(triangle.b,precision);
        tr.c_index=Add_New_Vertex_Position_Optimized_XYZ_RGB_UV(triangle.c,precision);
        this.triangles.Add(tr);
    }
    /// <summary>
    /// Corners merge into weighted averages, so earlier triangles that share a merged vertex see
    /// its position shift as well.
    /// </summary>
    public void Add_Triangle_Position_Optimized_Weighted(YTriangle triangle, float precision=0.000001f)
    {
        YTriangleIndexed tr=new YTriangleIndexed();
        
        tr.a_index=Add_New_Vertex_Position_Optimized_Weighted(triangle.a,precision);
        tr.b_index=Add_New_Vertex_Position_Optimized_Weighted(triangle.b,precision);
        tr.c_index=Add_New_Vertex_Position_Optimized_Weighted(triangle.c,precision);
        this.triangles.Add(tr);
    }
    
    
    /// <summary>
    /// This is a single collapse step. It finds the vertex with the highest sum of closeness
    /// weights (1 - d/radius) over its neighbours within the radius, then moves every vertex within
    /// the radius of that vertex to their weighted centroid. It returns false when no vertex has
    /// any neighbour strictly inside the radius at another place, so vertices merged by an earlier
    /// step are not picked again. Vertex indices are kept, so triangles may become
    /// degenerate.
    /// </summary>
    public bool Optimize_Vertices_Sphere_Collapse_Competitive(float radius)
    {
        // Holds the best score found so far, not a distance; starting at 0 means a vertex needs at
        // least one neighbour with positive weight to be chosen.
        float search_radius=0.0f;
        int search_index=-1;
        float SQradius=radius*radius;
        // Every vertex is scored against every other, which is O(n*n) per step.
        for (int a=0;a<this.vertices.Count;a++)
        {
            
            YVertex vertex=this.vertices[a];
            float local_radius=0.0f;
            for (int b=0;b<this.vertices.Count;b++)
            {
                if (b!=a)
                {
                        
                    YVertex rvertex=this.vertices[b];
                    float SQdistance=((rvertex.position.x-vertex.position.x)*(rvertex.position.x-vertex.position.x))+((rvertex.position.y-vertex.position.y)*(rvertex.position.y-vertex.position.y))+((rvertex.position.z-vertex.position.z)*(rvertex.position.z-vertex.position.z));
                    // The >0 test skips coincident vertices. With radius 1, a neighbour at
                    // distance 0.25 adds 0.75 and one at 0.9 adds 0.1.
                    if (SQdistance<SQradius && SQdistance>0.0f)
                    {
                        float weight=1.0f-((float)Math.Sqrt(SQdistance)/radius);
                        local_radius+=weight;
                    }
                }
            }
            // The strict comparison keeps the lowest index on ties.
            if (local_radius>search_radius)
            {
                search_radius=local_radius;
                search_index=a;
            }
            
        }
        if (search_index<0){return false;}
        
        YVector search_pos=this.vertices[search_index].position;
        YVector collapse_pos=new YVector(0,0,0,0);
        //collect
        List<int> indices=new List<int>();
        
        // Unlike the scoring pass, this pass includes the chosen vertex itself (distance 0, weight
        // 1) and any coincident ones, so collapse_pos.w is at least 1 and the divisions below are
        // never by zero.
        for (int b=0;b<this.vertices.Count;b++)
        {
                        
            YVertex rvertex=this.vertices[b];
            float SQdistance=((rvertex.position.x-search_pos.x)*(rvertex.position.x-search_pos.x))+((rvertex.position.y-search_pos.y)*(rvertex.position.y-search_pos.y))+((rvertex.position.z-search_pos.z)*(rvertex.position.z-search_pos.z));
            if (SQdistance<SQradius)
            {
                float weight=1.0f-((float)Math.Sqrt(SQdistance)/radius);
                collapse_pos.x+=rvertex.position.x*weight;
                collapse_pos.y+=rvertex.position.y*weight;
                collapse_pos.z+=rvertex.position.z*weight;
                collapse_pos.w+=weight;
                indices.Add(b);//mark for collapse
            }
        }
        // Example with radius 1: the chosen vertex at x=0 (weight 1) and one at x=0.5 (weight 0.5)
        // give x=(0+0.25)/1.5≈0.167.
        collapse_pos.x/=collapse_pos.w;
        collapse_pos.y/=collapse_pos.w;
        collapse_pos.z/=collapse_pos.w;
        // The stored position of every collapsed vertex therefore carries w=0.
        collapse_pos.w=0.0f;
        for (int b=0;b<indices.Count;b++)
        {
            YVertex rvertex=this.vertices[indices[b]];
            rvertex.position=collapse_pos;
            this.vertices[indices[b]]=rvertex;
        }
        
        return true;
    }
    
    //vertices and triangles work section
    public void Clear()
    {
        try
        {
            this.vertices.Clear();
            this.verticed_transformed=null;
            this.ribs=null;
            this.triangles.Clear();
        }
        catch(Exception e)
        {
           // Used throughout the class: the new exception's message names the type and method and
           // appends only the caught exception's message, so the original exception type and stack
           // trace are not carried along.
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    
    /// <summary>
    /// Welding searches the whole vertex list, including vertices that were there before the call,
    /// so a second appended mesh can share vertices with the first.
    /// </summary>
    public void Append_From_Mesh_Optimized_XYZ_RGB_UV(YTriangle_Mesh mesh, float precision=0.000001f)
    {
        try
        {
            for (int a=0;a<mesh.triangles.Count;a++)
            {
                Add_Triangle_Position_Optimized_XYZ_RGB_UV(mesh.triangles[a],precision);
            }
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    public void Append_From_Mesh_Optimized_XYZ_RGB(YTriangle_Mesh mesh, float precision=0.000001f)
    {
        try
        {
            for (int a=0;a<mesh.triangles.Count;a++)
            {
                Add_Triangle_Position_Optimized_XYZ_RGB(mesh.triangles[a],precision);
            }
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    public void Append_From_Mesh_Optimized_Weighted(YTriangle_Mesh mesh, float precision=0.000001f)
    {
        try
        {
            for (int a=0;a<mesh.triangles.Count;a++)
            {
                Add_Triangle_Position_Optimized_Weighted(mesh.triangles[a],precision);
            }
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    
    /// <summary>
    /// Passes the triangle count to the YTriangle_Mesh constructor and emits one YTriangle per
    /// indexed triangle in list order, taking the vertex at each index. Degenerate or collapsed
    /// triangles are included, and an out-of-range index throws and is wrapped.
    /// </summary>
    public YTriangle_Mesh Get_As_Mesh_No_Checks()
    {
        try
        {
            YTriangle_Mesh m=new YTriangle_Mesh(this.triangles.Count);
            int tc=this.triangles.Count;
            for (int a=0;a<tc;a++)
            {
                YTriangleIndexed t=this.triangles[a];
                YTriangle tt=new YTriangle();
                tt.a=this.vertices[t.a_index];
                tt.b=this.vertices[t.b_index];
                tt.c=this.vertices[t.c_index];
                m.triangles.Add(tt);
            }
            return m;
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    /// <summary>
    /// Appends rather than replaces, so mesh's existing triangles stay in front. With skip_failed,
    /// triangles for which is_Failed_By_Collapsed_Vertex reports true are left out; otherwise every
    /// triangle is emitted.
    /// </summary>
    public void Serialize_Append_To_Mesh(YTriangle_Mesh mesh, bool skip_failed=false)
    {
        try
        {
            for (int a=0;a<this.triangles.Count;a++)
            {
                YTriangleIndexed t=this.triangles[a];
                
                bool success=true;
                if (skip_failed)
                {
                    if (t.is_Failed_By_Collapsed_Vertex()){success=false;}
                }
                if (success)
                {
                    YTriangle tt=new YTriangle();
                    tt.a=this.vertices[t.a_index];
                    tt.b=this.vertices[t.b_index];
                    tt.c=this.vertices[t.c_index];
                    mesh.triangles.Add(tt);
                }
            }
            
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    /// <summary>
    /// Starts from an empty YTriangle_Mesh and fills it through Serialize_Append_To_Mesh.
    /// </summary>
    public YTriangle_Mesh Generate_Mesh(bool skip_failed=false)
    {
        try
        {
            YTriangle_Mesh mesh=new YTriangle_Mesh(0);
            this.Serialize_Append_To_Mesh(mesh,skip_failed);
            return mesh;
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    /// <summary>
    /// Only id, vertices and triangles are carried over; the clone's ribs, adjacency, transformed
    /// vertices and boundaries start as the constructor leaves them. The clone has its own lists,
    /// so adding or removing entries in one mesh does not affect the other.
    /// </summary>
    public YTriangle_Indexed_Mesh Clone()
    {
        try
        {
            YTriangle_Indexed_Mesh nmesh=new YTriangle_Indexed_Mesh("");
            nmesh.id=this.id;
            for (int a=0;a<this.vertices.Count;a++)
            {
                nmesh.vertices.Add(this.vertices[a]);
            }
            for (int a=0;a<this.triangles.Count;a++)
            {
                nmesh.triangles.Add(this.triangles[a]);
            }
            return nmesh;
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    public void Boundaries_Reset()
    {
        this.boundaries.Reset();
    }
    /// <summary>
    /// Rebuilds from scratch using positions only; on an empty mesh nothing is expanded before
    /// Recalculate_Center_And_Radius runs on the reset state.
    /// </summary>
    public void Boundaries_Update()
    {
        try
        {
            this.Boundaries_Reset();
            int vc=this.vertices.Count;
            for (int a=0;a<vc;a++)
            {
                this.boundaries.Expand(this.vertices[a].position);
            }
            this.boundaries.Recalculate_Center_And_Radius();
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    
    public void Adjacent_Vertices_Clear()
    {
        this.adjacent_vertices=null;
    }
    /// <summary>
    /// Precondition: adjacent_vertices must already hold a slot at target_index, which
    /// Adjacent_Vertices_Calculate_Basic_By_Triangles prepares by adding one null per vertex. Each
    /// slot's inner list is created on its first append.
    /// </summary>
    public void Adjacent_Vertices_Append(int target_index, int adjacent_index)
    {
        try
        {
            if (this.adjacent_vertices==null)
            {
                adjacent_vertices=new List<List<int>>();
            }
            if (this.adjacent_vertices[target_index]==null)
            {
                this.adjacent_vertices[target_index]=new List<int>();
            }
            this.adjacent_vertices[target_index].Add(adjacent_index);
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
        
    }
    public void Adjacent_Vertices_Calculate_Basic_By_Triangles()
    {
        try
        {
            this.Adjacent_Vertices_Clear();
            int vc=this.vertices.Count;
            this.adjacent_vertices=new List<List<int>>(vc);
            // One null slot per vertex lets Append index by vertex number before any neighbour is
            // known.
            for (int a=0;a<vc;a++)
            {
                this.adjacent_vertices.Add(null);
            }
            int tc=this.triangles.Count;
            for (int a=0;a<tc;a++)
            {
                YTriangleIndexed t=this.triangles[a];
                // Each triangle adds both directions of its three edges. An edge shared by two
                // triangles is added twice: for triangles (0,1,2) and (0,2,3), vertex 0's list
                // becomes 1,2,2,3.
                this.Adjacent_Vertices_Append(t.a_index,t.b_index);
                this.Adjacent_Vertices_Append(t.a_index,t.c_index);
                this.Adjacent_Vertices_Append(t.b_index,t.a_index);
                this.Adjacent_Vertices_Append(t.b_index,t.c_index);
                this.Adjacent_Vertices_Append(t.c_index,t.a_index);
                this.Adjacent_Vertices_Append(t.c_index,t.b_index);
            }
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    public void Adjacent_Vertices_Apply_Average_Smooth(float factor, float distance_factor=0.0f, float distance_power=1.0f)
    {
        try
        {
            // Requires Adjacent_Vertices_Calculate_Basic_By_Triangles to have run first; otherwise
            // this throws.
            if (this.adjacent_vertices==null)
            {
                throw new Exception("adjacent vertices are null");
            }
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    
    
    /// <summary>
    /// Produces one flat list with a trailing comma; vertices (1,2,3) and (4.5,0,0) give
    /// "1,2,3,4.5,0,0,". The invariant culture keeps "." as the decimal separator whatever the
    /// machine locale.
    /// </summary>
    public string Get_Vertices_XYZ_String()
    {
        try
        {
            var builder= new System.Text.StringBuilder();
            for (int a=0;a<this.vertices.Count;a++)
            {
                YVertex v=this.vertices[a];
                string s=v.position.x.ToString(System.Globalization.CultureInfo.InvariantCulture)+","+v.position.y.ToString(System.Globalization.CultureInfo.InvariantCulture)+","+v.position.z.ToString(System.Globalization.CultureInfo.InvariantCulture)+",";
                builder.Append(s);
            }
            string result=builder.ToString();
            builder.Clear();
            builder=null;
            return result;
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    /// <summary>
    /// Same layout as the XYZ string, using color.x, y and z as stored, without scaling to 0-255.
    /// </summary>
    public string Get_Vertices_RGB_String()
    {
        try
        {
            var builder= new System.Text.StringBuilder();
            for (int a=0;a<this.vertices.Count;a++)
            {
                YVertex v=this.vertices[a];
                string s=v.color.x.ToString(System.Globalization.CultureInfo.InvariantCulture)+","+v.color.y.ToString(System.Globalization.CultureInfo.InvariantCulture)+","+v.color.z.ToString(System.Globalization.CultureInfo.InvariantCulture)+",";
                builder.Append(s);
            }
            string result=builder.ToString();
            builder.Clear();
            builder=null;
            return result;
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    /// <summary>
    /// Three indices per triangle in list order with a trailing comma; triangles (0,1,2) and
    /// (2,1,3) give "0,1,2,2,1,3,".
    /// </summary>
    public string Get_Faces_Indices_String()
    {
        try
        {
            var builder= new System.Text.StringBuilder();
            for (int a=0;a<this.triangles.Count;a++)
            {
                YTriangleIndexed t=this.triangles[a];
                string s=t.a_index.ToString()+","+t.b_index.ToString()+","+t.c_index.ToString()+",";
                builder.Append(s);
            }
            string result=builder.ToString();
            builder.Clear();
            builder=null;
            return result;
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    
    
    
    /// <summary>
    /// Linear search that returns the first rib accepted by YRibIndexed.is_The_Same, or -1; ribs
    /// must be non-null.
    /// </summary>
    public int Ribs_Find_Index(int index_from, int index_to)// find
    {
        try
        {
            for (int a=0;a<this.ribs.Count;a++)
            {
                if (this.ribs[a].is_The_Same(index_from,index_to))
                {
                    return a;
                }
            }
            return -1;
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    public void Ribs_Rebuild_Fit_Rib(int index_from, int index_to)
    {
        try
        {
            // A triangle with two equal corner indices, as welding or collapse can leave, would
            // give a zero-length edge, so such an edge is skipped.
            if (index_from==index_to){return;}
            if (this.Ribs_Find_Index(index_from,index_to)>=0)
            {
                //already have this rib
                return;
            }
            //add new rib
            YRibIndexed rib=new YRibIndexed();
            rib.Reset();
            rib.a_index=index_from;
            rib.b_index=index_to;
            this.ribs.Add(rib);
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    /// <summary>
    /// Existing ribs are kept and only missing ones are added, so repeated calls do not duplicate
    /// entries. Each edge is checked against all r ribs, so the cost is O(t*r) for t triangles.
    /// </summary>
    public void Ribs_Rebuild()
    {
        try
        {
            if (this.ribs==null)
            {
                this.ribs=new List<YRibIndexed>();
            }
            int tc=this.triangles.Count;
            for (int a=0;a<tc;a++)
            {
                YTriangleIndexed t=this.triangles[a];
                this.Ribs_Rebuild_Fit_Rib(t.a_index,t.b_index);
                this.Ribs_Rebuild_Fit_Rib(t.b_index,t.c_index);
                this.Ribs_Rebuild_Fit_Rib(t.c_index,t.a_index);
            }
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    

    //////////////////////////////////////////
    //to beautify - XZ 
    public int Ribs_Get_Index_By_Positions(List<YTriangleRibIndexed> list, int vertex_index_one, int vertex_index_two)
    {
        try
        {
            // Returns the first entry whose is_Matching accepts the vertex pair, or -1.
            for (int a=0;a<list.Count;a++)
            {
                if (list[a].is_Matching(vertex_index_one,vertex_index_two))
                {
                    return a;
                }
            }
            return -1;
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    public void Ribs_Fit_Triangle_Edge(List<YTriangleRibIndexed> list, int vertex_index_one, int vertex_index_two, int triangle_index)
    {
        try
        {
            // A new edge records this triangle as its first owner and an edge already seen records
            // it as the second. A third triangle on the same edge overwrites the second owner.
            int index=this.Ribs_Get_Index_By_Positions(list,vertex_index_one,vertex_index_two);
            if (index<0)
            {
                //add
                YTriangleRibIndexed trir=new YTriangleRibIndexed();
                trir.Reset();
                trir.first_index=vertex_index_one;
                trir.second_index=vertex_index_two;
                trir.triangle_one_index=triangle_index;
                list.Add(trir);
                return;
            }
            //update
            YTriangleRibIndexed trir2=list[index];
            trir2.triangle_two_index=triangle_index;
            list[index]=trir2;
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    public void Ribs_Fit_Triangle(List<YTriangleRibIndexed> list, YTriangleIndexed triangle, int triangle_index)
    {
        try
        {
            this.Ribs_Fit_Triangle_Edge(list,triangle.a_index,triangle.b_index,triangle_index);
            this.Ribs_Fit_Triangle_Edge(list,triangle.b_index,triangle.c_index,triangle_index);
            this.Ribs_Fit_Triangle_Edge(list,triangle.c_index,triangle.a_index,triangle_index);
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Builds a fresh list on every call; the owner fields hold positions in triangles, so the
    /// result goes stale once triangles are reordered.
    /// </summary>
    public List<YTriangleRibIndexed> Generate_Ribs()
    {
        try
        {
            List<YTriangleRibIndexed> list=new List<YTriangleRibIndexed>();
            for (int a=0;a<this.triangles.Count;a++)
            {
                YTriangleIndexed triangle=this.triangles[a];
                this.Ribs_Fit_Triangle(list,triangle,a);
            }
            return list;
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    public bool Beautify_XZ()
    {
        try
        {
            List<YTriangleRibIndexed> list=this.Generate_Ribs();
            for (int a=0;a<list.Count;a++)
            {
                YTriangleRibIndexed rib=list[a];
                if (rib.triangle_one_index>=0 && rib.triangle_two_index>=0)
                {
                    //has neighbour
                    YTriangleIndexed t_one=this.triangles[rib.triangle_one_index];
                    YTriangleIndexed t_two=this.triangles[rib.triangle_two_index];
                    
                }
            }
            list.Clear();
            list=null;
            return true;
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    ///////////////////////////////////////////
    public YNode Save_As_Node_v0()
    {
        try
        {
            // Writes each vertex attribute and each triangle corner as its own child node of "m".
            // Every value ends in ";", and a value equal to the one just before it is written as a
            // bare ";", so x values 1,1,2 become "1;;2;". The colour node "cc" keeps r,g,b
            // together per vertex, each channel scaled to 0-255.
            YNode node=new YNode("m");
            //color
            StringBuilder builder = new StringBuilder();
            // The contents set here come from the still-empty builder; the real text is assigned
            // after the loop, and every node below follows the same pattern.
            YNode node_cc=node.New("cc","");
            node_cc.contents=builder.ToString();
            string prev="";
            for (int a=0;a<this.vertices.Count;a++)
            {
                YVertex v=this.vertices[a];
                // Channels are scaled by 255 and rounded with Math.Round, which rounds halves to
                // even: 0.5*255=127.5 becomes 128 and 1.0 becomes 255.
                string q=((int)Math.Round(v.color.x*255.0)).ToString()+ ","+((int)Math.Round(v.color.y*255.0)).ToString()+","+((int)Math.Round(v.color.z*255.0)).ToString()+";";
                if (q==prev)
                {
                    builder.Append(";");
                }
                else
                {
                    builder.Append(q);
                    prev=q;
                }
            }
            node_cc.contents=builder.ToString();
            builder.Clear();
            builder=null;
            //x
            StringBuilder builderx = new StringBuilder();
            YNode node_x=node.New("x","");
            node_x.contents=builderx.ToString();
            string prevx="";
            for (int a=0;a<this.vertices.Count;a++)
            {
                YVertex v=this.vertices[a];
                string q=v.position.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";";
                
                if (q==prevx)
                {
                    builderx.Append(";");
                }
                else
                {
                    builderx.Append(q);
                    prevx=q;
                }
                
            }
            node_x.contents=builderx.ToString();
            builderx.Clear();
            builderx=null;
            //y
            StringBuilder buildery = new StringBuilder();
            YNode node_y=node.New("y","");
            node_y.contents=buildery.ToString();
            string prevy="";
            for (int a=0;a<this.vertices.Count;a++)
            {
                YVertex v=this.vertices[a];
                string q=v.position.y.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";";
                
                if (q==prevy)
                {
                    buildery.Append(";");
                }
                else
                {
                    buildery.Append(q);
                    prevy=q;
                }
                
            }
            node_y.contents=buildery.ToString();
            buildery.Clear();
            buildery=null;
            //z
            StringBuilder builderz = new StringBuilder();
            YNode node_z=node.New("z","");
            node_z.contents=builderz.ToString();
            string prevz="";
            for (int a=0;a<this.vertices.Count;a++)
            {
                YVertex v=this.vertices[a];
                string q=v.position.z.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";";
                
                if (q==prevz)
                {
                    builderz.Append(";");
                }
                else
                {
                    builderz.Append(q);
                    prevz=q;
                }
                
            }
            node_z.contents=builderz.ToString();
            builderz.Clear();
            builderz=null;
            
            //vertices finished. start saving triangles
            StringBuilder builder_a = new StringBuilder();
            YNode node_a=node.New("a","");
            node_a.contents=builder_a.ToString();
            string prev_a="";
            for (int a=0;a<this.triangles.Count;a++)
            {
                YTriangleIndexed t=this.triangles[a];
                
                // Triangle indices are absolute here, so only the same index in consecutive
                // triangles compresses.
                string q=t.a_index.ToString()+";";
                
                if (q==prev_a)
                {
                    builder_a.Append(";");
                }
                else
                {
                    builder_a.Append(q);
                    prev_a=q;
                }
            }
            node_a.contents=builder_a.ToString();
            builder_a.Clear();
            builder_a=null;
            //b
            StringBuilder builder_b = new StringBuilder();
            YNode node_b=node.New("b","");
            node_b.contents=builder_b.ToString();
            string prev_b="";
            for (int a=0;a<this.triangles.Count;a++)
            {
                YTriangleIndexed t=this.triangles[a];
                string q=t.b_index.ToString()+";";
                
                if (q==prev_b)
                {
                    builder_b.Append(";");
                }
                else
                {
                    builder_b.Append(q);
                    prev_b=q;
                }
            }
            node_b.contents=builder_b.ToString();
            builder_b.Clear();
            builder_b=null;
            //c
            StringBuilder builder_c = new StringBuilder();
            YNode node_c=node.New("c","");
            node_c.contents=builder_c.ToString();
            string prev_c="";
            for (int a=0;a<this.triangles.Count;a++)
            {
                YTriangleIndexed t=this.triangles[a];
                string q=t.c_index.ToString()+";";
                
                if (q==prev_c)
                {
                    builder_c.Append(";");
                }
                else
                {
                    builder_c.Append(q);
                    prev_c=q;
                }
            }
            node_c.contents=builder_c.ToString();
            builder_c.Clear();
            builder_c=null;
            return node;
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    public YNode Save_As_Node_v1()
    {
        try
        {
            // Splits colour into "cr", "cg", "cb" and "ca", positions into "px", "py" and "pz",
            // texture into "tu" and "tv", and triangle corners into "ia", "ib" and "ic", all in
            // the repeat-compressed form that Decode_QString_Floats and Decode_QString_Ints read
            // back.
            YNode node=new YNode("m");
            //colors
            StringBuilder builder = new StringBuilder();
            YNode node_cr=node.New("cr","");
            node_cr.contents=builder.ToString();
            string prev="";
            for (int a=0;a<this.vertices.Count;a++)
            {
                YVertex v=this.vertices[a];
                string q=((int)Math.Round(v.color.x*255.0)).ToString()+ ";";
                if (q==prev)
                {
                    builder.Append(";");
                }
                else
                {
                    builder.Append(q);
                    prev=q;
                }
            }
            node_cr.contents=builder.ToString();
            builder.Clear();
            builder=null;
            
            //g
            StringBuilder builderg = new StringBuilder();
            YNode node_cg=node.New("cg","");
            node_cg.contents=builderg.ToString();
            string prevg="";
            for (int a=0;a<this.vertices.Count;a++)
            {
                YVertex v=this.vertices[a];
                string qg=((int)Math.Round(v.color.y*255.0)).ToString() + ";";
                
                if (qg==prevg)
                {
                    builderg.Append(";");
                }
                else
                {
                    builderg.Append(qg);
                    prevg=qg;
                }
                
            }
            node_cg.contents=builderg.ToString();
            builderg.Clear();
            builderg=null;
            
            //b
            StringBuilder builderb = new StringBuilder();
            YNode node_cb=node.New("cb","");
            node_cb.contents=builderb.ToString();
            string prevb="";
            for (int a=0;a<this.vertices.Count;a++)
            {
                YVertex v=this.vertices[a];
                string qb=((int)Math.Round(v.color.z*255.0)).ToString() + ";";
                
                if (qb==prevb)
                {
                    builderb.Append(";");
                }
                else
                {
                    builderb.Append(qb);
                    prevb=qb;
                }
                
            }
            node_cb.contents=builderb.ToString();
            builderb.Clear();
            builderb=null;
            //alpha
            StringBuilder builderalpha = new StringBuilder();
            YNode node_calpha=node.New("ca","");
            node_calpha.contents=builderalpha.ToString();
            string prevalpha="";
            for (int a=0;a<this.vertices.Count;a++)
            {
                YVertex v=this.vertices[a];
                string qalpha=((int)Math.Round(v.color.w*255.0)).ToString() + ";";
                
                if (qalpha==prevalpha)
                {
                    builderalpha.Append(";");
                }
                else
                {
                    builderalpha.Append(qalpha);
                    prevalpha=qalpha;
                }
                
            }
            node_calpha.contents=builderalpha.ToString();
            builderalpha.Clear();
            builderalpha=null;
            
            
            //x
            StringBuilder builderx = new StringBuilder();
            YNode node_x=node.New("px","");
            node_x.contents=builderx.ToString();
            string prevx="";
            for (int a=0;a<this.vertices.Count;a++)
            {
                YVertex v=this.vertices[a];
                string q=v.position.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";";
                
                if (q==prevx)
                {
                    builderx.Append(";");
                }
                else
                {
                    builderx.Append(q);
                    prevx=q;
                }
                
            }
            node_x.contents=builderx.ToString();
            builderx.Clear();
            builderx=null;
            //y
            StringBuilder buildery = new StringBuilder();
            YNode node_y=node.New("py","");
            node_y.contents=buildery.ToString();
            string prevy="";
            for (int a=0;a<this.vertices.Count;a++)
            {
                YVertex v=this.vertices[a];
                string q=v.position.y.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";";
                
                if (q==prevy)
                {
                    buildery.Append(";");
                }
                else
                {
                    buildery.Append(q);
                    prevy=q;
                }
                
            }
            node_y.contents=buildery.ToString();
            buildery.Clear();
            buildery=null;
            //z
            StringBuilder builderz = new StringBuilder();
            YNode node_z=node.New("pz","");
            node_z.contents=builderz.ToString();
            string prevz="";
            for (int a=0;a<this.vertices.Count;a++)
            {
                YVertex v=this.vertices[a];
                string q=v.position.z.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";";
                
                if (q==prevz)
                {
                    builderz.Append(";");
                }
                else
                {
                    builderz.Append(q);
                    prevz=q;
                }
                
            }
            node_z.contents=builderz.ToString();
            builderz.Clear();
            builderz=null;
            //tu
            StringBuilder builderu = new StringBuilder();
            YNode node_tu=node.New("tu","");
            node_tu.contents=builderu.ToString();
            string prevtu="";
            for (int a=0;a<this.vertices.Count;a++)
            {
                YVertex v=this.vertices[a];
                // Rounding to 5 decimals (0.123456 becomes 0.12346) makes close coordinates print
                // identically, so runs compress further.
                float round_value=MathF.Round(v.texture.x,5);
                string qtu=round_value.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";";
                
                if (qtu==prevtu)
                {
                    builderu.Append(";");
                }
                else
                {
                    builderu.Append(qtu);
                    prevtu=qtu;
                }
                
            }
            node_tu.contents=builderu.ToString();
            builderu.Clear();
            builderu=null;
            //tv
            StringBuilder builderv = new StringBuilder();
            YNode node_tv=node.New("tv","");
            node_tv.contents=builderv.ToString();
            string prevtv="";
            for (int a=0;a<this.vertices.Count;a++)
            {
                YVertex v=this.vertices[a];
                float round_value=MathF.Round(v.texture.y,5);
                string qtv=round_value.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";";
                
                if (qtv==prevtv)
                {
                    builderv.Append(";");
                }
                else
                {
                    builderv.Append(qtv);
                    prevtv=qtv;
                }
                
            }
            node_tv.contents=builderv.ToString();
            builderv.Clear();
            builderv=null;
            
            
            //vertices finished. start saving triangles
            StringBuilder builder_a = new StringBuilder();
            YNode node_a=node.New("ia","");
            node_a.contents=builder_a.ToString();
            string prev_a="";
            // Each corner index is stored as its difference from the same corner of the previous
            // triangle, starting from 0. Indices 0,1,2,3 give deltas 0,1,1,1 and the text
            // "0;1;;;", because repeated deltas compress to bare semicolons.
            long current_a=0;
            long val_a;
            for (int a=0;a<this.triangles.Count;a++)
            {
                YTriangleIndexed t=this.triangles[a];
                val_a=t.a_index-current_a;
                current_a=t.a_index;
                string q=val_a.ToString()+";";
                
                if (q==prev_a)
                {
                    builder_a.Append(";");
                }
                else
                {
                    builder_a.Append(q);
                    prev_a=q;
                }
            }
            node_a.contents=builder_a.ToString();
            builder_a.Clear();
            builder_a=null;
            
            //b
            StringBuilder builder_b = new StringBuilder();
            YNode node_b=node.New("ib","");
            node_b.contents=builder_b.ToString();
            string prev_b="";
            long current_b=0;
            long val_b;
            for (int a=0;a<this.triangles.Count;a++)
            {
                YTriangleIndexed t=this.triangles[a];
                val_b=t.b_index-current_b;
                current_b=t.b_index;
                string q=val_b.ToString()+";";
                
                if (q==prev_b)
                {
                    builder_b.Append(";");
                }
                else
                {
                    builder_b.Append(q);
                    prev_b=q;
                }
            }
            node_b.contents=builder_b.ToString();
            builder_b.Clear();
            builder_b=null;
            //c
            StringBuilder builder_c = new StringBuilder();
            YNode node_c=node.New("ic","");
            node_c.contents=builder_c.ToString();
            string prev_c="";
            long current_c=0;
            long val_c;
            for (int a=0;a<this.triangles.Count;a++)
            {
                YTriangleIndexed t=this.triangles[a];
                val_c=t.c_index-current_c;
                current_c=t.c_index;
                string q=val_c.ToString()+";";
                
                if (q==prev_c)
                {
                    builder_c.Append(";");
                }
                else
                {
                    builder_c.Append(q);
                    prev_c=q;
                }
            }
            node_c.contents=builder_c.ToString();
            builder_c.Clear();
            builder_c=null;
            return node;
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    
    /// <summary>
    /// Counts semicolons. For strings written by Save_As_Node_v1 this equals the number of values,
    /// since each value, repeated or not, adds exactly one ';'; "1;;2;" gives 3.
    /// </summary>
    public int QCount(string s)
    {
        int retval=0;
        int l=s.Length;
        for (int a=0;a<l;a++)
        {
            if (s[a]==';'){retval++;}
        }
        return retval;
    }
    public static float[] Decode_QString_Floats(string s)
    {
        // Splitting "1;;2;" yields "1", "", "2", "" and decodes to 1,1,2,2: each empty field
        // copies the last parsed value. The result is therefore one longer than QCount, and
        // loaders that stop at QCount ignore the trailing copy. An empty field before any value
        // becomes NaN here and 0 in the int version.
        string[] parts=s.Split(';');
        int l=parts.Length;
        float[] result=new float[l];
        float prev = float.NaN;

        for (int a=0;a<l;a++)
        {
            if (parts[a]==""){result[a]=prev;continue;}
            // Parsing uses the invariant culture, matching how Save_As_Node_v1 wrote the values.
            prev=Convert.ToSingle(parts[a],System.Globalization.CultureInfo.InvariantCulture);
            result[a]=prev;
        }
        parts=null;
        return result;
    }
    public static int[] Decode_QString_Ints(string s)
    {
        string[] parts=s.Split(';');
        int l=parts.Length;
        int[] result=new int[l];
        int prev = 0;

        for (int a=0;a<l;a++)
        {
            if (parts[a]==""){result[a]=prev;continue;}
            prev=Convert.ToInt32(parts[a]);
            result[a]=prev;
        }
        parts=null;
        return result;
    }
    /// <summary>
    /// Rebuilds vertices and triangles from strings written by Save_As_Node_v1, without alpha or
    /// texture. The vertex count comes from the semicolons in cr and the triangle count from those
    /// in ia. px, py, pz, cg and cb must each decode to at least as many values as cr, and ib and
    /// ic to as many as ia; otherwise indexing throws and the whole load fails.
    /// </summary>
    public void Load_From_Node_Strings_v1
    (
        
        string px,string py, string pz, string cr, string cg, string cb, string ia, string ib, string ic
    )
    {
        try
        {
            int vertices_count=0;
            int triangles_count=0;
            // The two counts are computed in parallel and awaited before any decoding starts.
            Task<int> taskvcount1=Task.Run(()=>QCount(cr));
            Task<int> tasktcount1=Task.Run(()=>QCount(ia));
            taskvcount1.Wait();
            tasktcount1.Wait();
            vertices_count=taskvcount1.Result;
            triangles_count=tasktcount1.Result;
            taskvcount1=null;


            var task1 = Task.Run(()=>Decode_QString_Floats(px));
            var task2 = Task.Run(()=>Decode_QString_Floats(py));
            var task3 = Task.Run(()=>Decode_QString_Floats(pz));

            var task4 = Task.Run(()=>Decode_QString_Ints(cr));
            var task5 = Task.Run(()=>Decode_QString_Ints(cg));
            var task6 = Task.Run(()=>Decode_QString_Ints(cb));

            var task7 = Task.Run(()=>Decode_QString_Ints(ia));
            var task8 = Task.Run(()=>Decode_QString_Ints(ib));
            var task9 = Task.Run(()=>Decode_QString_Ints(ic));

            // A failure inside any task surfaces from Wait as an AggregateException, which the
            // catch below wraps.
            task1.Wait();
            task2.Wait();
            task3.Wait();
            task4.Wait();
            task5.Wait();
            task6.Wait();
            task7.Wait();
            task8.Wait();
            task9.Wait();

            // New lists replace the old ones instead of clearing them; ribs, adjacency and
            // boundaries from before still describe the previous mesh.
            this.vertices=new List<YVertex>(vertices_count);
            this.triangles=new List<YTriangleIndexed>(triangles_count);

            for (int a=0;a<vertices_count;a++)
            {
                // Colours come back as byte values divided by 255, so 128 becomes about 0.502.
                // Alpha is fixed at 1 and position w is 1.
                YVector color=new YVector(((float)task4.Result[a])/255.0f,((float)task5.Result[a])/255.0f,((float)task6.Result[a])/255.0f,1.0f);

                YVector pos=new YVector(task1.Result[a],task2.Result[a],task3.Result[a],1f);

                YVertex vertex=new YVertex();
                vertex.color=color;
                vertex.position=pos;
                
                this.vertices.Add(vertex);
            }
            int index_a=0;
            int index_b=0;
            int index_c=0;

            for (int a=0;a<triangles_count;a++)
            {
                // Running sums undo the delta encoding: deltas 0,1,1,1 rebuild the indices
                // 0,1,2,3.
                index_a+=task7.Result[a];
                index_b+=task8.Result[a];
                index_c+=task9.Result[a];

                YTriangleIndexed triangle=new YTriangleIndexed();
                triangle.a_index=index_a;
                triangle.b_index=index_b;
                triangle.c_index=index_c;
                
                this.triangles.Add(triangle);
            }

            task1=null;
            task2=null;
            task3=null;
            task4=null;
            task5=null;
            task6=null;
            task7=null;
            task8=null;
            task9=null;
            ////structures are complete
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    /// <summary>
    /// Same as Load_From_Node_Strings_v1, but alpha is read from ca, which must decode to at least
    /// as many values as cr.
    /// </summary>
    public void Load_From_Node_Strings_v2
    (
        
        string px,string py, string pz, string cr, string cg, string cb, string ca, string ia, string ib, string ic
    )
    {
        try
        {
            int vertices_count=0;
            int triangles_count=0;
            Task<int> taskvcount1=Task.Run(()=>QCount(cr));
            Task<int> tasktcount1=Task.Run(()=>QCount(ia));
            taskvcount1.Wait();
            tasktcount1.Wait();
            vertices_count=taskvcount1.Result;
            triangles_count=tasktcount1.Result;
            taskvcount1=null;


            var task1 = Task.Run(()=>Decode_QString_Floats(px));
            var task2 = Task.Run(()=>Decode_QString_Floats(py));
            var task3 = Task.Run(()=>Decode_QString_Floats(pz));

            var task4 = Task.Run(()=>Decode_QString_Ints(cr));
            var task5 = Task.Run(()=>Decode_QString_Ints(cg));
            var task6 = Task.Run(()=>Decode_QString_Ints(cb));
            var task10 = Task.Run(()=>Decode_QString_Ints(ca));

            var task7 = Task.Run(()=>Decode_QString_Ints(ia));
            var task8 = Task.Run(()=>Decode_QString_Ints(ib));
            var task9 = Task.Run(()=>Decode_QString_Ints(ic));

            task1.Wait();
            task2.Wait();
            task3.Wait();
            task4.Wait();
            task5.Wait();
            task6.Wait();
            task10.Wait();
            task7.Wait();
            task8.Wait();
            task9.Wait();

            this.vertices=new List<YVertex>(vertices_count);
            this.triangles=new List<YTriangleIndexed>(triangles_count);

            for (int a=0;a<vertices_count;a++)
            {
                // Alpha comes from ca instead of being fixed at 1.
                YVector color=new YVector(((float)task4.Result[a])/255.0f,((float)task5.Result[a])/255.0f,((float)task6.Result[a])/255.0f,((float)task10.Result[a])/255.0f);

                YVector pos=new YVector(task1.Result[a],task2.Result[a],task3.Result[a],1f);

                YVertex vertex=new YVertex();
                vertex.color=color;
                vertex.position=pos;
                
                this.vertices.Add(vertex);
            }
            int index_a=0;
            int index_b=0;
            int index_c=0;

            for (int a=0;a<triangles_count;a++)
            {
                index_a+=task7.Result[a];
                index_b+=task8.Result[a];
                index_c+=task9.Result[a];

                YTriangleIndexed triangle=new YTriangleIndexed();
                triangle.a_index=index_a;
                triangle.b_index=index_b;
                triangle.c_index=index_c;
                
                this.triangles.Add(triangle);
            }

            task1=null;
            task2=null;
            task3=null;
            task4=null;
            task5=null;
            task6=null;
            task7=null;
            task8=null;
            task9=null;
            ////structures are complete
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    /// <summary>
    /// Adds texture coordinates to vertices that are already loaded, so it must run after
    /// Load_From_Node_Strings_v1 or v2. Bad input is reported through the returned YResult, not by
    /// an exception; only unexpected failures throw.
    /// </summary>
    public YResult Load_From_Node_Strings_v3_Textures
    (
        
        string tu,string tv
    )
    {
        try
        {
            // Each check returns a failed YResult with a short reason; an empty vertex list is
            // refused because there is nothing to texture.
            if (this.vertices==null){return new YResult(false,"vertices are null","","");}
            int vertices_count=this.vertices.Count;
            if (vertices_count<=0){return new YResult(false,"vertex count is le 0","","");}
            if (tu==null){return new YResult(false,"tu is null","","");}
            if (tv==null){return new YResult(false,"tv is null","","");}
            if (tu.Length<=0){return new YResult(false,"tu length is le 0","","");}
            if (tv.Length<=0){return new YResult(false,"tv length is le 0","","");}
            
            var task1 = Task.Run(()=>Decode_QString_Floats(tu));
            var task2 = Task.Run(()=>Decode_QString_Floats(tv));
            task1.Wait();
            task2.Wait();

            int u_count=task1.Result.Length;
            // A trailing ';' adds one decoded value, so a string written for n vertices decodes to
            // n+1 values and passes. Fewer than n fails, with a detail such as "3 vs 5".
            if (u_count<vertices_count){return new YResult(false,"u_count mismatch","",u_count.ToString()+" vs "+vertices_count.ToString());}
            int v_count=task2.Result.Length;
            if (v_count<vertices_count){return new YResult(false,"v_count mismatch","",v_count.ToString()+" vs "+vertices_count.ToString());}
            
            for (int a=0;a<vertices_count;a++)
            {
                YVector tex=new YVector(task1.Result[a],task2.Result[a],0.0f,0.0f);
                YVertex v=this.vertices[a];
                v.texture=tex;
                // Assigning textures also resets every vertex colour to opaque white, replacing
                // colours read by the earlier load.
                v.color.Set_Values(1.0f,1.0f,1.0f,1.0f);
                this.vertices[a]=v;
            }

            return new YResult(true,"","","");
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    /////////////////////////////////////////////
    public void Save_To_Xml_Node_Standard_Format(System.Xml.XmlDocument xml, System.Xml.XmlNode model_node, bool is_geometry_only=true, bool is_skip_failed=true, bool is_save_color=true)
    {
        try
        {
            // Appends up to three child elements to model_node: "c" with r,g,b per vertex scaled
            // to 0-255, "v" with positions and "i" with triangle indices. Unlike the node formats
            // nothing is compressed, so two vertices give "v" text such as "0,0,0;1,0.5,0;".
            if (is_save_color)
            {
                this.is_Same_Color();
                System.Xml.XmlElement node_c=xml.CreateElement("c");
                model_node.AppendChild(node_c);
                var builder= new System.Text.StringBuilder();
                for (int a=0;a<this.vertices.Count;a++)
                {
                    YVertex v=this.vertices[a];
                    string s=((int)Math.Round(v.color.x*255.0)).ToString()+ ","+((int)Math.Round(v.color.y*255.0)).ToString()+","+((int)Math.Round(v.color.z*255.0)).ToString()+";";
                    builder.Append(s);
                }

                node_c.InnerText=builder.ToString();
                builder.Clear();
                builder=null;
            }

            System.Xml.XmlElement node_v=xml.CreateElement("v");
            model_node.AppendChild(node_v);
            var builder_v= new System.Text.StringBuilder();
            for (int a=0;a<this.vertices.Count;a++)
            {
                YVertex v=this.vertices[a];
                // Positions and indices use "," inside a vertex and ";" between vertices, with the
                // invariant culture for number formatting.
                string s=v.position.x.ToString(System.Globalization.CultureInfo.InvariantCulture)+","+v.position.y.ToString(System.Globalization.CultureInfo.InvariantCulture)+","+v.position.z.ToString(System.Globalization.CultureInfo.InvariantCulture)+";";
                builder_v.Append(s);
            }
            node_v.InnerText=builder_v.ToString();
            builder_v.Clear();
            builder_v=null;

            System.Xml.XmlElement node_i=xml.CreateElement("i");
            model_node.AppendChild(node_i);

            var builder_i= new System.Text.StringBuilder();
            for (int a=0;a<this.triangles.Count;a++)
            {
                YTriangleIndexed t=this.triangles[a];
                // Indices are absolute and written in list order.
                string s=t.a_index.ToString()+","+t.b_index.ToString()+","+t.c_index.ToString()+";";
                builder_i.Append(s);
            }
            node_i.InnerText=builder_i.ToString();
            builder_i.Clear();
            builder_i=null;
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    
    ///////////////////////
    public bool is_Same_Color()
    {
        try
        {
            // Compares each vertex only with the next one through is_The_Same_XY; an empty or
            // single-vertex mesh returns true.
            for (int a=0;a<this.vertices.Count-1;a++)
            {
                YVertex v1=this.vertices[a];
                YVertex v2=this.vertices[a+1];
                if (!v1.color.is_The_Same_XY(v2.color))
                {
                    return false;
                }
            }
            return true;
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    /// <summary>
    /// Computes a face normal per triangle from positions only, normalises it and writes the
    /// updated entry back into the list. Vertex normals are untouched. Rerun it after positions
    /// change, for example after welding or collapse.
    /// </summary>
    public void Recalculate_Normals()
    {
        try
        {
            int tc=this.triangles.Count;
            for (int i=0;i<tc;i++)
            {
                YTriangleIndexed t=this.triangles[i];
                // Only positions are set on the temporary triangle; its other vertex fields keep
                // their defaults.
                YTriangle tt=new YTriangle();
                tt.a.position=this.vertices[t.a_index].position;
                tt.b.position=this.vertices[t.b_index].position;
                tt.c.position=this.vertices[t.c_index].position;
                YVector normal=tt.Get_Normal();
                normal.Normalize_XYZ_Self();
                t.normal=normal;
                this.triangles[i]=t;
            }
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    /// <summary>
    /// Builds a tube of path_segments rings, each of radial_segments vertices around the spline,
    /// with two triangles per quad between consecutive rings, after clearing any existing content.
    /// Ring i sits at fraction i/path_segments of [u_from,u_to], so with 4 segments the rings lie
    /// at 0, 0.25, 0.5 and 0.75 of the range.
    /// </summary>
    public void Generate_Volumetric_Radial_Spline(YSpline spline, float u_from, float u_to, YSpline radius_linear, float radius_u_from, float radius_u_to, float angle_add_from, float angle_add_to, int path_segments, int radial_segments, YVector vector_up, bool capped)
    {
        try
        {
            //clear first
            this.Clear();
            int new_vertex_count=path_segments*radial_segments;
            this.vertices=new List<YVertex>(new_vertex_count);
            // Capacity for the side triangles: (path_segments-1)*radial_segments quads with two
            // triangles each, so 4 rings of 8 give 48.
            int new_triangles_count=((path_segments-1)*radial_segments)*2;
            if (capped)//add caps triangles
            {
                new_triangles_count+=(radial_segments*2)*2;
            }
            this.triangles=new List<YTriangleIndexed>(new_triangles_count);
            float path_division=path_segments;
            float radial_division=radial_segments;
            
            YVector rv=new YVector(0,0,0,0);
            YVector lv=new YVector(0,0,0,0);
            YVector p=new YVector(0,0,0,0);
            
            YVector[] row=new YVector[radial_segments+1];
            YVector[] old_row=new YVector[radial_segments+1];

            int[] row_indices=new int[radial_segments+1];
            int[] old_row_indices=new int[radial_segments+1];
            
            for (int path_i=0;path_i<path_segments;path_i++)//go through the path segments
            {
                //positions on the path
                float along_path_past=((float)path_i)/path_division;//cross section start point. similar to w, but with lower limit of 0
                // Points a quarter step behind and a quarter step ahead give a central-difference
                // tangent; for the first ring the backward point lies before u_from.
                float along_path_cross=((float)path_i-0.25f)/path_division;//cross section position
                float along_path_future=((float)path_i+0.25f)/path_division;//the view forward point to calculate distance, column or row, whatever. Assume this is going to be a track

                //get the path position first
                
                float u=u_from+(u_to-u_from)*along_path_past;
                float radius_u=radius_u_from+(radius_u_to-radius_u_from)*along_path_past;
                // The radius is the x of radius_linear at its own parameter, interpolated between
                // radius_u_from and radius_u_to.
                float radius_size=radius_linear.Get_Linear_Spline(radius_u).x;

                YVector pos=spline.Get_Spline_CTMLf(u);//position on the path itself
                YVector prev_to=spline.Get_Spline_CTMLf(u_from+(u_to-u_from)*along_path_cross);
                YVector next_to=spline.Get_Spline_CTMLf(u_from+(u_to-u_from)*along_path_future);
                //the direction vector
                YVector goto_vector=next_to.Sub_XYZ(prev_to);
                YVector pv=goto_vector.Normalize_3D();//view tangent
                // The tangent crossed with vector_up gives the direction perpendicular to both;
                // the ring starts there and is swept by rotating it around the tangent.
                YVector pv2=pv.Cross_3D(vector_up);
                YVector bv=pv2.Normalize_3D();//binormal
                
                YVector nv=bv;
                // Twists each ring by an offset interpolated along the path; with 4 radial
                // segments and no twist, vertices sit at angles 0, π/2, π and 3π/2.
                float angle_add=angle_add_from+(angle_add_to-angle_add_from)*along_path_past;
                //build current row which is a circle normal to the path
                for (int radial_i=0;radial_i<radial_segments;radial_i++)//rotate along the normal
                {
                    float along_circle=((float)radial_i)/radial_division;//for rotation
                    //rotate around the pv vector (the local track normal)
                    double angle=2.0*Math.PI*along_circle+angle_add;
                    YVector v_rot=nv.Rotate_Around_Axis_3D(pv,(float)angle);

                    // The unit direction from the ring centre is kept as the vertex normal, and
                    // the scaled copy gives the offset from the path point.
                    YVector v_rotn=v_rot.Normalize_3D();
                    YVector v_rots=v_rotn.Scale(radius_size);

                    row[radial_i]=v_rots;
                    //add vertex
                    YVertex v=new YVertex();
                    
                    v.position=row[radial_i].Add_XYZ(pos);
                    
                    // Texture u runs along the path and v around the ring, both in [0,1).
                    v.texture.Set(along_path_past,along_circle,0f,0f);
                    v.color.Set_One();
                    v.normal=v_rotn;
                    v.weight=1.0f;
                    // The index is taken before Add, so each ring slot maps to its position in the
                    // vertex list.
                    row_indices[radial_i]=this.vertices.Count;
                    this.vertices.Add(v);

                }
                //need to add one extra row (copy of the first element)
                row[row.Length-1]=row[0];//copy of the first element
                row_indices[row_indices.Length-1]=row_indices[0];
                // The first ring has no predecessor, so faces start with the second ring.
                if (path_i>0)//
                {
                    //build with the two circles
                    //go through and generate face // mesh
                    for (int radial_i=0;radial_i<radial_segments;radial_i++)
                    {
                        YTriangleIndexed t=new YTriangleIndexed();
                        // Triangles (old i, old i+1, new i+1) and (new i+1, new i, old i) split
                        // each quad along the diagonal from old i to new i+1. With 4 radial
                        // segments and rings 0..3 and 4..7, quad 3 gives (3,0,4) and (4,7,3).
                        t.a_index=old_row_indices[radial_i];
                        t.b_index=old_row_indices[radial_i+1];
                        t.c_index=row_indices[radial_i+1];
                        
                        this.triangles.Add(t);
                        
                        t.a_index=row_indices[radial_i+1];
                        t.b_index=row_indices[radial_i];
                        t.c_index=old_row_indices[radial_i];
                        
                        this.triangles.Add(t);
                        
                    }
                    
                }
                
                //copy to old
                for (int a=0;a<old_row.Length;a++)
                {
                    old_row[a]=row[a];
                    
                }
                //copy row indices, to use in the next row making
                for (int a=0;a<old_row_indices.Length;a++)
                {
                    // This copy must come after the faces are built, since they read the previous
                    // ring's indices.
                    old_row_indices[a]=row_indices[a];
                    
                }
            }
        }
        catch(Exception e)
        {
           throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
}
