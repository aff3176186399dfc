/*
 * Lets the operator pick a bank terminal for the current receipt from a one-column grid of bank
 * names, using on-screen buttons or configured fast keys. A caller sets Receipt, which binds the
 * grid to the receipt's terminals for choice, and may set PaymentForm. Showing the form runs Init,
 * which registers the keys and builds the column. Confirming writes the highlighted terminal into
 * the receipt. Cancelling switches the receipt out of choice mode. Both refresh the payment form
 * when one was given.
 */
namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Globals.Forms;
    using QuaneRen.MP2003.Globals.CashDesk;
    using QuaneRen.Globals.DataGridStyles;
    using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
    using static QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager;
    using QuaneRen.MP2003.CashDesk.Globals;


    public class ChoiceBankTerminalForm : ChildBaseForm
    {
        private FlatButton okButton;
        private CashDataGrid terminalDataGrid;
        private DataGridTableStyle terminalStyle;
        private FlatButton escButton;
        
        // Receipt
        private Receipt receipt;
        
        private PaymentForm paymentForm;
        
        // Designer
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChoiceBankTerminalForm));
            this.okButton = new FlatButton();
            this.escButton = new FlatButton();
            this.terminalDataGrid = new QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid();
            this.terminalStyle = new System.Windows.Forms.DataGridTableStyle();
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
            this.infoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.terminalDataGrid)).BeginInit();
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
            // infoPanel
            // 
            this.infoPanel.Controls.Add(this.okButton);
            this.infoPanel.Controls.Add(this.escButton);
            // 
            // okButton
            // 
            this.okButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.TabStop = false;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // escButton
            // 
            this.escButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.escButton, "escButton");
            this.escButton.Name = "escButton";
            this.escButton.TabStop = false;
            this.escButton.Click += new System.EventHandler(this.escButton_Click);
            // 
            // terminalDataGrid
            // 
            this.terminalDataGrid.AllowNavigation = false;
            this.terminalDataGrid.AllowSorting = false;
            resources.ApplyResources(this.terminalDataGrid, "terminalDataGrid");
            this.terminalDataGrid.BackgroundColor = System.Drawing.Color.White;
            this.terminalDataGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.terminalDataGrid.CaptionVisible = false;
            this.terminalDataGrid.ColumnHeadersVisible = false;
            this.terminalDataGrid.DataMember = "";
            this.terminalDataGrid.FlatMode = true;
            this.terminalDataGrid.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
            this.terminalDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.terminalDataGrid.Name = "terminalDataGrid";
            this.terminalDataGrid.ParentRowsVisible = false;
            this.terminalDataGrid.ReadOnly = true;
            this.terminalDataGrid.RowHeadersVisible = false;
            this.terminalDataGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.terminalStyle});
            this.terminalDataGrid.Resize += new System.EventHandler(this.terminalDataGrid_Resize);
            // 
            // terminalStyle
            // 
            resources.ApplyResources(this.terminalStyle, "terminalStyle");
            this.terminalStyle.DataGrid = this.terminalDataGrid;
            // 
            // ChoiceBankTerminalForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.terminalDataGrid);
            this.Name = "ChoiceBankTerminalForm";
            this.FastKeyPressed += new CashDeskBaseForm.FastKeyPressedEventHandler(this.ChoiceBankTerminalForm_FastKeyPressed);
            this.ChildShowed += new ChildBaseForm.ChildShowedEventHandler(this.ChoiceBankTerminalForm_ChildShowed);
            this.Controls.SetChildIndex(this.terminalDataGrid, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.infoPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.terminalDataGrid)).EndInit();
            this.ResumeLayout(false);

        }       
        
        public ChoiceBankTerminalForm()
        {
            InitializeComponent();
        }
        
        private void Init()
        {
            // F13 and F14 get no button. They only move the highlighted row in the fast-key
            // handler, while F1 and F12 are tied to the OK and cancel buttons.
            InitFastButton(FastKeys.F13, false);
            InitFastButton(FastKeys.F14, false);
            InitFastButton(okButton, FastKeys.F1, false, false, true, true);
            InitFastButton(escButton, FastKeys.F12, false, false, true, true);
            RegisterFastKeys();
            
            InitGrid();
            ResizeGrid();
        }
        
        //
        // Grid
        //

        private void InitGrid()
        {
            // A table style applies only when its mapping name matches the bound list. For an
            // array source that name is the element type name plus "[]", so a BankTerminal array
            // picks up this style.
            terminalStyle.MappingName = "BankTerminal[]";

            // Clear Styles 
            terminalStyle.GridColumnStyles.Clear();

            ColoredTextBoxColumn nameStyle = new ColoredTextBoxColumn();
            nameStyle.HeaderText = "";
            nameStyle.MappingName = "BankName";
            nameStyle.ShowSelect = true;
            
            
            // Init runs on every ChildShowed and the column list is cleared just before this, so
            // showing the form again still leaves exactly one BankName column instead of adding
            // another.
            terminalStyle.GridColumnStyles.AddRange(new DataGridColumnStyle[] {nameStyle});
            ResizeGrid();
        }

        private void ResizeGrid()
        {
            // Resize can fire before InitGrid has added the column, so the width is set only when
            // a column exists. For example, a grid 300 pixels wide gives a 296-pixel column.
            if (terminalStyle.GridColumnStyles.Count>0)
            {
                terminalStyle.GridColumnStyles[0].Width = terminalDataGrid.Width - 4;
            }
        }
        
        //
        // Properties
        //

        public Receipt Receipt
        {
            set
            {
                // The value is dereferenced at once, so Receipt must be set to a non-null receipt.
                // It must also be set before OK or cancel is used, since both read this field.
                receipt = value;
                terminalDataGrid.DataSource = receipt.BankTerminalsForChoice;
            }

            get
            {
                return receipt;
            }
        }
        
        public PaymentForm PaymentForm
        {
            set
            {
                paymentForm = value;
            }
        }
        
        //
        // Methods
        //

        private void Exit()
        {
            // Cancel does not touch any terminal already stored on the receipt. It only ends the
            // receipt's choice mode.
            receipt.IsChoiceBankTerminalMode = false;
            if(paymentForm != null)
            {
                paymentForm.RefreshPaymentForm();
            }
        }
        
        private void TerminalOK()
        {
            // The form's CurrencyManager for the bound list tracks the highlighted row. Position
            // is -1 when the list is empty, and then nothing is assigned and the payment form is
            // not refreshed.
            CurrencyManager cm = (CurrencyManager)this.BindingContext[terminalDataGrid.DataSource];
            if (cm.Position != -1)
            {
                receipt.BankTerminal = (BankTerminal)cm.Current;
                
                if(paymentForm != null)
                {
                    paymentForm.RefreshPaymentForm();
                }
            }                                
        }

        //
        // Event handlers
        //

        private void terminalDataGrid_Resize(object sender, System.EventArgs e)
        {
            ResizeGrid();        
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            TerminalOK();
        }

        private void escButton_Click(object sender, System.EventArgs e)
        {
            Exit();        
        }        

        private void ChoiceBankTerminalForm_ChildShowed(object sender, EventArgs e)
        {
            Init();
        }

        private void ChoiceBankTerminalForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
        {
            // Keys are compared with those configured in the profile singleton, so the physical
            // key for each action comes from configuration. The else-if chain runs at most one
            // action, and an unmatched key leaves IsCommit as it was.
            CashProfile mp = CashProfile.GetUniqueInstance();
 
            // Up
            if (e.Key==mp.CashFastKeys[FastKeys.F13].Key)
            {                
                CurrencyManager cm = (CurrencyManager)this.BindingContext[terminalDataGrid.DataSource];
                // CurrencyManager clamps Position to the list bounds, so pressing up on the first
                // row stays on row 0.
                cm.Position--;
                
                e.IsCommit = true;                        
            }
            else

            // Down
            if (e.Key==mp.CashFastKeys[FastKeys.F14].Key)
            {
                CurrencyManager cm = (CurrencyManager)this.BindingContext[terminalDataGrid.DataSource];
                // Likewise, pressing down on the last row keeps the last row highlighted.
                cm.Position++;
                
                e.IsCommit = true;        
            }
            else
                
            // OK
            if (e.Key==mp.CashFastKeys[FastKeys.F1].Key)
            {
                TerminalOK();
                e.IsCommit = true;
            }
                
            else      

            // Exit
            if (e.Key==mp.CashFastKeys[FastKeys.F12].Key)
            {
                Exit();
                e.IsCommit = true;
                return;
            }            
        }

    }
}
