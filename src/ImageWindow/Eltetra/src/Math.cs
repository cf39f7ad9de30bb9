namespace Eltetra
{

public static class Math
{
	// 0..255 to 0..1
	public static float normalizeByte(byte b)
	{
		// Float division: 255 gives exactly 1, and 51 gives 0.2.
		return b / 255.0f;
	}
} // EOF Math
} // EOF namespace
