/*
 * Builds the common wizard window: a header image along the top, a help image on the left, a
 * scrolling content panel to its right, Cancel, Back and Next along the bottom, and a help button
 * at the top right. Derived forms add their own controls to panel1 and size them from
 * MaxControlWidth. Only the FormInfo constructor sets MaxControlWidth, so the parameterless
 * constructor leaves it at zero. All wizard forms share one screen position through
 * GlobalBase.DesktopLocation, so each new step opens where the last one was.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Configuration;
using System.Drawing.Imaging;

namespace ElviRa.Setup.Wizard
{
	public class BaseForm : Form
	{	
		private PictureBox _headimage;
		protected System.Windows.Forms.Panel panel1;
		protected System.Windows.Forms.Button buttonCancel;
		protected System.Windows.Forms.Button buttonNext;
		protected System.Windows.Forms.Button buttonBack;
		protected System.Windows.Forms.PictureBox helpImage;
		protected System.Windows.Forms.PictureBox helpButton;
		protected const int EdgePadding = 8;
		protected const int ButtonWidth = 75;
		protected const int ButtonHeight = 25;
		protected const int HeaderLabelHeight = 30;
		/// <summary>
		/// Usable width inside panel1, for example 376 - 8 = 368 with the panel width set in
		/// InitializeComponent.
		/// </summary>
		protected int MaxControlWidth;
		private Container components = null;
		private Image backgroundImage;

		public Font StandardFont = new Font("Arial", 9); 
		public Font LargeFont = new Font("Arial", 11);

		private System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BaseForm));

		public BaseForm()
		{
			InitializeComponent();
			DoubleBuffered = true;
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		public BaseForm(FormInfo info)
		{
			InitializeComponent();

			if (info.FormTitle != null)
			{
				Text = info.FormTitle;
			}

			MaxControlWidth = panel1.Size.Width - 8;
		}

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
		/// Each position is computed from sizes set earlier in the method, so the order of steps
		/// matters. The help image sits below the header, the panel sits to its right at the same
		/// height, the client size adds these together, and the buttons sit below the help image.
		/// </summary>
		private void InitializeComponent()
		{
			this._headimage = new System.Windows.Forms.PictureBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonBack = new System.Windows.Forms.Button();
			this.helpImage = new System.Windows.Forms.PictureBox();
			this.helpButton = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// color-bg
			//
			backgroundImage = (System.Drawing.Image)resources.GetObject("color-bg");
			// 
			// _headimage
			//
			this._headimage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this._headimage.Image = ((System.Drawing.Image)(resources.GetObject("_headimage.Image")));
			// Mono sizes an AutoSize PictureBox only when its parent lays it out; the layout below
			// reads the sizes first, so they are set here as .NET does at once.
			this._headimage.Size = this._headimage.Image.Size;
			this._headimage.Location = new System.Drawing.Point(0, 0);
			this._headimage.Name = "_headimage";
			this._headimage.TabIndex = 0;
			this._headimage.TabStop = false;
			this._headimage.BackColor = System.Drawing.Color.Transparent;
			// 
			// helpImage
			// 
			this.helpImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			HelpImageResourceName = "setup-only";
			this.helpImage.Location = new System.Drawing.Point(0, _headimage.Size.Height);
			this.helpImage.Name = "helpImage";
			this.helpImage.TabIndex = 0;
			this.helpImage.TabStop = false;
			this.helpImage.BackColor = System.Drawing.Color.Transparent;
			// 
			// panel1
			//
			this.panel1.Name = "panel1";
			panel1.Location = new System.Drawing.Point(helpImage.Location.X + helpImage.Size.Width + 8, helpImage.Location.Y);
			panel1.Size = new System.Drawing.Size(376, helpImage.Image.Height);
			panel1.AutoScroll = true;
			panel1.TabIndex = 1;
			panel1.BackColor = System.Drawing.Color.Transparent;
			//
			// Form
			//
			ClientSize = new System.Drawing.Size(helpImage.Width + panel1.Width + 8, _headimage.Size.Height + helpImage.Size.Height + buttonCancel.Height + 8);
			//
			// helpButton
			//
			this.helpButton.Image = ((System.Drawing.Image)(resources.GetObject("helpButton.Image")));
			this.helpButton.Size = this.helpButton.Image.Size;
			this.helpButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.helpButton.Location = new System.Drawing.Point(ClientSize.Width - helpButton.Size.Width - 8, 8);
			this.helpButton.Name = "helpImage";
			this.helpButton.TabIndex = 0;
			this.helpButton.TabStop = false;
			helpButton.Cursor = Cursors.Hand;
			GraphicsPath gp = Transparent(helpButton.Image);
			helpButton.Region = new Region(gp);
			helpButton.Click += new EventHandler(helpButton_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(8, helpImage.Location.Y + helpImage.Image.Height);
			this.buttonCancel.Size = new System.Drawing.Size(75, 25);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.BackColor = SystemColors.Control;
			// 
			// buttonNext
			// 
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonNext.Size = new System.Drawing.Size(75, 25);
			this.buttonNext.Location = new System.Drawing.Point(ClientSize.Width - buttonNext.Size.Width - 8, buttonCancel.Location.Y);
			this.buttonNext.TabIndex = 2;
			this.buttonNext.Text = "Next";
			this.buttonNext.BackColor = SystemColors.Control;
			// 
			// buttonBack
			// 
			this.buttonBack.DialogResult = System.Windows.Forms.DialogResult.Retry;
			this.buttonBack.Enabled = false;
			this.buttonBack.Size = new System.Drawing.Size(75, 25);
			this.buttonBack.Location = new System.Drawing.Point(buttonNext.Location.X - buttonBack.Size.Width - 8, buttonCancel.Location.Y);
			this.buttonBack.Name = "buttonBack";
			this.buttonBack.TabIndex = 3;
			this.buttonBack.Text = "Back";
			this.buttonBack.BackColor = SystemColors.Control;
			//
			// BaseForm
			//
			AcceptButton = buttonNext;
			this.BackColor = System.Drawing.Color.White;
			CancelButton = buttonCancel;
			ControlBox = false;
			this.Controls.Add(this.buttonBack);
			this.Controls.Add(this.buttonNext);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this._headimage);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.helpImage);
			this.Controls.Add(this.helpButton);
			_headimage.SendToBack();
			Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
			MaximizeBox = false;
			MinimizeBox = false;
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "BaseForm";
			SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Setup";
			ResumeLayout(false);
			_designClientSize = ClientSize;
		}
		#endregion

		// Mono keeps the outer size when it adds the caption at handle creation, so the client
		// area laid out above is given back on load.
		private Size _designClientSize;

		protected override void OnLoad(EventArgs e)
		{
			ClientSize = _designClientSize;
			base.OnLoad(e);
		}

		/// <summary>
		/// Opens the HelpUrl application setting through the shell. The using block only disposes
		/// the returned Process handle.
		/// </summary>
		private void helpButton_Click(object sender, EventArgs e)
		{
			using (System.Diagnostics.Process.Start(ConfigurationManager.AppSettings["HelpUrl"])){}
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			base.OnPaintBackground(e);
			// Draws the background image at its natural size, anchored to the top-right corner of
			// the client area.
			Rectangle imgLoc = new Rectangle(ClientSize.Width-backgroundImage.Width, 0, backgroundImage.Width, backgroundImage.Height);
			e.Graphics.DrawImage(backgroundImage, imgLoc);
		}

		public bool BackEnabled
		{
			get { return buttonBack.Enabled; }
			set { buttonBack.Enabled = value; }
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			DefaultFocus.Focus();
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			// Treats int.MinValue in either coordinate as "no stored position". When the form
			// becomes visible and a position is stored, the form moves there. Otherwise, when the
			// form hides or nothing is stored yet, the form's own location is saved for the next
			// form.
			if (Visible && GlobalBase.DesktopLocation.X != int.MinValue && GlobalBase.DesktopLocation.Y != int.MinValue)
			{
				DesktopLocation = GlobalBase.DesktopLocation;
			}
			else
			{
				GlobalBase.DesktopLocation = DesktopLocation;
			}

			base.OnVisibleChanged(e);
		}

		protected virtual Control DefaultFocus
		{
			get { return buttonNext; }
		}

		/// <summary>
		/// Loads the named image from the form's resources and resizes the help image to fit it.
		/// The panel layout reads that size, so this must run before the layout does.
		/// </summary>
		public string HelpImageResourceName
		{
			set
			{
				helpImage.Image = (System.Drawing.Image)(resources.GetObject(value));
				helpImage.Size = helpImage.Image.Size;
			}
		}

		/// <summary>
		/// Builds a path of 1x1 rectangles, one for each pixel whose colour differs from the
		/// top-left pixel. Used as a Region, the path clips the control to the image's
		/// non-background pixels. Every pixel is read with GetPixel.
		/// </summary>
		public static GraphicsPath Transparent(Image im)
		{
			int xIndex, yIndex;
			Bitmap bmAlpha = new Bitmap(im);
			GraphicsPath gpTransPath = new GraphicsPath();
            
			Color transparent = bmAlpha.GetPixel(0, 0);
			for (xIndex = 0;xIndex <= bmAlpha.Width-1;xIndex++) 
			{
				for (yIndex = 0;yIndex <= bmAlpha.Height-1;yIndex++) 
				{
					bool sameColor = bmAlpha.GetPixel(xIndex, yIndex).Equals(transparent);
					if (!sameColor) 
					{
						gpTransPath.AddRectangle(new Rectangle(xIndex, yIndex, 1, 1));
					}
				}
			}
			bmAlpha.Dispose();
			return gpTransPath;
		}
	}
}
