/*
 * Collects the parameters for an external report and sends them to domainService for printing.
 * Depending on ReportType, the form shows either a begin/end number pair (ZReport) or a begin/end
 * date pair (SPI). When the child is shown, Init registers the fast keys, clears the fields, fills
 * the ordered panels list and selects its first row. While the form is active, device keyboard
 * messages are marshalled to the UI thread and typed into the selected row. Up/Down move between
 * rows, Enter or OK validates and prints, and Escape or Esc closes the form.
 */
#region

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;


#endregion

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    /// <summary>
    /// Класс описывающий интерфейс внешних отчетов
    /// </summary>
    public class ExtReportParamForm : ChildBaseForm
    {
        #region Controls

        private FlatButton okButton;
        private FlatButton escButton;
        /// <summary>
        /// numberPanel holds the begin/end number rows and datePanel holds the begin/end date rows;
        /// Init makes at most one of them visible.
        /// </summary>
        private Panel numberPanel;
        private Panel datePanel;
        private PictureBox fRecNumberPicture;
        private Label fRecNumberInfoLabel;
        private StringLabel receiptNumberLabel;
        private StringLabel beginNumLabel;
        private PictureBox beginNumIcon;
        private Panel beginNumPanel;
        private Panel endNumPanel;
        private PictureBox endNumIcon;
        private StringLabel endNumLabel;
        private Panel beginDatePanel;
        private PictureBox beginDateIcon;
        private DateLabel beginDateLabel;
        private Panel endDatePanel;
        private PictureBox endDateIcon;
        private DateLabel endDateLabel;
        private Label endNumInfoLabel;
        private Label beginNumInfoLabel;
        private Label endDateInfoLabel;
        private Label beginDateInfoLabel;
        /// <summary>
        /// flatButton1 and virtualKeyboard both use flatButton1_Click to request the number
        /// keyboard; flatButton2 and flatButton3 both use flatButton2_Click.
        /// </summary>
        private FlatButton flatButton1;
        private FlatButton virtualKeyboard;
        private FlatButton flatButton3;
        private FlatButton flatButton2;

        #endregion

        #region Конструкторы

        /// <summary>
        /// Builds the controls only; the field values and the selected row are set later, by Init,
        /// each time the child is shown.
        /// </summary>
        public ExtReportParamForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Every row panel and each control inside it sends MouseDown to beginNumIcon_MouseDown, so
        /// a click anywhere on a row selects that row; the form-level events are wired near the
        /// end.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ExtReportParamForm));
            okButton = new FlatButton();
            escButton = new FlatButton();
            numberPanel = new Panel();
            endNumPanel = new Panel();
            flatButton1 = new FlatButton();
            endNumIcon = new PictureBox();
            endNumInfoLabel = new Label();
            endNumLabel = new StringLabel();
            beginNumPanel = new Panel();
            virtualKeyboard = new FlatButton();
            beginNumIcon = new PictureBox();
            beginNumInfoLabel = new Label();
            beginNumLabel = new StringLabel();
            fRecNumberPicture = new PictureBox();
            fRecNumberInfoLabel = new Label();
            receiptNumberLabel = new StringLabel();
            datePanel = new Panel();
            endDatePanel = new Panel();
            flatButton3 = new FlatButton();
            endDateIcon = new PictureBox();
            endDateInfoLabel = new Label();
            endDateLabel = new DateLabel();
            beginDatePanel = new Panel();
            flatButton2 = new FlatButton();
            beginDateIcon = new PictureBox();
            beginDateInfoLabel = new Label();
            beginDateLabel = new DateLabel();
            ((ISupportInitialize)formIcon).BeginInit();
            captionPanel.SuspendLayout();
            infoPanel.SuspendLayout();
            numberPanel.SuspendLayout();
            endNumPanel.SuspendLayout();
            ((ISupportInitialize)endNumIcon).BeginInit();
            beginNumPanel.SuspendLayout();
            ((ISupportInitialize)beginNumIcon).BeginInit();
            ((ISupportInitialize)fRecNumberPicture).BeginInit();
            datePanel.SuspendLayout();
            endDatePanel.SuspendLayout();
            ((ISupportInitialize)endDateIcon).BeginInit();
            beginDatePanel.SuspendLayout();
            ((ISupportInitialize)beginDateIcon).BeginInit();
            SuspendLayout();
            // 
            // captionLabel
            // 
            resources.ApplyResources(captionLabel, "captionLabel");
            // 
            // captionPanel
            // 
            resources.ApplyResources(captionPanel, "captionPanel");
            // 
            // infoPanel
            // 
            infoPanel.Controls.Add(okButton);
            infoPanel.Controls.Add(escButton);
            // 
            // okButton
            // 
            okButton.Cursor = Cursors.Hand;
            resources.ApplyResources(okButton, "okButton");
            okButton.Name = "okButton";
            okButton.TabStop = false;
            okButton.Click += new EventHandler(okButton_Click);
            // 
            // escButton
            // 
            escButton.Cursor = Cursors.Hand;
            resources.ApplyResources(escButton, "escButton");
            escButton.Name = "escButton";
            escButton.TabStop = false;
            escButton.Click += new EventHandler(escButton_Click);
            // 
            // numberPanel
            // 
            numberPanel.Controls.Add(endNumPanel);
            numberPanel.Controls.Add(beginNumPanel);
            resources.ApplyResources(numberPanel, "numberPanel");
            numberPanel.Name = "numberPanel";
            // 
            // endNumPanel
            // 
            endNumPanel.Controls.Add(flatButton1);
            endNumPanel.Controls.Add(endNumIcon);
            endNumPanel.Controls.Add(endNumInfoLabel);
            endNumPanel.Controls.Add(endNumLabel);
            resources.ApplyResources(endNumPanel, "endNumPanel");
            endNumPanel.Name = "endNumPanel";
            endNumPanel.MouseDown += new MouseEventHandler(beginNumIcon_MouseDown);
            // 
            // flatButton1
            // 
            resources.ApplyResources(flatButton1, "flatButton1");
            flatButton1.Cursor = Cursors.Hand;
            flatButton1.Name = "flatButton1";
            flatButton1.TabStop = false;
            flatButton1.UseVisualStyleBackColor = true;
            flatButton1.Click += new EventHandler(flatButton1_Click);
            flatButton1.MouseDown += new MouseEventHandler(beginNumIcon_MouseDown);
            // 
            // endNumIcon
            // 
            resources.ApplyResources(endNumIcon, "endNumIcon");
            endNumIcon.Name = "endNumIcon";
            endNumIcon.TabStop = false;
            endNumIcon.MouseDown += new MouseEventHandler(beginNumIcon_MouseDown);
            // 
            // endNumInfoLabel
            // 
            resources.ApplyResources(endNumInfoLabel, "endNumInfoLabel");
            endNumInfoLabel.Name = "endNumInfoLabel";
            endNumInfoLabel.MouseDown += new MouseEventHandler(beginNumIcon_MouseDown);
            // 
            // endNumLabel
            // 
            resources.ApplyResources(endNumLabel, "endNumLabel");
            endNumLabel.BackColor = Color.White;
            endNumLabel.BorderStyle = BorderStyle.FixedSingle;
            endNumLabel.IsNumeric = true;
            endNumLabel.Name = "endNumLabel";
            endNumLabel.MouseDown += new MouseEventHandler(beginNumIcon_MouseDown);
            // 
            // beginNumPanel
            // 
            beginNumPanel.Controls.Add(virtualKeyboard);
            beginNumPanel.Controls.Add(beginNumIcon);
            beginNumPanel.Controls.Add(beginNumInfoLabel);
            beginNumPanel.Controls.Add(beginNumLabel);
            resources.ApplyResources(beginNumPanel, "beginNumPanel");
            beginNumPanel.Name = "beginNumPanel";
            beginNumPanel.MouseDown += new MouseEventHandler(beginNumIcon_MouseDown);
            // 
            // virtualKeyboard
            // 
            resources.ApplyResources(virtualKeyboard, "virtualKeyboard");
            virtualKeyboard.Cursor = Cursors.Hand;
            virtualKeyboard.Name = "virtualKeyboard";
            virtualKeyboard.TabStop = false;
            virtualKeyboard.UseVisualStyleBackColor = true;
            virtualKeyboard.Click += new EventHandler(flatButton1_Click);
            virtualKeyboard.MouseDown += new MouseEventHandler(beginNumIcon_MouseDown);
            // 
            // beginNumIcon
            // 
            resources.ApplyResources(beginNumIcon, "beginNumIcon");
            beginNumIcon.Name = "beginNumIcon";
            beginNumIcon.TabStop = false;
            beginNumIcon.MouseDown += new MouseEventHandler(beginNumIcon_MouseDown);
            // 
            // beginNumInfoLabel
            // 
            resources.ApplyResources(beginNumInfoLabel, "beginNumInfoLabel");
            beginNumInfoLabel.Name = "beginNumInfoLabel";
            beginNumInfoLabel.MouseDown += new MouseEventHandler(beginNumIcon_MouseDown);
            // 
            // beginNumLabel
            // 
            resources.ApplyResources(beginNumLabel, "beginNumLabel");
            beginNumLabel.BackColor = Color.White;
            beginNumLabel.BorderStyle = BorderStyle.FixedSingle;
            beginNumLabel.IsNumeric = true;
            beginNumLabel.Name = "beginNumLabel";
            beginNumLabel.MouseDown += new MouseEventHandler(beginNumIcon_MouseDown);
            // 
            // fRecNumberPicture
            // 
            resources.ApplyResources(fRecNumberPicture, "fRecNumberPicture");
            fRecNumberPicture.Name = "fRecNumberPicture";
            fRecNumberPicture.TabStop = false;
            // 
            // fRecNumberInfoLabel
            // 
            resources.ApplyResources(fRecNumberInfoLabel, "fRecNumberInfoLabel");
            fRecNumberInfoLabel.Name = "fRecNumberInfoLabel";
            // 
            // receiptNumberLabel
            // 
            receiptNumberLabel.BackColor = Color.White;
            receiptNumberLabel.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(receiptNumberLabel, "receiptNumberLabel");
            receiptNumberLabel.Name = "receiptNumberLabel";
            // 
            // datePanel
            // 
            datePanel.Controls.Add(endDatePanel);
            datePanel.Controls.Add(beginDatePanel);
            resources.ApplyResources(datePanel, "datePanel");
            datePanel.Name = "datePanel";
            // 
            // endDatePanel
            // 
            endDatePanel.Controls.Add(flatButton3);
            endDatePanel.Controls.Add(endDateIcon);
            endDatePanel.Controls.Add(endDateInfoLabel);
            endDatePanel.Controls.Add(endDateLabel);
            resources.ApplyResources(endDatePanel, "endDatePanel");
            endDatePanel.Name = "endDatePanel";
            endDatePanel.MouseDown += new MouseEventHandler(beginNumIcon_MouseDown);
            // 
            // flatButton3
            // 
            resources.ApplyResources(flatButton3, "flatButton3");
            flatButton3.Cursor = Cursors.Hand;
            flatButton3.Name = "flatButton3";
            flatButton3.TabStop = false;
            flatButton3.UseVisualStyleBackColor = true;
            flatButton3.Click += new EventHandler(flatButton2_Click);
            flatButton3.MouseDown += new MouseEventHandler(beginNumIcon_MouseDown);
            // 
            // endDateIcon
            // 
            resources.ApplyResources(endDateIcon, "endDateIcon");
            endDateIcon.Name = "endDateIcon";
            endDateIcon.TabStop = false;
            endDateIcon.MouseDown += new MouseEventHandler(beginNumIcon_MouseDown);
            // 
            // endDateInfoLabel
            // 
            resources.ApplyResources(endDateInfoLabel, "endDateInfoLabel");
            endDateInfoLabel.Name = "endDateInfoLabel";
            endDateInfoLabel.MouseDown += new MouseEventHandler(beginNumIcon_MouseDown);
            // 
            // endDateLabel
            // 
            resources.ApplyResources(endDateLabel, "endDateLabel");
            endDateLabel.BackColor = Color.White;
            endDateLabel.BorderStyle = BorderStyle.FixedSingle;
            endDateLabel.DateValue = new DateTime(2006, 5, 22, 14, 33, 32, 921);
            endDateLabel.Name = "endDateLabel";
            endDateLabel.MouseDown += new MouseEventHandler(beginNumIcon_MouseDown);
            // 
            // beginDatePanel
            // 
            beginDatePanel.Controls.Add(flatButton2);
            beginDatePanel.Controls.Add(beginDateIcon);
            beginDatePanel.Controls.Add(beginDateInfoLabel);
            beginDatePanel.Controls.Add(beginDateLabel);
            resources.ApplyResources(beginDatePanel, "beginDatePanel");
            beginDatePanel.Name = "beginDatePanel";
            beginDatePanel.MouseDown += new MouseEventHandler(beginNumIcon_MouseDown);
            // 
            // flatButton2
            // 
            resources.ApplyResources(flatButton2, "flatButton2");
            flatButton2.Cursor = Cursors.Hand;
            flatButton2.Name = "flatButton2";
            flatButton2.TabStop = false;
            flatButton2.UseVisualStyleBackColor = true;
            flatButton2.Click += new EventHandler(flatButton2_Click);
            flatButton2.MouseDown += new MouseEventHandler(beginNumIcon_MouseDown);
            // 
            // beginDateIcon
            // 
            resources.ApplyResources(beginDateIcon, "beginDateIcon");
            beginDateIcon.Name = "beginDateIcon";
            beginDateIcon.TabStop = false;
            beginDateIcon.MouseDown += new MouseEventHandler(beginNumIcon_MouseDown);
            // 
            // beginDateInfoLabel
            // 
            resources.ApplyResources(beginDateInfoLabel, "beginDateInfoLabel");
            beginDateInfoLabel.Name = "beginDateInfoLabel";
            beginDateInfoLabel.MouseDown += new MouseEventHandler(beginNumIcon_MouseDown);
            // 
            // beginDateLabel
            // 
            resources.ApplyResources(beginDateLabel, "beginDateLabel");
            beginDateLabel.BackColor = Color.White;
            beginDateLabel.BorderStyle = BorderStyle.FixedSingle;
            beginDateLabel.DateValue = new DateTime(2006, 5, 22, 14, 33, 32, 921);
            beginDateLabel.Name = "beginDateLabel";
            beginDateLabel.MouseDown += new MouseEventHandler(beginNumIcon_MouseDown);
            // 
            // ExtReportParamForm
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(datePanel);
            Controls.Add(numberPanel);
            Name = "ExtReportParamForm";
            FormDeactivated += new CashDeskBaseForm.FormDeactivatedEventHandler(ExtReportParamForm_FormDeactivated);
            FastKeyPressed += new CashDeskBaseForm.FastKeyPressedEventHandler(ExtReportParamForm_FastKeyPressed);
            ChildShowed += new ChildBaseForm.ChildShowedEventHandler(ExtReportParamForm_ChildShowed);
            FormActivated += new CashDeskBaseForm.FormActivatedEventHandler(ExtReportParamForm_FormActivated);
            Controls.SetChildIndex(numberPanel, 0);
            Controls.SetChildIndex(datePanel, 0);
            ((ISupportInitialize)formIcon).EndInit();
            captionPanel.ResumeLayout(false);
            infoPanel.ResumeLayout(false);
            numberPanel.ResumeLayout(false);
            endNumPanel.ResumeLayout(false);
            ((ISupportInitialize)endNumIcon).EndInit();
            beginNumPanel.ResumeLayout(false);
            ((ISupportInitialize)beginNumIcon).EndInit();
            ((ISupportInitialize)fRecNumberPicture).EndInit();
            datePanel.ResumeLayout(false);
            endDatePanel.ResumeLayout(false);
            ((ISupportInitialize)endDateIcon).EndInit();
            beginDatePanel.ResumeLayout(false);
            ((ISupportInitialize)beginDateIcon).EndInit();
            ResumeLayout(false);
        }

        #endregion

        #region Функции

        /// <summary>
        /// Выделить панель
        /// </summary>
        /// <param name="panel"></param>
        private void SelectPanel(Panel panel)
        {
            // Resets all four rows to a regular font and a hidden icon, then highlights only the
            // matching row; a panel that is none of the four still becomes currentPanel but
            // nothing is highlighted.
            currentPanel = panel;
            beginNumInfoLabel.Font = new Font(beginNumInfoLabel.Font, FontStyle.Regular);
            endNumInfoLabel.Font = new Font(endNumInfoLabel.Font, FontStyle.Regular);
            beginDateInfoLabel.Font = new Font(beginDateInfoLabel.Font, FontStyle.Regular);
            endDateInfoLabel.Font = new Font(endDateInfoLabel.Font, FontStyle.Regular);
            beginNumIcon.Visible = false;
            endNumIcon.Visible = false;
            beginDateIcon.Visible = false;
            endDateIcon.Visible = false;
            if (panel == beginNumPanel)
            {
                beginNumInfoLabel.Font = new Font(beginNumInfoLabel.Font, FontStyle.Bold);
                beginNumIcon.Visible = true;
            }
            else
                if (panel == endNumPanel)
                {
                    endNumInfoLabel.Font = new Font(endNumInfoLabel.Font, FontStyle.Bold);
                    endNumIcon.Visible = true;
                }
                else
                    if (panel == beginDatePanel)
                    {
                        beginDateInfoLabel.Font = new Font(beginDateInfoLabel.Font, FontStyle.Bold);
                        beginDateIcon.Visible = true;
                    }
                    else
                        if (panel == endDatePanel)
                        {
                            endDateInfoLabel.Font = new Font(endDateInfoLabel.Font, FontStyle.Bold);
                            endDateIcon.Visible = true;
                        }
            // Arms replace mode, so the next keyboard input overwrites the field instead of
            // appending to it.
            isSelect = true;
        }

        /// <summary>
        /// Инициализация
        /// </summary>
        private void Init()
        {
            // Up and Down get no button, while Enter and Escape are tied to the OK and Esc
            // buttons; RegisterFastKeys comes after all InitFastButton calls.
            InitFastButton(FastKeys.Up, false);
            InitFastButton(FastKeys.Down, false);

            InitFastButton(okButton, FastKeys.Enter, false, false, true, true);
            InitFastButton(escButton, FastKeys.Escape, false, false, true, true);

            RegisterFastKeys();

            // Runs on every ChildShowed, so values typed during a previous showing are cleared and
            // both dates restart at the current time.
            beginNumLabel.Text = "";
            endNumLabel.Text = "";
            beginDateLabel.DateValue = DateTime.Now;
            endDateLabel.DateValue = DateTime.Now;

            // The panels list order (begin, then end) drives Up/Down navigation; for any other
            // ReportType both groups stay hidden, the list stays empty and currentPanel keeps its
            // previous value.
            panels.Clear();
            numberPanel.Visible = false;
            datePanel.Visible = false;

            if (ReportType == ReportType.ZReport)
            {
                numberPanel.Visible = true;
                panels.Add(beginNumPanel);
                panels.Add(endNumPanel);
                SelectPanel(beginNumPanel);
              
            }
            else
                if (ReportType == ReportType.SPI)
                {
                    datePanel.Visible = true;
                    panels.Add(beginDatePanel);
                    panels.Add(endDatePanel);
                    SelectPanel(beginDatePanel);
                }
        }

        /// <summary>
        /// Печать
        /// </summary>
        private void Print()
        {
            // Validation checks the begin field before the end field; the first failure shows an
            // error, selects that row and returns with the form still open.
            if (ReportType == ReportType.ZReport)
            {
                if (beginNumLabel.Text == "")
                {
                    // A MessageForm is created for each error, shows it through ShowError and is
                    // then closed.
                    MessageForm msg = new MessageForm();
                    msg.ShowError(GetString(1089));
                    msg.Close();
                    SelectPanel(beginNumPanel);
                    return;
                }
                if (endNumLabel.Text == "")
                {
                    MessageForm msg = new MessageForm();
                    msg.ShowError(GetString(1089));
                    msg.Close();
                    SelectPanel(endNumPanel);
                    return;
                }

                // The labels are set with IsNumeric, and their text is parsed here as int for the
                // number overload of PrintZReport.
                domainService.PrintZReport(int.Parse(beginNumLabel.Text), int.Parse(endNumLabel.Text));
            }
            else
                if (ReportType == ReportType.SPI)
                {
                    if (!beginDateLabel.IsCommitDate)
                    {
                        MessageForm msg = new MessageForm();
                        msg.ShowError(GetString(1088));
                        msg.Close();
                        SelectPanel(beginDatePanel);
                        return;
                    }

                    if (!endDateLabel.IsCommitDate)
                    {
                        MessageForm msg = new MessageForm();
                        msg.ShowError(GetString(1088));
                        msg.Close();
                        SelectPanel(endDatePanel);
                        return;
                    }

                    // The date range goes to the DateTime overload of PrintZReport.
                    domainService.PrintZReport(beginDateLabel.DateValue, endDateLabel.DateValue);
                }

            // Reached only after a print call; the form is hidden and closed in the same order as
            // in Exit.
            ChildHide();
            Close();
        }

        /// <summary>
        /// Выход
        /// </summary>
        private void Exit()
        {
            ChildHide();
            Close();
        }

        /// <summary>
        /// Следующий параметр
        /// </summary>
        private void NextParameter()
        {
            // The flag marks the panel after the current one; with a null currentPanel the first
            // panel is chosen. Example: panels [begin, end] with current begin sets the flag at
            // begin, so end is selected; with current end the loop ends and nothing changes, since
            // there is no wrap-around.
            bool isSelected = currentPanel == null;
            foreach (Panel p in panels)
            {
                if (isSelected)
                {
                    SelectPanel(p);
                    break;
                }
                if (currentPanel == p) isSelected = true;
            }
        }

        /// <summary>
        /// Предыдущий параметр
        /// </summary>
        private void PreviousParameter()
        {
            // Mirror of NextParameter, walking from the last panel back; from begin it finds no
            // earlier panel and leaves the selection unchanged.
            bool isSelected = currentPanel == null;

            for (int i = panels.Count - 1; i >= 0; i--)
            {

                Panel p = (Panel)panels[i];
                if (isSelected)
                {
                    SelectPanel(p);
                    break;
                }
                if (currentPanel == p) isSelected = true;
            }
        }

        #endregion

        #region Обработчики событий

        private void ExtReportParamForm_ChildShowed(object sender, EventArgs e)
        {
            Init();
        }

        

        private void ExtReportParamForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
        {
            CashProfile profile = CashProfile.GetUniqueInstance();
            // Keys are compared against the profile's configured fast keys; a match sets IsCommit
            // to mark the key handled, and an unmatched key leaves IsCommit untouched.
            if (e.Key == profile.CashFastKeys[FastKeys.Enter].Key)
            {
                Print();
                e.IsCommit = true;
                return;
            }

            if (e.Key == profile.CashFastKeys[FastKeys.Escape].Key)
            {
                Exit();
                e.IsCommit = true;
                return;
            }

            if (e.Key == profile.CashFastKeys[FastKeys.Up].Key)
            {
                PreviousParameter();
                e.IsCommit = true;
                return;
            }

            if (e.Key == profile.CashFastKeys[FastKeys.Down].Key)
            {
                NextParameter();
                e.IsCommit = true;
                return;
            }
        }

        #endregion

        private void ExtReportParamForm_FormActivated(object sender, EventArgs e)
        {
            // The form listens to device keyboard input only while it is active.
            deviceManager.KeyBoardMessage += new QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager.KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
        }

        private void ExtReportParamForm_FormDeactivated(object sender, EventArgs e)
        {
            // Removing a new delegate instance works because delegate equality compares the target
            // and the method.
            deviceManager.KeyBoardMessage -= new QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager.KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);

        }

        private void okButton_Click(object sender, EventArgs e)
        {
            Print();
        }

        private void escButton_Click(object sender, EventArgs e)
        {
            Exit();
        }

        #region Properties

        /// <summary>
        /// Init reads this on ChildShowed, so it must be set before the child is shown to take
        /// effect.
        /// </summary>
        public ReportType ReportType
        {
            get { return reportType; }
            set { reportType = value; }
        }

        #endregion

        #region Fields

        private ReportType reportType = ReportType.ZReport;
        /// <summary>
        /// True right after a row is selected; KeyBoardMessage clears it after the first input.
        /// </summary>
        private bool isSelect = true;
        private ArrayList panels = new ArrayList();
        private Panel currentPanel;

        #endregion

        #region Функции

        /// <summary>
        /// On the first input after a selection, a number field is emptied or a date field reset to
        /// now, then the message is appended with AddString. Example: beginNumLabel shows "12", the
        /// row is reselected and "5" arrives, so the field becomes "5", not "125".
        /// </summary>
        private void KeyBoardMessage(StringMessageEventArgs e)
        {
            if (currentPanel == beginNumPanel)
            {
                if (isSelect) beginNumLabel.Text = "";
                beginNumLabel.AddString(e.Message);
            }
            else
                if (currentPanel == endNumPanel)
                {
                    if (isSelect) endNumLabel.Text = "";
                    endNumLabel.AddString(e.Message);
                }
                else
                    if (currentPanel == beginDatePanel)
                    {
                        if (isSelect) beginDateLabel.DateValue = DateTime.Now;
                        beginDateLabel.AddString(e.Message);
                    }
                    else
                        if (currentPanel == endDatePanel)
                        {
                            if (isSelect) endDateLabel.DateValue = DateTime.Now;
                            endDateLabel.AddString(e.Message);
                        }
            // Cleared even when no row matched, so a later selection is needed to re-enable
            // replace mode.
            isSelect = false;
        }
        #endregion

        private delegate void KeyBoardMessageDelegate(StringMessageEventArgs e);

        private void deviceManager_KeyBoardMessage(object sender, StringMessageEventArgs e)
        {
            // Device events may be raised off the UI thread; Invoke runs KeyBoardMessage
            // synchronously on the form's thread before returning.
            if (InvokeRequired)
            {
                KeyBoardMessageDelegate handler = new KeyBoardMessageDelegate(KeyBoardMessage);
                Invoke(handler, new object[] { e });
            }
            else
                KeyBoardMessage(e);
        }

        private void flatButton1_Click(object sender, EventArgs e)
        {
            // Shared by flatButton1 and virtualKeyboard.
            domainService.VirtualNumberKeyboard(0);
        }

        private void flatButton2_Click(object sender, EventArgs e)
        {
            // Shared by flatButton2 and flatButton3, the buttons on the date rows.
            domainService.VirtualKeyboard(false);
        }

        private void beginNumIcon_MouseDown(object sender, MouseEventArgs e)
        {
            // A click on a listed row panel selects it directly; otherwise the sender's parent
            // panel is selected, which for the controls wired here is their row panel.
            if (panels.Contains(sender))
            {
                SelectPanel((Panel)sender);
                return;
            }
            Control panel = sender as Control;
            if (panel == null) return;
            Panel pn = panel.Parent as Panel;
            if (pn != null) SelectPanel(pn);
        }
    }
}
