/*
 * Wizard form with a header label over a stack of radio buttons added at run time. The Next button
 * is enabled only while one of the buttons is checked. Buttons are kept in insertion order, and
 * each addition re-spaces all of them. Selection is read and set by each button's key, which is
 * stored as its Name.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Wizard
{
	public class RadioButtonForm : BaseForm
	{
		private Label label1;

        private readonly ArrayList radiobuttons = new ArrayList();

        protected ToolTip toolTips;

        private System.ComponentModel.IContainer components;

        public RadioButtonForm(FormInfo info) : base(info)
        {
            this.Name = "SelectListForm";
            this.SuspendLayout();
   
            this.panel1.SuspendLayout();

            this.label1 = new Label();
            this.panel1.Controls.Add(this.label1);


            // label1
            //
            this.label1.Font = StandardFont;
            this.label1.Name = "label1";
            this.label1.Size = new Size(MaxControlWidth, 30);
            this.label1.TabIndex = 1;

            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

			// No buttons exist yet, so Next starts disabled.
			ControlNextButton();

            toolTips = new ToolTip();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Overload that also attaches tooltip text to the new button.
        /// </summary>
        public RadioButton AddRadioButton(string key, string label, string toolTipText)
        {
            RadioButton rb = AddRadioButton(key, label);
            toolTips.SetToolTip(rb, toolTipText);
            return rb;
        }


        public RadioButton AddRadioButton(string key, string label)
        {
			RadioButton radio = new RadioButton();
			radio.Name = key;
            radio.Text = label;
            radio.TabStop = true;
            // The count is taken before the add, so the first button gets tab index 2, following
            // the header's 1.
            radio.TabIndex = this.radiobuttons.Count + 2;
            radio.Size = new Size(336, 28);
            radio.CheckedChanged += new EventHandler(radio_CheckedChanged);
            this.radiobuttons.Add(radio);

            // Buttons share the band from 40 to 150 pixels. With three buttons, delta is 110/3 =
            // 36 by integer division, giving tops of 40, 76 and 112, so spacing shrinks as buttons
            // are added.
            int spot = 40;
            int delta = (150 - spot)/radiobuttons.Count;

            this.SuspendLayout();
            this.panel1.SuspendLayout();

            this.panel1.Controls.Add(radio);
			foreach(RadioButton rb in radiobuttons)
            {
           		rb.Location = new Point(20, spot);
                spot += delta;
			}

            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            return radio;
        }

        void radio_CheckedChanged(object sender, EventArgs e)
        {
            ControlNextButton();
        }

		protected void ControlNextButton()
		{
			foreach(RadioButton rb in radiobuttons)
                if (rb.Checked)
                {
                    buttonNext.Enabled = true;
                    return;
                }
			buttonNext.Enabled = false;
		}

        /// <summary>
        /// Focus goes to the checked button if there is one, else to the base form's default.
        /// </summary>
        protected override Control DefaultFocus
        {
			get 
			{
            	foreach(RadioButton rb in radiobuttons)
                    if (rb.Checked)
                        return rb;
				return base.DefaultFocus;
			}
		}

        public string HeaderText
        {
            get { return label1.Text; }
            set { label1.Text = value; }
        }

		public string SelectedKey
		{
			get
			{
				foreach(RadioButton rb in radiobuttons)
					if (rb.Checked)
						return rb.Name;
				return null;
			}
			// Checks the button whose key equals value and unchecks all others. A null or unknown
			// key leaves none checked, which disables Next.
			set
			{
				foreach(RadioButton rb in radiobuttons)
					rb.Checked = (rb.Name == value);

				ControlNextButton();
			}
		}
    }
}
