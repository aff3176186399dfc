/*
 * Lets the operator pick a reason for cancelling a receipt from a single-column list supplied by
 * domainService.CancelOrderReasons. Each time the child form is shown, Init registers the up,
 * down, OK and Esc fast keys, rebuilds the grid style and rebinds the list. Buttons, a double
 * click on the grid or fast keys end the dialog through CancelOrderOK or CancelOrderCancel, which
 * both hide the form. The caller then reads Reason, which yields the row under the grid's
 * CurrencyManager only if the dialog was confirmed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using QuaneRen.Globals.DataGridStyles;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    /// <summary>
    /// Форма выбора причины аннулирования чека
    /// </summary>
    public partial class CancelOrderReasonsForm : DialogBoxBaseForm
    {
        /// <summary>
        /// Set only by CancelOrderOK and cleared on every showing; Reason returns null while it is
        /// false.
        /// </summary>
        private bool isOk;
        public CancelOrderReasonsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on each ChildShowed, so keys, column style and data binding are rebuilt every time
        /// the dialog appears.
        /// </summary>
        protected virtual void Init()
        {
            InitFastButton(FastKeys.CancelOrderReasonUp, false);
            InitFastButton(FastKeys.CancelOrderReasonDown, false);
            InitFastButton(okButton, FastKeys.CancelOrderReasonOk, false, false, true, true);
            InitFastButton(escButton, FastKeys.CancelOrderReasonEsc, false, false, true, true);
            RegisterFastKeys();

            InitGrid();
            // Clearing the source first makes the grid rebind even when the same list object is
            // assigned again.
            reasonDataGrid.DataSource = null;
            reasonDataGrid.DataSource = domainService.CancelOrderReasons;

            // Resets the confirmation so a choice made in an earlier showing does not carry over.
            isOk = false;
        }

        private void InitGrid()
        {
            // The style applies only when the bound source is an array of TxtBinInfo, whose list
            // name is this type name.
            reasonStyle.MappingName = "TxtBinInfo[]";
            reasonStyle.GridColumnStyles.Clear();

            ColoredTextBoxColumn colCode = new ColoredTextBoxColumn();
            colCode.HeaderText = "";
            colCode.MappingName = "Text";
            colCode.ShowSelect = true;

            reasonStyle.GridColumnStyles.AddRange(
                new DataGridColumnStyle[] { colCode });
            ResizeGrid();
        }

        private void ResizeGrid()
        {
            // Resize can fire before InitGrid has added the column, so the width is set only once
            // a column exists.
            if (reasonStyle.GridColumnStyles.Count > 0)
            {
                // The single column fills the grid less 4 pixels; a grid 300 wide gives a column
                // 296 wide.
                reasonStyle.GridColumnStyles[0].Width = reasonDataGrid.Width - 4;
            }
        }

        private void CancelOrderOK()
        {
            // The flag is set before hiding so Reason already sees the confirmation when the
            // caller resumes.
            isOk = true;
            ChildHide();
        }

        private void CancelOrderCancel()
        {
            ChildHide();
        }

        // Выбранное состояние
        public TxtBinInfo Reason
        {
            get
            {
                if (isOk)
                {
                    // Uses the same DataSource object as the grid, so this is the manager whose
                    // position the grid and the arrow keys move.
                    CurrencyManager manager = (CurrencyManager)this.BindingContext[reasonDataGrid.DataSource];
                    if (manager.Position != -1)
                    {
                        return (TxtBinInfo)manager.Current;
                    }
                }
                return null;
            }
        }

        private void reasonDataGrid_Resize(object sender, EventArgs e)
        {
            ResizeGrid();
        }

        private void CancelOrderReasonsForm_ChildShowed(object sender, EventArgs e)
        {
            Init();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            CancelOrderOK();
        }

        private void CancelOrderReasonsForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
        {
            CashProfile profile = CashProfile.GetUniqueInstance();
            if (e.Key == profile.CashFastKeys[FastKeys.CancelOrderReasonUp].Key)
            {
                CurrencyManager manager = (CurrencyManager)this.BindingContext[reasonDataGrid.DataSource];
                // Up and down keys move the selection through the binding rather than the grid
                // control, keeping grid and Reason in step.
                manager.Position -= 1;
                e.IsCommit = true;
                return;
            }

            if (e.Key == profile.CashFastKeys[FastKeys.CancelOrderReasonDown].Key)
            {
                CurrencyManager manager = (CurrencyManager)this.BindingContext[reasonDataGrid.DataSource];
                manager.Position += 1;
                e.IsCommit = true;
                return;
            }

            if (e.Key == profile.CashFastKeys[FastKeys.CancelOrderReasonOk].Key)
            {
                CancelOrderOK();
                e.IsCommit = true;
                return;
            }

            if (e.Key == profile.CashFastKeys[FastKeys.CancelOrderReasonEsc].Key)
            {
                CancelOrderCancel();
                e.IsCommit = true;
                return;
            }
        }

        private void reasonDataGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            CancelOrderOK();
        }

        private void escButton_Click(object sender, EventArgs e)
        {
            CancelOrderCancel();
        }
    }
}
