/*
 * Shows a prepared report file in an embedded report preview control and lets the user close it or
 * print it. The constructor creates the report object and binds it to the preview. Setting
 * ExtReport loads the file, fills the session and cash desk variables, and renders the pages. When
 * the form is shown, the OK, Print and PrevCaret fast keys are registered. The key handler
 * dispatches exit and print through BeginInvoke.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using QuaneRen.Globals;
using QuaneRen.MP2003.Globals;
using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.Domain.CashDeskDomainService;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Exceptions;
using QuaneRen.MP2003.CashDesk.Globals.Forms;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	public class FastReportForm : DialogBoxBaseForm
	{
		private AxFastReport.AxTfrxPreviewX axTfrxPreviewX1;
		private FlatButton oKButton;
		private FastReport.TfrxReportClass report;
		private FlatButton btnPrint;
		private ExtReport extReport;
	
		public FastReportForm() : base()
		{
			InitializeComponent();
			report = new FastReport.TfrxReportClass();
			report.ReportOptions.ConnectionName = "QuaneRen";
			// Reading Handle forces the form's window handle to exist, so the report gets a valid
			// parent window.
			report.MainWindowHandle = Handle.ToInt32();
			// The report must be attached before Init so the preview has something to initialize
			// against.
			axTfrxPreviewX1.Report = report;
			axTfrxPreviewX1.Init();
		}

		#region InitializeComponent
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FastReportForm));
			this.oKButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			axTfrxPreviewX1 = new AxFastReport.AxTfrxPreviewX();
			this.btnPrint = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
			this.captionPanel.SuspendLayout();
			this.infoPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(axTfrxPreviewX1)).BeginInit();
			base.SuspendLayout();
			// 
			// bottomBoxPanel
			// 
			resources.ApplyResources(bottomBoxPanel, "bottomBoxPanel");
			// 
			// captionLabel
			// 
			resources.ApplyResources(captionLabel, "captionLabel");
			// 
			// formIcon
			// 
			resources.ApplyResources(formIcon, "formIcon");
			// 
			// captionPanel
			// 
			resources.ApplyResources(captionPanel, "captionPanel");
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
			// 
			// infoPanel
			// 
			this.infoPanel.Controls.Add(this.btnPrint);
			this.infoPanel.Controls.Add(this.oKButton);
			resources.ApplyResources(this.infoPanel, "infoPanel");
			// 
			// oKButton
			// 
			resources.ApplyResources(this.oKButton, "oKButton");
			this.oKButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.oKButton.Name = "oKButton";
			this.oKButton.TabStop = false;
			this.oKButton.Click += new System.EventHandler(this.oKButton_Click);
			// 
			// axTfrxPreviewX1
			// 
			resources.ApplyResources(axTfrxPreviewX1, "axTfrxPreviewX1");
			axTfrxPreviewX1.Name = "axTfrxPreviewX1";
			axTfrxPreviewX1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axTfrxPreviewX1.OcxState")));
			// 
			// btnPrint
			// 
			resources.ApplyResources(this.btnPrint, "btnPrint");
			this.btnPrint.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.TabStop = false;
			this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			base.Controls.Add(axTfrxPreviewX1);
			this.Name = "FastReportForm";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.FastReportForm_FastKeyPressed);
			this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.FastReportForm_ChildShowed);
			this.Controls.SetChildIndex(axTfrxPreviewX1, 0);
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
			this.captionPanel.ResumeLayout(false);
			this.infoPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(axTfrxPreviewX1)).EndInit();
			base.ResumeLayout(false);
		}
		#endregion
		
		#region Init
		
		private void Init()
		{
			InitFastButton(oKButton, FastKeys.Ok, false, false, true, true);
			InitFastButton(btnPrint, FastKeys.Print, false, false, true, true);
			InitFastButton(FastKeys.PrevCaret, false);
			RegisterFastKeys();
		}
		
		private void SetVariables()
		{
			try
			{
				int sessId;
				try 
				{
					// SessionInfo may throw MPDomainException when no session is available; the
					// report then receives SessId 0 instead of failing.
					sessId = domainService.SessionInfo.SessId;
				} 
				catch (MPDomainException) 
				{
					sessId = 0;
				}
				CashProfile profile = CashProfile.GetUniqueInstance();
				// These values only take effect because the ExtReport setter calls this after
				// loading the file and before PrepareReport.
				report.SetVariable("SessId", sessId);
				report.SetVariable("SystemId", profile.CashDeskId);
				report.SetVariable("SareaId", profile.SareaId);
			}
			catch (System.Runtime.InteropServices.COMException ce) 
			{
				Log.Write(ce, this);
			}
		}
		
		/// <summary>
		/// Печать отчёта на выбранном принтере </summary>
		private void PrintReport() 
		{
			string printer = CashProfile.GetUniqueInstance().Subsystems.ReportPrinter;
			// A null or empty printer setting shows an error and skips the confirmation question.
			if ( string.IsNullOrEmpty(printer) ) 
			{
				domainService.ShowDomainMessage(MessageType.Error, sysMgr.GetString("CannotFindReportPrinter"));
				return;
			}
			if (domainService.ShowDomainMessage(MessageType.YesNoQuestion, sysMgr.GetString("PrintReport"))) 
			{
				report.PrintOptions.Printer = printer;
				// With the dialog turned off, printing goes straight to the configured report
				// printer.
				report.PrintOptions.ShowDialog = false;
				axTfrxPreviewX1.Print();
				axTfrxPreviewX1.Update();
			}
		}
		#endregion

		#region ExtReport
		public ExtReport ExtReport 
		{
			set 
			{
				extReport = value;
				this.captionLabel.Text = extReport.ReportName;
				try 
				{
					axTfrxPreviewX1.Lock();
					// Loading, setting variables and preparing must happen in this order; any
					// COMException is logged and the preview is left as it was.
					report.LoadReportFromFile(extReport.FullName);
					SetVariables();
					report.PrepareReport(true);
					axTfrxPreviewX1.ZoomMode = FastReport.frxZoomMode.zmPageWidth;
					axTfrxPreviewX1.Unlock();
					axTfrxPreviewX1.Update();
				}
				catch (System.Runtime.InteropServices.COMException ce) 
				{
					Log.Write(ce, this);
				}
			}
			get 
			{
				return extReport;
			}
		}
		#endregion

		#region обработчики событий
		
		/// <summary>
		/// Выход </summary>
		private void Exit()
		{
			ChildHide();
		}
		/// <summary>
		/// Инициализация формы </summary>
		private void FastReportForm_ChildShowed(object sender, EventArgs e)
		{
			Init();
		}
		
		/// <summary>
		/// Обработка быстрых клавиш </summary>
		private void FastReportForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
		{
			CashProfile profile = CashProfile.GetUniqueInstance();
			if ( e.Key == profile.CashFastKeys[FastKeys.Ok].Key ||  
					e.Key == profile.CashFastKeys[FastKeys.PrevCaret].Key)  
			{
				ExitDelegate ed = new ExitDelegate(Exit);
				// BeginInvoke closes the form only after the key handler has returned.
				BeginInvoke(ed);
			}
			if ( e.Key == profile.CashFastKeys[FastKeys.Print].Key) 
			{
				// ExitDelegate is reused here because PrintReport has the same parameterless
				// signature.
				BeginInvoke(new ExitDelegate(PrintReport));
			}
			// The key is marked as handled for every key, including ones that matched no branch
			// above.
			e.IsCommit = true;
		}
		#endregion
		
		#region ExitDelegate
		private delegate void ExitDelegate();
		#endregion
		
		private void oKButton_Click(object sender, EventArgs e)
		{
			Exit();
		}
		
		private void btnPrint_Click(object sender, EventArgs e)
		{
			PrintReport();
		}
	}
}
