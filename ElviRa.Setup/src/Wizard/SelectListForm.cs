/*
 * List-box form with a header whose Next button is enabled only while an item is selected. Items
 * can be any objects, and the selection can be set by passing an object equal to a listed item.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ElviRa.Setup.Utility;


namespace ElviRa.Setup.Wizard
{
    public class SelectListForm : BaseForm
    {
        private ListBox listBox1;
        private Label label1;

        private IContainer components;

        public SelectListForm(FormInfo info) : base(info)
        {
            InitializeComponent();
            ControlNextButton();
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

        private void InitializeComponent()
        {
            this.listBox1 = new ListBox();
            this.label1 = new Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();

            this.panel1.Controls.AddRange(new Control[] { this.label1, this.listBox1 });


            // label1
            //
            this.label1.Font = StandardFont;
            this.label1.Name = "label1";
            this.label1.Size = new Size(MaxControlWidth, 30);
            this.label1.TabIndex = 1;

            // listBox1
            //
            this.listBox1.Location = new Point(0, this.label1.Height);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new Size(MaxControlWidth, this.panel1.Size.Height - this.label1.Height - 8);
            this.listBox1.TabIndex = 0;
            this.listBox1.SelectedIndexChanged += new EventHandler(listBox1_SelectedIndexChanged);

            this.Name = "SelectListForm";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ControlNextButton();
        }

        private void ControlNextButton()
        {
            // SelectedIndex is -1 when nothing is selected, which keeps Next disabled.
            buttonNext.Enabled = listBox1.SelectedIndex > -1;
        }

        protected override Control DefaultFocus
        {
            get { return listBox1; }
        }

        public string HeaderText
        {
            get { return label1.Text; }
            set { label1.Text = value; }
        }

        public ListBox.ObjectCollection Items
        {
            get { return listBox1.Items; }
        }

        public object SelectedItem
        {
            get
            {
                return listBox1.SelectedItem;
            }
            // IndexOf matches with Equals, so an equal but distinct object selects the listed
            // item. Null or a value not in the list clears the selection and refreshes Next.
            set
            {
                if (value != null)
                {
                    int index;
                    if ((index = listBox1.Items.IndexOf(value)) > -1)
                    {
                        listBox1.SetSelected(index, true);
                        return;
                    }
                }
                listBox1.ClearSelected();
                ControlNextButton();
            }
        }
    }
}
