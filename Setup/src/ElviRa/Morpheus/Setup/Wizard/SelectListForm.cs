/*
 * Wizard form with a header and a list box of selectable objects; Next stays enabled only while an
 * item is selected.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ElviRa.Morpheus.Setup.Wizard
{
	public class SelectListForm : BaseForm
	{
		private ListBox listBox1;
		private Label label1;

		private System.ComponentModel.IContainer components;

		public SelectListForm(FormInfo info) : base(info)
		{
			InitializeComponent();

			ControlNextButton();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The list box fills the panel from y=40 down to 8 pixels above its bottom edge and
		/// scrolls horizontally for long entries.
		/// </summary>
		private void InitializeComponent()
		{
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.SuspendLayout();

			panel1.Controls.AddRange(new System.Windows.Forms.Control[] {label1, listBox1});

			// 
			// label1
			// 
			label1.Font = StandardFont;
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(MaxControlWidth, 30);
			label1.TabIndex = 1;
			// 
			// listBox1
			// 
			this.listBox1.Location = new System.Drawing.Point(0, 40);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(MaxControlWidth, panel1.Size.Height - listBox1.Location.Y - 8);
			this.listBox1.TabIndex = 0;
			this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
			this.listBox1.HorizontalScrollbar = true;
			// 
			// SelectListForm
			// 
			this.Name = "SelectListForm";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ControlNextButton();
		}

		private void ControlNextButton()
		{
			buttonNext.Enabled = (listBox1.SelectedIndex > -1);
		}

		protected override Control DefaultFocus
		{
			get
			{
				return listBox1;
			}
		}

		public string HeaderText
		{
			get
			{
				return label1.Text;
			}
			set
			{
				label1.Text = value;
			}
		}

		public ListBox.ObjectCollection Items
		{
			get
			{
				return listBox1.Items;
			}
		}

		public object SelectedItem
		{
			get
			{
				return listBox1.SelectedItem;
			}
			set
			{
				int index;
				// Items are matched with IndexOf, so the value must equal one of the list entries.
				// Selecting raises SelectedIndexChanged, which updates Next. A null or unlisted
				// value clears the selection and updates Next directly.
				if (value != null && (index = Items.IndexOf(value)) > -1)
				{
					listBox1.SetSelected(index, true);
					return;
				}
				listBox1.ClearSelected();
				ControlNextButton();
			}
		}
	}
}
