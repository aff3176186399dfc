/*
 * Shows one button per hall from the cash profile and hands the chosen hall to
 * domainService.ShowHall, or leaves the choice through ExitHallChoise. Each time the child is
 * shown, Init rebuilds the buttons, sizing them from the button panel's current size, and trims
 * the panel's height to whole rows. Hall buttons, the F7/F8/F9 fast keys, the on-screen scroll and
 * cancel buttons and keyboard messages from deviceManager all lead to these same actions. The
 * keyboard handler is attached only while the form is active and is marshalled onto the UI thread.
 * The caption changes colour and text while an order is being moved.
 */
namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using QuaneRen.MP2003.CashDesk.CashDeskSys;
    using QuaneRen.MP2003.CashDesk.Globals;
    using QuaneRen.MP2003.CashDesk.Globals.Forms;
    using QuaneRen.MP2003.CashDesk.Restaurant;
    using QuaneRen.MP2003.Globals.CashDesk;

    public class HallChoiseForm : ChildBaseForm
    {
        private Panel panel2;
        private Panel panel1;
        private Panel panel4;
        private FlatButton upButton;
        private FlatButton downButton;
        private Panel panel5;
        private FlatButton cancelButton;
        private CashDeskFlowLayoutPanel buttonPanel;
        private FlatButton flatButton1;
        private FlatButton flatButton2;
        private Panel hallPanel;

        /// <summary>
        /// Caption text as loaded by InitializeComponent, kept so SetCaption can append its suffix
        /// to the base text instead of to an already suffixed one.
        /// </summary>
        private string captionLabelText;
        
        public HallChoiseForm()
        {
            InitializeComponent();
            captionLabelText = captionLabel.Text;
        }

        /// <summary>
        /// Fits as many 262-pixel columns plus a 6-pixel gap as the width holds and spreads the
        /// leftover width over them, then does the same for rows of 55 plus 6. Example: width 600
        /// gives 2 columns and 64 left over, so width 262 + 32 = 294; height 300 gives 4 rows and
        /// 56 left over, so height 55 + 14 = 69. The panel must be at least 268 wide and 61 tall,
        /// or columns or rows is zero and the integer division throws.
        /// </summary>
        private System.Drawing.Size ButtonSize
        {
            get
            {
                int width = buttonPanel.Width;

                int minColBtnSize = 262;
                int minGapBtnSize = 6;

                int columns = width / (minColBtnSize + minGapBtnSize);
                int scaleGap = width - (columns * (minColBtnSize + minGapBtnSize));

                int height = buttonPanel.Height;

                int minRowBtnSize = 55;
                int minGapRowBtnSize = 6;

                int rows = height / (minRowBtnSize + minGapRowBtnSize);
                int scaleGapRow = height - (rows * (minRowBtnSize + minGapRowBtnSize));

                return new System.Drawing.Size(minColBtnSize + scaleGap / columns,
                    minRowBtnSize + scaleGapRow / rows);
            }
        }

        private void Init()
        {
            CashProfile profile = CashProfile.GetUniqueInstance();

            InitFastButton(cancelButton, FastKeys.F7, false, false, true, false);

            InitFastButton(upButton, FastKeys.F8, false, false, false, false);
            InitFastButton(downButton, FastKeys.F9, false, false, false, false);
            
            RegisterFastKeys();

            hallPanel.BackColor = profile.Colors[UserColors.HallBackGround];

            cancelButton.ForeColor = profile.Colors[UserColors.HallListStatus];
            
            // Empties the panel, including the two designer buttons on the first show, disposing
            // each control; only hall buttons have their font disposed, because AddHall creates a
            // separate font for each of them.
            while (buttonPanel.Controls.Count > 0)
            {
                Control oldButton = buttonPanel.Controls[0];
                // The font is read before the button is removed and disposed, and the Hall tag
                // marks which buttons own their font.
                Font oldFont = oldButton.Tag is CashProfile.Hall ? oldButton.Font : null;
                buttonPanel.Controls.RemoveAt(0);
                oldButton.Dispose();
                if (oldFont != null)
                    oldFont.Dispose();
            }

            foreach (CashProfile.Hall hall in profile.HallProfile.Halls)
                AddHall(hall);

            hallPanel.BackgroundImage = profile.Parameters.GetImageParameter(CashBPvg.HallPictureBackgrnd);

            // One scroll step is one row: the button height plus the same 6-pixel row gap used in
            // ButtonSize.
            buttonPanel.ScrollSize = ButtonSize.Height + 6;

            // Both ButtonSize reads happen before the new size is assigned, so height is cut down
            // to a multiple of the row pitch. Example: height 320 with 69-pixel buttons gives
            // pitch 75, 320 % 75 = 20, new height 300.
            this.buttonPanel.Size = new System.Drawing.Size(buttonPanel.Size.Width, 
                this.buttonPanel.Size.Height - this.buttonPanel.Size.Height % (this.ButtonSize.Height + 6));
        }

        private void SetCaption()
        {
            CashProfile profile = CashProfile.GetUniqueInstance();
            
            // While an order is being moved, the caption uses the move colours and gets a
            // localized suffix added to the stored base text.
            if (domainService.IsMovingOrder)
            {
                captionPanel.BackColor = profile.Colors[UserColors.CaptionBackGroundMoveSelected];
                SetColtrolFontColor(captionPanel, profile.Colors[UserColors.CaptionFontMoveSelected]);
                captionLabel.Text = captionLabelText + GetString(2648);
            }
            else
            {
                captionPanel.BackColor = profile.Colors[UserColors.CaptionBackGround];
                SetColtrolFontColor(captionPanel, profile.Colors[UserColors.CaptionFont]);
                captionLabel.Text = captionLabelText;
            }
        }

        /// <summary>
        /// Init runs on every show, so the hall list, colours and background follow the current
        /// profile each time.
        /// </summary>
        private void HallForm_ChildShowed(object sender, System.EventArgs e)
        {
            Init();
        }
        
        private void AddHall(CashProfile.Hall hall)
        {
            FlatButton button = new FlatButton();

            button.BackColor = System.Drawing.Color.Transparent;
            button.Cursor = System.Windows.Forms.Cursors.Hand;
            button.Dock = System.Windows.Forms.DockStyle.Top;
            button.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            // A new font for each button; Init's clearing loop disposes it when the buttons are
            // rebuilt.
            button.Font = new System.Drawing.Font("Arial", 13.0f,
                ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold |
                System.Drawing.FontStyle.Italic)),  System.Drawing.GraphicsUnit.Point, ((byte)(204)));

            button.Location = new System.Drawing.Point(0, 0);
            button.Size = ButtonSize;
            button.TabIndex = 0;
            button.TabStop = false;
            button.Text = hall.FullName;
            button.UseVisualStyleBackColor = false;
            button.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            button.Image = hall.MiniPicture;
            // The hall in Tag is what the click handler passes on, and what Init checks to find
            // buttons that own their font.
            button.Tag = hall;
            button.MouseClick += new MouseEventHandler(button_MouseClick);
            button.ForeColor = CashProfile.GetUniqueInstance().Colors[UserColors.HallListStatus];

            buttonPanel.Controls.Add(button);
        }

        /// <summary>
        /// Clicks from anything that is not a FlatButton tagged with a Hall are ignored.
        /// </summary>
        private void button_MouseClick(object sender, MouseEventArgs e)
        {
            FlatButton button = sender as FlatButton;

            if (button != null && button.Tag != null)
            {
                CashProfile.Hall hall = button.Tag as CashProfile.Hall;

                if (hall != null)
                {
                    domainService.ShowHall(hall);
                }
            }
        }

        /// <summary>
        /// Scroll down
        /// </summary>
        private void Up()
        {
            buttonPanel.ScrollDown();
        }

        /// <summary>
        /// Scroll up
        /// </summary>
        private void Down()
        {
            buttonPanel.ScrollUp();
        }

        /// <summary>
        /// Return
        /// </summary>
        private void Cancel()
        {
            domainService.ExitHallChoise();
        }

        private void upButton_Click(object sender, System.EventArgs e)
        {
            Up();
        }

        private void downButton_Click(object sender, System.EventArgs e)
        {
            Down();
        }

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            Cancel();
        }
        
        /// <summary>
        /// Each branch sets IsCommit and returns on a match, so at most one action runs per key;
        /// other keys leave IsCommit untouched.
        /// </summary>
        private void HallChoiseForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
        {
            CashProfile profile = CashProfile.GetUniqueInstance();

            // Return
            if (e.Key == profile.CashFastKeys[FastKeys.F7].Key)
            {
                Cancel();
                e.IsCommit = true;
                return;
            }

            // Prev (Scroll down)
            if (e.Key == profile.CashFastKeys[FastKeys.F8].Key)
            {
                Up();
                e.IsCommit = true;
                return;
            }

            // Next (Scroll up)
            if (e.Key == profile.CashFastKeys[FastKeys.F9].Key)
            {
                Down();
                e.IsCommit = true;
                return;
            }
        }

        private void HallChoiseForm_FormActivated(object sender, System.EventArgs e)
        {
            // The handler is attached on activation and removed on deactivation, so only the
            // active form reacts to keyboard messages; the caption is refreshed each activation.
            deviceManager.KeyBoardMessage += new DeviceManager.KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);

            SetCaption();
        }

        private void HallChoiseForm_FormDeactivated(object sender, System.EventArgs e)
        {
            // Removing a new delegate instance works because delegates compare equal by target and
            // method.
            deviceManager.KeyBoardMessage -= new DeviceManager.KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
        }

        /// <summary>
        /// The loop does not stop at the first match, so every hall whose FastKey equals the
        /// message is shown, in profile order.
        /// </summary>
        private void KeyBoardMessage(DeviceManager.StringMessageEventArgs e)
        {
            CashProfile profile = CashProfile.GetUniqueInstance();

            foreach (CashProfile.Hall h in profile.HallProfile.Halls)
            {
                if (h.FastKey == e.Message)
                {
                    domainService.ShowHall(h);
                }
            }
        }

        private delegate void KeyBoardMessageDelegate(DeviceManager.StringMessageEventArgs e);

        /// <summary>
        /// The event can arrive off the UI thread; Invoke runs KeyBoardMessage on the UI thread and
        /// waits for it, so controls are touched only there.
        /// </summary>
        private void deviceManager_KeyBoardMessage(object sender, DeviceManager.StringMessageEventArgs e)
        {
            if (this.InvokeRequired)
            {
                KeyBoardMessageDelegate handler = new KeyBoardMessageDelegate(KeyBoardMessage);
                
                this.Invoke(handler, new object[] { e} );
            }
            else
            {
                KeyBoardMessage(e);
            }
        }

        /// <summary>
        /// Most layout comes from resources; the ScrollSize of 58 and the two placeholder buttons
        /// set here are replaced by Init before the form is used.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HallChoiseForm));
            this.hallPanel = new System.Windows.Forms.Panel();
            this.buttonPanel = new QuaneRen.MP2003.CashDesk.Restaurant.CashDeskFlowLayoutPanel();
            this.flatButton1 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.flatButton2 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.panel4 = new System.Windows.Forms.Panel();
            this.upButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.panel5 = new System.Windows.Forms.Panel();
            this.downButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.cancelButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
            this.hallPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel2.SuspendLayout();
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
            // bottomPanel
            // 
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            // 
            // infoPanel
            // 
            resources.ApplyResources(this.infoPanel, "infoPanel");
            // 
            // hallPanel
            // 
            this.hallPanel.Controls.Add(this.buttonPanel);
            this.hallPanel.Controls.Add(this.panel4);
            this.hallPanel.Controls.Add(this.panel2);
            this.hallPanel.Controls.Add(this.panel1);
            resources.ApplyResources(this.hallPanel, "hallPanel");
            this.hallPanel.Name = "hallPanel";
            // 
            // buttonPanel
            // 
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.BackColor = System.Drawing.Color.Transparent;
            this.buttonPanel.Controls.Add(this.flatButton1);
            this.buttonPanel.Controls.Add(this.flatButton2);
            this.buttonPanel.ForeColor = System.Drawing.Color.Black;
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.ScrollSize = 58;
            // 
            // flatButton1
            // 
            this.flatButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.flatButton1, "flatButton1");
            this.flatButton1.Name = "flatButton1";
            this.flatButton1.TabStop = false;
            this.flatButton1.UseVisualStyleBackColor = true;
            // 
            // flatButton2
            // 
            this.flatButton2.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.flatButton2, "flatButton2");
            this.flatButton2.Name = "flatButton2";
            this.flatButton2.TabStop = false;
            this.flatButton2.UseVisualStyleBackColor = true;
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.Transparent;
            this.panel4.Controls.Add(this.upButton);
            this.panel4.Controls.Add(this.panel5);
            this.panel4.Controls.Add(this.downButton);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // upButton
            // 
            this.upButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.upButton, "upButton");
            this.upButton.Name = "upButton";
            this.upButton.TabStop = false;
            this.upButton.UseVisualStyleBackColor = true;
            this.upButton.Click += new System.EventHandler(this.upButton_Click);
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // downButton
            // 
            this.downButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.downButton, "downButton");
            this.downButton.Name = "downButton";
            this.downButton.TabStop = false;
            this.downButton.UseVisualStyleBackColor = true;
            this.downButton.Click += new System.EventHandler(this.downButton_Click);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.Controls.Add(this.cancelButton);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // cancelButton
            // 
            this.cancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabStop = false;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // HallChoiseForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.hallPanel);
            this.Name = "HallChoiseForm";
            this.FormDeactivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormDeactivatedEventHandler(this.HallChoiseForm_FormDeactivated);
            this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.HallChoiseForm_FastKeyPressed);
            this.ChildShowed += new ChildBaseForm.ChildShowedEventHandler(this.HallForm_ChildShowed);
            this.FormActivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormActivatedEventHandler(this.HallChoiseForm_FormActivated);
            this.Controls.SetChildIndex(this.hallPanel, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.hallPanel.ResumeLayout(false);
            this.buttonPanel.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
