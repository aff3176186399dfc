/*
 * Borderless, topmost window without a taskbar entry that shows a wait message beside an image,
 * centred on screen and coloured from the cash profile. Execute sets the text and shows the form
 * without blocking the caller, and Message reads the text back.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.MP2003.CashDesk.Globals;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	public class WaitForm : LocalizableForm
	{
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label waitMsgLabel;
		private System.Windows.Forms.Panel waitPanel;
		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
      ResourceManager resources = new ResourceManager(typeof(WaitForm));
      this.waitPanel = new System.Windows.Forms.Panel();
      this.waitMsgLabel = new System.Windows.Forms.Label();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.waitPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // waitPanel
      // 
      this.waitPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.waitPanel.Controls.Add(this.waitMsgLabel);
      this.waitPanel.Controls.Add(this.pictureBox1);
      this.waitPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.waitPanel.Location = new System.Drawing.Point(0, 0);
      this.waitPanel.Name = "waitPanel";
      this.waitPanel.Size = new System.Drawing.Size(464, 104);
      this.waitPanel.TabIndex = 21;
      // 
      // waitMsgLabel
      // 
      this.waitMsgLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.waitMsgLabel.Font = new System.Drawing.Font("Arial", 12F, ((System.Drawing.FontStyle)(((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic)))));
      this.waitMsgLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.waitMsgLabel.Location = new System.Drawing.Point(64, 0);
      this.waitMsgLabel.Name = "waitMsgLabel";
      this.waitMsgLabel.Size = new System.Drawing.Size(398, 102);
      this.waitMsgLabel.TabIndex = 2;
      this.waitMsgLabel.Text = "waitMsgLabel";
      this.waitMsgLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // pictureBox1
      // 
      this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
      this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
      this.pictureBox1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.pictureBox1.Location = new System.Drawing.Point(0, 0);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(64, 102);
      this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.pictureBox1.TabIndex = 1;
      this.pictureBox1.TabStop = false;
      // 
      // WaitForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(464, 104);
      this.Controls.Add(this.waitPanel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "WaitForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Closing += new System.ComponentModel.CancelEventHandler(this.WaitForm_Closing);
      this.waitPanel.ResumeLayout(false);
      this.ResumeLayout(false);
    }
		#endregion

		public WaitForm()
		{
			InitializeComponent();

      CashProfile profile = CashProfile.GetUniqueInstance();
      this.BackColor = profile.Colors[UserColors.CenterPanelBackColor];
      waitMsgLabel.ForeColor = profile.Colors[UserColors.InfoLabelForeColor];
      waitMsgLabel.Text = "";
      TopMost = true;
		}

		/// <summary>
		/// Show is modeless and returns at once, so the caller keeps working and must close the
		/// form itself.
		/// </summary>
		public void Execute(string msg)
		{			
			waitMsgLabel.Text = msg;			
			Show();
		}

		private void WaitForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			pictureBox1.Dispose();
		}

		public string Message
		{
			get{return waitMsgLabel.Text;}
		}
	}
}
