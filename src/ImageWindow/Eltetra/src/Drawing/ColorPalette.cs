using System.Drawing;

namespace Eltetra
{

public class ColorPalette
{
	/// <summary>
	/// Fixed at 256 entries; OnPaint reads every index, so it must not shrink.
	/// </summary>
	public Color[] colors = new Color[256];
} // EOF ColorPalette
} // EOF namespace
