/*
 * Reads OBJ-format text into an OBJLibrary of vertices, normals and texture positions, which is
 * shared by every OBJMesh parsed from that text. Each mesh stores only triangle faces whose
 * corners refer into the library lists by 1-based index. Load_OBJ_String fills the library and the
 * meshes in a single pass over the lines. Resolve_Triangle_By_Index turns a stored face back into
 * a YTriangle. Add_Triange goes the other way: it appends a triangle's corners to the library,
 * optionally reusing equal vertices, and records the resulting indices as a face.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace JALDENOR
{
	/// <summary>
	/// A library vertex: a position and a color, with no texture or normal data.
	/// </summary>
	public struct Vertex
	{
		public YVector position;
		public YVector color;

		/// <summary>
		/// Compares x, y and z of the position and of the color with exact float equality and
		/// ignores both w components. A NaN component never compares equal, so such a vertex never
		/// matches, not even itself.
		/// </summary>
		public bool is_The_Same_XYZ_RGB( Vertex other_vertex )
		{
			if ( this.position.x != other_vertex.position.x )
			{
				return( false );
			}

			if ( this.position.y != other_vertex.position.y )
			{
				return( false );
			}

			if ( this.position.z != other_vertex.position.z )
			{
				return( false );
			}

			if ( this.color.x != other_vertex.color.x )
			{
				return( false );
			}

			if ( this.color.y != other_vertex.color.y )
			{
				return( false );
			}

			if ( this.color.z != other_vertex.color.z )
			{
				return( false );
			}

			return( true );
		}
	}

	/// <summary>
	/// Indices of one face corner into the library lists. Resolve_Triangle_By_Index treats any
	/// value of 0 or below as absent, so a corner can omit the texture or the normal.
	/// </summary>
	public struct Face_References
	{
		public int vertex_index;
		public int normal_index;
		public int texture_index;

		/// <summary>
		/// Puts every index into the absent state.
		/// </summary>
		public void Reset()
		{
			this.vertex_index = 0;
			this.normal_index = 0;
			this.texture_index = 0;
		}
	}

	/// <summary>
	/// One triangle: three corners, each given as library indices.
	/// </summary>
	public struct Triangle_Face
	{
		public Face_References a_indices;
		public Face_References b_indices;
		public Face_References c_indices;

		public void Reset()
		{
			this.a_indices.Reset();
			this.b_indices.Reset();
			this.c_indices.Reset();
		}
	}

	/// <summary>
	/// Vertex, normal and texture lists shared by all meshes of an OBJObject. Faces address these
	/// lists by position, so removing or reordering entries breaks the faces that point at them.
	/// </summary>
	public class OBJLibrary
	{
		public List<Vertex> vertices;
		public List<Normal> normals;
		public List<Texture_Position> texture_positions;

		public OBJLibrary()
		{
			try
			{
				this.vertices = new List<Vertex>();
				this.normals = new List<Normal>();
				this.texture_positions = new List<Texture_Position>();
			}
            catch( Exception e )
			{
                throw new Exception(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name + "() - failed\n" + e.Message);
            }
        }

		~OBJLibrary()
		{
			try
			{
                Clear();

				vertices = null;
				normals = null;
				texture_positions = null;
            }
            catch( Exception e )
			{
                throw new Exception(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name + "() - failed\n" + e.Message);
            }
        }

		public void Clear()
		{
			try
			{
				this.vertices.Clear();
				this.normals.Clear();
				this.texture_positions.Clear();
            }
            catch( Exception e )
			{
                throw new Exception(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name + "() - failed\n" + e.Message);
            }
        }

		/// <summary>
		/// Returns the 0-based position of the vertex in vertices. With is_indexed set, it first
		/// scans linearly for an equal vertex (see is_The_Same_XYZ_RGB) and returns the first
		/// match. Otherwise, or when nothing matches, it appends the vertex. Example: when vertices
		/// already holds A and B, adding a copy of B with is_indexed returns 1 and leaves the count
		/// at 2; without is_indexed it returns 2.
		/// </summary>
		public int Add_Vertex( Vertex vertex, bool is_indexed )
		{
			if ( is_indexed == true )
			{
				for ( int n = 0; n < this.vertices.Count; n++ )
				{
					Vertex compare_vertex = this.vertices[n];

					if ( vertex.is_The_Same_XYZ_RGB( compare_vertex ) == true )
					{
						return( n );
					}
				}
			}

			this.vertices.Add( vertex );
			return( this.vertices.Count - 1 );
		}
	}

	/// <summary>
	/// A named group of triangle faces. The faces hold indices into library_reference rather than
	/// vertex data.
	/// </summary>
	public class OBJMesh
	{
		public string name;
		public string data;

		/// <summary>
		/// Set by a "usemtl" line that follows this mesh's "o" line. Stays null when no such line
		/// appears; a later "usemtl" overwrites an earlier one.
		/// </summary>
		public string material_name { get; set; }

		/// <summary>
		/// The same OBJLibrary instance is passed to every mesh of one OBJObject, so all of them
		/// index into the same lists.
		/// </summary>
		public OBJLibrary library_reference;
		public List<Triangle_Face> triangle_faces;

		public OBJMesh( string name, OBJLibrary library )
		{
			try
			{
				this.name = name;
				this.library_reference = library;
				this.triangle_faces = new List<Triangle_Face>();
				this.material_name = null;
            }
            catch( Exception e )
			{
                throw new Exception(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name + "() - failed\n" + e.Message);
            }
        }

		~OBJMesh()
		{
			try
			{
				Clear();

				triangle_faces = null;
            }
            catch( Exception e )
			{
                throw new Exception(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name + "() - failed\n" + e.Message);
            }
        }

		public void Clear()
		{
			try
			{
				this.triangle_faces.Clear();
			}
			catch ( Exception e )
			{
				throw new Exception( this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name + "() - failed\n" + e.Message );
			}
		}

		public int Count()
		{
			return( this.triangle_faces.Count );
		}

		/// <summary>
		/// Builds a YTriangle by copying library data into each corner, with position and color
		/// from vertices, texture from uvw and normal from the normal vector. An index of 0 or
		/// below leaves that part of the corner at its default value. Stored indices are 1-based,
		/// so each lookup subtracts one: vertex_index 3 reads vertices[2]. An index larger than the
		/// list throws from the List indexer, and triangle_index must be a valid face position.
		/// </summary>
		public YTriangle Resolve_Triangle_By_Index( int triangle_index )
		{
			Triangle_Face triangle_face = this.triangle_faces[triangle_index];
			YTriangle result;
			result = new YTriangle();

			if ( triangle_face.a_indices.vertex_index > 0 )
			{
				Vertex vrtx = this.library_reference.vertices[ triangle_face.a_indices.vertex_index - 1 ];
				result.a.position = vrtx.position;
				result.a.color = vrtx.color;
			}

			if ( triangle_face.a_indices.texture_index > 0 )
			{
				Texture_Position txtr = this.library_reference.texture_positions[ triangle_face.a_indices.texture_index - 1 ];
				result.a.texture = txtr.uvw;
			}

			if ( triangle_face.a_indices.normal_index > 0 )
			{
				Normal nrml = this.library_reference.normals[ triangle_face.a_indices.normal_index - 1 ];
				result.a.normal = nrml.vector;
			}

			if ( triangle_face.b_indices.vertex_index > 0 )
			{
				Vertex vrtx = this.library_reference.vertices[ triangle_face.b_indices.vertex_index - 1 ];
				result.b.position = vrtx.position;
				result.b.color = vrtx.color;
			}

			if ( triangle_face.b_indices.texture_index > 0 )
			{
				Texture_Position txtr = this.library_reference.texture_positions[ triangle_face.b_indices.texture_index - 1 ];
				result.b.texture = txtr.uvw;
			}

			if ( triangle_face.b_indices.normal_index > 0 )
			{
				Normal nrml = this.library_reference.normals[ triangle_face.b_indices.normal_index - 1 ];
				result.b.normal = nrml.vector;
			}

			if ( triangle_face.c_indices.vertex_index > 0 )
			{
				Vertex vrtx = this.library_reference.vertices[ triangle_face.c_indices.vertex_index - 1 ];
				result.c.position = vrtx.position;
				result.c.color = vrtx.color;
			}

			if ( triangle_face.c_indices.texture_index > 0 )
			{
				Texture_Position txtr = this.library_reference.texture_positions[ triangle_face.c_indices.texture_index - 1 ];
				result.c.texture = txtr.uvw;
			}

			if ( triangle_face.c_indices.normal_index > 0 )
			{
				Normal nrml = this.library_reference.normals[ triangle_face.c_indices.normal_index - 1 ];
				result.c.normal = nrml.vector;
			}

			return( result );
		}

		/// <summary>
		/// Stores only the position and color of each corner in the library. Texture and normal
		/// indices stay 0, so resolving the face later gives default textures and normals.
		/// Add_Vertex returns a 0-based position and one is added to it, so the face matches the
		/// 1-based convention used by Resolve_Triangle_By_Index.
		/// </summary>
		public void Add_Triange( YTriangle triangle, bool is_textures, bool is_normals, bool is_indexed )
		{
			try
			{
				Triangle_Face face;
				face = new Triangle_Face();
				face.Reset();

				// face indices are 1-based, 0 means "not set"
				Vertex a;
				a = new Vertex();
				a.position = triangle.a.position;
				a.color = triangle.a.color;
				face.a_indices.vertex_index = library_reference.Add_Vertex( a, is_indexed ) + 1;

				Vertex b;
				b = new Vertex();
				b.position = triangle.b.position;
				b.color = triangle.b.color;
				face.b_indices.vertex_index = library_reference.Add_Vertex( b, is_indexed ) + 1;

				Vertex c;
				c = new Vertex();
				c.position = triangle.c.position;
				c.color = triangle.c.color;
				face.c_indices.vertex_index = library_reference.Add_Vertex( c, is_indexed ) + 1;

				// The face is appended only after all three vertices are in the library. If one of
				// them fails, the vertices already added stay there without any face using them.
				this.triangle_faces.Add( face );
            }
            catch( Exception e )
			{
                throw new Exception(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name + "() - failed\n" + e.Message);
            }
        }
	}

	/// <summary>
	/// The top of a parsed OBJ model: one shared library plus the meshes that index into it.
	/// </summary>
	public class OBJObject
	{
		public OBJLibrary library{ get; set; }
		public List<OBJMesh> meshes{ get; set; }

		public OBJObject()
		{
			try
			{
				this.library = new OBJLibrary();
				this.meshes = new List<OBJMesh>();
			}
            catch( Exception e )
			{
                throw new Exception(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name + "() - failed\n" + e.Message);
            }
        }

		~OBJObject()
		{
		}

		/// <summary>
		/// Empties the library lists and drops every mesh. Faces that existed before therefore
		/// point at nothing.
		/// </summary>
		public void Clear()
		{
			try
			{
				this.library.Clear();
				this.meshes.Clear();
            }
            catch( Exception e )
			{
                throw new Exception(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name + "() - failed\n" + e.Message);
            }
        }

		/// <summary>
		/// Every number the loader reads goes through this conversion. Indices are then truncated
		/// with an int cast, so "2.9" becomes index 2.
		/// </summary>
		public double String_To_Double( string value )
		{
			return( YVector.StringToFloatInvariantD( value, System.Double.NaN ) );
		}

		/// <summary>
		/// Splits one face token on "/". Input with one part gives only a vertex index. Two parts
		/// give a vertex index plus either a normal or a texture index, depending on use_normals.
		/// Three parts give vertex, texture and normal, and the texture part may be empty. Example:
		/// "3//5" splits into "3", "" and "5", giving vertex 3, texture 0 and normal 5. Any other
		/// number of parts leaves all three indices at 0.
		/// </summary>
		public Face_References Decode_Face_Triplet( string s, bool use_normals )
		{
			Face_References result;

			result = new Face_References();
			result.vertex_index = 0;
			result.normal_index = 0;
			result.texture_index = 0;

			string[] parts = s.Split( "/" );

			if ( parts.Length == 1 )
			{
				result.vertex_index = (int) String_To_Double( parts[0] );
			}

			if ( parts.Length == 2 )
			{
				if ( use_normals == true )
				{
					result.vertex_index = (int) String_To_Double( parts[0] );
					result.normal_index = (int) String_To_Double( parts[1] );
				}
				else
				{
					result.vertex_index = (int) String_To_Double( parts[0] );
					result.texture_index = (int) String_To_Double( parts[1] );
				}
			}

			// An empty middle part is skipped so that the texture index stays 0 (absent) instead
			// of being parsed from "".
			if ( parts.Length == 3 )
			{
				result.vertex_index = (int) String_To_Double( parts[0] );

				if ( parts[1] != "" )
				{
					result.texture_index = (int) String_To_Double( parts[1] );
				}

				result.normal_index = (int) String_To_Double( parts[2] );
			}

			return( result );
		}

		/// <summary>
		/// Replaces all content with the model parsed from obj_string. Keywords match
		/// case-insensitively. Vertices, normals and texture positions go into the shared library
		/// in file order, so the 1-based indices in "f" lines line up with them directly. Faces are
		/// kept only after an "o" line has opened a mesh.
		/// </summary>
		public void Load_OBJ_String( string obj_string )
		{
			try
			{
				Clear();

				OBJMesh current_mesh = null;
				// Lines are split on "\n" only.
				string[] lines = obj_string.Split( "\n" );
				bool is_textures_defined = false;

				for ( int n=0; n<lines.Length; n++ )
				{
					string line = lines[n];

					if ( line.Length > 0 )
					{
						// Each double space is replaced by a single space before the line is split
						// on spaces.
						string[] parts = line.Replace( "  ", " " ).Split( " " );

						// A line with fewer than two tokens, such as a bare keyword, is ignored.
						if ( parts.Length > 1 )
						{
							if ( parts[0].ToLower() == "usemtl" && current_mesh != null )
							{
								current_mesh.material_name = parts[1];
							}

							// Each "o" starts a new mesh with a lower-cased name. All following
							// faces and "usemtl" lines apply to this mesh until the next "o".
							if ( parts[0].ToLower() == "o" )
							{
								current_mesh = new OBJMesh( parts[1].ToLower(), this.library );
								this.meshes.Add( current_mesh );
							}

							// Needs at least x, y and z. Five tokens add a position w. Exactly
							// seven tokens read the last three as the RGB color. Any other count
							// keeps the default white color, with alpha 1.
							if ( parts[0].ToLower() == "v" && parts.Length >= 4 )
							{
								Vertex vertex;
								vertex = new Vertex();
								vertex.color.x = 1.0f;
								vertex.color.y = 1.0f;
								vertex.color.z = 1.0f;
								vertex.color.w = 1.0f;
								vertex.position.x = (float) String_To_Double( parts[1] );
								vertex.position.y = (float) String_To_Double( parts[2] );
								vertex.position.z = (float) String_To_Double( parts[3] );
								if ( parts.Length == 5 )
								{
									vertex.position.w = (float) String_To_Double( parts[4] );
								}
								if ( parts.Length == 7 )
								{
									vertex.color.x = (float) String_To_Double( parts[4] );
									vertex.color.y = (float) String_To_Double( parts[5] );
									vertex.color.z = (float) String_To_Double( parts[6] );
								}

								// Added directly rather than through Add_Vertex, so duplicate
								// positions stay separate. This keeps each vertex's index equal to
								// its order in the file.
								this.library.vertices.Add( vertex );
							}

							// The normal's w is set to 0.
							if ( parts[0].ToLower() == "vn" && parts.Length >= 4 )
							{
								Normal normal;
								normal = new Normal();
								normal.vector.x = (float) String_To_Double( parts[1] );
								normal.vector.y = (float) String_To_Double( parts[2] );
								normal.vector.z = (float) String_To_Double( parts[3] );
								normal.vector.w = 0.0f;

								this.library.normals.Add( normal );
							}

							// Only u and v are read; z and w are set to 0.
							if ( parts[0].ToLower() == "vt" && parts.Length >= 3 )
							{
								// Once any "vt" line has been seen, two-part face tokens on later
								// lines are read as vertex/texture rather than vertex/normal. A
								// face before the first "vt" line is read the other way.
								is_textures_defined = true;
								Texture_Position vt;
								vt = new Texture_Position();
								vt.uvw.x = (float) String_To_Double( parts[1] );
								vt.uvw.y = (float) String_To_Double( parts[2] );
								vt.uvw.z = 0.0f;
								vt.uvw.w = 0.0f;

								this.library.texture_positions.Add( vt );
							}

							// Only faces with exactly three corners are kept; faces with four or
							// more corners and faces that appear before any "o" line are skipped.
							// Indices are stored as written in the file, which is already 1-based.
							if ( current_mesh != null && parts[0].ToLower() == "f" && parts.Length == 4 )
							{
								Triangle_Face triangle;
								triangle = new Triangle_Face();
								triangle.a_indices = Decode_Face_Triplet( parts[1], !is_textures_defined );
								triangle.b_indices = Decode_Face_Triplet( parts[2], !is_textures_defined );
								triangle.c_indices = Decode_Face_Triplet( parts[3], !is_textures_defined );

								current_mesh.triangle_faces.Add( triangle );
							}
						}
					}
				}
            }
            catch( Exception e )
			{
                throw new Exception(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name + "() - failed\n" + e.Message);
            }
        }

		public string Save_OBJ_String()
		{
			string result = "";

			return( result );
		}

		public int Count()
		{
			return( this.meshes.Count );
		}
	}
}
