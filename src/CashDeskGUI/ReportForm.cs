using System;
using System.Windows.Forms;
using System.Resources;

using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;



namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	public partial class ReportForm : ChildBaseForm
	{
		#region Конструкторы
		public ReportForm()
		{
			InitializeComponent();
		}
		#endregion
        #region Закрытые методы
        /// <summary>
        /// Установка идентификаторов кнопок
        /// </summary>
        private void Init()
        {
            // Runs on every ChildShowed, so the buttons and keys below are set up again each time
            // the menu opens.
            InitFastButton(printXButton, FastKeys.ReportX, false, false, true, true);
            InitFastButton(printZByDateButton, FastKeys.ReportZ, false, false, true, true);
            InitFastButton(printByNumberButton, FastKeys.ReportZPar, false, false, true, true);
            InitFastButton(extReportsButton, FastKeys.ReportExt, false, false, true, true);
            InitFastButton(exitButton, FastKeys.Report, false, false, true, false);
            // Esc has no button of its own; it is handled only in ReportForm_FastKeyPressed, where
            // it closes the menu just like the Report key on exitButton.
            InitFastButton(FastKeys.Esc, false);


            // отчет по X в разрезе товаров становится недоступным
            printZByArticleButton.Visible = false;
            // panel3 sits beside printZByArticleButton in panel1 and is hidden along with it.
            panel3.Visible = false;

            // The saved-sales report is offered only when the printer profile enables it.
            // Otherwise its key is not set up here, and the button and its neighbouring panel15
            // are hidden.
            if (CashProfile.GetUniqueInstance().PrinterFeatures.PrintSavedSalesReport)
            {
                InitFastButton(savedSalesReportButton, FastKeys.ReportSavedSales, false, false, true, true);
            }
            else
            {
                this.savedSalesReportButton.Visible = false;
                this.panel15.Visible = false;
            }

            // The user printer report button appears only once that report is loaded; no spacer
            // panel is hidden with it.
            if (domainService.IsUserPrinterReportLoaded)
            {
                InitFastButton(userPrinterReportButton, FastKeys.ReportPrinterUser, false, false, true, true);
            }
            else
            {
                this.userPrinterReportButton.Visible = false;
            }

            // Placed after the conditional InitFastButton calls above, so the saved-sales and
            // user-report keys are already set up when registration happens.
            RegisterFastKeys();
        }

        /// <summary>
        /// Событие возникающее при показе формы
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReportForm_ChildShowed(object sender, EventArgs e)
        {
            Init();
        }

        /// <summary>
        /// Вывод Х-отчета
        /// </summary>
        private void PrintX()
        {
            domainService.PrintReport(ReportType.X);
        }

        /// <summary>
        /// Вывод Z-отчета за день
        /// </summary>
        private void PrintZByDate()
        {
            domainService.PrintReport(ReportType.ZByDate);
        }

        /// <summary>
        /// Вывод Z-отчета по номеру
        /// </summary>
        private void PrintByNumber()
        {
            domainService.PrintReport(ReportType.XByNumber);
        }

        /// <summary>
        /// Вывод отчета сохраненных продаж
        /// </summary>
        private void PrintSavedSales()
        {
            domainService.PrintReport(ReportType.XSavedSales);
        }

        /// <summary>
        /// Вывод Х-отчета с разбивкой по товарам
        /// </summary>
        private void PrintXByArticle()
        {
            domainService.PrintReport(ReportType.XByArticle);
        }

        /// <summary>
        /// Вывод отчета по пользовательским параметрам.
        /// </summary>
        private void ShowUserPrinterReport()
        {
            domainService.ShowUserPrinterReport();
        }

        /// <summary>
        /// Выход из меню отчетов
        /// </summary>
        private void Exit()
        {
            ChildHide();
        }

        /// <summary>
        /// Вход в меню дополнительных отчетов
        /// </summary>
        private void ExtReportEnter()
        {
            domainService.EnterExtReportMenu();
        }

        /// <summary>
        /// Возникновение описанных в классе быстрых клавиш
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReportForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
        {
            // The profile is read on every key press. Checks run in order and the first match
            // returns, so if two actions share one key, the earlier check wins.
            CashProfile fastKeys = CashProfile.GetUniqueInstance();
            if (e.Key == fastKeys.CashFastKeys[FastKeys.ReportX].Key)
            {
                PrintX();
                e.IsCommit = true;
                return;
            }
            if (e.Key == fastKeys.CashFastKeys[FastKeys.ReportZ].Key)
            {
                PrintZByDate();
                e.IsCommit = true;
                return;
            }

            if (e.Key == fastKeys.CashFastKeys[FastKeys.ReportZPar].Key)
            {
                PrintByNumber();
                e.IsCommit = true;
                return;
            }

            if (e.Key == fastKeys.CashFastKeys[FastKeys.ReportZArt].Key)
            {
                PrintXByArticle();
                e.IsCommit = true;
                return;
            }

            if (e.Key == fastKeys.CashFastKeys[FastKeys.ReportSavedSales].Key)
            {
                PrintSavedSales();
                e.IsCommit = true;
                return;
            }

            if (e.Key == fastKeys.CashFastKeys[FastKeys.ReportExt].Key)
            {
                ExtReportEnter();
                e.IsCommit = true;
                return;
            }

            if (e.Key == fastKeys.CashFastKeys[FastKeys.ReportPrinterUser].Key)
            {
                ShowUserPrinterReport();
                e.IsCommit = true;
                return;
            }

            // The Report key and Esc both close the report menu.
            if (e.Key == fastKeys.CashFastKeys[FastKeys.Report].Key)
            {
                Exit();
                e.IsCommit = true;
                return;
            }

            if (e.Key == fastKeys.CashFastKeys[FastKeys.Esc].Key)
            {
                Exit();
                e.IsCommit = true;
                return;
            }
        }

        /// <summary>
        /// Печать Х-отчета
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void printXButton_Click(object sender, EventArgs e)
        {
            PrintX();
        }

        /// <summary>
        /// Печать Z-отчета за день
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void printZByDateButton_Click(object sender, EventArgs e)
        {
            PrintZByDate();
        }

        /// <summary>
        /// Печать Z-отчета по номеру
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void printByNumberButton_Click(object sender, EventArgs e)
        {
            PrintByNumber();
        }

        /// <summary>
        /// Печать Х-отчета с разбивкой по товарам
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void printZByArticleButton_Click(object sender, EventArgs e)
        {
            PrintXByArticle();
        }

        /// <summary>
        /// Выход из меню отчетов
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exitButton_Click(object sender, EventArgs e)
        {
            Exit();
        }

        /// <summary>
        /// Вход в меню дополнительных отчетов
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void extReportsButton_Click(object sender, EventArgs e)
        {
            ExtReportEnter();
        }

        /// <summary>
        /// Печать отчета сохраненных продаж
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void savedSalesReportButton_Click(object sender, EventArgs e)
        {
            PrintSavedSales();
        }

        /// <summary>
        /// Вывод отчета по пользовательским параметрам.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void userPrinterReportButton_Click(object sender, EventArgs e)
        {
            ShowUserPrinterReport();
        }

        #endregion 
    }
}
