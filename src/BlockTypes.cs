namespace Arkanoid
{
	/// <summary>
	/// SKELETON: the block types
	/// </summary>
	public class BlockTypes
	{
	}
}
