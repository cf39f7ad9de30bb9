using System;
using System.IO;

namespace Eltetra
{

public static class File
{
	// Low byte first, as TGA stores them
	public static void Read(FileStream f, out UInt16 v)
	{
		int lo = f.ReadByte();
		v = (UInt16)(lo | (f.ReadByte() << 8));
	}

	public static void Read(FileStream f, out short v)
	{
		UInt16 u;
		Read(f, out u);
		// Reinterprets the bits unchecked, so 0xFFFF becomes -1.
		v = (short)u;
	}
} // EOF File
} // EOF namespace
