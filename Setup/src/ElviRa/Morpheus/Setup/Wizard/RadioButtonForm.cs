/*
 * Wizard form with a header label and radio buttons added at run time, each identified by its
 * control name as a key. The Next button is enabled only while one of the buttons is checked. The
 * constructor, every CheckedChanged event and the SelectedKey setter each re-evaluate it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ElviRa.Morpheus.Setup.Wizard
{
	public class RadioButtonForm : BaseForm
	{
		private Label label1;

		private System.ComponentModel.IContainer components;

		private RadioButtonForm() : this(new FormInfo())
		{
		}

		private readonly ArrayList radiobuttons = new ArrayList();

		public RadioButtonForm(FormInfo info) : base(info)
		{
			this.Name = "SelectListForm";
			this.SuspendLayout();
			panel1.SuspendLayout();

			label1 = new Label();
			label1.Font = StandardFont;
			label1.Name = "label1";
			label1.Location = new Point(0,0);
			label1.Size = new Size(MaxControlWidth, 30);
			label1.TabIndex = 1;

			panel1.Controls.Add(label1);

			panel1.ResumeLayout(false);
			this.ResumeLayout(false);

			// With no buttons yet, this starts the form with Next disabled.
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

		public RadioButton AddRadioButton(String key, String label)
		{
			RadioButton radiobutton = new RadioButton();
			radiobutton.Name = key;
			radiobutton.Text = label;
			radiobutton.TabStop = true;
			// The label takes tab index 1, so buttons start at 2 in the order they are added.
			radiobutton.TabIndex = radiobuttons.Count + 2;
			radiobutton.Size = new Size(336,28);
			radiobutton.CheckedChanged += new EventHandler(radio_CheckedChanged);

			radiobuttons.Add(radiobutton);

			int first = 40;
			// Spreads the buttons evenly from y=40 toward 150 using integer division. With three
			// buttons the gap is 110/3 = 36, placing them at 40, 76 and 112.
			int distance = (150 - first)/radiobuttons.Count;

			this.SuspendLayout();
			panel1.SuspendLayout();

			panel1.Controls.Add(radiobutton);

			// Every existing button is repositioned, because adding one shrinks the gap for all of
			// them.
			foreach (RadioButton button in radiobuttons)
			{
				button.Location = new Point(20, first);
				first += distance;
			}

			panel1.ResumeLayout(false);
			this.ResumeLayout(false);

			return radiobutton;
		}

		private void radio_CheckedChanged(object sender, EventArgs e)
		{
			ControlNextButton();
		}

		protected void ControlNextButton()
		{
			foreach (RadioButton radiobutton in radiobuttons)
			{
				if (radiobutton.Checked)
				{
					buttonNext.Enabled = true;
					return;
				}
			}
			buttonNext.Enabled = false;
			return;
		}

		protected override Control DefaultFocus
		{
			get
			{
				foreach (RadioButton radiobutton in radiobuttons)
				{
					if (radiobutton.Checked)
						return radiobutton;
				}
				// Falls back to the base focus target when no button is checked.
				return base.DefaultFocus;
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

		public string SelectedKey
		{
			get
			{
				foreach (RadioButton radiobutton in radiobuttons)
				{
					if (radiobutton.Checked)
						return radiobutton.Name;
				}
				return null;
			}
			set
			{
				// A null or unknown key unchecks every button, which leaves Next disabled and
				// makes the getter return null.
				foreach (RadioButton radiobutton in radiobuttons)
				{
					radiobutton.Checked = radiobutton.Name == value;
				}
				ControlNextButton();
			}
		}
	}
}
