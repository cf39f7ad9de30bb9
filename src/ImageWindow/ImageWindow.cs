/*
 * Reads only the TGA header of the given file and turns its fields into one auto-sized label, then
 * draws the palette below that label on paint; an exception while reading becomes the label text
 * instead.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Eltetra;

namespace ImageWindow2
{

// Shows a TGA file's header, and its palette as a 16 x 16 grid
public class ImageWindow : Form
{
	Targa.Header header;
	Label label = new Label();

	public ImageWindow(string path)
	{
		Text = path;
		ClientSize = new Size(320, 340);
		label.AutoSize = true;
		try
		{
			using (FileStream f = new FileStream(path, FileMode.Open, FileAccess.Read))
				header = Targa.read_header(f);
			label.Text = string.Format("{0} x {1}\n{2} bits per pixel\ntop-down: {3}\ncompressed: {4}\nindexed: {5}\ngrayscale: {6}\npalette: {7}\nmask: {8}",
				header.w, header.h, header.bpp, header.bTopDown, header.bCompressed, header.bIndexed, header.bGrayscale, header.bHasPalette, header.bHasMask);
		}
		catch (Exception e)
		{
			label.Text = e.Message;
		}
		Controls.Add(label);
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint(e);
		if (header == null || !header.bHasPalette)
			return;
		// Cell i sits at column i % 16 and row i / 16 on a 12-pixel pitch with 11-pixel squares,
		// so i = 17 lands at x 20 in the second row.
		for (int i = 0; i < 256; i++)
			using (SolidBrush brush = new SolidBrush(header.palette.colors[i]))
				e.Graphics.FillRectangle(brush, 8 + (i % 16) * 12, label.Bottom + 8 + (i / 16) * 12, 11, 11);
	}
} // EOF ImageWindow
} // EOF namespace
