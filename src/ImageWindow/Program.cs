/*
 * Prints usage when given no argument; otherwise it opens a window on the first argument's path.
 */
using System;
using System.Windows.Forms;

namespace ImageWindow2
{

static class Program
{
	[STAThread]
	static void Main(string[] args)
	{
		if (args.Length == 0)
		{
			Console.WriteLine("usage: ImageWindow file.tga");
			return;
		}
		Application.Run(new ImageWindow(args[0]));
	}
} // EOF Program
} // EOF namespace
