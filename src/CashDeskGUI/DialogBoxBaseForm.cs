/*
 * Shows a modal dialog whose colours come from the shared cash profile, and shows it again
 * whenever it has to be re-shown. ChildShow first prepares the form through InitAfterChildShow,
 * then calls ShowDialog in a loop. The HideInTrayChanged handler, or the Load handler attached by
 * RestartChildShow, hides the form and sets restartShow, which makes ShowDialog return and the
 * loop run again with the taskbar button and window state recomputed. ChildHide saves the owner,
 * then closes and disposes the form, after which ChildShow detaches it from that owner.
 */
namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using QuaneRen.MP2003.CashDesk.CashDeskSys;
    using QuaneRen.MP2003.CashDesk.Globals;
    using QuaneRen.MP2003.Globals.CashDesk;

    public class DialogBoxBaseForm : ChildBaseForm
    {
        private System.Windows.Forms.Panel rightBoxPanel;
        private System.Windows.Forms.Panel topBoxPanel;
        protected System.Windows.Forms.Panel bottomBoxPanel;
        private System.Windows.Forms.Panel leftBoxPanel;

        private Form dialogBoxFormOwner;

        /// <summary>
        /// Cleared at the start of each pass of ChildShow's loop; a handler sets it after Hide to
        /// request one more ShowDialog.
        /// </summary>
        private bool restartShow = false;

        private bool isDialog = true;

        /// <summary>
        /// Size and taskbar flag captured before the base initialisation, then reapplied on every
        /// pass of the show loop.
        /// </summary>
        private Size tmpSize;
        private bool tmpShowInTaskbar;

        /// <summary>
        /// Set by RestartChildShow so that the next Load hides the form once; the Load handler
        /// clears it again.
        /// </summary>
        private bool restart;

        public DialogBoxBaseForm()
        {
            this.isModal = true;

            this.InitializeComponent();

            this.InitDialogBoxBaseForm();
        }

        #region window components initialization
        private void InitDialogBoxBaseForm()
        {
            //Инициализировать форму пользовательскими настройками цветов
            CashProfile profile = CashProfile.GetUniqueInstance();

            this.BackColor = profile.Colors[UserColors.AppWorkspaceColor];
            this.SetColtrolFontColor(this, profile.Colors[UserColors.AppTextColor]);

            this.captionPanel.BackColor = profile.Colors[UserColors.BorderColor];
            this.SetColtrolFontColor(this.captionPanel, profile.Colors[UserColors.ActiveCaptionTextColor]);

            this.leftBoxPanel.Location = new Point(0, 0);
            // A one-pixel strip along the left edge, as tall as the form.
            this.leftBoxPanel.Size = new Size(1, this.Height);
            this.TopMost = true;
        }

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DialogBoxBaseForm));
            this.leftBoxPanel = new System.Windows.Forms.Panel();
            this.rightBoxPanel = new System.Windows.Forms.Panel();
            this.topBoxPanel = new System.Windows.Forms.Panel();
            this.bottomBoxPanel = new System.Windows.Forms.Panel();
            this.captionPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // levelIcon
            // 
            this.levelIcon.Name = "levelIcon";
            this.levelIcon.Visible = ((bool)(resources.GetObject("levelIcon.Visible")));
            // 
            // captionLabel
            // 
            this.captionLabel.Name = "captionLabel";
            this.captionLabel.Size = ((System.Drawing.Size)(resources.GetObject("captionLabel.Size")));
            this.captionLabel.Text = resources.GetString("captionLabel.Text");
            // 
            // topButtonPanel
            // 
            this.topButtonPanel.Location = ((System.Drawing.Point)(resources.GetObject("topButtonPanel.Location")));
            this.topButtonPanel.Name = "topButtonPanel";
            this.topButtonPanel.Size = ((System.Drawing.Size)(resources.GetObject("topButtonPanel.Size")));
            // 
            // formIcon
            // 
            this.formIcon.Name = "formIcon";
            // 
            // captionPanel
            // 
            this.captionPanel.Location = ((System.Drawing.Point)(resources.GetObject("captionPanel.Location")));
            this.captionPanel.Name = "captionPanel";
            this.captionPanel.Size = ((System.Drawing.Size)(resources.GetObject("captionPanel.Size")));
            // 
            // infoPanel
            // 
            this.infoPanel.Location = ((System.Drawing.Point)(resources.GetObject("infoPanel.Location")));
            this.infoPanel.Name = "infoPanel";
            this.infoPanel.Size = ((System.Drawing.Size)(resources.GetObject("infoPanel.Size")));
            // 
            // leftBoxPanel
            // 
            this.leftBoxPanel.AccessibleDescription = resources.GetString("leftBoxPanel.AccessibleDescription");
            this.leftBoxPanel.AccessibleName = resources.GetString("leftBoxPanel.AccessibleName");
            this.leftBoxPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("leftBoxPanel.Anchor")));
            this.leftBoxPanel.AutoScroll = ((bool)(resources.GetObject("leftBoxPanel.AutoScroll")));
            this.leftBoxPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("leftBoxPanel.AutoScrollMargin")));
            this.leftBoxPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("leftBoxPanel.AutoScrollMinSize")));
            this.leftBoxPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("leftBoxPanel.BackgroundImage")));
            this.leftBoxPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.leftBoxPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("leftBoxPanel.Dock")));
            this.leftBoxPanel.Enabled = ((bool)(resources.GetObject("leftBoxPanel.Enabled")));
            this.leftBoxPanel.Font = ((System.Drawing.Font)(resources.GetObject("leftBoxPanel.Font")));
            this.leftBoxPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("leftBoxPanel.ImeMode")));
            this.leftBoxPanel.Location = ((System.Drawing.Point)(resources.GetObject("leftBoxPanel.Location")));
            this.leftBoxPanel.Name = "leftBoxPanel";
            this.leftBoxPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("leftBoxPanel.RightToLeft")));
            this.leftBoxPanel.Size = ((System.Drawing.Size)(resources.GetObject("leftBoxPanel.Size")));
            this.leftBoxPanel.TabIndex = ((int)(resources.GetObject("leftBoxPanel.TabIndex")));
            this.leftBoxPanel.Text = resources.GetString("leftBoxPanel.Text");
            this.leftBoxPanel.Visible = ((bool)(resources.GetObject("leftBoxPanel.Visible")));
            // 
            // rightBoxPanel
            // 
            this.rightBoxPanel.AccessibleDescription = resources.GetString("rightBoxPanel.AccessibleDescription");
            this.rightBoxPanel.AccessibleName = resources.GetString("rightBoxPanel.AccessibleName");
            this.rightBoxPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("rightBoxPanel.Anchor")));
            this.rightBoxPanel.AutoScroll = ((bool)(resources.GetObject("rightBoxPanel.AutoScroll")));
            this.rightBoxPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("rightBoxPanel.AutoScrollMargin")));
            this.rightBoxPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("rightBoxPanel.AutoScrollMinSize")));
            this.rightBoxPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rightBoxPanel.BackgroundImage")));
            this.rightBoxPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rightBoxPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("rightBoxPanel.Dock")));
            this.rightBoxPanel.Enabled = ((bool)(resources.GetObject("rightBoxPanel.Enabled")));
            this.rightBoxPanel.Font = ((System.Drawing.Font)(resources.GetObject("rightBoxPanel.Font")));
            this.rightBoxPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("rightBoxPanel.ImeMode")));
            this.rightBoxPanel.Location = ((System.Drawing.Point)(resources.GetObject("rightBoxPanel.Location")));
            this.rightBoxPanel.Name = "rightBoxPanel";
            this.rightBoxPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("rightBoxPanel.RightToLeft")));
            this.rightBoxPanel.Size = ((System.Drawing.Size)(resources.GetObject("rightBoxPanel.Size")));
            this.rightBoxPanel.TabIndex = ((int)(resources.GetObject("rightBoxPanel.TabIndex")));
            this.rightBoxPanel.Text = resources.GetString("rightBoxPanel.Text");
            this.rightBoxPanel.Visible = ((bool)(resources.GetObject("rightBoxPanel.Visible")));
            // 
            // topBoxPanel
            // 
            this.topBoxPanel.AccessibleDescription = resources.GetString("topBoxPanel.AccessibleDescription");
            this.topBoxPanel.AccessibleName = resources.GetString("topBoxPanel.AccessibleName");
            this.topBoxPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("topBoxPanel.Anchor")));
            this.topBoxPanel.AutoScroll = ((bool)(resources.GetObject("topBoxPanel.AutoScroll")));
            this.topBoxPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("topBoxPanel.AutoScrollMargin")));
            this.topBoxPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("topBoxPanel.AutoScrollMinSize")));
            this.topBoxPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("topBoxPanel.BackgroundImage")));
            this.topBoxPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.topBoxPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("topBoxPanel.Dock")));
            this.topBoxPanel.Enabled = ((bool)(resources.GetObject("topBoxPanel.Enabled")));
            this.topBoxPanel.Font = ((System.Drawing.Font)(resources.GetObject("topBoxPanel.Font")));
            this.topBoxPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("topBoxPanel.ImeMode")));
            this.topBoxPanel.Location = ((System.Drawing.Point)(resources.GetObject("topBoxPanel.Location")));
            this.topBoxPanel.Name = "topBoxPanel";
            this.topBoxPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("topBoxPanel.RightToLeft")));
            this.topBoxPanel.Size = ((System.Drawing.Size)(resources.GetObject("topBoxPanel.Size")));
            this.topBoxPanel.TabIndex = ((int)(resources.GetObject("topBoxPanel.TabIndex")));
            this.topBoxPanel.Text = resources.GetString("topBoxPanel.Text");
            this.topBoxPanel.Visible = ((bool)(resources.GetObject("topBoxPanel.Visible")));
            // 
            // bottomBoxPanel
            // 
            this.bottomBoxPanel.AccessibleDescription = resources.GetString("bottomBoxPanel.AccessibleDescription");
            this.bottomBoxPanel.AccessibleName = resources.GetString("bottomBoxPanel.AccessibleName");
            this.bottomBoxPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bottomBoxPanel.Anchor")));
            this.bottomBoxPanel.AutoScroll = ((bool)(resources.GetObject("bottomBoxPanel.AutoScroll")));
            this.bottomBoxPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("bottomBoxPanel.AutoScrollMargin")));
            this.bottomBoxPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("bottomBoxPanel.AutoScrollMinSize")));
            this.bottomBoxPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bottomBoxPanel.BackgroundImage")));
            this.bottomBoxPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.bottomBoxPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bottomBoxPanel.Dock")));
            this.bottomBoxPanel.Enabled = ((bool)(resources.GetObject("bottomBoxPanel.Enabled")));
            this.bottomBoxPanel.Font = ((System.Drawing.Font)(resources.GetObject("bottomBoxPanel.Font")));
            this.bottomBoxPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bottomBoxPanel.ImeMode")));
            this.bottomBoxPanel.Location = ((System.Drawing.Point)(resources.GetObject("bottomBoxPanel.Location")));
            this.bottomBoxPanel.Name = "bottomBoxPanel";
            this.bottomBoxPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bottomBoxPanel.RightToLeft")));
            this.bottomBoxPanel.Size = ((System.Drawing.Size)(resources.GetObject("bottomBoxPanel.Size")));
            this.bottomBoxPanel.TabIndex = ((int)(resources.GetObject("bottomBoxPanel.TabIndex")));
            this.bottomBoxPanel.Text = resources.GetString("bottomBoxPanel.Text");
            this.bottomBoxPanel.Visible = ((bool)(resources.GetObject("bottomBoxPanel.Visible")));
            // 
            // $this
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.bottomBoxPanel);
            this.Controls.Add(this.topBoxPanel);
            this.Controls.Add(this.rightBoxPanel);
            this.Controls.Add(this.leftBoxPanel);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "DialogBoxBaseForm";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.captionPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion window components initialization

        public bool IsDialog
        {
            get
            {
                return this.isDialog;
            }
            set
            {
                this.isDialog = value;
            }
        }

        /// <summary>
        /// Load is subscribed before showing, so the first Load hides the dialog and forces a
        /// second pass. The handler stays attached, but the restart flag limits it to one hide.
        /// </summary>
        public void RestartChildShow(CashDeskBaseForm.MPFormInfo info)
        {
            Load += DialogBoxBaseForm_Load;
            restart = true;
            ChildShow(info);          
        }

        private void DialogBoxBaseForm_Load(object sender, EventArgs e)
        {
            if(restart)
            {
                restart = false;
                Hide();
                restartShow = true;
            }
        }

        public override void ChildShow(CashDeskBaseForm.MPFormInfo info)
        {
            this.SendShowEvent();

            this.InitAfterChildShow(info);

            GuiEnviromentService.HideInTrayChanged += GuiEnviromentService_HideInTrayChanged;

            try
            {
                do
                {
                    // The form gets a taskbar button only if it is not hidden in the tray and it
                    // had one originally. For example, with HideInTray true it has no button and
                    // opens minimized.
                    ShowInTaskbar = !GuiEnviromentService.HideInTray && tmpShowInTaskbar;
                    WindowState = GuiEnviromentService.HideInTray ? FormWindowState.Minimized : FormWindowState.Normal;                
                    restartShow = false;
                    Size = tmpSize;
                    // Blocks until the form is hidden or closed. Hide from a handler returns here
                    // with restartShow true.
                    this.ShowDialog();
                } while(restartShow);
            }
            finally
            {
                // Runs even if ShowDialog throws, so the static service drops its handler for this
                // form.
                GuiEnviromentService.HideInTrayChanged -= GuiEnviromentService_HideInTrayChanged;
            }    

            // dialogBoxFormOwner is set only in ChildHide, so this runs only after the dialog was
            // closed that way.
            if(this.dialogBoxFormOwner != null)
            {
                this.dialogBoxFormOwner.RemoveOwnedForm(this);
                this.dialogBoxFormOwner = null;
            }

        }

        protected override void InitAfterChildShow(CashDeskBaseForm.MPFormInfo info)
        {
            this.topButtonPanel.Width = 0;
            this.rightIndentPanel.Width = 0;
            // Captured before base.InitAfterChildShow and restored at the end, so the base call
            // cannot leave a different size.
            this.tmpSize = Size;
            this.tmpShowInTaskbar = ShowInTaskbar;
            this.blockFastKey = true;
            base.InitAfterChildShow (info);
            this.Owner = (Form)info.Owner;
            this.CurrentLevel = 0;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Size = tmpSize;
        }

        void GuiEnviromentService_HideInTrayChanged(object sender, HideInTrayChangedEventArgs e)
        {
            Hide();
            this.restartShow = true;
        }

        public override void ChildHide()
        {
            // The owner is saved before Close and Dispose so that ChildShow can still call
            // RemoveOwnedForm afterwards.
            this.dialogBoxFormOwner = this.Owner;
            base.ChildHide();
            
            this.Close();
            this.Dispose();
        }

        //отвечает за блокировку вышестоящих форм диалоговых окон
        private void OvnerControlEnable(Form owner, bool enabled)
        {
            // Walks up the owner chain recursively, setting every control's Enabled flag on each
            // owner. It does nothing when IsDialog is true.
            if(owner != null && !this.IsDialog)
            {
                foreach(Control c in owner.Controls)
                {
                    c.Enabled = enabled;
                }
                this.OvnerControlEnable(owner.Owner, enabled);
            }
        }
    }
}
