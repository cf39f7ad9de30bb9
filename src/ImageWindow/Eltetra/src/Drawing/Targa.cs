/*
 * Reads the header of a TGA image file and turns raw little-endian pixel bytes into colours.
 * read_header walks the file from its start through the type bytes, colour map specification,
 * image size, pixel depth and descriptor, then the palette, and records where pixel data begins.
 * raw2color decodes one 16, 24 or 32 bit pixel and also decodes palette entries; depth reads only
 * the pixel depth byte.
 */
using System;
using System.IO;
using System.Drawing;

namespace Eltetra
{

public class Targa
{
	public class Header
	{
		public UInt64 dataOffset;	// #0 For getting back to pixel data only
		public int bpp;			// #1
		public Int32 w;					// #2
		public Int32 h;					// #3
		/// <summary>
		/// Set when descriptor bit 0x20 is on, meaning the first stored row is the top one.
		/// </summary>
		public bool bTopDown;			// #4	
		public bool bHasPalette;
		public bool bGrayscale;
		public bool bCompressed;
		public bool bIndexed;
		/// <summary>
		/// True for 32 bpp, or for 16 bpp when descriptor bit 0 is set.
		/// </summary>
		public bool bHasMask;
		public ColorPalette palette = new ColorPalette();
	}

	public static void raw2color(byte[] pPixel, int bpp, RGBcolor c)
	{
		switch (bpp)
		{
		case 16: 
			// Bits 10-14 are red, 5-9 green, 0-4 blue, each divided by 31 into 0..1; the top bit
			// is ignored, so 0x7FFF gives white.
			UInt16 pixel = (UInt16)((pPixel[1]<<8) + pPixel[0]);
			c.r = ((pixel & 0x007C00) >> 10) / 31.0f;
			c.g = ((pixel & 0x0003E0) >> 5) / 31.0f;
			c.b = (pixel & 0x00001F) / 31.0f;
			break;
		case 24:
		case 32:
			// Bytes are stored blue, green, red; a fourth alpha byte is not read.
			c.set(Math.normalizeByte(pPixel[2]), Math.normalizeByte(pPixel[1]), Math.normalizeByte(pPixel[0]));
			break;
		
		default: throw new Exception("enum error");
		} // case bpp
	}

	public static Color raw2color(byte[] pPixel, int offset, int bpp)
	{
		int r, g, b; 
		switch (bpp)
		{
		case 16:

			UInt16 pixel = (UInt16)((pPixel[offset+1]<<8) + pPixel[offset]);
			// Scaled to 0..255 and truncated, e.g. a 5-bit value of 16 gives 255*16/31 = 131.6, so
			// 131.
			r = (int)(255*(((pixel & 0x007C00) >> 10) / 31.0f));
			g = (int)(255*(((pixel & 0x0003E0) >> 5) / 31.0f));
			b = (int)(255*((pixel & 0x00001F) / 31.0f));
			
			break;
		case 24:
		case 32:
			r = pPixel[offset+2];
			g = pPixel[offset+1];
			b = pPixel[offset];
			break;
		
		default: throw new Exception("enum error");
		} // case bpp

		return Color.FromArgb(r,g,b);
	}

	public static Color raw2color(byte[] pPixel, int bpp)
	{
		return raw2color(pPixel, 0, bpp);
	}

	public static int depth(string fid)
	{
		using (FileStream file = new FileStream(fid, FileMode.Open, FileAccess.Read))
		{
			// Offset 16 holds the pixel depth; ReadByte returns -1 if the file is shorter.
			file.Seek(16, SeekOrigin.Begin);
			
			return file.ReadByte();
		}
	}

	public static Header read_header(FileStream f)
	{
		Header h = new Header();
		f.Seek(0, SeekOrigin.Begin);
		byte byte_val;
		
		byte IDlength = (byte)f.ReadByte();

		// Get Color Map type byte
		byte_val = (byte)f.ReadByte();
		h.bHasPalette = (1 == byte_val);

		// Get image type byte
		byte_val = (byte)f.ReadByte();
		int imagetype = byte_val;
		// Type codes: 1 indexed, 3 grayscale, 9 indexed run-length, 10 truecolor run-length.
		h.bCompressed = ((imagetype == 9) || (imagetype == 10));
		h.bIndexed = ((imagetype == 1) || (imagetype == 9));
		h.bGrayscale = (imagetype == 3);

		if (h.bIndexed && !h.bHasPalette)
			throw new Exception("indexed-color TGA has no palette");

		if (h.bGrayscale && h.bHasPalette)
			throw new Exception("type 3 TGA has palette");

		// check Color Map Specification

		short startIdx=0;
		short colorMapLength=0;
		byte csEntrySize=0;
		
		if (!h.bGrayscale)
		{
			File.Read(f, out startIdx);
			File.Read(f, out colorMapLength);
			if (colorMapLength > 256)
				throw new Exception("TGA palette too large");

			csEntrySize = (byte)f.ReadByte();
		}

		// Seeking to 12 skips the origin fields whether or not the colour map fields were read.
		f.Seek(12, SeekOrigin.Begin); // Go to the Image Specification 

		UInt16 w,h_;
		File.Read(f, out w);
		File.Read(f, out h_);

		// Pixel Depth
		byte_val = (byte)f.ReadByte();
		switch (byte_val)
		{
		case 8: 
		case 16: 
		case 24: 
		case 32: 
			h.bpp = byte_val; 
			break;
		default: throw new Exception("bad pixel depth");
		} // case bpp

		if (h.bHasPalette && h.bpp > 8)
			throw new Exception("paletted images greater than 8 bpp not supported");

		byte desc_byte = (byte)f.ReadByte();
		h.bTopDown = !(0 == (desc_byte & 0x20));
		h.bHasMask = false; // default

		if (h.bpp == 16)
		{
			h.bHasMask = !(0 == (desc_byte & 0x01));
		}

		// Skip to the Palette, if exists
		f.Seek(IDlength, SeekOrigin.Current);

		int palSizeInBytes, pixelSizeInBytes;

		pixelSizeInBytes = h.bpp / 8;

		if (h.bHasPalette)
		{
			byte[] csPixel = new byte[4];
			// Entry size in bits becomes bytes, e.g. 24-bit entries take 3 bytes decoded as blue,
			// green, red.
			palSizeInBytes = csEntrySize / 8;
			for (int i = 0; i < colorMapLength; i++)
			{
				f.Read(csPixel, 0, palSizeInBytes);
				h.palette.colors[i] = Targa.raw2color(csPixel, csEntrySize);
			}
		}
		else if (h.bGrayscale)
		{
			// Grayscale is handled as paletted with a 256-step gray ramp, so each 8-bit value
			// indexes its own gray.
			h.bHasPalette = true;
			for (int i = 0; i < 256; i++)
				h.palette.colors[i] = Color.FromArgb(i,i,i);
		}

		h.dataOffset = (UInt64)f.Position;
		if (!h.bCompressed)
		{
			// Computed in double so 65535*65535*4 does not overflow; compressed data has no fixed
			// size, so it is not checked.
			double dataSize;
			dataSize = w;
			dataSize *= h_;
			dataSize *= pixelSizeInBytes;

			if (dataSize + h.dataOffset > UInt32.MaxValue)
				throw new Exception("TGA files over 4 GB not supported");

			if (dataSize > (double)f.Length - (double)h.dataOffset)
				throw new Exception("TGA file does not have enough data");
		}

		h.w = w;
		h.h = h_;

		switch (h.bpp)
		{
		case 24:
		case 32:
			h.bHasMask = (32 == h.bpp);
			break;

		case 8:
			break;

		case 16:
			break;
		}
		
		return h;

	}
} // EOF Targa
} // EOF namespace
