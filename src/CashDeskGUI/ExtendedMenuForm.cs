/*
 * Presents a menu whose buttons and fast keys each lead to one action: entering the cashier,
 * printer, report or admin menu through domainService, opening the bank terminal user form, or
 * hiding this child form. InitializeComponent builds the layout from resources and wires the
 * button clicks plus the FastKeyPressed and ChildShowed events. Each time the form is shown, Init
 * binds the buttons to fast keys, hides the bank terminal button when domainService reports that
 * form is not loaded, and then registers the keys. Key presses are matched against the key table
 * of the shared CashProfile instance.
 */
using System;
using System.Windows.Forms;

using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.MP2003.CashDesk.Globals;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    public class ExtendedMenuForm : QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm
    {
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel7;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton reportButton;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton cashierButton;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Panel panel11;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton btnBankTerminalUserForm;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel13;
        private System.Windows.Forms.Panel panel14;
        private System.Windows.Forms.Panel panel9;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton printerButton;
        private System.Windows.Forms.Panel panel3;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton adminButton;
        private System.Windows.Forms.Panel panel12;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton exitButton;
        
        public ExtendedMenuForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wired to ChildShowed, so the fast-key setup in Init runs again on every showing, not
        /// only once after construction.
        /// </summary>
        private void ExtendedMenuForm_ChildShowed(object sender, EventArgs e)
        {
            Init();
        }

        /// <summary>
        /// The exit button and the CloseFromMenuLevel1 key both lead to Exit. RegisterFastKeys runs
        /// only after every InitFastButton call.
        /// </summary>
        private void Init()
        {
            InitFastButton(cashierButton, FastKeys.ShowCashierMenu, false, false, true, true);
            InitFastButton(printerButton, FastKeys.ShowPrinterMenu, false, false, true, true);
            InitFastButton(reportButton, FastKeys.ShowReportMenu, false, false, true, true);
            InitFastButton(adminButton, FastKeys.ShowAdminMenu, false, false, true, true);
            InitFastButton(exitButton, FastKeys.Cancel, false, false, true, false);

            InitFastButton(FastKeys.CloseFromMenuLevel1, false);

            // The bank terminal button is bound to its key only while that form is loaded;
            // otherwise it is just hidden.
            if(domainService.IsBankTerminalUserFormLoaded)
            {
                InitFastButton(btnBankTerminalUserForm,FastKeys.ShowBankTerminalForm,false,false,true,true);
            }
            else
            {
                btnBankTerminalUserForm.Visible = false;
            }
            
            RegisterFastKeys();
        }


        private void Cashier()
        {
            domainService.EnterCashierMenu();
        }

        private void Printer()
        {
            domainService.EnterPrinterMenu();
        }

        private void Report()
        {
            domainService.EnterReportMenu();
        }

        private void Admin()
        {
            domainService.EnterAdminMenu();
        }

        private void ShowBankTerminalUserForm()
        {
            domainService.ShowBankTerminalUserForm();
        }

        /// <summary>
        /// Only hides this child form; no domainService call is made.
        /// </summary>
        private void Exit()
        {
            ChildHide();
        }

        #region EventHandlers

        private void exitButton_Click(object sender, System.EventArgs e)
        {
            Exit();
        }

        private void cashierButton_Click(object sender, System.EventArgs e)
        {
            Cashier();
        }

        private void printerButton_Click(object sender, System.EventArgs e)
        {
            Printer();
        }

        private void reportButton_Click(object sender, System.EventArgs e)
        {
            Report();
        }

        private void adminButton_Click(object sender, System.EventArgs e)
        {
            Admin();
        }

        /// <summary>
        /// Checks run in a fixed order and each match sets IsCommit and returns, so at most one
        /// action runs per key. If two entries share a key, the earlier check wins; for example,
        /// Admin is tested before Cancel. A key that matches nothing leaves IsCommit untouched.
        /// </summary>
        private void ExtendedMenuForm_FastKeyPressed(object sender, CashDeskBaseForm.FastKeyPressedEventArgs e)
        {
            CashProfile profile = CashProfile.GetUniqueInstance();

            if (e.Key == profile.CashFastKeys[FastKeys.ShowAdminMenu].Key)
            {
                Admin();
                e.IsCommit = true;
                return;
            }

            if (e.Key == profile.CashFastKeys[FastKeys.Cancel].Key)
            {
                Exit();
                e.IsCommit = true;
                return;
            }

            // Cancel and CloseFromMenuLevel1 are separate entries but have the same effect, Exit.
            if (e.Key == profile.CashFastKeys[FastKeys.CloseFromMenuLevel1].Key)
            {
                Exit();
                e.IsCommit = true;
                return;
            }

            if (e.Key == profile.CashFastKeys[FastKeys.ShowCashierMenu].Key)
            {
                Cashier();
                e.IsCommit = true;
                return;
            }

            if (e.Key == profile.CashFastKeys[FastKeys.ShowPrinterMenu].Key)
            {
                Printer();
                e.IsCommit = true;
                return;
            }

            if (e.Key == profile.CashFastKeys[FastKeys.ShowReportMenu].Key)
            {
                Report();
                e.IsCommit = true;
                return;
            }

            // This check does not look at IsBankTerminalUserFormLoaded, so the key is matched even
            // when Init hid the button.
            if (e.Key == profile.CashFastKeys[FastKeys.ShowBankTerminalForm].Key)
            {
                ShowBankTerminalUserForm();
                e.IsCommit = true;
                return;
            }

        }

        #endregion

        private void btnBankTerminalUserForm_Click(object sender, EventArgs e)
        {
            ShowBankTerminalUserForm();
        }


        #region Windows.Forms Generated Code
        /// <summary>
        /// Each SetChildIndex(…, 0) near the end pushes earlier ones back. The final front-to-back
        /// order is panel14, panel13, panel7, panel6, panel12, panel11, bottomPanel, infoPanel,
        /// captionPanel. The SuspendLayout and ResumeLayout(false) pairs keep layout from running
        /// while the controls are being added.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(ExtendedMenuForm));
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.reportButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.panel4 = new System.Windows.Forms.Panel();
            this.cashierButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel10 = new System.Windows.Forms.Panel();
            this.btnBankTerminalUserForm = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.panel9 = new System.Windows.Forms.Panel();
            this.printerButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel11 = new System.Windows.Forms.Panel();
            this.panel13 = new System.Windows.Forms.Panel();
            this.adminButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.panel14 = new System.Windows.Forms.Panel();
            this.panel12 = new System.Windows.Forms.Panel();
            this.exitButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel10.SuspendLayout();
            this.panel13.SuspendLayout();
            this.panel14.SuspendLayout();
            this.panel12.SuspendLayout();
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
            // panel6
            // 
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // panel7
            // 
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Name = "panel7";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.reportButton);
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.cashierButton);
            this.panel1.Controls.Add(this.panel2);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // reportButton
            // 
            this.reportButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.reportButton, "reportButton");
            this.reportButton.Name = "reportButton";
            this.reportButton.TabStop = false;
            this.reportButton.Click += new System.EventHandler(this.reportButton_Click);
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // cashierButton
            // 
            this.cashierButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.cashierButton, "cashierButton");
            this.cashierButton.Name = "cashierButton";
            this.cashierButton.TabStop = false;
            this.cashierButton.Click += new System.EventHandler(this.cashierButton_Click);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panel10
            // 
            this.panel10.Controls.Add(this.btnBankTerminalUserForm);
            this.panel10.Controls.Add(this.panel9);
            this.panel10.Controls.Add(this.printerButton);
            this.panel10.Controls.Add(this.panel3);
            resources.ApplyResources(this.panel10, "panel10");
            this.panel10.Name = "panel10";
            // 
            // btnBankTerminalUserForm
            // 
            this.btnBankTerminalUserForm.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.btnBankTerminalUserForm, "btnBankTerminalUserForm");
            this.btnBankTerminalUserForm.Name = "btnBankTerminalUserForm";
            this.btnBankTerminalUserForm.TabStop = false;
            this.btnBankTerminalUserForm.Click += new System.EventHandler(this.btnBankTerminalUserForm_Click);
            // 
            // panel9
            // 
            resources.ApplyResources(this.panel9, "panel9");
            this.panel9.Name = "panel9";
            // 
            // printerButton
            // 
            this.printerButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.printerButton, "printerButton");
            this.printerButton.Name = "printerButton";
            this.printerButton.TabStop = false;
            this.printerButton.Click += new System.EventHandler(this.printerButton_Click);
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // panel11
            // 
            resources.ApplyResources(this.panel11, "panel11");
            this.panel11.Name = "panel11";
            // 
            // panel13
            // 
            this.panel13.Controls.Add(this.adminButton);
            resources.ApplyResources(this.panel13, "panel13");
            this.panel13.Name = "panel13";
            // 
            // adminButton
            // 
            resources.ApplyResources(this.adminButton, "adminButton");
            this.adminButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.adminButton.Name = "adminButton";
            this.adminButton.TabStop = false;
            this.adminButton.Click += new System.EventHandler(this.adminButton_Click);
            // 
            // panel14
            // 
            resources.ApplyResources(this.panel14, "panel14");
            this.panel14.Controls.Add(this.panel10);
            this.panel14.Controls.Add(this.panel1);
            this.panel14.Name = "panel14";
            // 
            // panel12
            // 
            this.panel12.Controls.Add(this.exitButton);
            resources.ApplyResources(this.panel12, "panel12");
            this.panel12.Name = "panel12";
            // 
            // exitButton
            // 
            this.exitButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.exitButton, "exitButton");
            this.exitButton.Name = "exitButton";
            this.exitButton.TabStop = false;
            this.exitButton.Click += new System.EventHandler(this.exitButton_Click);
            // 
            // ExtendedMenuForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel14);
            this.Controls.Add(this.panel13);
            this.Controls.Add(this.panel7);
            this.Controls.Add(this.panel6);
            this.Controls.Add(this.panel12);
            this.Controls.Add(this.panel11);
            this.Name = "ExtendedMenuForm";
            this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.ExtendedMenuForm_FastKeyPressed);
            this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.ExtendedMenuForm_ChildShowed);
            this.Controls.SetChildIndex(this.captionPanel, 0);
            this.Controls.SetChildIndex(this.infoPanel, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.panel11, 0);
            this.Controls.SetChildIndex(this.panel12, 0);
            this.Controls.SetChildIndex(this.panel6, 0);
            this.Controls.SetChildIndex(this.panel7, 0);
            this.Controls.SetChildIndex(this.panel13, 0);
            this.Controls.SetChildIndex(this.panel14, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel10.ResumeLayout(false);
            this.panel13.ResumeLayout(false);
            this.panel14.ResumeLayout(false);
            this.panel12.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
