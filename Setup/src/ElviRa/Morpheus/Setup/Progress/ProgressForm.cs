using System.ComponentModel;
using System.Windows.Forms;
using ElviRa.Morpheus.Setup.Wizard;

namespace ElviRa.Morpheus.Setup.Progress
{
	/// <summary>
	/// Form to be displayed during the install process.
	/// </summary>
    public class ProgressForm : BaseForm
    {
        private delegate void SetActionTextDelegate(string text);
        private delegate void ProgressBarDelegate(int amount);
        private delegate void CloseDelegate();
        
        private ProgressBar _progressbar;
        private Label _waitmessage;
        private System.Windows.Forms.TextBox _infotext;

        private Container components = null;
		
		/// <summary>
		/// Constructed the progress form with the defined waitmessage.
		/// </summary>
		/// <param name="waitmessage">The message Displayed</param>
        /// <param name="info"></param>
        public ProgressForm(string waitmessage, FormInfo info) : base(info)
		{
			InitializeComponent();
			if(waitmessage != null) WaitMessage = waitmessage;

			// The progress form only reports; cancel is shown but disabled and navigation buttons
			// are hidden.
			buttonCancel.Enabled = false;
			buttonBack.Visible = false;
			buttonNext.Visible = false;
		}

        /// <summary>
        /// Set the wait message on the form.
        /// </summary>
        public string WaitMessage
        {
            set { _waitmessage.Text = value; }
        }

	    /// <summary>
	    /// Clean up any resources being used.
	    /// </summary>
	    protected override void Dispose( bool disposing )
	    {
		    if( disposing )
		    {
			    if(components != null)
				    components.Dispose();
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
            this._progressbar = new ProgressBar();
            this._waitmessage = new Label();
            this._infotext = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._infotext);
            this.panel1.Controls.Add(this._waitmessage);
            this.panel1.Controls.Add(this._progressbar);
            // 
            // _waitmessage
            // 
            this._waitmessage.Font = this.StandardFont;
            this._waitmessage.Location = new System.Drawing.Point(0, 0);
            this._waitmessage.Name = "_waitmessage";
            this._waitmessage.Size = new System.Drawing.Size(this.MaxControlWidth, 30);
            this._waitmessage.TabIndex = 1;
            // 
            // _progressbar
            // 
            this._progressbar.Location = new System.Drawing.Point(0, 40);
            this._progressbar.Name = "_progressbar";
            this._progressbar.Size = new System.Drawing.Size(this.MaxControlWidth, 25);
            this._progressbar.TabIndex = 0;
            // 
            // _infotext
            // 
            this._infotext.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this._infotext.Location = new System.Drawing.Point(0, 80);
            this._infotext.Multiline = true;
            this._infotext.Name = "_infotext";
            this._infotext.ReadOnly = true;
            this._infotext.Size = new System.Drawing.Size(this.MaxControlWidth, this.panel1.Size.Height - this._infotext.Location.Y - 8);
            this._infotext.TabIndex = 4;
            this._infotext.Text = "";
            // 
            // ProgressForm
            // 
            this._infotext.BackColor = System.Drawing.Color.White;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.Name = "ProgressForm";
            this.panel1.ResumeLayout(false);
        }

	    /// <summary>
	    /// Safely closes the window later
	    /// </summary>
	    public void SafeClose()
	    {
	        // Calls from other threads are queued onto the form's UI thread; BeginInvoke returns
	        // without waiting.
	        if (InvokeRequired)
	            BeginInvoke(new CloseDelegate(Close), null);
	        else Close();
	    }

	    /// <summary>
	    /// Sets the action text later
	    /// </summary>
		/// <param name="text"></param>
	    public void SetActionText(string text)
	    {
	        // Re-enters itself on the UI thread, where the else branch sets the text.
	        if (InvokeRequired)
	            BeginInvoke(new SetActionTextDelegate(SetActionText), new object[] {text});
	        else _infotext.Text = text;
	    }

	    /// <summary>
	    /// Prepares the progress bar for a max increment.
	    /// </summary>
	    /// <param name="amount"></param>
	    public void PrepareProgressBar(int amount)
	    {
	        if (InvokeRequired)
	            BeginInvoke(new ProgressBarDelegate(PrepareProgressBar), new object[] {amount});
	        else _progressbar.Maximum = _progressbar.Value + amount;
	    }

	    /// <summary>
	    /// Advances the progressbar
	    /// </summary>
		/// <param name="amount"></param>
	    public void AdvanceProgressBar(int amount)
		{
	        if (InvokeRequired)
	            BeginInvoke(new ProgressBarDelegate(AdvanceProgressBar), new object[] {amount});
	        else _progressbar.Increment(amount);
	    }

	    #endregion
    }
}
