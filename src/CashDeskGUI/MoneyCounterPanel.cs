/*
 * Shows one counting row: a denomination caption (BondValue), a quantity box, an "=" label and the
 * resulting money total. Typed input reaches the quantity through AddString, which recomputes the
 * total as quantity × BondValue × MultiplicationFactor and raises ChangeQuantityValue. Clicks and
 * double clicks on the child controls are forwarded to the base SelectingPanel's
 * OnSelectPanelMouseDown and OnSelectPanelDoubleClick, and IsSelected switches all three labels
 * between bold and regular. The keyboard button and a double click on the panel open the virtual
 * number keyboard through the domain service, but only for a selected row.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using QuaneRen.Globals.Units;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using QuaneRen.MP2003.CashDesk.Globals.Forms;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	public class MoneyCounterPanel : SelectingPanel
	{
		#region ChangeQuantityValue event

		/// <summary>
		/// Subscriptions are changed under lockedObject, so adding and removing handlers from
		/// several threads does not lose any of them.
		/// </summary>
		public event EventHandler<EventArgs> ChangeQuantityValue
		{
			add
			{
				lock (lockedObject)
				{
					changeQuantityValue+=value;
				}
			}
			remove
			{
				lock (lockedObject)
				{
					changeQuantityValue-=value;
				}
			}
		}
		#endregion


		/// <summary>
		/// The attribute only tells the designer the default; the value itself is stored in
		/// moneyLabel.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowCurrencyName
		{
			get
			{
				return moneyLabel.ShowCurrencyName;
			}
			set
			{
				moneyLabel.ShowCurrencyName = value;
			}
		}
		public bool IsSelected
		{
			get
			{
				return this.IsSelect;
			}
			set
			{
				this.IsSelect = value;
				// Each line builds a new Font from the current one, changing only the style.
				labelCaption.Font = new Font(labelCaption.Font, value ? FontStyle.Bold : FontStyle.Regular);
				labelEqual.Font = new Font(labelEqual.Font, value ? FontStyle.Bold : FontStyle.Regular);
				moneyLabel.Font = new Font(moneyLabel.Font, value ? FontStyle.Bold : FontStyle.Regular);
			}
		}
		public int MultiplicationFactor
		{
			get
			{
				return multiplicationFactor;
			}
			set
			{
				multiplicationFactor = value;
			}
		}
		public Money MoneyValue
		{
			get
			{
				return moneyLabel.MoneyValue;
			}
		}
	
		public uint BondValue
		{
			get
			{
				return bondValue;
			}
			set
			{
				bondValue = value;
				labelCaption.Text = bondValue.ToString();
			}
		}
		public int CaptionWidth
		{
			get
			{
				return labelCaption.Width;
			}
			set
			{
				labelCaption.Width = value;
			}
		}

		#region Private members

		private uint bondValue;
		/// <summary>
		/// Defaults to 1, so the total is quantity times BondValue unless a caller sets another
		/// factor.
		/// </summary>
		private int multiplicationFactor = 1;

		private EventHandler<EventArgs> changeQuantityValue;

		#endregion

		#region Public methods

		public void AddString(string message, bool clearText)
		{
			quantityLabel.AddString(message,clearText);
			// Example: quantity 3, BondValue 50 and MultiplicationFactor 1 give a total of 150;
			// the total is recalculated on each call from the quantity just updated.
			moneyLabel.MoneyValue = new Money((decimal)(quantityLabel.QuantityValue.Amount*BondValue*MultiplicationFactor));
				
			OnChangeQuantityValue(EventArgs.Empty);
		}
		#endregion
		#region Protected methods

		protected virtual void OnChangeQuantityValue(EventArgs args)
		{
			// Copying the delegate first means a handler removed between the null check and the
			// call cannot cause a null invocation.
			EventHandler<EventArgs> handler = changeQuantityValue;
			if (handler != null)
			{
				handler(this,args);
			}
		}
		#endregion

		public MoneyCounterPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			moneyLabel.BorderStyle = BorderStyle.None;
			// Overrides the designer's 100, limiting the quantity entry to three characters.
			quantityLabel.MaxLength = 3;
			// Goes through the property so the caption shows "0" instead of the designer's "0000".
			BondValue = 0;			
		}

		#region Designer code

		private void ShowVirtualKeyboard()
		{
			if (!IsSelected) return;
			// Passes the current quantity, cast to int.
			CashDeskDomainService.GetUniqueInstance().VirtualNumberKeyboard((int)quantityLabel.QuantityValue.Amount);
		}
		private void flatButtonKeyboard_Click(object sender, System.EventArgs e)
		{
			// Runs before ShowVirtualKeyboard, whose IsSelected check then decides whether the
			// keyboard opens.
			OnSelectPanelMouseDown();
			ShowVirtualKeyboard();
		}
		private void selectingPanel_SelectPanelDoubleClick(object sender, EventArgs e)
		{
			ShowVirtualKeyboard();
		}
		
		private void labelCaption_Click(object sender, System.EventArgs e)
		{
			OnSelectPanelMouseDown();
		}

		private void labelCaption_DoubleClick(object sender, System.EventArgs e)
		{
			OnSelectPanelDoubleClick();
		}

		private void labelEqual_Click(object sender, System.EventArgs e)
		{
			OnSelectPanelMouseDown();
		}

		private void labelEqual_DoubleClick(object sender, System.EventArgs e)
		{
			OnSelectPanelDoubleClick();
		}

		private void quantityLabel_DoubleClick(object sender, System.EventArgs e)
		{
			OnSelectPanelDoubleClick();
		}

		private void quantityLabel_Click(object sender, System.EventArgs e)
		{
			OnSelectPanelMouseDown();
		}

		private void moneyLabel_Click(object sender, System.EventArgs e)
		{
			OnSelectPanelMouseDown();
		}

		private void moneyLabel_DoubleClick(object sender, System.EventArgs e)
		{
			OnSelectPanelDoubleClick();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private System.ComponentModel.IContainer components;

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MoneyCounterPanel));
            this.selectingPanel = new System.Windows.Forms.Panel();
            this.moneyLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.labelEqual = new System.Windows.Forms.Label();
            this.flatButtonKeyboard = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.quantityLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.QuantityLabel();
            this.labelCaption = new System.Windows.Forms.Label();
            this.pnlPicture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.selectPicture)).BeginInit();
            this.selectingPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPicture
            // 
            this.pnlPicture.Size = new System.Drawing.Size(62, 42);
            // 
            // selectPicture
            // 
            this.selectPicture.Size = new System.Drawing.Size(62, 42);
            // 
            // selectingPanel
            // 
            this.selectingPanel.Controls.Add(this.moneyLabel);
            this.selectingPanel.Controls.Add(this.labelEqual);
            this.selectingPanel.Controls.Add(this.flatButtonKeyboard);
            this.selectingPanel.Controls.Add(this.panel1);
            this.selectingPanel.Controls.Add(this.labelCaption);
            this.selectingPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.selectingPanel.Location = new System.Drawing.Point(62, 0);
            this.selectingPanel.Name = "selectingPanel";
            this.selectingPanel.Size = new System.Drawing.Size(349, 42);
            this.selectingPanel.TabIndex = 0;
            // 
            // moneyLabel
            // 
            this.moneyLabel.BackColor = System.Drawing.Color.Transparent;
            this.moneyLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.moneyLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.moneyLabel.Font = new System.Drawing.Font("Arial", 15.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.moneyLabel.Location = new System.Drawing.Point(159, 0);
            this.moneyLabel.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.moneyLabel.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("moneyLabel.MaxMoneyValue")));
            this.moneyLabel.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("moneyLabel.MoneyValue")));
            this.moneyLabel.Name = "moneyLabel";
            this.moneyLabel.Size = new System.Drawing.Size(190, 42);
            this.moneyLabel.TabIndex = 124;
            this.moneyLabel.Text = "0,00";
            this.moneyLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.moneyLabel.Click += new System.EventHandler(this.moneyLabel_Click);
            this.moneyLabel.DoubleClick += new System.EventHandler(this.moneyLabel_DoubleClick);
            // 
            // labelEqual
            // 
            this.labelEqual.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelEqual.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold);
            this.labelEqual.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelEqual.Location = new System.Drawing.Point(143, 0);
            this.labelEqual.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.labelEqual.Name = "labelEqual";
            this.labelEqual.Size = new System.Drawing.Size(16, 42);
            this.labelEqual.TabIndex = 20;
            this.labelEqual.Text = "=";
            this.labelEqual.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelEqual.Click += new System.EventHandler(this.labelEqual_Click);
            this.labelEqual.DoubleClick += new System.EventHandler(this.labelEqual_DoubleClick);
            // 
            // flatButtonKeyboard
            // 
            this.flatButtonKeyboard.Cursor = System.Windows.Forms.Cursors.Hand;
            this.flatButtonKeyboard.Dock = System.Windows.Forms.DockStyle.Left;
            this.flatButtonKeyboard.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.flatButtonKeyboard.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.flatButtonKeyboard.Image = ((System.Drawing.Image)(resources.GetObject("flatButtonKeyboard.Image")));
            this.flatButtonKeyboard.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.flatButtonKeyboard.Location = new System.Drawing.Point(102, 0);
            this.flatButtonKeyboard.Name = "flatButtonKeyboard";
            this.flatButtonKeyboard.Size = new System.Drawing.Size(41, 42);
            this.flatButtonKeyboard.TabIndex = 115;
            this.flatButtonKeyboard.TabStop = false;
            this.flatButtonKeyboard.UseVisualStyleBackColor = false;
            this.flatButtonKeyboard.Click += new System.EventHandler(this.flatButtonKeyboard_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.quantityLabel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(54, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(48, 42);
            this.panel1.TabIndex = 117;
            this.panel1.Click += new System.EventHandler(this.quantityLabel_Click);
            this.panel1.DoubleClick += new System.EventHandler(this.quantityLabel_DoubleClick);
            // 
            // quantityLabel
            // 
            this.quantityLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.quantityLabel.BackColor = System.Drawing.Color.White;
            this.quantityLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.quantityLabel.Font = new System.Drawing.Font("Arial", 15.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.quantityLabel.Location = new System.Drawing.Point(0, 4);
            this.quantityLabel.MaxLength = ((uint)(100u));
            this.quantityLabel.MaxQuantity = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("quantityLabel.MaxQuantity")));
            this.quantityLabel.Name = "quantityLabel";
            this.quantityLabel.QuantityValue = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("quantityLabel.QuantityValue")));
            this.quantityLabel.Size = new System.Drawing.Size(48, 34);
            this.quantityLabel.TabIndex = 21;
            this.quantityLabel.Text = "000";
            this.quantityLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.quantityLabel.Click += new System.EventHandler(this.quantityLabel_Click);
            this.quantityLabel.DoubleClick += new System.EventHandler(this.quantityLabel_DoubleClick);
            // 
            // labelCaption
            // 
            this.labelCaption.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelCaption.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold);
            this.labelCaption.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelCaption.Location = new System.Drawing.Point(0, 0);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new System.Drawing.Size(54, 42);
            this.labelCaption.TabIndex = 19;
            this.labelCaption.Text = "0000";
            this.labelCaption.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelCaption.Click += new System.EventHandler(this.labelCaption_Click);
            this.labelCaption.DoubleClick += new System.EventHandler(this.labelCaption_DoubleClick);
            // 
            // MoneyCounterPanel
            // 
            this.Controls.Add(this.selectingPanel);
            this.Name = "MoneyCounterPanel";
            this.Size = new System.Drawing.Size(411, 42);
            this.DoubleClick += new System.EventHandler(this.selectingPanel_SelectPanelDoubleClick);
            this.Controls.SetChildIndex(this.pnlPicture, 0);
            this.Controls.SetChildIndex(this.selectingPanel, 0);
            this.pnlPicture.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.selectPicture)).EndInit();
            this.selectingPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
		#endregion
		private System.Windows.Forms.Label labelEqual;
		private System.Windows.Forms.Label labelCaption;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.QuantityLabel quantityLabel;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton flatButtonKeyboard;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel moneyLabel;
		private System.Windows.Forms.Panel panel1;
		public System.Windows.Forms.Panel selectingPanel;

		private object lockedObject = new object();
	}
}
