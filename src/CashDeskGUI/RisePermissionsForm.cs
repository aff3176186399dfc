/*
 * Dialog that takes an authorization string from a card reader or virtual COM port and asks the
 * domain service to raise permissions with it, hiding itself on success. Device messages are
 * received only while the form is active, and they are moved onto the UI thread when they arrive
 * from another thread. Authorization is the shared path for the OK button, its fast key and
 * complete device messages, and it clears the entered text after every attempt. The device that
 * sent the last message is kept and passed along with the text.
 */
using System;
using System.Windows.Forms;
using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	public class RisePermissionsForm : DialogBoxBaseForm
	{
		protected System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
    protected QuaneRen.MP2003.CashDesk.Globals.Forms.StringLabel passwordLabel;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton okButton;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton cancelButton;
		protected System.Windows.Forms.Label descriptionLabel;
    private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton virtualKeyboard;

    /// <summary>
    /// Set by every accepted authorization message and passed unchanged to RisePermissions, so it
    /// stays null until a card reader or virtual port has sent something.
    /// </summary>
    private CashProfile.Device device;
    public CashProfile.Device Device
    {
      get {return device;}
    }

		public RisePermissionsForm()
		{
			// Init must follow InitializeComponent because it styles and binds controls created
			// there.
			InitializeComponent();
      Init();
		}

		#region WindowsFormDesigner

		private void InitializeComponent()
		{
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RisePermissionsForm));
      this.okButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.passwordLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.StringLabel();
      this.cancelButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
      this.descriptionLabel = new System.Windows.Forms.Label();
      this.virtualKeyboard = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
      ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
      this.captionPanel.SuspendLayout();
      this.infoPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // bottomBoxPanel
      // 
      resources.ApplyResources(this.bottomBoxPanel, "bottomBoxPanel");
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
      // topButtonPanel
      // 
      resources.ApplyResources(this.topButtonPanel, "topButtonPanel");
      // 
      // rightIndentPanel
      // 
      resources.ApplyResources(this.rightIndentPanel, "rightIndentPanel");
      // 
      // infoPanel
      // 
      this.infoPanel.Controls.Add(this.cancelButton);
      this.infoPanel.Controls.Add(this.okButton);
      resources.ApplyResources(this.infoPanel, "infoPanel");
      // 
      // okButton
      // 
      this.okButton.Cursor = System.Windows.Forms.Cursors.Hand;
      resources.ApplyResources(this.okButton, "okButton");
      this.okButton.Name = "okButton";
      this.okButton.TabStop = false;
      this.okButton.Click += new System.EventHandler(this.okButton_Click);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // passwordLabel
      // 
      this.passwordLabel.BackColor = System.Drawing.Color.White;
      this.passwordLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      resources.ApplyResources(this.passwordLabel, "passwordLabel");
      this.passwordLabel.IsPasswordType = true;
      this.passwordLabel.Name = "passwordLabel";
      // 
      // cancelButton
      // 
      this.cancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
      resources.ApplyResources(this.cancelButton, "cancelButton");
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.TabStop = false;
      this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
      // 
      // descriptionLabel
      // 
      resources.ApplyResources(this.descriptionLabel, "descriptionLabel");
      this.descriptionLabel.Name = "descriptionLabel";
      // 
      // virtualKeyboard
      // 
      this.virtualKeyboard.Cursor = System.Windows.Forms.Cursors.Hand;
      resources.ApplyResources(this.virtualKeyboard, "virtualKeyboard");
      this.virtualKeyboard.Name = "virtualKeyboard";
      this.virtualKeyboard.TabStop = false;
      this.virtualKeyboard.UseVisualStyleBackColor = true;
      this.virtualKeyboard.Click += new System.EventHandler(this.virtualKeyboard_Click);
      // 
      // RisePermissionsForm
      // 
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.virtualKeyboard);
      this.Controls.Add(this.descriptionLabel);
      this.Controls.Add(this.passwordLabel);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label1);
      this.Name = "RisePermissionsForm";
      this.FormDeactivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormDeactivatedEventHandler(this.RisePermissionsForm_FormDeactivated);
      this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.RisePermissionsForm_FastKeyPressed);
      this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.RisePermissionsForm_ChildShowed);
      this.FormActivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormActivatedEventHandler(this.RisePermissionsForm_FormActivated);
      this.ChildHided += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildHideEventHandler(this.RisePermissionsForm_ChildHided);
      this.Controls.SetChildIndex(this.label1, 0);
      this.Controls.SetChildIndex(this.label2, 0);
      this.Controls.SetChildIndex(this.passwordLabel, 0);
      this.Controls.SetChildIndex(this.descriptionLabel, 0);
      this.Controls.SetChildIndex(this.virtualKeyboard, 0);
      ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
      this.captionPanel.ResumeLayout(false);
      this.infoPanel.ResumeLayout(false);
      this.ResumeLayout(false);

		}
		#endregion

    private void Init()
    {
      CashProfile profile = CashProfile.GetUniqueInstance();

      captionPanel.BackColor = profile.Colors[UserColors.GeneralPanelBackColor2];
      SetColtrolFontColor(captionPanel, profile.Colors[UserColors.GeneralPanelBackColor]);

      passwordLabel.Text = "";

			// Both buttons get their fast keys before RegisterFastKeys, which registers whatever
			// has been bound at that point.
			InitFastButton(okButton, FastKeys.DialogOk, false, false, true, true);
			InitFastButton(cancelButton, FastKeys.DialogCancel, false, false, true, true);

			RegisterFastKeys();
    }

    #region DeviceManager events: void AutorizationMessage
    private delegate void AutorizationMessageDelegate(StringMessageEventArgs e);
    /// <summary>
    /// Messages from any other device type are dropped. Invoke blocks the device thread until the
    /// UI thread has handled the message, and any exception is logged rather than passed back to
    /// the device manager.
    /// </summary>
    private void deviceManager_AutorizationMessage(object sender, StringMessageEventArgs e)
    {
      try
      {
        if(this.InvokeRequired && (e.Device.DeviceType == QuaneRen.Devices.DeviceType.CardReader || e.Device.DeviceType == QuaneRen.Devices.DeviceType.VirtualComPort))
        {
          AutorizationMessageDelegate afterAcceptDelegate = new AutorizationMessageDelegate(AutorizationMessage);
          Invoke(afterAcceptDelegate, new object[]{e});
        }
        else if(e.Device.DeviceType == QuaneRen.Devices.DeviceType.CardReader || e.Device.DeviceType == QuaneRen.Devices.DeviceType.VirtualComPort)
        {						
          AutorizationMessage(e);        
        }
      }
      catch(Exception ex)
      {
        QuaneRen.Globals.Log.Write(ex);
      }
    }

    private void AutorizationMessage(StringMessageEventArgs e)
    {
      device = e.Device;
      // Partial messages build up in the label, while a complete message replaces the text and
      // triggers an authorization attempt immediately.
      if(e.PieceOfMessage) 
        passwordLabel.AddString(e.Message);
      else
      {
        passwordLabel.Text = e.Message;
        Authorization();
      }
    }
    #endregion DeviceManager events: AutorizationMessage

    public string Description
    {
      get{return descriptionLabel.Text;}
      set{descriptionLabel.Text = value;}
    }

    protected virtual void Authorization()
    {
      // Empty input does nothing. The text is cleared whether or not permissions were raised, so
      // after a failed attempt the label is ready for fresh input.
      if (passwordLabel.Text == "") return;

      if (domainService.RisePermissions(passwordLabel.Text, device))
        ChildHide();

      passwordLabel.Text = "";
    }

    /// <summary>
    /// Keys 100 and 101 add the requested permission, as its integer value, and the description to
    /// the base show-event data. Add throws if the base dictionary already holds either key.
    /// </summary>
    protected override System.Collections.Generic.Dictionary<int, string> GetExtDataForShowEvent()
    {
      System.Collections.Generic.Dictionary<int, string> ext = base.GetExtDataForShowEvent();
      ext.Add(100, ((int)domainService.PermissionForRise).ToString());
      ext.Add(101, Description);
      return ext;
    }

    private void okButton_Click(object sender, System.EventArgs e)
    {
      Authorization();
    }
 
    private void cancelButton_Click(object sender, System.EventArgs e)
    {
      ChildHide();      
    }
 
    private void RisePermissionsForm_ChildShowed(object sender, System.EventArgs e)
    {
    }

    private void RisePermissionsForm_ChildHided(object sender, System.EventArgs e)
    {
    }


    #region override CashDeskBase

	private void RisePermissionsForm_FastKeyPressed(object sender, CashDeskBaseForm.FastKeyPressedEventArgs e)
	{
		// Both checks always run, so if OK and Cancel shared a key, authorization would run and
		// then the form would hide.
		if (okButton.Tag is CashProfile.FastKey && ((CashProfile.FastKey)okButton.Tag).Key == e.Key)
			Authorization();
		if (cancelButton.Tag is CashProfile.FastKey && ((CashProfile.FastKey)cancelButton.Tag).Key == e.Key)
			ChildHide();
	}

    private void RisePermissionsForm_FormActivated(object sender, System.EventArgs e)
    {
      // Device input reaches only the active form. Removing the handler with a new delegate still
      // works, because delegates compare equal when they share a target and a method.
      deviceManager.AutorizationMessage += new AutorizationMessageEventHandler(deviceManager_AutorizationMessage);
    }

    private void RisePermissionsForm_FormDeactivated(object sender, System.EventArgs e)
    {
      deviceManager.AutorizationMessage -= new AutorizationMessageEventHandler(deviceManager_AutorizationMessage);
    }
    #endregion override CashDeskBase

    private void virtualKeyboard_Click(object sender, System.EventArgs e)
    {
      domainService.VirtualKeyboard(true);
    }
  }
}
