/*
 * A cashier service menu that exposes cash in/out, opening the cash drawer, a calculator, receipt
 * copies, extended article search and exit, each reachable by a button and by a fast key. Button
 * clicks and fast key presses both funnel into the same private action methods, so each action
 * behaves the same whichever way it is triggered. Key bindings are set up every time the form is
 * shown, not in the constructor. Most actions just delegate to the shared domainService.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.Globals;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	public class CashierForm : QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm
	{
		private System.Windows.Forms.Panel panel7;
		private System.Windows.Forms.Panel panel6;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton cashIOButton;
		private System.Windows.Forms.Panel panel3;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton openCashBoxButton;
		private System.Windows.Forms.Panel panel4;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton receiptReturnButton;
		private System.Windows.Forms.Panel panel5;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton cashCalcButton;
		private System.Windows.Forms.Panel panel8;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton receiptCopyButton;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton exitButton;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton findButton;
		private System.Windows.Forms.Panel panel9;


		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CashierForm));
			this.panel7 = new System.Windows.Forms.Panel();
			this.exitButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.panel6 = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.findButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.panel9 = new System.Windows.Forms.Panel();
			this.receiptCopyButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.panel8 = new System.Windows.Forms.Panel();
			this.cashCalcButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.panel5 = new System.Windows.Forms.Panel();
			this.receiptReturnButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.panel4 = new System.Windows.Forms.Panel();
			this.openCashBoxButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.panel3 = new System.Windows.Forms.Panel();
			this.cashIOButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.panel2 = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
			this.captionPanel.SuspendLayout();
			this.panel7.SuspendLayout();
			this.panel1.SuspendLayout();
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
			// panel7
			// 
			this.panel7.Controls.Add(this.exitButton);
			resources.ApplyResources(this.panel7, "panel7");
			this.panel7.Name = "panel7";
			// 
			// exitButton
			// 
			this.exitButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.exitButton, "exitButton");
			this.exitButton.Name = "exitButton";
			this.exitButton.TabStop = false;
			this.exitButton.Click += new System.EventHandler(this.exitButton_Click);
			// 
			// panel6
			// 
			resources.ApplyResources(this.panel6, "panel6");
			this.panel6.Name = "panel6";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.findButton);
			this.panel1.Controls.Add(this.panel9);
			this.panel1.Controls.Add(this.receiptCopyButton);
			this.panel1.Controls.Add(this.panel8);
			this.panel1.Controls.Add(this.cashCalcButton);
			this.panel1.Controls.Add(this.panel5);
			this.panel1.Controls.Add(this.receiptReturnButton);
			this.panel1.Controls.Add(this.panel4);
			this.panel1.Controls.Add(this.openCashBoxButton);
			this.panel1.Controls.Add(this.panel3);
			this.panel1.Controls.Add(this.cashIOButton);
			this.panel1.Controls.Add(this.panel2);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// findButton
			// 
			this.findButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.findButton, "findButton");
			this.findButton.Name = "findButton";
			this.findButton.TabStop = false;
			this.findButton.Click += new System.EventHandler(this.findtButton_Click);
			// 
			// panel9
			// 
			resources.ApplyResources(this.panel9, "panel9");
			this.panel9.Name = "panel9";
			// 
			// receiptCopyButton
			// 
			this.receiptCopyButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.receiptCopyButton, "receiptCopyButton");
			this.receiptCopyButton.Name = "receiptCopyButton";
			this.receiptCopyButton.TabStop = false;
			this.receiptCopyButton.Click += new System.EventHandler(this.receiptCopyButton_Click);
			// 
			// panel8
			// 
			resources.ApplyResources(this.panel8, "panel8");
			this.panel8.Name = "panel8";
			// 
			// cashCalcButton
			// 
			this.cashCalcButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.cashCalcButton, "cashCalcButton");
			this.cashCalcButton.Name = "cashCalcButton";
			this.cashCalcButton.TabStop = false;
			this.cashCalcButton.Click += new System.EventHandler(this.cashCalcButton_Click);
			// 
			// panel5
			// 
			resources.ApplyResources(this.panel5, "panel5");
			this.panel5.Name = "panel5";
			// 
			// receiptReturnButton
			// 
			this.receiptReturnButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.receiptReturnButton, "receiptReturnButton");
			this.receiptReturnButton.Name = "receiptReturnButton";
			this.receiptReturnButton.TabStop = false;
			this.receiptReturnButton.Click += new System.EventHandler(this.receiptReturnButton_Click);
			// 
			// panel4
			// 
			resources.ApplyResources(this.panel4, "panel4");
			this.panel4.Name = "panel4";
			// 
			// openCashBoxButton
			// 
			this.openCashBoxButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.openCashBoxButton, "openCashBoxButton");
			this.openCashBoxButton.Name = "openCashBoxButton";
			this.openCashBoxButton.TabStop = false;
			this.openCashBoxButton.Click += new System.EventHandler(this.openCashBoxButton_Click);
			// 
			// panel3
			// 
			resources.ApplyResources(this.panel3, "panel3");
			this.panel3.Name = "panel3";
			// 
			// cashIOButton
			// 
			this.cashIOButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.cashIOButton, "cashIOButton");
			this.cashIOButton.Name = "cashIOButton";
			this.cashIOButton.TabStop = false;
			this.cashIOButton.Click += new System.EventHandler(this.cashIOButton_Click);
			// 
			// panel2
			// 
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panel6);
			this.Controls.Add(this.panel7);
			this.Name = "CashierForm";
			this.FastKeyPressed += new CashDeskBaseForm.FastKeyPressedEventHandler(this.CashierForm_FastKeyPressed);
			this.ChildShowed += new ChildBaseForm.ChildShowedEventHandler(this.CashierForm_ChildShowed);
			this.Controls.SetChildIndex(this.panel7, 0);
			this.Controls.SetChildIndex(this.panel6, 0);
			this.Controls.SetChildIndex(this.panel1, 0);
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
			this.captionPanel.ResumeLayout(false);
			this.panel7.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}


		/// <summary>
		/// Runs from the ChildShowed handler, so the bindings are rebuilt on every show.
		/// RegisterFastKeys is called last, after all buttons and the extra Escape key have been
		/// given their keys. The exit button differs from the others only in the last
		/// InitFastButton argument.
		/// </summary>
		private void Init()
		{
			InitFastButton(cashIOButton, FastKeys.F5, false, false, true, true);
			InitFastButton(openCashBoxButton, FastKeys.F6, false, false, true, true);
			// The return button is hidden, is not given a fast key here, and has no branch in the
			// key dispatcher.
			receiptReturnButton.Visible = false;
			InitFastButton(cashCalcButton, FastKeys.F8, false, false, true, true);
			InitFastButton(receiptCopyButton, FastKeys.F9, false, false, true, true);
			InitFastButton(exitButton, FastKeys.F4, false, false, true, false);
			InitFastButton(findButton, FastKeys.F7, false, false, true, true);
			InitFastButton(FastKeys.Escape, false);
			RegisterFastKeys();
		}

		public CashierForm()
		{
			InitializeComponent();

		}
		//
		// Внесение - изъятие
		//
		private void CashIO()
		{
			domainService.CashIO();
		}
		//
		// Открытие денежного ящика
		//
		private void OpenCashBox()
		{
			domainService.OpenCashBox();
		}

		private void ReceiptReturn()
		{
			domainService.FindRefundReceipt();
		}
		//
		// Калькулятор
		//
		private void CashCalc()
		{
			// The calculator form is opened with this form's ChildInfo.
			CashCalculatorNewForm cashCalculatorForm = new CashCalculatorNewForm();
			cashCalculatorForm.ChildShow(ChildInfo);
		}
		//
		// Копия чека
		//
		private void ReceiptCopy()
		{
			// With the browse permission, the cashier picks a receipt number; without it,
			// PrintCopyReceipt receives null instead of a number.
			if (domainService.CheckPermissionNotRisePermissions(QuaneRen.MP2003.Globals.CashDesk.CashierPermissions.BrouseDocs))
			{
				EnterNumberForm nenterNumberForm = new EnterNumberForm();

				// The prompt is prefilled with the last receipt number, or 0 when none is
				// recorded; for example a LastRecNum of "1534" gives 1534.
				nenterNumberForm.Number = string.IsNullOrEmpty(domainService.LastRecNum) ? 0 : int.Parse(domainService.LastRecNum);

				nenterNumberForm.FormCaption = "Введите номер чека";
				nenterNumberForm.ChildShow(ChildInfo);
				// Nothing is printed if the number prompt is not confirmed.
				if (nenterNumberForm.IsOk) 
				{
					domainService.PrintCopyReceipt(nenterNumberForm.Number);

				}
			}
			else
				domainService.PrintCopyReceipt(null);
		}
		//
		// Выход из программы
		//
		private void Exit()
		{
			ChildHide();
		}
		//
		// Поиск товара (дополнительно)
		//
		private void FindArticleExt()
		{
			domainService.ShowFindArticleExt();
		}

		#region Event Handlers
		private void cashIOButton_Click(object sender, System.EventArgs e)
		{
			CashIO();
		}

		private void openCashBoxButton_Click(object sender, System.EventArgs e)
		{
			OpenCashBox();
		}

		private void receiptReturnButton_Click(object sender, System.EventArgs e)
		{
			ReceiptReturn();
		}

		private void cashCalcButton_Click(object sender, System.EventArgs e)
		{
			CashCalc();
		}

		private void receiptCopyButton_Click(object sender, System.EventArgs e)
		{
			ReceiptCopy();
		}

		private void exitButton_Click(object sender, System.EventArgs e)
		{
			Exit();
		}

		private void findtButton_Click(object sender, System.EventArgs e)
		{
			FindArticleExt();
		}
		#endregion Event Handlers

		private void CashierForm_ChildShowed(object sender, System.EventArgs e)
		{
			Init();
		}

		/// <summary>
		/// Keys are compared against the bindings in the shared CashProfile, so a remapped key
		/// still reaches the right action. The first match wins; it runs its action, sets IsCommit
		/// and returns. Keys that match nothing leave IsCommit unchanged.
		/// </summary>
		private void CashierForm_FastKeyPressed(object sender, CashDeskBaseForm.FastKeyPressedEventArgs e)
		{
			CashProfile cashProfile = CashProfile.GetUniqueInstance();
			if (e.Key == cashProfile.CashFastKeys[FastKeys.F5].Key)
			{
				CashIO();
				e.IsCommit = true;
				return;
			}
			if (e.Key == cashProfile.CashFastKeys[FastKeys.F6].Key)
			{
				OpenCashBox();
				e.IsCommit = true;
				return;
			}
			if (e.Key == cashProfile.CashFastKeys[FastKeys.F8].Key)
			{
				CashCalc();
				e.IsCommit = true;
				return;
			}
			if (e.Key == cashProfile.CashFastKeys[FastKeys.F9].Key)
			{
				ReceiptCopy();
				e.IsCommit = true;
				return;
			}
			if (e.Key == cashProfile.CashFastKeys[FastKeys.F4].Key)
			{
				Exit();
				e.IsCommit = true;
				return;
			}
			if (e.Key == cashProfile.CashFastKeys[FastKeys.F7].Key)
			{
				FindArticleExt();
				e.IsCommit = true;
				return;
			}
			// Escape and the F4 binding both close this form.
			if (e.Key == cashProfile.CashFastKeys[FastKeys.Escape].Key)
			{
				Exit();
				e.IsCommit = true;
				return;
			}
		}
	}
}
