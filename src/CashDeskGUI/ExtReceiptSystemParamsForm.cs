/*
 * Dialog that collects values for external receipt system parameters. Assigning
 * ExtReceiptSystemParameters creates one StringParamPanel for each parameter marked NeedFill and
 * links the panels into an up/down chain, and the first panel becomes the selected one. Text from
 * deviceManager.ArticleMessage, which is subscribed only while the form is active, goes into the
 * selected panel, and fast keys or mouse actions move the selection. Accepting copies each panel's
 * text back into the parameter object stored in its Tag and then hides the form. Cancelling hides
 * the form without changing any value. The caller reads the outcome from IsOk.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.CashDesk.Globals;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager;
using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.Devices.ExtReceiptSystem;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    /// <summary>
    /// Summary description for ExtReceiptSystemParamsForm.
    /// </summary>
    public class ExtReceiptSystemParamsForm : DialogBoxBaseForm
    {
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton okButton;
        private System.Windows.Forms.Panel pnlParameters;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton escButton;

        /// <summary>
        /// Only this panel has IsSelect set, because the CurrentPanel setter clears the previous
        /// panel's IsSelect.
        /// </summary>
        private QuaneRen.MP2003.CashDesk.CashDeskGUI.StringParamPanel currentPanel;//текущая панель
        /// <summary>
        /// Panels in creation order; the last entry is the tail that AddParameter links the next
        /// panel to.
        /// </summary>
        private List<StringParamPanel> paramPanels = new List<StringParamPanel>();
        private bool isOk;//результат работы формы

        /// <summary>
        /// The caller's list itself; on accept, Value is written into these same parameter objects.
        /// </summary>
        private List<ExtReceiptSystemParameter> extReceiptSystemParameters;

        public ExtReceiptSystemParamsForm()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// Parameters with NeedFill false get no panel and are left untouched on accept; layout is
        /// suspended so the panels are docked in one pass.
        /// </summary>
        public List<ExtReceiptSystemParameter> ExtReceiptSystemParameters
        {
            set
            { //всунуть параметры
                extReceiptSystemParameters = value;

                pnlParameters.SuspendLayout();
                foreach (ExtReceiptSystemParameter p in value)
                {
                    if (p.NeedFill)
                    {
                        AddParameter(p);
                    }
                }
                pnlParameters.ResumeLayout(false);
            }
        }

        public bool IsOk
        {
            get { return isOk; }
            // isOk is stored before ChildHide, so anything reacting to the hide already sees the
            // result, and on acceptance the values are written before hiding as well.
            private set
            {
                isOk = value;
                if (value)
                    SetExtParameters();
                ChildHide();
            }
        }

        private StringParamPanel CurrentPanel
        {
            get { return currentPanel; }
            // Deselects the previous panel before selecting the new one; every caller assigns a
            // non-null panel, since null would fail on IsSelect.
            set
            {
                if (currentPanel != null)
                {
                    currentPanel.IsSelect = false;
                }

                currentPanel = value;
                currentPanel.IsSelect = true;
            }
        }

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtReceiptSystemParamsForm));
            this.okButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.escButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.pnlParameters = new System.Windows.Forms.Panel();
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
            this.infoPanel.Controls.Add(this.okButton);
            this.infoPanel.Controls.Add(this.escButton);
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
            // escButton
            // 
            this.escButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.escButton, "escButton");
            this.escButton.Name = "escButton";
            this.escButton.TabStop = false;
            this.escButton.Click += new System.EventHandler(this.escButton_Click);
            // 
            // pnlParameters
            // 
            resources.ApplyResources(this.pnlParameters, "pnlParameters");
            this.pnlParameters.Name = "pnlParameters";
            // 
            // ExtReceiptSystemParamsForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlParameters);
            this.Name = "ExtReceiptSystemParamsForm";
            this.FormDeactivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormDeactivatedEventHandler(this.BankTerminalExtParamsForm_FormDeactivated);
            this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.ExtReceiptSystemParamsForm_FastKeyPressed);
            this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.ExtReceiptSystemParamsForm_ChildShowed);
            this.FormActivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormActivatedEventHandler(this.BankTerminalExtParamsForm_FormActivated);
            this.Controls.SetChildIndex(this.pnlParameters, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.infoPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Основные методы класса

        /// <summary>
        /// Runs on every ChildShowed; Yes and No are bound to the buttons, while CashUp and
        /// CashDown are registered without buttons for moving between parameters.
        /// </summary>
        private void Init()
        {
            InitFastButton(okButton, FastKeys.Yes, false, false, true, true);
            InitFastButton(escButton, FastKeys.No, false, false, true, true);
            InitFastButton(FastKeys.CashDown, false);
            InitFastButton(FastKeys.CashUp, false);

            RegisterFastKeys();
        }

        private void Accept()
        {
            IsOk = true;
        }

        private void Cancel()
        {
            IsOk = false;
        }

        /// <summary>
        /// Переносим выбор на предыдущий параметр
        /// </summary>
        private void PreviousParameter()
        {
            // At the first panel UpPanel is null, so the selection stays where it is.
            if (CurrentPanel != null && CurrentPanel.UpPanel != null)
            {
                CurrentPanel = (StringParamPanel)CurrentPanel.UpPanel;
            }
        }

        /// <summary>
        /// Переносим выбора на следующий параметр
        /// </summary>
        private void NextParameter()
        {
            // At the last panel DownPanel is null, so the selection stays where it is.
            if (CurrentPanel != null && CurrentPanel.DownPanel != null)
            {
                CurrentPanel = (StringParamPanel)CurrentPanel.DownPanel;
            }
        }

        /// <summary>
        /// Занесение введённых значений в параметры
        /// </summary>
        private void SetExtParameters()
        {
            // Null when the property was never assigned; acceptance then writes nothing.
            if (extReceiptSystemParameters == null)
                return;

            foreach (ExtReceiptSystemParameter p in extReceiptSystemParameters)
            {
                //если параметр нужно заполнить
                if (p.NeedFill)
                {
                    // Panels are matched to parameters by reference through Tag; the search stops
                    // at the first match.
                    foreach (StringParamPanel i in paramPanels)
                        if (i.Tag == p)
                        {
                            p.Value = i.StringValue;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Наращиваем панель
        /// </summary>
        private void AddParameter(ExtReceiptSystemParameter parameter)
        {
            StringParamPanel paramPanel = new StringParamPanel();//панель для формирования вводимого параметра
            // The new panel is linked below the last one in both directions, and the first panel
            // created becomes the selected one.
            if (paramPanels.Count > 0)
            { //если это не первый параметр (панель)
                paramPanel.UpPanel = paramPanels[paramPanels.Count - 1];
                paramPanels[paramPanels.Count - 1].DownPanel = paramPanel;
            }
            else
            { //если это первый параметр (панель)
                CurrentPanel = paramPanel;
            }

            paramPanel.IsPasswordType = parameter.IsPassword;
            paramPanel.Description = parameter.Description;
            // A null parameter value is shown as empty text, so accepting without editing stores
            // an empty string rather than null.
            paramPanel.StringValue = parameter.Value ?? string.Empty;
            paramPanel.Dock = DockStyle.Top;
            paramPanel.Tag = parameter;
            paramPanel.SelectPanelDoubleClick += new QuaneRen.MP2003.CashDesk.CashDeskGUI.SelectingPanel.SelectPanelDoubleClickEventHandler(stringParamPanel_SelectPanelDoubleClick);
            paramPanel.SelectPanelMouseDown += new QuaneRen.MP2003.CashDesk.CashDeskGUI.SelectingPanel.SelectPanelMouseDownEventHandler(stringParamPanel_SelectPanelMouseDown);
            paramPanel.VirtualKeyboardClick += new EventHandler(stringParamPanel_VirtualKeyboardClick);

            pnlParameters.Controls.Add(paramPanel);
            // Docked controls with higher indexes dock first, so putting each new panel at index 0
            // stacks panels top to bottom in creation order; for parameters A, B and C, A sits at
            // the top and C at the bottom.
            pnlParameters.Controls.SetChildIndex(paramPanel, 0);
            paramPanels.Add(paramPanel);
        }
        #endregion

        #region Events of class

        private void stringParamPanel_VirtualKeyboardClick(object sender, EventArgs e)
        {
            //попробовать привести отправителя к типу StringParamPanel
            StringParamPanel panel = sender as StringParamPanel;
            if (panel == null)
            { //если не вышло, то какой-то другой панели нет, вообще пошли его
                return;
            }

            //установим эту панель в качестве текущей
            CurrentPanel = panel;

            //полюбому VirtualKeyboard
            bool isPassword = (panel.Tag as ExtReceiptSystemParameter)?.IsPassword ?? false;

            // Password mode comes from the parameter in the panel's Tag and is false if Tag holds
            // no ExtReceiptSystemParameter.
            domainService.VirtualKeyboard(isPassword);
        }

        private void stringParamPanel_SelectPanelMouseDown(object sender, EventArgs e)
        {
            //попробовать привести отправителя к типу StringParamPanel
            StringParamPanel panel = sender as StringParamPanel;
            if (panel == null)
            { //если не вышло, то какой-то другой панели нет, вообще пошли его
                return;
            }

            //установим эту панель в качестве текущей
            CurrentPanel = panel;
        }

        /// <summary>
        /// Behaves like the virtual keyboard button: selects the panel, then opens the keyboard in
        /// the parameter's password mode.
        /// </summary>
        private void stringParamPanel_SelectPanelDoubleClick(object sender, EventArgs e)
        {
            //попробовать привести отправителя к типу StringParamPanel
            StringParamPanel panel = sender as StringParamPanel;
            if (panel == null)
            { //если не вышло, то какой-то другой панели нет, вообще пошли его
                return;
            }

            //установим эту панель в качестве текущей
            CurrentPanel = panel;

            //полюбому VirtualKeyboard
            domainService.VirtualKeyboard((panel.Tag as ExtReceiptSystemParameter)?.IsPassword ?? false);
        }

        private void ExtReceiptSystemParamsForm_ChildShowed(object sender, EventArgs e)
        {
            Init();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            Accept();
        }

        private void escButton_Click(object sender, System.EventArgs e)
        {
            Cancel();
        }

        /// <summary>
        /// Compares the pressed key with the CashProfile keys; CashDown and CashUp walk the panel
        /// chain, and IsCommit marks the key as handled.
        /// </summary>
        private void ExtReceiptSystemParamsForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
        {
            CashProfile profile = CashProfile.GetUniqueInstance();

            if (e.Key == profile.CashFastKeys[FastKeys.Yes].Key)
            { //подтвердить считанных данных
                Accept();
                e.IsCommit = true;
            }
            else if (e.Key == profile.CashFastKeys[FastKeys.No].Key)
            { //отменить операцию
                Cancel();
                e.IsCommit = true;
            }
            else if (e.Key == profile.CashFastKeys[FastKeys.CashDown].Key)
            { //переход в следующий параметр
                NextParameter();
                e.IsCommit = true;
            }
            else if (e.Key == profile.CashFastKeys[FastKeys.CashUp].Key)
            { //переход в предыдущий параметр
                PreviousParameter();
                e.IsCommit = true;
            }
        }

        private void KeyBoardMessage(StringMessageEventArgs e)
        {
            // The message is dropped when no panel exists, i.e. when no parameter needed filling.
            if (CurrentPanel != null)
            {
                // A message piece is appended to the panel's text, while a complete message
                // replaces it.
                if (e.PieceOfMessage)
                    CurrentPanel.AddString(e.Message);
                else
                    CurrentPanel.StringValue = e.Message;
            }
        }

        private delegate void KeyBoardMessageDelegate(StringMessageEventArgs e);

        private void deviceManager_KeyBoardMessage(object sender, StringMessageEventArgs e)
        {
            // ArticleMessage can be raised off the UI thread; Invoke waits until the panel has
            // been updated on the UI thread.
            if (this.InvokeRequired)
            {
                KeyBoardMessageDelegate del = new KeyBoardMessageDelegate(this.KeyBoardMessage);
                this.Invoke(del, new object[] { e });
            }
            else
            {
                KeyBoardMessage(e);
            }
        }

        private void BankTerminalExtParamsForm_FormActivated(object sender, EventArgs e)
        {
            // Keyboard input is taken only while the form is active; the removal on deactivation
            // uses an equal delegate, so it detaches this handler.
            deviceManager.ArticleMessage += new ArticleMessageEventHandler(deviceManager_KeyBoardMessage);
        }

        private void BankTerminalExtParamsForm_FormDeactivated(object sender, EventArgs e)
        {
            deviceManager.ArticleMessage -= new ArticleMessageEventHandler(deviceManager_KeyBoardMessage);
        }

        #endregion
    }
}
