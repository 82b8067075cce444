namespace torneTec.Common.BasicDotNetControls {
	/// <summary>
	/// Anchor type of the ToolboxBitmap attributes: their icons are looked up in this assembly.
	/// </summary>
	internal class DSResourceFinder {
	}
}
