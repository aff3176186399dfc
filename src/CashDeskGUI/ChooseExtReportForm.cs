/*
 * Lets the cashier pick one external report from a read-only, single-column list and then either
 * open it or leave the menu. Each ChildShowed event runs Init, which registers the four fast keys,
 * rebuilds the grid's column style and binds the grid to the domain service's report list. The up
 * and down keys move the grid's CurrencyManager position. Enter and the OK button pass the current
 * ExtReport to the domain service, while Esc and the cancel button call its exit method.
 */
using System;
using System.Windows.Forms;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.Globals.DataGridStyles;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI {
    public class ChooseExtReportForm : ChildBaseForm {
        private System.Windows.Forms.DataGridTableStyle reportStyle;

        #region Windows Form Designer generated code
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton okButton;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton escButton;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid reportDataGrid;

        public ChooseExtReportForm() {
            InitializeComponent();
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseExtReportForm));
            this.reportDataGrid = new QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid();
            this.reportStyle = new System.Windows.Forms.DataGridTableStyle();
            this.okButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.escButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
            this.infoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.reportDataGrid)).BeginInit();
            this.SuspendLayout();
            //
            // levelIcon
            //
            this.levelIcon.AccessibleDescription = null;
            this.levelIcon.AccessibleName = null;
            resources.ApplyResources(this.levelIcon, "levelIcon");
            this.levelIcon.Font = null;
            //
            // captionLabel
            //
            this.captionLabel.AccessibleDescription = null;
            this.captionLabel.AccessibleName = null;
            resources.ApplyResources(this.captionLabel, "captionLabel");
            //
            // formIcon
            //
            this.formIcon.AccessibleDescription = null;
            this.formIcon.AccessibleName = null;
            resources.ApplyResources(this.formIcon, "formIcon");
            this.formIcon.BackgroundImage = null;
            this.formIcon.Font = null;
            this.formIcon.ImageLocation = null;
            //
            // captionPanel
            //
            this.captionPanel.AccessibleDescription = null;
            this.captionPanel.AccessibleName = null;
            resources.ApplyResources(this.captionPanel, "captionPanel");
            this.captionPanel.BackgroundImage = null;
            this.captionPanel.Font = null;
            //
            // bottomPanel
            //
            this.bottomPanel.AccessibleDescription = null;
            this.bottomPanel.AccessibleName = null;
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            this.bottomPanel.BackgroundImage = null;
            this.bottomPanel.Font = null;
            //
            // topButtonPanel
            //
            this.topButtonPanel.AccessibleDescription = null;
            this.topButtonPanel.AccessibleName = null;
            resources.ApplyResources(this.topButtonPanel, "topButtonPanel");
            this.topButtonPanel.BackgroundImage = null;
            this.topButtonPanel.Font = null;
            //
            // infoPanel
            //
            this.infoPanel.AccessibleDescription = null;
            this.infoPanel.AccessibleName = null;
            resources.ApplyResources(this.infoPanel, "infoPanel");
            this.infoPanel.BackgroundImage = null;
            this.infoPanel.Controls.Add(this.okButton);
            this.infoPanel.Controls.Add(this.escButton);
            this.infoPanel.Font = null;
            //
            // reportDataGrid
            //
            this.reportDataGrid.AccessibleDescription = null;
            this.reportDataGrid.AccessibleName = null;
            this.reportDataGrid.AllowNavigation = false;
            this.reportDataGrid.AllowSorting = false;
            resources.ApplyResources(this.reportDataGrid, "reportDataGrid");
            this.reportDataGrid.BackgroundColor = System.Drawing.Color.White;
            this.reportDataGrid.BackgroundImage = null;
            this.reportDataGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.reportDataGrid.CaptionFont = null;
            this.reportDataGrid.CaptionVisible = false;
            this.reportDataGrid.ColumnHeadersVisible = false;
            this.reportDataGrid.DataMember = "";
            this.reportDataGrid.FlatMode = true;
            this.reportDataGrid.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
            this.reportDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.reportDataGrid.Name = "reportDataGrid";
            this.reportDataGrid.ParentRowsVisible = false;
            this.reportDataGrid.ReadOnly = true;
            this.reportDataGrid.RowHeadersVisible = false;
            this.reportDataGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.reportStyle});
            this.reportDataGrid.Resize += new System.EventHandler(this.reportDataGrid_Resize);
            //
            // reportStyle
            //
            resources.ApplyResources(this.reportStyle, "reportStyle");
            this.reportStyle.DataGrid = this.reportDataGrid;
            this.reportStyle.HeaderFont = null;
            //
            // okButton
            //
            this.okButton.AccessibleDescription = null;
            this.okButton.AccessibleName = null;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.BackgroundImage = null;
            this.okButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.okButton.Name = "okButton";
            this.okButton.TabStop = false;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            //
            // escButton
            //
            this.escButton.AccessibleDescription = null;
            this.escButton.AccessibleName = null;
            resources.ApplyResources(this.escButton, "escButton");
            this.escButton.BackgroundImage = null;
            this.escButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.escButton.Name = "escButton";
            this.escButton.TabStop = false;
            this.escButton.Click += new System.EventHandler(this.escButton_Click);
            //
            // ChooseExtReportForm
            //
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.reportDataGrid);
            this.Font = null;
            this.Icon = null;
            this.Name = "ChooseExtReportForm";
            this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.ChooseExtReportForm_FastKeyPressed);
            this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.ChooseExtReportForm_ChildShowed);
            this.Controls.SetChildIndex(this.reportDataGrid, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.infoPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.reportDataGrid)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void Init() {
            InitFastButton(FastKeys.ExtReportArrowUp, false);
            InitFastButton(FastKeys.ExtReportArrowDown, false);
            InitFastButton(okButton, FastKeys.ExtReportEnter, false, false, true, true);
            InitFastButton(escButton, FastKeys.ExtReportEsc, false, false, true, true);
            RegisterFastKeys();

            InitGrid();
            reportDataGrid.DataSource = domainService.ExtReportNames;
        }

        private void InitGrid() {
            // DataGrid matches a table style to an array source by the element type name followed
            // by "[]". This name must therefore match the ExtReport type the list holds, or the
            // grid shows its default columns.
            reportStyle.MappingName = "ExtReport[]";
            // Clearing first keeps the column from being added again each time the form is shown
            // and Init reruns.
            reportStyle.GridColumnStyles.Clear();

            ColoredTextBoxColumn reportNameColumn = new ColoredTextBoxColumn();
            reportNameColumn.HeaderText = "";
            reportNameColumn.MappingName = "ReportName";
            reportNameColumn.ShowSelect = true;

            reportStyle.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
                                                                                                      reportNameColumn});
            ResizeGrid();
        }

        private void ResizeGrid() {
            // The grid can be resized before InitGrid has added the column, so an empty style is
            // left alone.
            if (reportStyle.GridColumnStyles.Count > 0) {
                // Four pixels are left spare so the column fits inside the grid; for example, a
                // 300-pixel grid gets a 296-pixel column.
                reportStyle.GridColumnStyles[0].Width = reportDataGrid.Width - 4;
            }
        }

        private void Exit() {
            domainService.ExitExtReportMenu();
        }

        private void ExtReportOK() {
            CurrencyManager manager = (CurrencyManager)this.BindingContext[reportDataGrid.DataSource];
            // Position is -1 when the bound list is empty, so nothing is opened then.
            if (manager.Position != -1) {
                domainService.ShowExtReport((CashDeskDomainService.ExtReport)manager.Current);
            }
        }

        private void reportDataGrid_Resize(object sender, EventArgs e) {
            ResizeGrid();
        }

        private void ChooseExtReportForm_ChildShowed(object sender, EventArgs e) {
            Init();
        }

        private void ChooseExtReportForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e) {
            #region Check Button
            CashProfile profile = CashProfile.GetUniqueInstance();
            // Each branch sets IsCommit and returns, so one key press triggers at most one action.
            // Keys that match no branch leave IsCommit untouched.
            if (e.Key == profile.CashFastKeys[FastKeys.ExtReportArrowUp].Key) {
                //Check ArrowUp
                CurrencyManager manager = (CurrencyManager)this.BindingContext[reportDataGrid.DataSource];
                // The selection moves through the same CurrencyManager the grid is bound to, so
                // the highlighted row follows it.
                manager.Position--;
                e.IsCommit = true;
                return;
            }
            if (e.Key == profile.CashFastKeys[FastKeys.ExtReportArrowDown].Key) {
                //Check ArrowDown
                CurrencyManager manager = (CurrencyManager)this.BindingContext[reportDataGrid.DataSource];
                manager.Position++;
                e.IsCommit = true;
                return;
            }
            if (e.Key == profile.CashFastKeys[FastKeys.ExtReportEnter].Key) {
                //Check Enter
                ExtReportOK();
                e.IsCommit = true;
                return;
            }
            if (e.Key == profile.CashFastKeys[FastKeys.ExtReportEsc].Key) {
                //Check Esc
                Exit();
                e.IsCommit = true;
            }
            #endregion
        }

        private void okButton_Click(object sender, EventArgs e) {
            ExtReportOK();
        }

        private void escButton_Click(object sender, EventArgs e) {
            Exit();
        }
    }
}
