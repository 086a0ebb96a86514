/*
 * Chooses which point coordinate to show, or None (0).
 */
namespace Sample4.CustomTypeEditors.MyEditors {
	public enum PointDisplayMember
	{
		None = 0,
		X = 1,
		Y = 2,
	}
}
