/*
 * Builds an image list of three solid 16×16 colour squares, fills a docked CCustomListBox with
 * three icon items, one item given image index -1 and a plain string, and shows it in a form above
 * a docked text box until the window is closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CustomListBox;

namespace Example
{
	/// <summary>
	/// Hosts a CCustomListBox with a few icon rows, a row without icon and a plain string item.
	/// </summary>
	public class Program
	{
		[STAThread]
		public static void Main()
		{
			ImageList imageList = new ImageList();
			imageList.ImageSize = new Size(16, 16);
			// Each colour's position in this array becomes its image index, so Red is 0, Green 1
			// and Blue 2, matching the indices passed to the items below.
			foreach(Color color in new Color[] {Color.Red, Color.Green, Color.Blue})
			{
				Bitmap square = new Bitmap(16, 16);
				using(Graphics graphics = Graphics.FromImage(square))
				{
					graphics.Clear(color);
				}
				imageList.Images.Add(square);
			}

			CCustomListBox listBox = new CCustomListBox();
			listBox.ImageList = imageList;
			listBox.Dock = DockStyle.Fill;
			listBox.Items.Add(new CListBoxItem(new ListItem("Red item", "1", "1", "colour"), 0));
			listBox.Items.Add(new CListBoxItem(new ListItem("Green item", "1", "2", "colour"), 1));
			listBox.Items.Add(new CListBoxItem(new ListItem("Blue item", "1", "3", "colour"), 2));
			listBox.Items.Add(new CListBoxItem(new ListItem("Item without icon", "1", "4", "none"), -1));
			listBox.Items.Add("Plain string item");

			TextBox textBox = new TextBox();
			textBox.Dock = DockStyle.Bottom;

			Form form = new Form();
			form.Text = "CCustomListBox example";
			form.Controls.Add(listBox);
			form.Controls.Add(textBox);
			Application.Run(form);
		}
	}
}
