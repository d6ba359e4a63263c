/// <summary>
/// Holds a leaf's position, three direction vectors, size and time span.
/// </summary>
public class Universe_Leaf
{
	public YVector position;
	public YVector direction;
	public YVector cross;
	public YVector depth;

	public float start_time;
	public float final_time = 1.0f;
	public float size = 1.0f;
}
