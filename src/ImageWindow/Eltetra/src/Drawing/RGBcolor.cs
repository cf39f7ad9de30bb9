namespace Eltetra
{

public class RGBcolor
{
	public float r, g, b;	// 0..1

	/// <summary>
	/// Overwrites all three channels and does no clamping to 0..1.
	/// </summary>
	public void set(float r, float g, float b)
	{
		this.r = r;
		this.g = g;
		this.b = b;
	}
} // EOF RGBcolor
} // EOF namespace
