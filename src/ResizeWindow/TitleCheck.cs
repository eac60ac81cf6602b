/*
 * Defines four title check modes stored as int values zero through three.
 */
namespace ResizeWindow
{
	public enum TitleCheck : int
	{
		Equals = 0,
		EndsWith = 1,
		StartsWith = 2,
		Non = 3,
	}
}
