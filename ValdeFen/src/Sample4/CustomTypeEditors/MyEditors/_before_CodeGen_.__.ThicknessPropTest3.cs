/*
 * Chooses which thickness member to show; the default, 0, is All.
 */
namespace Sample4.CustomTypeEditors.MyEditors {
	public enum ThicknessDisplayMember
	{
		All = 0,
		Left = 1,
		Top = 2,
		Right = 3,
		Bottom = 4,
	}
}
