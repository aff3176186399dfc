/*
 * Form for looking up a receipt to annul by its fiscal number. Each time it is shown, Init binds
 * the form's fast keys, clears the annulment reason, selects the receipt number panel and
 * pre-fills the number with the last receipt number. Device keyboard input is taken only while the
 * form is active and goes into the number when its panel is selected; clicks on that panel or its
 * children select it. Confirming checks the number, optionally limits it to the last receipt, and
 * asks the domain service to find the receipt behind a wait form. The reason button and its key
 * open reason selection.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Exceptions;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.Globals;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    public class FindNulabelReceiptForm : ChildBaseForm
    {
        QuaneRen.MP2003.CashDesk.Globals.Forms.StringLabel receiptNumberLabel;
        private FlatButton escButton;
        private FlatButton okButton;
        private Panel fRecNumberPanel;
        private System.Windows.Forms.Label fRecNumberInfoLabel;
        private System.Windows.Forms.PictureBox fRecNumberPicture;

        private System.Windows.Forms.Panel currentPanel;
        private FlatButton virtualKeyboard;

        /// <summary>
        /// True right after a panel is selected, so the next keyboard input replaces the number
        /// instead of appending to it; that input clears the flag.
        /// </summary>
        private bool isSelect = true;

        /// <summary>
        /// Panels that can be selected by a click; Init adds the receipt number panel on each show,
        /// and NulabelOk checks it is listed before validating the number.
        /// </summary>
        private ArrayList panels = new ArrayList();

        private FlatButton nulabelReasonButton;

        # region Инициализация

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindNulabelReceiptForm));
            this.receiptNumberLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.StringLabel();
            this.escButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.okButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.fRecNumberPanel = new System.Windows.Forms.Panel();
            this.virtualKeyboard = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.fRecNumberPicture = new System.Windows.Forms.PictureBox();
            this.fRecNumberInfoLabel = new System.Windows.Forms.Label();
            this.nulabelReasonButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
            this.infoPanel.SuspendLayout();
            this.fRecNumberPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fRecNumberPicture)).BeginInit();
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
            // infoPanel
            // 
            this.infoPanel.Controls.Add(this.nulabelReasonButton);
            this.infoPanel.Controls.Add(this.okButton);
            this.infoPanel.Controls.Add(this.escButton);
            // 
            // receiptNumberLabel
            // 
            resources.ApplyResources(this.receiptNumberLabel, "receiptNumberLabel");
            this.receiptNumberLabel.BackColor = System.Drawing.Color.White;
            this.receiptNumberLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.receiptNumberLabel.IsNumeric = true;
            this.receiptNumberLabel.Name = "receiptNumberLabel";
            this.receiptNumberLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.fRecNumberPicture_MouseDown);
            // 
            // escButton
            // 
            this.escButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.escButton, "escButton");
            this.escButton.Name = "escButton";
            this.escButton.TabStop = false;
            this.escButton.Click += new System.EventHandler(this.escButton_Click);
            // 
            // okButton
            // 
            this.okButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.TabStop = false;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // fRecNumberPanel
            // 
            this.fRecNumberPanel.Controls.Add(this.virtualKeyboard);
            this.fRecNumberPanel.Controls.Add(this.fRecNumberPicture);
            this.fRecNumberPanel.Controls.Add(this.fRecNumberInfoLabel);
            this.fRecNumberPanel.Controls.Add(this.receiptNumberLabel);
            resources.ApplyResources(this.fRecNumberPanel, "fRecNumberPanel");
            this.fRecNumberPanel.Name = "fRecNumberPanel";
            this.fRecNumberPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.fRecNumberPicture_MouseDown);
            // 
            // virtualKeyboard
            // 
            resources.ApplyResources(this.virtualKeyboard, "virtualKeyboard");
            this.virtualKeyboard.Cursor = System.Windows.Forms.Cursors.Hand;
            this.virtualKeyboard.Name = "virtualKeyboard";
            this.virtualKeyboard.TabStop = false;
            this.virtualKeyboard.UseVisualStyleBackColor = true;
            this.virtualKeyboard.Click += new System.EventHandler(this.flatButton2_Click);
            this.virtualKeyboard.MouseDown += new System.Windows.Forms.MouseEventHandler(this.fRecNumberPicture_MouseDown);
            // 
            // fRecNumberPicture
            // 
            resources.ApplyResources(this.fRecNumberPicture, "fRecNumberPicture");
            this.fRecNumberPicture.Name = "fRecNumberPicture";
            this.fRecNumberPicture.TabStop = false;
            this.fRecNumberPicture.MouseDown += new System.Windows.Forms.MouseEventHandler(this.fRecNumberPicture_MouseDown);
            // 
            // fRecNumberInfoLabel
            // 
            resources.ApplyResources(this.fRecNumberInfoLabel, "fRecNumberInfoLabel");
            this.fRecNumberInfoLabel.Name = "fRecNumberInfoLabel";
            this.fRecNumberInfoLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.fRecNumberPicture_MouseDown);
            // 
            // nulabelReasonButton
            // 
            this.nulabelReasonButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.nulabelReasonButton, "nulabelReasonButton");
            this.nulabelReasonButton.Name = "nulabelReasonButton";
            this.nulabelReasonButton.TabStop = false;
            this.nulabelReasonButton.Click += new System.EventHandler(this.nulabelReasonButton_Click);
            // 
            // FindNulabelReceiptForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.fRecNumberPanel);
            this.Name = "FindNulabelReceiptForm";
            this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.FindNulabelReceiptForm_ChildShowed);
            this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.FindNulabelReceiptForm_FastKeyPressed);
            this.FormActivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormActivatedEventHandler(this.FindNulabelReceiptForm_FormActivated);
            this.FormDeactivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormDeactivatedEventHandler(this.FindNulabelReceiptForm_FormDeactivated);
            this.Controls.SetChildIndex(this.captionPanel, 0);
            this.Controls.SetChildIndex(this.infoPanel, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.fRecNumberPanel, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.infoPanel.ResumeLayout(false);
            this.fRecNumberPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fRecNumberPicture)).EndInit();
            this.ResumeLayout(false);
        }

        public FindNulabelReceiptForm()
        {
            InitializeComponent();
        }

        private void Init()
        {
            // Инициализация кнопок
            InitFastButton(nulabelReasonButton, FastKeys.NulabelReceiptReason, false, false, true, true);
            InitFastButton(okButton, FastKeys.FindNulabelReceiptOk, false, false, true, true);
            InitFastButton(escButton, FastKeys.FindNulabelReceiptExit, false, false, true, true);
            // The generic dialog OK and exit keys are set up as well, and the fast-key handler
            // accepts them alongside the form's own keys.
            InitFastButton(FastKeys.DialogBoxOk, false);
            InitFastButton(FastKeys.DialogBoxExit, false);

            receiptNumberLabel.Text = "";

            RegisterFastKeys();

            fRecNumberPanel.Visible = true;

            panels.Add(fRecNumberPanel);

            SelectPanel((Panel)panels[0]);
            // Each show starts from an empty reason with zero codes and class None.
            domainService.NulabelReason = new TxtBinInfo(0, TxtBinCls.None, 0, "");


            // The last receipt number is offered as the default. Because SelectPanel has set
            // isSelect, the first typed character replaces it: with "57" shown, typing 6 and then
            // 1 gives "61".
            receiptNumberLabel.Text = domainService.LastRecNum;
        }

        private void SelectPanel(Panel panel)
        {
            currentPanel = panel;
            // Clears the highlight first, then bolds the label and shows the marker picture only
            // for the receipt number panel.
            fRecNumberInfoLabel.Font = new Font(fRecNumberInfoLabel.Font, FontStyle.Regular);
            fRecNumberPicture.Visible = false;
            if (panel == fRecNumberPanel)
            {
                fRecNumberInfoLabel.Font = new Font(fRecNumberInfoLabel.Font, FontStyle.Bold);
                fRecNumberPicture.Visible = true;
            }
            isSelect = true;
        }
        #endregion

        #region Действия

        /// <summary>
        /// Поиск СТОРНО Чека
        /// </summary> 
        private void NulabelOk()
        {
            CashDeskDomainService.NulabelReceiptFindData findData = new CashDeskDomainService.NulabelReceiptFindData();

            WaitForm waitForm;

            if (panels.Contains(fRecNumberPanel))
            {

                // An empty number shows an error, reselects the panel so that new input replaces
                // the text, and stops before any search.
                if (receiptNumberLabel.Text == "")
                {
                    MessageForm ms = new MessageForm();
                    ms.ShowError(base.GetString(1054));
                    ms.Close();
                    SelectPanel(fRecNumberPanel);
                    return;
                }

                // первая проверка если фильтр Только для последних чеков то 
                // проверяем есть ли такой чек в базе для сторнирования

                if (domainService.CurrentCashProfile.Parameters[CashPvg.NullingCheckOnlyLast])
                {
                    // When the profile allows annulling only the last receipt, any other number is
                    // rejected. With a last number of "57", entering "56" shows the error and
                    // stops.
                    if (receiptNumberLabel.Text != domainService.LastRecNum)
                    {
                        MessageForm ms = new MessageForm();
                        ms.ShowError("Разрешено аннулирование только последнего чека!");
                        ms.Close();
                        SelectPanel(fRecNumberPanel);
                        return;
                    }
                }

                findData.FiscalNumber = receiptNumberLabel.Text;
            }


            // The wait form stays up during the domain search and is closed on both the normal
            // path and the MPDomainException path.
            waitForm = new WaitForm();
            waitForm.Execute(GetString(115));

            try
            {
                bool result = domainService.FindNulabel(findData);
                waitForm.Close();

                // A false result only shows a message, and the form stays open for another number.
                if (!result)
                {
                    MessageForm ms = new MessageForm();
                    ms.ShowError(GetString(1200));
                    ms.Close();
                }
            }
            catch (MPDomainException ex)
            {
                Log.Write(ex, this);
                waitForm.Close();

                // On a domain error, the annulment receipt is exited through the domain service
                // before the error text is shown.
                domainService.ExitNulabelReceipt();

                MessageForm ms = new MessageForm();
                ms.ShowError(ex.Message);
                ms.Close();
            }
        }

        // Отменить действия в форме
        private void Exit()
        {
            ChildHide();
        }
        #endregion

        #region События


        /// <summary>
        /// Форма сторно чека ест окончательная и при активизации формы чистим код чека
        /// на всякий случай
        /// </summary>
        private void FindNulabelReceiptForm_ChildShowed(object sender, EventArgs e)
        {
            // Инициализация формы ..
            Init();
        }

        /// <summary>
        /// вызов окна выбора причины
        /// </summary>
        private void ChangeNulabelReason()
        {
            domainService.NulabelReasonEnter();
        }

        private void FindNulabelReceiptForm_FormActivated(object sender, EventArgs e)
        {
            // Keyboard input is subscribed only while the form is active; the handler on
            // deactivation removes it, since delegates compare by target and method.
            deviceManager.KeyBoardMessage += new DeviceManager.KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
        }

        private void FindNulabelReceiptForm_FormDeactivated(object sender, EventArgs e)
        {
            deviceManager.KeyBoardMessage -= new DeviceManager.KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
        }

        private void escButton_Click(object sender, System.EventArgs e)
        {
            Exit();
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            NulabelOk();
        }

        // Форма сторно чека
        // Смена причины (код и текст )
        private void FindNulabelReceiptForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
        {
            CashProfile cP = CashProfile.GetUniqueInstance();
            // Either the form's own OK key or the generic dialog OK key confirms; exit is matched
            // the same way, and the reason key opens reason selection.
            if (e.Key == cP.CashFastKeys[FastKeys.FindNulabelReceiptOk].Key || e.Key == cP.CashFastKeys[FastKeys.DialogBoxOk].Key)
            {
                // Кнопка ок .. 
                NulabelOk();
                e.IsCommit = true;
            }
            else
                if (e.Key == cP.CashFastKeys[FastKeys.FindNulabelReceiptExit].Key || e.Key == cP.CashFastKeys[FastKeys.DialogBoxExit].Key)
                {
                    // Кнопка отмена	
                    Exit();
                    e.IsCommit = true;
                }
                else
                    if (e.Key == cP.CashFastKeys[FastKeys.NulabelReceiptReason].Key)
                    {
                        ChangeNulabelReason();
                        e.IsCommit = true;
                    }

        }

        private void KeyBoardMessage(StringMessageEventArgs e)
        {
            // Input goes to the number only while its panel is selected, but isSelect is cleared
            // in either case.
            if (currentPanel == fRecNumberPanel)
            {
                if (isSelect)
                {
                    receiptNumberLabel.Text = "";
                }
                receiptNumberLabel.AddString(e.Message);
            }

            isSelect = false;
        }

        private delegate void KeyBoardMessageDelegate(StringMessageEventArgs e);

        // получено клиентское ввод с клавиатуры
        private void deviceManager_KeyBoardMessage(object sender, StringMessageEventArgs e)
        {
            // Moves device events onto the UI thread with a blocking Invoke before the label is
            // changed.
            if (this.InvokeRequired)
            {
                KeyBoardMessageDelegate d = new KeyBoardMessageDelegate(KeyBoardMessage);
                this.Invoke(d, new object[] { e });
                return;
            }
            KeyBoardMessage(e);
        }

        private void flatButton2_Click(object sender, System.EventArgs e)
        {
            // Opens the domain service's on-screen number keyboard, passing zero.
            domainService.VirtualNumberKeyboard(0);
        }

        private void fRecNumberPicture_MouseDown(object sender, MouseEventArgs e)
        {
            // A listed panel is selected directly. Any other control selects its parent panel, so
            // a click on the label, picture, keyboard button or number box selects the receipt
            // number panel; senders that are not controls are ignored.
            if (panels.Contains(sender))
            {
                SelectPanel((Panel)sender);
            }
            else
            {
                Control temp = sender as Control;

                if (temp == null)
                {
                    return;
                }

                Panel p = temp.Parent as Panel;

                if (p != null)
                {
                    SelectPanel(p);
                }
            }
        }

        private void nulabelReasonButton_Click(object sender, System.EventArgs e)
        {
            ChangeNulabelReason();
        }

        #endregion
    }
}
