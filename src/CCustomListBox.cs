/*
 * Provides an owner-drawn, multi-select list box that can draw an icon from an image list before
 * each row's text. Rows are expected to be CListBoxItem objects, each pairing a ListItem value for
 * the text with an image index; other objects are drawn with their ToString text. Focus changes
 * invalidate the selected rows so OnDrawItem repaints them, and while the control lacks focus,
 * selected rows are overpainted in silver with black text.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace CustomListBox
{
	/// <summary>

	/// Summary description for ListItem.

	/// </summary>

	public struct ListItem
	{
		#region Private Members
			private string displayValue;
			private string listID;
			private string listLetID;
			private string type;
		#endregion
		#region Constructor
			/// <summary>
			/// ListItem is a struct, so each copy carries its own four strings; only Display is
			/// drawn by the list box.
			/// </summary>
			public ListItem(string valueDisplay, string listId, string listLetId, string valueType)
			{
				this.displayValue = valueDisplay;
				this.listID = listId;
				this.listLetID = listLetId;
				this.type = valueType;
			}
		#endregion
		#region Public Members
			public string Display
			{
				get {return this.displayValue;}
			}
			public string ListID
			{
				get {return this.listID;}
			}
			public string ListLetID
			{
				get {return this.listLetID;}
			}
			public string Type
			{
				get{return this.type;}
			}
		#endregion

	}//End ListItem struct

	public class CCustomListBox : System.Windows.Forms.ListBox 
	{
		private System.Windows.Forms.ImageList imageList;
		private ArrayList itemList;
		public System.Windows.Forms.ImageList ImageList
		{
			get {return this.imageList;}
			set {this.imageList = value;}
		}
		public bool ImageListNeeded
		{
			get {return this.imageListNeeded;}
			set {this.imageListNeeded = value;}
		}

		private System.ComponentModel.Container components = null;
		private bool imageListNeeded = false;

		public CCustomListBox()
		{

			InitializeComponent();
			this.itemList = new ArrayList();
			// OwnerDrawFixed makes the control call OnDrawItem for every row, with one shared row
			// height.
			this.DrawMode = DrawMode.OwnerDrawFixed;
			this.SelectionMode = SelectionMode.MultiExtended;
			// Row height follows the font height so text fits one row; OnFontChanged keeps the two
			// in step.
			this.ItemHeight = this.Font.Height;
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged (e);
			this.ItemHeight = this.Font.Height;
		}

		/// <summary>

		/// Clean up any resources being used.

		/// </summary>

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			SolidBrush foreBrush = new SolidBrush(e.ForeColor);
			// With no image list set, there are no icons and the else branch below draws each row
			// as plain text.
			if(this.imageList != null)
			{
				e.DrawBackground();
				e.DrawFocusRectangle();

				CListBoxItem item;
				Rectangle drawRectangle = e.Bounds;
				Size imageSize = imageList.ImageSize;
				try
				{
					// The cast throws when the entry is not a CListBoxItem, and Items throws when
					// e.Index is -1, as for an empty list; both cases fall into the catch below.
					item = (CListBoxItem)(Items[e.Index]);
					if(item.ImageIndex != (-1))
					{
						// An image index of -1 means no icon. The drawn height is the larger of
						// the image height and ItemHeight, and the text starts after the image
						// width; for example, a 16-pixel-wide image puts the text at Left + 16.
						ImageList.Draw(e.Graphics, drawRectangle.Left, drawRectangle.Top, imageSize.Width, System.Math.Max(imageSize.Height, this.ItemHeight), item.ImageIndex);
						e.Graphics.DrawString(item.Item.Display, e.Font, foreBrush, drawRectangle.Left + imageSize.Width, drawRectangle.Top);
					}
					else
					{
						e.Graphics.DrawString(item.Item.Display, e.Font, foreBrush, drawRectangle.Left, drawRectangle.Top);
					}
				}
				catch
				{
					// An index of -1 means there is no row to read, so the control's Text is drawn
					// instead.
					if(e.Index!=(-1))
					{
						e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, foreBrush, drawRectangle.Left, drawRectangle.Top);
					}
					else
					{
						e.Graphics.DrawString(this.Text, e.Font, foreBrush, drawRectangle.Left, drawRectangle.Top);
					}
				}
				// When focus is elsewhere, a selected row is repainted in silver with black text,
				// replacing the normal highlight so the selection stays visible but subdued.
				if(!this.ContainsFocus && this.SelectedIndices.Count >=0)
				{
					foreach(int index in this.SelectedIndices)
					{
						if(e.Index == index)
						{
							e.Graphics.FillRectangle(Brushes.Silver, e.Bounds);
							e.DrawFocusRectangle();
							if(Items[e.Index] is CListBoxItem && ((CListBoxItem)Items[e.Index]).ImageIndex !=(-1))
							{
								ImageList.Draw(e.Graphics, e.Bounds.Left, e.Bounds.Top, imageSize.Width, Math.Max(imageSize.Height, this.ItemHeight), ((CListBoxItem)Items[e.Index]).ImageIndex);
								e.Graphics.DrawString(((CListBoxItem)Items[e.Index]).Item.Display, e.Font, Brushes.Black, (e.Bounds.Left + imageSize.Width), e.Bounds.Top);
							}
							else
							{
								e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, Brushes.Black, e.Bounds);
							}
							// Once the current row has matched, the remaining selected indices
							// need no check.
							break;
						}
					}
				}
			}
			else if(e.Index != (-1))
			{
				e.DrawBackground();
				e.DrawFocusRectangle();
				e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, foreBrush, e.Bounds.Left, e.Bounds.Top);
			}
			// The brush is created on every draw call, so it is released here.
			foreBrush.Dispose();
			base.OnDrawItem (e);
		}

		protected override void OnLostFocus(System.EventArgs e)
		{
			base.OnLostFocus (e);
			// Invalidating each selected row's rectangle makes OnDrawItem redraw it with the
			// unfocused silver look; OnGotFocus below does the same so the rows return to the
			// focused look.
			foreach(int index in this.SelectedIndices)
			{
				this.Invalidate(this.GetItemRectangle(index));
			}
		}

		protected override void OnGotFocus(System.EventArgs e)
		{
			base.OnGotFocus (e);
			foreach(int index in this.SelectedIndices)
			{
				this.Invalidate(this.GetItemRectangle(index));
			}
		}

	}//End CCustomListBox class

	/// <summary>

	/// Summary description for CListBoxItem.

	/// </summary>

	public class CListBoxItem 
	{
		private ListItem item;
		private int imageIndex;
		#region Public Members
		public ListItem Item
		{
			get {return this.item;}
			set {this.item = value;}
		}
		public int ImageIndex
		{
			get {return this.imageIndex;}
			set {this.imageIndex = value;}
		}
		#endregion

		public CListBoxItem(ListItem itemBase, int index)
		{
			this.item = itemBase;
			this.imageIndex = index;
		}
		/// <summary>
		/// Returning Display makes the fallback and plain-text paths in OnDrawItem show the same
		/// text as the icon path.
		/// </summary>
		public override string ToString()
		{
			return this.item.Display;
		}
	}// End CListBoxItem Class
}
