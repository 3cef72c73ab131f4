/*
 * Provides the shared window for every setup page. It has a header image, a help image on the
 * left, a scrolling content panel that subclasses fill, a help button, and Cancel, Back and Next
 * buttons with fixed dialog results. Subclasses lay out controls inside panel1 using
 * MaxControlWidth and pick the focused control through DefaultFocus. Pages built with the same
 * FormInfo share a remembered desktop position, so the window stays in place when moving between
 * pages.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using ElviRa.Morpheus.Setup.Wizard;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup.Wizard
{
    public class BaseForm : Form
    {
        private readonly FormInfo _info;
        public BaseForm() : this(new FormInfo()) { }

        private PictureBox _headimage;


        protected Panel panel1;
        protected Button buttonCancel;
        protected Button buttonNext;
        protected Button buttonBack;
        protected PictureBox helpImage;
        protected PictureBox helpButton;
        private System.Drawing.Image backgroundImage;
        private System.ComponentModel.Container components;


        protected const int EdgePadding = 8;
        protected const int ButtonWidth = 75;
        protected const int ButtonHeight = 25;
        protected const int HeaderLabelHeight = 30;

        public Font StandardFont = new Font("Arial", 9, FontStyle.Regular, GraphicsUnit.Point, 0);  
        public Font LargeFont = new Font("Arial", 11, FontStyle.Regular, GraphicsUnit.Point, 0);  
        protected int MaxControlWidth;
        private System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ElviRa.Morpheus.Setup.Wizard.BaseForm));

        public BaseForm(FormInfo info)
        {
            _info = info;
            InitializeComponent();
            // Content width inside panel1 leaves one EdgePadding on the right: 376 - 8 = 368
            // pixels.
            MaxControlWidth = panel1.Size.Width - EdgePadding;
        }

        protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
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
        this.backgroundImage = ((System.Drawing.Image)(resources.GetObject("color-bg")));
        // 
        // _headimage
        // 
        this._headimage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this._headimage.Image = ((System.Drawing.Image)(resources.GetObject("_headimage.Image")));
        // Mono applies AutoSize only when the form lays out, after the sizes below are read.
        this._headimage.Size = this._headimage.Image.Size;
        this._headimage.Location = new System.Drawing.Point(0, 0);
        this._headimage.Name = "_headimage";
        this._headimage.TabIndex = 0;
        this._headimage.TabStop = false;
        this._headimage.BackColor = Color.Transparent;
        // 
        // helpImage
        // 
        this.helpImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        HelpImageResourceName = "etl-none";
        this.helpImage.Size = this.helpImage.Image.Size;
        this.helpImage.Location = new System.Drawing.Point(0, _headimage.Size.Height);
        this.helpImage.Name = "helpImage";
        this.helpImage.TabIndex = 0;
        this.helpImage.TabStop = false;
        this.helpImage.BackColor = Color.Transparent;
        // 
        // panel1
        // 
        this.panel1.Name = "panel1";
        this.panel1.Location = new System.Drawing.Point(helpImage.Location.X + helpImage.Size.Width + 8, helpImage.Location.Y);
        this.panel1.Size = new System.Drawing.Size(376, helpImage.Image.Height);
        this.panel1.AutoScroll = true;
        this.panel1.TabIndex = 1;
        this.panel1.BackColor = Color.Transparent;
        // 
        // this
        // 
        this.ClientSize = new System.Drawing.Size(helpImage.Width + panel1.Width + 8, 
            _headimage.Size.Height + helpImage.Size.Height + buttonCancel.Height + 8);
        var clientSize = this.ClientSize;
        // 
        // helpButton
        //
        this.helpButton.Image = ((System.Drawing.Image)(resources.GetObject("helpButton.Image")));
        this.helpButton.Size = this.helpButton.Image.Size;
        this.helpButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.helpButton.Location = new System.Drawing.Point(ClientSize.Width - this.helpButton.Size.Width - EdgePadding, 8);
        this.helpButton.Name = "helpImage";
        this.helpButton.TabIndex = 0;
        this.helpButton.TabStop = false;
        helpButton.Cursor = Cursors.Hand;
        var p1 = Transparent(helpButton.Image);
        this.helpButton.Region = new Region(p1);
        this.helpButton.Click += helpButton_Click;

        // 
        // buttonCancel
        //
        this.buttonCancel.Name = "buttonCancel";
        this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.buttonCancel.Location = new System.Drawing.Point(EdgePadding, 
            helpImage.Location.Y + helpImage.Image.Height);
        this.buttonCancel.Size = new System.Drawing.Size(ButtonWidth, ButtonHeight);
        this.buttonCancel.TabIndex = 4;
        this.buttonCancel.Text = "Cancel";
        this.buttonCancel.BackColor = System.Drawing.SystemColors.Control;
        // 
        // buttonNext
        // 
        this.buttonNext.Name = "buttonNext";
        this.buttonNext.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.buttonNext.Size = new System.Drawing.Size(ButtonWidth, ButtonHeight);
        this.buttonNext.Location = new System.Drawing.Point(ClientSize.Width - this.buttonNext.Size.Width - EdgePadding, buttonCancel.Location.Y);
        this.buttonNext.TabIndex = 2;
        this.buttonNext.Text = "Next";
        this.buttonNext.BackColor = System.Drawing.SystemColors.Control;
        // 
        // buttonBack
        //         
        this.buttonBack.DialogResult = System.Windows.Forms.DialogResult.Retry;
        this.buttonBack.Enabled = false;
        this.buttonBack.Size = new System.Drawing.Size(ButtonWidth, ButtonHeight);
        this.buttonBack.Location = new System.Drawing.Point(buttonNext.Location.X - buttonBack.Size.Width - EdgePadding, buttonCancel.Location.Y);
        this.buttonBack.Name = "buttonBack";
        this.buttonBack.TabIndex = 3;
        this.buttonBack.Text = "Back";
        this.buttonBack.BackColor = System.Drawing.SystemColors.Control;
        // 
        // BaseForm
        //
        this.AcceptButton = this.buttonNext;
        this.BackColor = System.Drawing.Color.White;
        this.CancelButton = this.buttonCancel;
        this.ControlBox = false;
        this.Controls.Add(this.buttonBack);
        this.Controls.Add(this.buttonNext);
        this.Controls.Add(this.panel1);
        this.Controls.Add(this._headimage);
        this.Controls.Add(this.buttonCancel);
        this.Controls.Add(this.helpImage);
        this.Controls.Add(this.helpButton);
        this._headimage.SendToBack();
        
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.Name = "BaseForm";
        this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Setup";
        // .NET keeps the client size when the border style changes above; Mono keeps the outer size.
        this.ClientSize = clientSize;
        this.ResumeLayout(false);
    }
		#endregion

        void helpButton_Click(object sender, EventArgs e)
        {
            // Opens the HelpUrl app setting through the shell. The using block disposes any
            // Process returned, and a null result is permitted by using.
            using(Process.Start(ConfigurationManager.AppSettings["HelpUrl"])){}
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            // Anchors the image to the top-right corner at its natural size. With a 600-pixel
            // client width and a 200-pixel-wide image, it is drawn from x = 400.
            var src = new Rectangle(ClientSize.Width-backgroundImage.Width, 0, 
                backgroundImage.Width, backgroundImage.Height);

            e.Graphics.DrawImage(backgroundImage, src);
        }

        public bool BackEnabled
        {
            get { return buttonBack.Enabled; }
            set { buttonBack.Enabled = value; }
        }
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            // Each page focuses its own preferred control whenever it becomes active.
            DefaultFocus.Focus();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // Showing a page moves it to the last saved position. Hiding it, or showing it before
            // any position was saved, records the current position for the next page.
            if(Visible && !_info.LastDesktopLocation.IsEmpty)
            {
                DesktopLocation = _info.LastDesktopLocation;
            }
            else
            {
                _info.LastDesktopLocation = DesktopLocation;
            }
            base.OnVisibleChanged(e);
        }

        protected virtual Control DefaultFocus
        {
            get { return buttonNext; }
        }
        public string HelpImageResourceName
        {
            set
            {
                this.helpImage.Image = (System.Drawing.Image)resources.GetObject(value);
            }
        }

        /// <summary>
        /// Builds a region from each pixel whose colour differs from the top-left pixel, one 1x1
        /// rectangle per pixel, so the help button's background colour is cut out of its shape.
        /// </summary>
        public static System.Drawing.Drawing2D.GraphicsPath Transparent(System.Drawing.Image im)
        {
            int i;
            int j;
            var _bmp = new System.Drawing.Bitmap(im);
            var p = new System.Drawing.Drawing2D.GraphicsPath();
            var transparent = _bmp.GetPixel(0, 0);
            for (i = 0; i <= _bmp.Width - 1; i++)
            {
                for (j = 0; j <= _bmp.Height - 1; j++)
                {
                    if (!_bmp.GetPixel(i, j).Equals(transparent))
                        p.AddRectangle(new System.Drawing.Rectangle(i, j, 1, 1));
                }
            }
            _bmp.Dispose();
            return p;
        }
    }
}
