/*
 * Wrappers that each hold one YVector, for an OBJ normal and an OBJ texture coordinate.
 */
namespace JALDENOR
{
	public struct Normal
	{
		public YVector vector;
	}
	public struct Texture_Position
	{
		public YVector uvw;
	}
}
