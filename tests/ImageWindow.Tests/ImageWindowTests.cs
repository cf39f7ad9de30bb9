/*
 * Writes TGA files with Tga.write, opens an ImageWindow on each and checks its label text,
 * including a refusal message, plus the usage line Main prints with no argument.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ImageWindow2;
using Xunit;

public class ImageWindowTests
{
	/// <summary>
	/// Single() fails the test unless the window holds exactly one label.
	/// </summary>
	static string label(string path)
	{
		using (var w = new ImageWindow(path))
			return w.Controls.OfType<Label>().Single().Text;
	}

	[Fact]
	public void shows_size_and_depth()
	{
		string text = label(Tga.write(0, 0, 2, 0, 0, 3, 2, 24, 0, new byte[18]));
		Assert.Contains("3 x 2", text);
		Assert.Contains("24 bits per pixel", text);
	}

	[Fact]
	public void shows_the_refusal()
	{
		Assert.Equal("bad pixel depth", label(Tga.write(0, 0, 2, 0, 0, 1, 1, 12, 0, new byte[3])));
	}

	[Fact]
	public void no_argument_prints_usage()
	{
		var old = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		typeof(ImageWindow).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
		Console.SetOut(old);
		Assert.Equal("usage: ImageWindow file.tga", output.ToString().Trim());
	}
}
