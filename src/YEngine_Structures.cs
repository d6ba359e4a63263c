/// <summary>
/// Plain data structs: a triangle corner with position, texture, color and normal vectors, a
/// triangle of YVectorD_Pair corners, and a position with cross, direction and up vectors.
/// </summary>
public struct YEngineTriangleVertex
{
	public YVector position;
	public YVector texture;
	public YVector color;
	public YVector normal;	// unit vector
}

public struct YVectorD_Pair_Triangle
{
	public YVectorD_Pair a;
	public YVectorD_Pair b;
	public YVectorD_Pair c;
}

public struct YVector_Position_Cross_Direction
{
	public YVector position;
	public YVector cross;
	public YVector direction;
	public YVector up;
}
