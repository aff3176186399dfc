/*
 * Administration menu shown as a child form, whose buttons and fast keys open settings, an About
 * dialog and a performance menu through the domain service. Init runs each time the form is shown,
 * binding buttons to their fast keys and registering them. The exit button and its key close
 * RootForm, while the back key only hides this form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using QuaneRen.Globals;

using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	/// <summary>
	/// Summary description for AdministrationForm.
	/// </summary>
	public class AdministrationForm : ChildBaseForm
	{
		#region Designer generated code
		private Panel panel5;
        private Panel panel6;
        private FlatButton exitButton;
        private Panel panel1;
        private Panel panel4;
        private FlatButton aboutButton;
        private Panel panel3;
        private FlatButton dataSyncButton;
        private Panel panel2;
        private Panel panel7;
        private FlatButton settingsButton;

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof (AdministrationForm));
            this.exitButton = new FlatButton();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.settingsButton = new FlatButton();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.aboutButton = new FlatButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.dataSyncButton = new FlatButton();
            this.panel2 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // captionLabel
            // 
            resources.ApplyResources(this.captionLabel, "captionLabel");
            // 
            // formIcon
            // 
            resources.ApplyResources(this.formIcon, "formIcon");
            // 
            // captionPanel
            // 
            resources.ApplyResources(this.captionPanel, "captionPanel");
            // 
            // bottomPanel
            // 
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            // 
            // infoPanel
            // 
            resources.ApplyResources(this.infoPanel, "infoPanel");
            // 
            // exitButton
            // 
            this.exitButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.exitButton, "exitButton");
            this.exitButton.Name = "exitButton";
            this.exitButton.TabStop = false;
            this.exitButton.Click += new System.EventHandler(this.exitButton_Click);
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.exitButton);
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.settingsButton);
            this.panel1.Controls.Add(this.panel7);
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.aboutButton);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.dataSyncButton);
            this.panel1.Controls.Add(this.panel2);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // settingsButton
            // 
            this.settingsButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.settingsButton, "settingsButton");
            this.settingsButton.Name = "settingsButton";
            this.settingsButton.TabStop = false;
            this.settingsButton.Click += new System.EventHandler(this.settingsButton_Click);
            // 
            // panel7
            // 
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Name = "panel7";
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // aboutButton
            // 
            this.aboutButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.aboutButton, "aboutButton");
            this.aboutButton.Name = "aboutButton";
            this.aboutButton.TabStop = false;
            this.aboutButton.Click += new System.EventHandler(this.clearDataBaseButton_Click);
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // dataSyncButton
            // 
            this.dataSyncButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.dataSyncButton, "dataSyncButton");
            this.dataSyncButton.Name = "dataSyncButton";
            this.dataSyncButton.TabStop = false;
            this.dataSyncButton.Click += new System.EventHandler(this.dataSyncButton_Click);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // AdministrationForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel6);
            this.Controls.Add(this.panel5);
            this.Name = "AdministrationForm";
            this.FastKeyPressed += new CashDeskBaseForm.FastKeyPressedEventHandler(this.AdministrationForm_FastKeyPressed);
            this.ChildShowed += new ChildBaseForm.ChildShowedEventHandler(this.AdministrationForm_ChildShowed);
            this.Controls.SetChildIndex(this.panel5, 0);
            this.Controls.SetChildIndex(this.panel6, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#region Constructor
		public AdministrationForm()
		{
			InitializeComponent();
		}
		#endregion

		#region Private Methods
		private void Init()
		{
			InitFastButton(settingsButton, FastKeys.buttonSettings, false);
            InitFastButton(aboutButton, FastKeys.buttonAbout, false);
			InitFastButton(dataSyncButton, FastKeys.buttonDataBaseSync, false);
			InitFastButton(exitButton, FastKeys.buttonAdministrationExit, false, false, true, false);
			// The back action has a fast key but no button on this form.
			InitFastButton(FastKeys.buttonBack, false);
			RegisterFastKeys();
		}

		private void Settings()
		{
			domainService.SetSettings();
		}

        private void ShowAbout()
		{
            // A new AboutForm is created for each request and closed once ChildShow returns.
            AboutForm aboutForm = new AboutForm();
            aboutForm.ChildShow(ChildInfo);
            aboutForm.Close();
		}

		private void Performance()
		{
			domainService.EnterPerformanceMenu();
		}

		private void Exit()
		{
			ChildHide();
		}
		#endregion

		#region EventHandlers
		private void AdministrationForm_ChildShowed(object sender, System.EventArgs e)
		{
			Init();
		}

		private void AdministrationForm_FastKeyPressed(object sender, CashDeskBaseForm.FastKeyPressedEventArgs e)
		{
			CashProfile prof = CashProfile.GetUniqueInstance();
			if(e.Key == prof.CashFastKeys[FastKeys.buttonSettings].Key)
			{
				Settings();
				e.IsCommit = true;
				return;
			}
			if(e.Key == prof.CashFastKeys[FastKeys.buttonAdministrationExit].Key)
			{
				// Closes RootForm, not just this child form, unlike the back key handled below.
				RootForm.Close();
				e.IsCommit = true;
				return;
			}
			if(e.Key == prof.CashFastKeys[FastKeys.buttonBack].Key)
			{
				Exit();
				e.IsCommit = true;
				return;
			}
			if(e.Key == prof.CashFastKeys[FastKeys.buttonAbout].Key)
			{
				ShowAbout();
				e.IsCommit = true;
				return;
			}
			if(e.Key == prof.CashFastKeys[FastKeys.buttonDataBaseSync].Key)
			{
				// The database-sync key and the dataSyncButton both open the performance menu.
				Performance();
				e.IsCommit = true;
				return;
			}
		}

		private void exitButton_Click(object sender, System.EventArgs e)
		{
			// Clicking exit behaves like its fast key and closes RootForm rather than calling
			// Exit.
			RootForm.Close();
		}

		private void dataSyncButton_Click(object sender, System.EventArgs e)
		{
			Performance();
		}

		/// <summary>
		/// aboutButton's Click is wired to this handler, so it shows the About dialog.
		/// </summary>
		private void clearDataBaseButton_Click(object sender, System.EventArgs e)
		{
			ShowAbout();
		}

		private void settingsButton_Click(object sender, System.EventArgs e)
		{
			Settings();
		}
		#endregion
    }
}
