/*
 * Renders a CCustomListBox hosted in a shown form to a bitmap and checks pixels: icon placement
 * and text offset per row, the silver fill of selected rows while a text box holds focus,
 * invalidation of selected rows on focus changes, and that item height follows the font. The
 * constructor builds a fresh form for each test with one red 8×8 image and three WWWW rows: an
 * icon item, an item with index -1 and a plain string. Dispose tears the form down.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

// Mono's WinForms is not thread-safe.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CustomListBox.Tests
{
	public class CCustomListBoxTests : IDisposable
	{
		private Form form;
		private CCustomListBox listBox;
		private TextBox textBox;

		public CCustomListBoxTests()
		{
			ImageList imageList = new ImageList();
			imageList.ImageSize = new Size(8, 8);
			Bitmap square = new Bitmap(8, 8);
			using(Graphics graphics = Graphics.FromImage(square))
			{
				graphics.Clear(Color.Red);
			}
			imageList.Images.Add(square);

			this.listBox = new CCustomListBox();
			this.listBox.ImageList = imageList;
			this.listBox.SetBounds(0, 0, 200, 120);
			// With an 8-pixel icon, this row's text is expected 8 to 12 pixels in, while rows 1
			// and 2 are expected to start 0 to 3 pixels in.
			this.listBox.Items.Add(new CListBoxItem(new ListItem("WWWW", "1", "1", "t"), 0));
			this.listBox.Items.Add(new CListBoxItem(new ListItem("WWWW", "1", "2", "t"), -1));
			this.listBox.Items.Add("WWWW");
			this.textBox = new TextBox();
			this.textBox.SetBounds(0, 130, 200, 20);
			this.form = new Form();
			this.form.Controls.Add(this.listBox);
			this.form.Controls.Add(this.textBox);
			this.form.Show();
			// Processes pending messages so that showing and layout of the form are handled before
			// a test reads rectangles or focus.
			Application.DoEvents();
		}

		public void Dispose()
		{
			this.form.Dispose();
		}

		private Bitmap Draw()
		{
			Application.DoEvents();
			Bitmap bitmap = new Bitmap(this.listBox.Width, this.listBox.Height);
			this.listBox.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
			return bitmap;
		}

		private static bool IsDark(Color color)
		{
			// A pixel counts as text only if all three channels are below 100; red icon pixels (R
			// 255) and silver fill (192 each) both fail, so neither is taken for text.
			return color.R < 100 && color.G < 100 && color.B < 100;
		}

		// Leftmost column of the row holding a dark (text) pixel.
		private int TextLeft(Bitmap bitmap, int index)
		{
			Rectangle row = this.listBox.GetItemRectangle(index);
			// Scans column by column, so the first hit is the leftmost dark pixel; the result is
			// relative to the row's left edge, or -1 when the row has no dark pixel.
			for(int x = row.Left; x < row.Right; x++)
			{
				for(int y = row.Top; y < row.Bottom; y++)
				{
					if(IsDark(bitmap.GetPixel(x, y)))
					{
						return x - row.Left;
					}
				}
			}
			return -1;
		}

		[Fact]
		public void IconRowDrawsIconThenTextAndMinusOneRowStartsAtLeftEdge()
		{
			Bitmap bitmap = this.Draw();
			Rectangle row = this.listBox.GetItemRectangle(0);
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(row.Left + 1, row.Top + 1).ToArgb());
			Assert.InRange(this.TextLeft(bitmap, 0), 8, 12);
			Assert.InRange(this.TextLeft(bitmap, 1), 0, 3);
		}

		[Fact]
		public void PlainItemIsDrawnAsTextAndItemTextIsDisplay()
		{
			Bitmap bitmap = this.Draw();
			Assert.InRange(this.TextLeft(bitmap, 2), 0, 3);
			Assert.Equal("WWWW", this.listBox.GetItemText(this.listBox.Items[0]));
			this.listBox.Items.Add(new CListBoxItem(new ListItem("Display", "1", "3", "t"), 0));
			Assert.Equal(3, this.listBox.FindString("Disp"));
			// With no image list, every row is still drawn as text.
			this.listBox.ImageList = null;
			bitmap = this.Draw();
			Assert.InRange(this.TextLeft(bitmap, 0), 0, 3);
			Assert.InRange(this.TextLeft(bitmap, 2), 0, 3);
		}

		[Fact]
		public void SelectedRowsAreSilverWithBlackTextWithoutFocus()
		{
			this.listBox.SetSelected(0, true);
			this.listBox.SetSelected(1, true);
			this.listBox.SetSelected(2, true);
			this.textBox.Focus();
			Assert.False(this.listBox.ContainsFocus);
			Bitmap bitmap = this.Draw();
			for(int index = 0; index < 3; index++)
			{
				Rectangle row = this.listBox.GetItemRectangle(index);
				// Samples 20 pixels in from the row's right edge, well past the short WWWW text,
				// so the pixel shows the row's background fill rather than a glyph.
				Assert.Equal(Color.Silver.ToArgb(), bitmap.GetPixel(row.Right - 20, row.Top + row.Height / 2).ToArgb());
				Assert.NotEqual(-1, this.TextLeft(bitmap, index));
			}
			Rectangle iconRow = this.listBox.GetItemRectangle(0);
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(iconRow.Left + 1, iconRow.Top + 1).ToArgb());
			Assert.InRange(this.TextLeft(bitmap, 0), 8, 12);
		}

		[Fact]
		public void FocusChangesInvalidateEachSelectedRow()
		{
			this.listBox.SetSelected(0, true);
			this.listBox.SetSelected(1, true);
			this.textBox.Focus();
			Application.DoEvents();
			List<Rectangle> invalidated = new List<Rectangle>();
			// Records every rectangle invalidated from this point on, so the asserts can check
			// that each selected row's rectangle is among them after focus moves.
			this.listBox.Invalidated += delegate(object sender, InvalidateEventArgs e) { invalidated.Add(e.InvalidRect); };
			this.listBox.Focus();
			Application.DoEvents();
			Assert.Contains(this.listBox.GetItemRectangle(0), invalidated);
			Assert.Contains(this.listBox.GetItemRectangle(1), invalidated);
			invalidated.Clear();
			this.textBox.Focus();
			Application.DoEvents();
			Assert.Contains(this.listBox.GetItemRectangle(0), invalidated);
			Assert.Contains(this.listBox.GetItemRectangle(1), invalidated);
		}

		[Fact]
		public void ItemHeightFollowsFont()
		{
			Assert.Equal(this.listBox.Font.Height, this.listBox.ItemHeight);
			this.listBox.Font = new Font(this.listBox.Font.FontFamily, 24);
			Assert.Equal(this.listBox.Font.Height, this.listBox.ItemHeight);
		}
	}
}
