/*
 * Builds small TGA files byte by byte and checks what Targa reads back: header fields, data
 * offset, palettes, refusal messages, file depth, and raw2color at 16, 24 and 32 bits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Eltetra;
using Xunit;

static class Tga
{
	// An 18-byte TGA header followed by rest (ID field, colour map, pixels)
	public static string write(byte idLength, byte cmapType, byte type, ushort cmapLength, byte cmapBits, ushort w, ushort h, byte bpp, byte desc, byte[] rest)
	{
		// Colour map start and image origin are written as zero; each 16-bit value goes low byte
		// first, so a width of 258 becomes 2, 1.
		var bytes = new List<byte> { idLength, cmapType, type, 0, 0, (byte)cmapLength, (byte)(cmapLength >> 8), cmapBits,
			0, 0, 0, 0, (byte)w, (byte)(w >> 8), (byte)h, (byte)(h >> 8), bpp, desc };
		bytes.AddRange(rest);
		string path = Path.GetTempFileName();
		System.IO.File.WriteAllBytes(path, bytes.ToArray());
		return path;
	}
}

public class TargaTests
{
	static Targa.Header read(string path)
	{
		using (var f = new FileStream(path, FileMode.Open, FileAccess.Read))
			return Targa.read_header(f);
	}

	[Fact]
	public void reads_true_colour_header_past_id_field()
	{
		// A 4-byte ID field moves the pixel data to 18 + 4 = 22, and descriptor 0x20 is the
		// top-down flag.
		var h = read(Tga.write(4, 0, 2, 0, 0, 258, 2, 24, 0x20, new byte[4 + 258 * 2 * 3]));
		Assert.Equal(new[] { 258, 2, 24 }, new[] { h.w, h.h, h.bpp });
		Assert.True(h.bTopDown);
		Assert.False(h.bHasPalette);
		Assert.Equal(22UL, h.dataOffset);
	}

	[Fact]
	public void reads_indexed_colour_map()
	{
		// Palette entries are stored blue, green, red, so 0, 0, 255 is red; two 3-byte entries put
		// the pixels at 18 + 6 = 24.
		var h = read(Tga.write(0, 1, 1, 2, 24, 1, 1, 8, 0, new byte[] { 0, 0, 255, 255, 0, 0, 1 }));
		Assert.True(h.bIndexed && h.bHasPalette);
		Assert.Equal(Color.FromArgb(255, 0, 0), h.palette.colors[0]);
		Assert.Equal(Color.FromArgb(0, 0, 255), h.palette.colors[1]);
		Assert.Equal(24UL, h.dataOffset);
	}

	[Fact]
	public void grayscale_gets_grey_ramp()
	{
		var h = read(Tga.write(0, 0, 3, 0, 0, 1, 1, 8, 0, new byte[1]));
		Assert.True(h.bGrayscale && h.bHasPalette);
		Assert.Equal(Color.FromArgb(200, 200, 200), h.palette.colors[200]);
	}

	/// <summary>
	/// Each image is 1 x 1; at 24 bits it needs 3 pixel bytes, so 2 is too few.
	/// </summary>
	[Theory]
	[InlineData(0, 2, 12, 3, "bad pixel depth")]
	[InlineData(0, 1, 8, 1, "indexed-color TGA has no palette")]
	[InlineData(0, 2, 24, 2, "TGA file does not have enough data")]
	public void refuses(byte cmapType, byte type, byte bpp, int pixelBytes, string message)
	{
		var e = Assert.Throws<Exception>(() => read(Tga.write(0, cmapType, type, 0, 0, 1, 1, bpp, 0, new byte[pixelBytes])));
		Assert.Equal(message, e.Message);
	}

	[Fact]
	public void depth_of_file()
	{
		Assert.Equal(32, Targa.depth(Tga.write(0, 0, 2, 0, 0, 1, 1, 32, 0, new byte[4])));
	}

	[Fact]
	public void raw2color_reads_bgr_and_16_bit_low_byte_first()
	{
		Assert.Equal(Color.FromArgb(30, 20, 10), Targa.raw2color(new byte[] { 10, 20, 30 }, 24));
		Assert.Equal(Color.FromArgb(30, 20, 10), Targa.raw2color(new byte[] { 0, 10, 20, 30, 255 }, 1, 32));
		// Bytes 0x00, 0x7C read as 0x7C00, setting bits 10 to 14, the full 5-bit red field, which
		// becomes 255.
		Assert.Equal(Color.FromArgb(255, 0, 0), Targa.raw2color(new byte[] { 0x00, 0x7C }, 16));
	}

	[Fact]
	public void raw2color_gives_floats()
	{
		var c = new RGBcolor();
		Targa.raw2color(new byte[] { 0, 51, 255 }, 24, c);
		Assert.Equal(new[] { 1f, 0.2f, 0f }, new[] { c.r, c.g, c.b });
		Targa.raw2color(new byte[] { 0x1F, 0x00 }, 16, c);
		Assert.Equal(new[] { 0f, 0f, 1f }, new[] { c.r, c.g, c.b });
	}

	[Fact]
	public void raw2color_refuses_unknown_depth()
	{
		Assert.Throws<Exception>(() => Targa.raw2color(new byte[4], 8));
		Assert.Throws<Exception>(() => Targa.raw2color(new byte[4], 8, new RGBcolor()));
	}
}
