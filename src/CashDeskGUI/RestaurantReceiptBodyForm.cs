/*
 * Restaurant order-entry screen built on ReceiptBodyForm: it fills a scrollable panel with group
 * and article buttons taken from domainService.Restaurant and adds an article to the current
 * receipt when its button is tapped. Every ChildShowed runs Init, which rebuilds the grid columns,
 * binds the fast keys, resets to the root group, draws the buttons and then subscribes to
 * GrpTreeChanged; ChildHided removes that subscription. Each later rebuild goes through
 * ShowGrpTree, which reads the current groups and articles from the restaurant manager. The
 * IsDemandCheckForRestaurant profile flag switches between a check mode (payment, discounts,
 * change place) and an order mode (save order, go to place, no payment).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QuaneRen.Globals.DataGridStyles;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.CashDesk.Restaurant;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	//Класс формы конструктора заказов.
	public class RestaurantReceiptBodyForm : ReceiptBodyForm
	{
		private Panel findPanel;
		private FlatButton grpTreeDownButton;
		private Panel panel6;
		private Panel panel5;
		private Panel panel8;
		private Panel scrollPanel;
		private FlatButton parentGrpButton;
		private FlatButton rootGrpButton;
		/// <summary>
		/// Its child buttons are replaced at run time by ShowGrpTree, so the designer buttons added
		/// to it below exist only until the first rebuild in Init.
		/// </summary>
		private CashDeskFlowLayoutPanel grpTree;
		protected FlatButton cancelReceiptItem;
		private FlatButton flatButton3;
		private FlatButton flatButton4;
		private FlatButton flatButton5;
		private FlatButton flatButton6;
		private FlatButton flatButton7;
		private FlatButton flatButton8;
		private FlatButton flatButton9;
		private FlatButton flatButton10;
		private FlatButton flatButton11;
		private FlatButton flatButton12;
		private FlatButton flatButton13;
		private FlatButton flatButton14;
		private FlatButton flatButton15;
		private FlatButton flatButton16;
		private FlatButton flatButton17;
		private FlatButton flatButton18;
		private FlatButton flatButton19;
		private FlatButton flatButton20;
		private FlatButton flatButton21;
		private FlatButton flatButton22;
		private FlatButton flatButton23;
		private FlatButton flatButton24;
		private FlatButton flatButton25;
		private FlatButton flatButton26;
		private FlatButton changePlaceButton;
		protected FlatButton saveButton;
		private FlatButton grpTreeUpButton;
		protected FlatButton goToPlaceButton;
		private Panel panel7;
		private Panel goToPlacePanel;
		protected FlatButton showItemButton2;

		/// <summary>
		/// The layout comes from the resource file. This method also wires the click handlers and
		/// the form's ChildShowed, ChildHided, Shown and Activated events. The grpTree ScrollSize
		/// of 56 set here is replaced in Init by a value derived from the button height.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RestaurantReceiptBodyForm));
			this.findPanel = new System.Windows.Forms.Panel();
			this.grpTree = new QuaneRen.MP2003.CashDesk.Restaurant.CashDeskFlowLayoutPanel();
			this.flatButton3 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.flatButton4 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.flatButton5 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.flatButton6 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.flatButton7 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.flatButton8 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.flatButton9 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.flatButton10 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.flatButton11 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.flatButton12 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.flatButton13 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.flatButton14 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.flatButton15 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.flatButton16 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.flatButton17 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.flatButton18 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.flatButton19 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.flatButton20 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.flatButton21 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.flatButton22 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.flatButton23 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.flatButton24 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.flatButton25 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.flatButton26 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.panel8 = new System.Windows.Forms.Panel();
			this.scrollPanel = new System.Windows.Forms.Panel();
			this.grpTreeDownButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.grpTreeUpButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.panel6 = new System.Windows.Forms.Panel();
			this.panel5 = new System.Windows.Forms.Panel();
			this.parentGrpButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.rootGrpButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.cancelReceiptItem = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.changePlaceButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.saveButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.goToPlaceButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.panel7 = new System.Windows.Forms.Panel();
			this.showItemButton2 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.goToPlacePanel = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.receiptBodyGrid)).BeginInit();
			this.panel1.SuspendLayout();
			this.leftSumPanel.SuspendLayout();
			this.rightInfoPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
			this.captionPanel.SuspendLayout();
			this.infoPanel.SuspendLayout();
			this.findPanel.SuspendLayout();
			this.grpTree.SuspendLayout();
			this.scrollPanel.SuspendLayout();
			this.panel5.SuspendLayout();
			this.panel7.SuspendLayout();
			this.goToPlacePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// artCodeLabel
			// 
			resources.ApplyResources(this.artCodeLabel, "artCodeLabel");
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			// 
			// receiptBodyGrid
			// 
			resources.ApplyResources(this.receiptBodyGrid, "receiptBodyGrid");
			this.receiptBodyGrid.CurrentCellChanged += new System.EventHandler(this.receiptBodyGrid_CurrentCellChanged);
			// 
			// ArtNameLabel
			// 
			resources.ApplyResources(this.ArtNameLabel, "ArtNameLabel");
			// 
			// paymentButton
			// 
			resources.ApplyResources(this.paymentButton, "paymentButton");
			// 
			// escButton
			// 
			resources.ApplyResources(this.escButton, "escButton");
			this.escButton.Click += new System.EventHandler(this.escButton_Click);
			// 
			// showItemButton
			// 
			resources.ApplyResources(this.showItemButton, "showItemButton");
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			// 
			// leftSumPanel
			// 
			this.leftSumPanel.Controls.Add(this.changePlaceButton);
			// 
			// receiptSumLabel
			// 
			resources.ApplyResources(this.receiptSumLabel, "receiptSumLabel");
			// 
			// artInfoLabel
			// 
			resources.ApplyResources(this.artInfoLabel, "artInfoLabel");
			// 
			// virtualKeyboard
			// 
			resources.ApplyResources(this.virtualKeyboard, "virtualKeyboard");
			// 
			// rightInfoPanel
			// 
			this.rightInfoPanel.Controls.Add(this.saveButton);
			resources.ApplyResources(this.rightInfoPanel, "rightInfoPanel");
			this.rightInfoPanel.Controls.SetChildIndex(this.paymentButton, 0);
			this.rightInfoPanel.Controls.SetChildIndex(this.saveButton, 0);
			// 
			// btnSelectPack
			// 
			resources.ApplyResources(this.btnSelectPack, "btnSelectPack");
			// 
			// captionLabel
			// 
			resources.ApplyResources(this.captionLabel, "captionLabel");
			// 
			// infoPanel
			// 
			this.infoPanel.Controls.Add(this.goToPlacePanel);
			this.infoPanel.Controls.SetChildIndex(this.btnSelectPack, 0);
			this.infoPanel.Controls.SetChildIndex(this.escButton, 0);
			this.infoPanel.Controls.SetChildIndex(this.showItemButton, 0);
			this.infoPanel.Controls.SetChildIndex(this.rightInfoPanel, 0);
			this.infoPanel.Controls.SetChildIndex(this.goToPlacePanel, 0);
			this.infoPanel.Controls.SetChildIndex(this.panel1, 0);
			// 
			// findPanel
			// 
			resources.ApplyResources(this.findPanel, "findPanel");
			this.findPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.findPanel.Controls.Add(this.grpTree);
			this.findPanel.Controls.Add(this.panel8);
			this.findPanel.Controls.Add(this.scrollPanel);
			this.findPanel.Controls.Add(this.panel6);
			this.findPanel.Controls.Add(this.panel5);
			this.findPanel.Name = "findPanel";
			// 
			// grpTree
			// 
			this.grpTree.Controls.Add(this.flatButton3);
			this.grpTree.Controls.Add(this.flatButton4);
			this.grpTree.Controls.Add(this.flatButton5);
			this.grpTree.Controls.Add(this.flatButton6);
			this.grpTree.Controls.Add(this.flatButton7);
			this.grpTree.Controls.Add(this.flatButton8);
			this.grpTree.Controls.Add(this.flatButton9);
			this.grpTree.Controls.Add(this.flatButton10);
			this.grpTree.Controls.Add(this.flatButton11);
			this.grpTree.Controls.Add(this.flatButton12);
			this.grpTree.Controls.Add(this.flatButton13);
			this.grpTree.Controls.Add(this.flatButton14);
			this.grpTree.Controls.Add(this.flatButton15);
			this.grpTree.Controls.Add(this.flatButton16);
			this.grpTree.Controls.Add(this.flatButton17);
			this.grpTree.Controls.Add(this.flatButton18);
			this.grpTree.Controls.Add(this.flatButton19);
			this.grpTree.Controls.Add(this.flatButton20);
			this.grpTree.Controls.Add(this.flatButton21);
			this.grpTree.Controls.Add(this.flatButton22);
			this.grpTree.Controls.Add(this.flatButton23);
			this.grpTree.Controls.Add(this.flatButton24);
			this.grpTree.Controls.Add(this.flatButton25);
			this.grpTree.Controls.Add(this.flatButton26);
			resources.ApplyResources(this.grpTree, "grpTree");
			this.grpTree.Name = "grpTree";
			this.grpTree.ScrollSize = 56;
			// 
			// flatButton3
			// 
			this.flatButton3.BackColor = System.Drawing.Color.Transparent;
			this.flatButton3.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.flatButton3, "flatButton3");
			this.flatButton3.Name = "flatButton3";
			this.flatButton3.TabStop = false;
			this.flatButton3.UseVisualStyleBackColor = false;
			// 
			// flatButton4
			// 
			this.flatButton4.BackColor = System.Drawing.Color.Transparent;
			this.flatButton4.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.flatButton4, "flatButton4");
			this.flatButton4.Name = "flatButton4";
			this.flatButton4.TabStop = false;
			this.flatButton4.UseVisualStyleBackColor = false;
			// 
			// flatButton5
			// 
			this.flatButton5.BackColor = System.Drawing.Color.Transparent;
			this.flatButton5.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.flatButton5, "flatButton5");
			this.flatButton5.Name = "flatButton5";
			this.flatButton5.TabStop = false;
			this.flatButton5.UseVisualStyleBackColor = false;
			// 
			// flatButton6
			// 
			this.flatButton6.BackColor = System.Drawing.Color.Transparent;
			this.flatButton6.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.flatButton6, "flatButton6");
			this.flatButton6.Name = "flatButton6";
			this.flatButton6.TabStop = false;
			this.flatButton6.UseVisualStyleBackColor = false;
			// 
			// flatButton7
			// 
			this.flatButton7.BackColor = System.Drawing.Color.Transparent;
			this.flatButton7.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.flatButton7, "flatButton7");
			this.flatButton7.Name = "flatButton7";
			this.flatButton7.TabStop = false;
			this.flatButton7.UseVisualStyleBackColor = false;
			// 
			// flatButton8
			// 
			this.flatButton8.BackColor = System.Drawing.Color.Transparent;
			this.flatButton8.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.flatButton8, "flatButton8");
			this.flatButton8.Name = "flatButton8";
			this.flatButton8.TabStop = false;
			this.flatButton8.UseVisualStyleBackColor = false;
			// 
			// flatButton9
			// 
			this.flatButton9.BackColor = System.Drawing.Color.Transparent;
			this.flatButton9.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.flatButton9, "flatButton9");
			this.flatButton9.Name = "flatButton9";
			this.flatButton9.TabStop = false;
			this.flatButton9.UseVisualStyleBackColor = false;
			// 
			// flatButton10
			// 
			this.flatButton10.BackColor = System.Drawing.Color.Transparent;
			this.flatButton10.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.flatButton10, "flatButton10");
			this.flatButton10.Name = "flatButton10";
			this.flatButton10.TabStop = false;
			this.flatButton10.UseVisualStyleBackColor = false;
			// 
			// flatButton11
			// 
			this.flatButton11.BackColor = System.Drawing.Color.Transparent;
			this.flatButton11.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.flatButton11, "flatButton11");
			this.flatButton11.Name = "flatButton11";
			this.flatButton11.TabStop = false;
			this.flatButton11.UseVisualStyleBackColor = false;
			// 
			// flatButton12
			// 
			this.flatButton12.BackColor = System.Drawing.Color.Transparent;
			this.flatButton12.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.flatButton12, "flatButton12");
			this.flatButton12.Name = "flatButton12";
			this.flatButton12.TabStop = false;
			this.flatButton12.UseVisualStyleBackColor = false;
			// 
			// flatButton13
			// 
			this.flatButton13.BackColor = System.Drawing.Color.Transparent;
			this.flatButton13.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.flatButton13, "flatButton13");
			this.flatButton13.Name = "flatButton13";
			this.flatButton13.TabStop = false;
			this.flatButton13.UseVisualStyleBackColor = false;
			// 
			// flatButton14
			// 
			this.flatButton14.BackColor = System.Drawing.Color.Transparent;
			this.flatButton14.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.flatButton14, "flatButton14");
			this.flatButton14.Name = "flatButton14";
			this.flatButton14.TabStop = false;
			this.flatButton14.UseVisualStyleBackColor = false;
			// 
			// flatButton15
			// 
			this.flatButton15.BackColor = System.Drawing.Color.Transparent;
			this.flatButton15.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.flatButton15, "flatButton15");
			this.flatButton15.Name = "flatButton15";
			this.flatButton15.TabStop = false;
			this.flatButton15.UseVisualStyleBackColor = false;
			// 
			// flatButton16
			// 
			this.flatButton16.BackColor = System.Drawing.Color.Transparent;
			this.flatButton16.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.flatButton16, "flatButton16");
			this.flatButton16.Name = "flatButton16";
			this.flatButton16.TabStop = false;
			this.flatButton16.UseVisualStyleBackColor = false;
			// 
			// flatButton17
			// 
			this.flatButton17.BackColor = System.Drawing.Color.Transparent;
			this.flatButton17.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.flatButton17, "flatButton17");
			this.flatButton17.Name = "flatButton17";
			this.flatButton17.TabStop = false;
			this.flatButton17.UseVisualStyleBackColor = false;
			// 
			// flatButton18
			// 
			this.flatButton18.BackColor = System.Drawing.Color.Transparent;
			this.flatButton18.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.flatButton18, "flatButton18");
			this.flatButton18.Name = "flatButton18";
			this.flatButton18.TabStop = false;
			this.flatButton18.UseVisualStyleBackColor = false;
			// 
			// flatButton19
			// 
			this.flatButton19.BackColor = System.Drawing.Color.Transparent;
			this.flatButton19.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.flatButton19, "flatButton19");
			this.flatButton19.Name = "flatButton19";
			this.flatButton19.TabStop = false;
			this.flatButton19.UseVisualStyleBackColor = false;
			// 
			// flatButton20
			// 
			this.flatButton20.BackColor = System.Drawing.Color.Transparent;
			this.flatButton20.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.flatButton20, "flatButton20");
			this.flatButton20.Name = "flatButton20";
			this.flatButton20.TabStop = false;
			this.flatButton20.UseVisualStyleBackColor = false;
			// 
			// flatButton21
			// 
			this.flatButton21.BackColor = System.Drawing.Color.Transparent;
			this.flatButton21.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.flatButton21, "flatButton21");
			this.flatButton21.Name = "flatButton21";
			this.flatButton21.TabStop = false;
			this.flatButton21.UseVisualStyleBackColor = false;
			// 
			// flatButton22
			// 
			this.flatButton22.BackColor = System.Drawing.Color.Transparent;
			this.flatButton22.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.flatButton22, "flatButton22");
			this.flatButton22.Name = "flatButton22";
			this.flatButton22.TabStop = false;
			this.flatButton22.UseVisualStyleBackColor = false;
			// 
			// flatButton23
			// 
			this.flatButton23.BackColor = System.Drawing.Color.Transparent;
			this.flatButton23.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.flatButton23, "flatButton23");
			this.flatButton23.Name = "flatButton23";
			this.flatButton23.TabStop = false;
			this.flatButton23.UseVisualStyleBackColor = false;
			// 
			// flatButton24
			// 
			this.flatButton24.BackColor = System.Drawing.Color.Transparent;
			this.flatButton24.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.flatButton24, "flatButton24");
			this.flatButton24.Name = "flatButton24";
			this.flatButton24.TabStop = false;
			this.flatButton24.UseVisualStyleBackColor = false;
			// 
			// flatButton25
			// 
			this.flatButton25.BackColor = System.Drawing.Color.Transparent;
			this.flatButton25.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.flatButton25, "flatButton25");
			this.flatButton25.Name = "flatButton25";
			this.flatButton25.TabStop = false;
			this.flatButton25.UseVisualStyleBackColor = false;
			// 
			// flatButton26
			// 
			this.flatButton26.BackColor = System.Drawing.Color.Transparent;
			this.flatButton26.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.flatButton26, "flatButton26");
			this.flatButton26.Name = "flatButton26";
			this.flatButton26.TabStop = false;
			this.flatButton26.UseVisualStyleBackColor = false;
			// 
			// panel8
			// 
			this.panel8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.panel8, "panel8");
			this.panel8.Name = "panel8";
			// 
			// scrollPanel
			// 
			this.scrollPanel.Controls.Add(this.grpTreeDownButton);
			this.scrollPanel.Controls.Add(this.grpTreeUpButton);
			resources.ApplyResources(this.scrollPanel, "scrollPanel");
			this.scrollPanel.Name = "scrollPanel";
			// 
			// grpTreeDownButton
			// 
			this.grpTreeDownButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.grpTreeDownButton, "grpTreeDownButton");
			this.grpTreeDownButton.Name = "grpTreeDownButton";
			this.grpTreeDownButton.TabStop = false;
			this.grpTreeDownButton.UseVisualStyleBackColor = true;
			this.grpTreeDownButton.Click += new System.EventHandler(this.grpTreeDownButton_Click);
			// 
			// grpTreeUpButton
			// 
			this.grpTreeUpButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.grpTreeUpButton, "grpTreeUpButton");
			this.grpTreeUpButton.Name = "grpTreeUpButton";
			this.grpTreeUpButton.TabStop = false;
			this.grpTreeUpButton.UseVisualStyleBackColor = true;
			this.grpTreeUpButton.Click += new System.EventHandler(this.grpTreeUpButton_Click);
			// 
			// panel6
			// 
			this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.panel6, "panel6");
			this.panel6.Name = "panel6";
			// 
			// panel5
			// 
			this.panel5.Controls.Add(this.parentGrpButton);
			this.panel5.Controls.Add(this.rootGrpButton);
			resources.ApplyResources(this.panel5, "panel5");
			this.panel5.Name = "panel5";
			// 
			// parentGrpButton
			// 
			this.parentGrpButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.parentGrpButton, "parentGrpButton");
			this.parentGrpButton.Name = "parentGrpButton";
			this.parentGrpButton.TabStop = false;
			this.parentGrpButton.UseVisualStyleBackColor = true;
			this.parentGrpButton.Click += new System.EventHandler(this.parentGrpButton_Click);
			// 
			// rootGrpButton
			// 
			this.rootGrpButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.rootGrpButton, "rootGrpButton");
			this.rootGrpButton.Name = "rootGrpButton";
			this.rootGrpButton.TabStop = false;
			this.rootGrpButton.UseVisualStyleBackColor = true;
			this.rootGrpButton.Click += new System.EventHandler(this.rootGrpButton_Click);
			// 
			// cancelReceiptItem
			// 
			this.cancelReceiptItem.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.cancelReceiptItem, "cancelReceiptItem");
			this.cancelReceiptItem.Name = "cancelReceiptItem";
			this.cancelReceiptItem.TabStop = false;
			this.cancelReceiptItem.Click += new System.EventHandler(this.cancelReceiptItem_Click);
			// 
			// changePlaceButton
			// 
			this.changePlaceButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.changePlaceButton, "changePlaceButton");
			this.changePlaceButton.Name = "changePlaceButton";
			this.changePlaceButton.TabStop = false;
			this.changePlaceButton.UseVisualStyleBackColor = true;
			this.changePlaceButton.Click += new System.EventHandler(this.changePlaceButton_Click);
			// 
			// saveButton
			// 
			this.saveButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.saveButton, "saveButton");
			this.saveButton.Name = "saveButton";
			this.saveButton.TabStop = false;
			this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
			// 
			// goToPlaceButton
			// 
			this.goToPlaceButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.goToPlaceButton, "goToPlaceButton");
			this.goToPlaceButton.Name = "goToPlaceButton";
			this.goToPlaceButton.TabStop = false;
			this.goToPlaceButton.Click += new System.EventHandler(this.goToPlaceButton_Click);
			// 
			// panel7
			// 
			resources.ApplyResources(this.panel7, "panel7");
			this.panel7.Controls.Add(this.showItemButton2);
			this.panel7.Controls.Add(this.cancelReceiptItem);
			this.panel7.Name = "panel7";
			// 
			// showItemButton2
			// 
			this.showItemButton2.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.showItemButton2, "showItemButton2");
			this.showItemButton2.Name = "showItemButton2";
			this.showItemButton2.TabStop = false;
			this.showItemButton2.Click += new System.EventHandler(this.showItemButton2_Click);
			// 
			// goToPlacePanel
			// 
			this.goToPlacePanel.Controls.Add(this.goToPlaceButton);
			resources.ApplyResources(this.goToPlacePanel, "goToPlacePanel");
			this.goToPlacePanel.Name = "goToPlacePanel";
			// 
			// RestaurantReceiptBodyForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.findPanel);
			this.Controls.Add(this.panel7);
			this.Name = "RestaurantReceiptBodyForm";
			this.ChildShowed += new ChildBaseForm.ChildShowedEventHandler(this.RestaurantReceiptBodyForm_ChildShowed);
			this.Activated += new System.EventHandler(this.RestaurantReceiptBodyForm_Activated);
			this.Shown += new System.EventHandler(this.RestaurantReceiptBodyForm_Shown);
			this.ChildHided += new ChildBaseForm.ChildHideEventHandler(this.RestaurantReceiptBodyForm_ChildHided);
			this.Controls.SetChildIndex(this.panel7, 0);
			this.Controls.SetChildIndex(this.findPanel, 0);
			this.Controls.SetChildIndex(this.artCodeLabel, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.receiptBodyGrid, 0);
			this.Controls.SetChildIndex(this.ArtNameLabel, 0);
			this.Controls.SetChildIndex(this.artInfoLabel, 0);
			this.Controls.SetChildIndex(this.virtualKeyboard, 0);
			((System.ComponentModel.ISupportInitialize)(this.receiptBodyGrid)).EndInit();
			this.panel1.ResumeLayout(false);
			this.leftSumPanel.ResumeLayout(false);
			this.rightInfoPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
			this.captionPanel.ResumeLayout(false);
			this.infoPanel.ResumeLayout(false);
			this.findPanel.ResumeLayout(false);
			this.grpTree.ResumeLayout(false);
			this.scrollPanel.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			this.panel7.ResumeLayout(false);
			this.goToPlacePanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}



		/// <summary>
		/// These are the minimum button width and height in pixels used by ButtonSize. The
		/// constructor replaces them with cash profile values when those are set.
		/// </summary>
		private int buttonMinX = 150;
		private int buttonMinY = 50;
		/// <summary>
		/// These are the point sizes for group button text (bold) and article button text
		/// (regular).
		/// </summary>
		private int fontGroupSize = 12;
		private int fontArtSize = 11;

		//Конструктор.
		public RestaurantReceiptBodyForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//Переопределяем размеры кнопок.
			CashProfile cashProfile = CashProfile.GetUniqueInstance();
			// Each parameter overrides its default only when the profile has a value for it. They
			// are read once per form instance, so a later profile change does not affect an
			// existing form.
			if (cashProfile.Parameters.GetNumberParameter(CashPvg.ButtonMinY).HasValue)
			{
				buttonMinY = cashProfile.Parameters.GetNumberParameter(CashPvg.ButtonMinY).Value;
			}

			if (cashProfile.Parameters.GetNumberParameter(CashPvg.ButtonMinX).HasValue)
			{
				buttonMinX = cashProfile.Parameters.GetNumberParameter(CashPvg.ButtonMinX).Value;
			}
			if (cashProfile.Parameters.GetNumberParameter(CashPvg.GroupButtonFontHeight).HasValue)
			{
				fontGroupSize = cashProfile.Parameters.GetNumberParameter(CashPvg.GroupButtonFontHeight).Value;
			}
			if (cashProfile.Parameters.GetNumberParameter(CashPvg.ArtPositionFontHeight).HasValue)
			{
				fontArtSize = cashProfile.Parameters.GetNumberParameter(CashPvg.ArtPositionFontHeight).Value;
			}
		}

		/// <summary>
		/// The column styles are cleared first because Init, and so this method, runs on every
		/// ChildShowed. Without the clear, the three columns would be added again each time the
		/// form is shown.
		/// </summary>
		private void InitGrid()
		{
			CashProfile cashProfile = CashProfile.GetUniqueInstance();
			this.receiptBodyStyle.GridColumnStyles.Clear();

			ColoredTextBoxColumn articleColumn = new ColoredTextBoxColumn();
			articleColumn.HeaderText = GetString(2195);
			articleColumn.MappingName = "ArticleNameForView";
			articleColumn.ShowSelect = true;
			articleColumn.NeedBackground += new ColoredTextBoxColumn.NeedBackgroundEventHandler(coloredColumn_NeedBackground);

			ColoredTextBoxColumn amountColumn = new ColoredTextBoxColumn();
			amountColumn.HeaderText = GetString(2197);
			amountColumn.MappingName = "Count";
			amountColumn.ShowSelect = true;
			amountColumn.Alignment = HorizontalAlignment.Right;
			int? t;
			t = cashProfile.Parameters.GetNumberParameter(CashPvg.AmountColumnWidht);
			// The amount column is 70 pixels wide when the profile gives no width, and the total
			// column is 90.
			amountColumn.Width = (t.HasValue ? t.Value : 70);
			amountColumn.NeedBackground += new ColoredTextBoxColumn.NeedBackgroundEventHandler(coloredColumn_NeedBackground);

			ColoredTextBoxColumn summaColumn = new ColoredTextBoxColumn();
			summaColumn.HeaderText = GetString(2198);
			summaColumn.MappingName = "TotalCost";
			summaColumn.ShowSelect = true;
			summaColumn.Alignment = HorizontalAlignment.Right;
			t = cashProfile.Parameters.GetNumberParameter(CashPvg.SummaColumnWidth);
			summaColumn.Width = (t.HasValue ? t.Value : 90);
			summaColumn.NeedBackground += new ColoredTextBoxColumn.NeedBackgroundEventHandler(coloredColumn_NeedBackground);

			this.receiptBodyStyle.GridColumnStyles.AddRange(new DataGridColumnStyle[] { articleColumn, amountColumn, summaColumn });

			this.ResizeGrid();
		}

		/// <summary>
		/// The current slot receipt is cast to RestaurantReceipt. Any other receipt type in the
		/// slot causes an InvalidCastException here.
		/// </summary>
		private RestaurantReceipt CurrentReceipt
		{
			get { return (RestaurantReceipt)domainService.Slots.CurrentReceipt; }
		}

		protected override void ResizeGrid()
		{
			this.ResizeGrid(0);
		}

		//Обновляет данные на экране.
		protected override void RefreshData()
		{
			// The current group is refreshed only when at least one receipt exists; the base
			// refresh runs in either case.
			if (domainService.Slots.ReceiptCount > 0)
			{
				domainService.Restaurant.UpdateCurrentGroup();
			}
			base.RefreshData();
		}

		protected override void UpdateReceiptBody(bool cleanInputedData)
		{
			// With no receipt in the slots, neither the base body nor the caption is updated.
			if (domainService.Slots.ReceiptCount == 0)
			{
				return;
			}
			base.UpdateReceiptBody(cleanInputedData);
			// A place number of 0 gives the caption from string 2473. Otherwise the caption is the
			// place name or the formatted number, depending on ShowNamePlace.
			if (CurrentReceipt.PlaceNumber != 0)
			{
				captionLabel.Text = CashProfile.GetUniqueInstance().Parameters[CashPvg.ShowNamePlace]
				                    	? CurrentReceipt.Place.Name
				                    	: string.Format(GetString(2472), CurrentReceipt.PlaceNumber);
			}
			else
			{
				captionLabel.Text = GetString(2473);
			}
		}


		/// <summary>
		/// Runs on every ChildShowed. It sets up the grid, the fast-key buttons and the visibility
		/// of the mode-specific buttons, then registers the keys.
		/// </summary>
		private void Init()
		{
			InitGrid();

			CashProfile cashProfile = CashProfile.GetUniqueInstance();

			// The go-to-place button is hidden only when all three hold: ShowGoToPlaceButton, no
			// demand check, and CascadeTreeView.
			bool easyOrder = (cashProfile.Parameters[CashPvg.ShowGoToPlaceButton] &&
			                  !cashProfile.Parameters[CashPvg.IsDemandCheckForRestaurant] &&
			                  cashProfile.Parameters[CashPvg.CascadeTreeView]);

			InitFastButton(grpTreeUpButton, FastKeys.ScrollTreeUp, false, false, false, false);
			InitFastButton(grpTreeDownButton, FastKeys.ScrollTreeDown, false, false, false, false);
			InitFastButton(cancelReceiptItem, FastKeys.CancelPosition, false, false, true, true);
			InitFastButton(rootGrpButton, FastKeys.MainGroup, false, false, false, false);
			InitFastButton(parentGrpButton, FastKeys.ParentGroup, false, false, false, false);
			InitFastButton(showItemButton2, FastKeys.ShowPosition, false, false, true, true);

			// Each show starts at the root group, so the tree built just below shows the top-level
			// groups.
			domainService.Restaurant.CurrentGroup = null;
			ShowGrpTree();
			// The scroll step is one button height plus the 6-pixel gap used in ButtonSize, so one
			// step moves one row. With a height of 50 the step is 56.
			grpTree.ScrollSize = ButtonSize.Height + 6;

			// In check mode, saving and going to a place are hidden, and the operator can change
			// the table number instead.
			if (cashProfile.Parameters[CashPvg.IsDemandCheckForRestaurant])
			{
				saveButton.Visible = false;
				goToPlacePanel.Visible = false;
				InitFastButton(changePlaceButton, FastKeys.ChangePlaceInRestaurant, false, false, false, false);
			}
			else
			{
				if (easyOrder)
				{
					goToPlaceButton.Visible = false;
				}
				else
				{
					InitFastButton(goToPlaceButton, FastKeys.GoToPlaceButton, false, false, true, true);
				}
				changePlaceButton.Visible = false;
				InitFastButton(saveButton, FastKeys.SaveReceiptButton, false, false, true, true);

				// In order mode, payment is taken off the screen and its fast key is cleared. The
				// caption comes from the restaurant's current place rather than from the receipt.
				paymentButton.Visible = false;
				ClearFastKey(FastKeys.Payment);
				captionLabel.Text = cashProfile.Parameters[CashPvg.ShowNamePlace]
				                    	? domainService.Restaurant.CurrentPlace.Name
				                    	: String.Format(GetString(2472),
				                    	                domainService.Restaurant.CurrentPlace.PlaceNumber);
			}

			// Must follow every InitFastButton and ClearFastKey call above so that the registered
			// keys match the final set of buttons.
			RegisterFastKeys();
		}

		/// <summary>
		/// Rebuilds the button panel: tariff articles first, then subgroups, then the group's
		/// articles. It also remembers the current item, or its parent if the item is a modifier,
		/// so receiptBodyGrid_CurrentCellChanged can tell when the selection has moved.
		/// </summary>
		private void ShowGrpTree()
		{
			//if current receipt last receipt item is modificator need to find  
			// complex gruoup with parent article and show it.
			if (CurrentReceipt.IsOpen && CurrentReceipt.ReceiptItems.Length > 0)
			{
				previousReceiptItem = (CurrentReceipt.CurrentReceiptItem.IsModificator)
				                      	? CurrentReceipt.CurrentReceiptItem.ParentItem
				                      	: CurrentReceipt.CurrentReceiptItem;
			}
			grpTree.SuspendLayout();
			// Controls are disposed from the last index down. Disposing a child takes it out of
			// the collection, so walking backward keeps the remaining indexes valid.
			for (int i = grpTree.Controls.Count - 1; i >= 0; i--)
			{
				grpTree.Controls[i].Dispose();
			}
			grpTree.Controls.Clear();
			ShowArt(domainService.Restaurant.CurrentTariffArticles);
			ShowGrp(domainService.Restaurant.CurrentGroups);
			ShowArt(domainService.Restaurant.CurrentArticles);
			grpTree.ResumeLayout();
		}

		/// <summary>
		/// Each button carries its GrpInfo in Tag, which grpButton_MouseClick reads back.
		/// </summary>
		private void ShowGrp(GrpInfo[] groups)
		{
			foreach (GrpInfo group in groups)
			{
				FlatButton button = new FlatButton();
				button.Text = group.GrpName;
				button.Tag = group;
				button.Image = group.GrpImage;
				button.MouseClick += new MouseEventHandler(grpButton_MouseClick);
				button.FlatStyle = FlatStyle.Popup;
				button.UseVisualStyleBackColor = false;
				button.BackColor = Color.Transparent;
				button.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
				button.Cursor = Cursors.Hand;
				button.FlatStyle = FlatStyle.Popup;
				// Group text is bold at fontGroupSize, unlike article text.
				button.Font = new Font("Arial", fontGroupSize, FontStyle.Bold, GraphicsUnit.Point, (System.Byte)(204));
				button.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
				button.Size = ButtonSize;
				button.TabIndex = 0;
				button.TabStop = false;
				grpTree.Controls.Add(button);
			}
		}

		/// <summary>
		/// Each button carries its ArtInfo in Tag, which artButton_MouseClick reads back for the
		/// pack id.
		/// </summary>
		private void ShowArt(ArtInfo[] articles)
		{
			foreach (ArtInfo article in articles)
			{
				FlatButton button = new FlatButton();
				button.Text = article.ArticleName;
				button.Tag = article;
				button.Image = article.ArtImage;
				button.BackColor = Color.Transparent;
				button.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
				button.MouseClick += new MouseEventHandler(artButton_MouseClick);
				button.Cursor = Cursors.Hand;
				button.FlatStyle = FlatStyle.Popup;
				button.Font = new Font("Arial", fontArtSize, FontStyle.Regular, GraphicsUnit.Point, (System.Byte)(204));
				button.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
				button.Size = ButtonSize;
				button.TabIndex = 0;
				button.TabStop = false;
				grpTree.Controls.Add(button);
			}
		}

		/// <summary>
		/// Fits as many buttons per row and column as the minimum size plus a 6-pixel gap allows,
		/// then spreads the leftover pixels evenly across them. Example: width 500, minimum 150
		/// gives 500/156 = 3 buttons and 32 spare pixels, so each is 160 wide. Height 200, minimum
		/// 50 gives 3 rows, each 60 high.
		/// </summary>
		private Size ButtonSize
		{
			get
			{
				int gridWidth = grpTree.Width;
				int dist = 6;
				// At least one button fits per row. If the panel is narrower than one slot (width
				// 100), the leftover is negative (-56), and the button shrinks to 94 pixels.
				int buttonCountX = Math.Max(1, gridWidth/(buttonMinX + dist));
				int dirtX = gridWidth - buttonCountX*(buttonMinX + dist);

				int gridHeight = grpTree.Height;
				int buttonCountY = Math.Max(1, gridHeight/(buttonMinY + dist));
				int dirtY = gridHeight - buttonCountY*(buttonMinY + dist);
				return new Size(buttonMinX + dirtX/buttonCountX, buttonMinY + dirtY/buttonCountY);
			}
		}

		//Управление группами
		private void GoRootGrp()
		{
			// A null group means the root level. The button panel is rebuilt only through
			// Restaurant_GrpTreeChanged, not here.
			domainService.Restaurant.CurrentGroup = null;
		}

		private void GoParentGrp()
		{
			domainService.Restaurant.GoParentGrp();
		}


		/// <summary>
		/// Asks for a place number of up to four digits, prefilled with the current one. The
		/// receipt changes only when the keyboard form reports OK, but the caption is refreshed
		/// either way.
		/// </summary>
		private void ChangePlace()
		{
			NumberKeyboardForm form = new NumberKeyboardForm();
			form.MaxLenght = 4;
			form.Number = CurrentReceipt.PlaceNumber;
			form.ChildShow(ChildInfo);
			if (form.IsOk)
				CurrentReceipt.PlaceNumber = form.Number;
			UpdateReceiptBody();
		}

		/// <summary>
		/// In order mode, cancelling leaves the receipt body through the domain service instead of
		/// taking the base cancel path.
		/// </summary>
		protected override void Cancel()
		{
			if (CashProfile.GetUniqueInstance().Parameters[CashPvg.IsDemandCheckForRestaurant])
			{
				base.Cancel();
			}
			else
				domainService.ExitReceiptBody();
		}

		/// <summary>
		/// Discount cards are applied only in check mode; in order mode they are silently ignored.
		/// </summary>
		protected override void AddDiscountCard(string discountCardText)
		{
			if (CashProfile.GetUniqueInstance().Parameters[CashPvg.IsDemandCheckForRestaurant])
				base.AddDiscountCard(discountCardText);
		}

		/// <summary>
		/// In order mode no discount lookup is done for new items, even when the caller asks for
		/// one.
		/// </summary>
		protected override void AddReceiptItem(object extData, bool isModificator, bool needFindDiscount, string artCodeText)
		{
			if (CashProfile.GetUniqueInstance().Parameters[CashPvg.IsDemandCheckForRestaurant])
				base.AddReceiptItem(extData, isModificator, needFindDiscount, artCodeText);
			else
				base.AddReceiptItem(extData, isModificator, false, artCodeText);
		}

		/// <summary>
		/// Bound to grpTreeUpButton and the ScrollTreeUp key; it calls grpTree.ScrollDown as
		/// written.
		/// </summary>
		private void UpGrpTree()
		{
			grpTree.ScrollDown();
		}

		private void BootomGrpTree()
		{
			grpTree.ScrollUp();
		}

		private void CancelReceiptItem()
		{
			// The selected row is taken from the grid's CurrencyManager. A position of -1 means no
			// row is selected, and then only the body is refreshed.
			CurrencyManager currency = (CurrencyManager)this.BindingContext[receiptBodyGrid.DataSource];
			if (currency.Position != -1)
			{
				Receipt.ReceiptItem item = (Receipt.ReceiptItem)currency.Current;
				// An item still waiting for one of its Si or Ukz entries has that pending entry
				// cancelled instead of the item itself being removed.
				if (item.NeedSiEnter || item.NeedUkzEnter || item.NeedSiOrUkzEnter)
				    {
				        domainService.CancelReceiptItemEnter();
				    }
				    else
				    {
				        domainService.CancelReceiptItem(item, false);
				    }
			}
			UpdateReceiptBody();
		}

		private void SaveOrder()
		{
			domainService.SaveCurrentOrder();
		}

		private void GoToPlace()
		{
			domainService.GoToPlaceFromRestaurantReceiptBody();
		}

		/// <summary>
		/// An article tap is fed through the scanner path: the pack id is placed in artCodeLabel,
		/// passed to AddReceiptItem, and then the label is cleared.
		/// </summary>
		private void artButton_MouseClick(object sender, MouseEventArgs e)
		{
			Control button = sender as Control;
			if (button != null)
			{
				ArtInfo article = button.Tag as ArtInfo;
				if (article != null)
				{
					artCodeLabel.Text = article.PackId.ToString();
					// Inside a modifier group, the article is added as a modifier with a discount
					// lookup requested. In order mode, the AddReceiptItem override turns that
					// lookup off.
					if (domainService.Restaurant.CurrentGroup != null && domainService.Restaurant.CurrentGroup.IsModificatorGrp)
						AddReceiptItem(ArticleInputType.Scanner, true, true, artCodeLabel.Text);
					else
						AddReceiptItem(ArticleInputType.Scanner, artCodeLabel.Text);
					artCodeLabel.Text = "";
				}
			}
		}

		private void grpButton_MouseClick(object sender, MouseEventArgs e)
		{
			Control button = sender as Control;
			if (button != null)
			{
				GrpInfo group = button.Tag as GrpInfo;
				if (group != null)
				{
					// Only the manager's current group changes here. The panel itself is redrawn
					// by Restaurant_GrpTreeChanged.
					domainService.Restaurant.CurrentGroup = group;
				}
			}
		}

		private void RestaurantReceiptBodyForm_ChildShowed(object sender, System.EventArgs e)
		{
			Init();
			// Subscribes after Init so the first tree is built once. Each show adds one handler,
			// and ChildHided removes an equal delegate, so a show and hide pair leaves no handler
			// behind.
			domainService.Restaurant.GrpTreeChanged += new CashDeskDomainService.RestaurantManager.GrpTreeChangedEventHandler(Restaurant_GrpTreeChanged);
		}

		private void RestaurantReceiptBodyForm_ChildHided(object sender, System.EventArgs e)
		{
			domainService.Restaurant.GrpTreeChanged -= new CashDeskDomainService.RestaurantManager.GrpTreeChangedEventHandler(Restaurant_GrpTreeChanged);
		}

		private void rootGrpButton_Click(object sender, System.EventArgs e)
		{
			GoRootGrp();
		}

		private void parentGrpButton_Click(object sender, System.EventArgs e)
		{
			GoParentGrp();
		}

		private void grpTreeUpButton_Click(object sender, System.EventArgs e)
		{
			UpGrpTree();
		}

		private void grpTreeDownButton_Click(object sender, System.EventArgs e)
		{
			BootomGrpTree();
		}

		private void cancelReceiptItem_Click(object sender, System.EventArgs e)
		{
			CancelReceiptItem();
		}

		/// <summary>
		/// Compares the pressed key with the profile's bound keys in a fixed order, and the first
		/// match wins. Save and go-to-place respond only in order mode. Any other key is marked not
		/// committed and passed to the base handler.
		/// </summary>
		protected override void ChekBody_FastKeyPressed(object sender, CashDeskBaseForm.FastKeyPressedEventArgs e)
		{
			CashProfile cashProfile = CashProfile.GetUniqueInstance();
			if (e.Key == cashProfile.CashFastKeys[FastKeys.ScrollTreeUp].Key)
			{
				UpGrpTree();
				e.IsCommit = true;
			}
			else if (e.Key == cashProfile.CashFastKeys[FastKeys.ScrollTreeDown].Key)
			{
				BootomGrpTree();
				e.IsCommit = true;
			}
			else if (e.Key == cashProfile.CashFastKeys[FastKeys.CancelPosition].Key)
			{
				CancelReceiptItem();
				e.IsCommit = true;
			}
			else if (e.Key == cashProfile.CashFastKeys[FastKeys.MainGroup].Key)
			{
				GoRootGrp();
				e.IsCommit = true;
			}
			else if (e.Key == cashProfile.CashFastKeys[FastKeys.ParentGroup].Key)
			{
				GoParentGrp();
				e.IsCommit = true;
			}
			else if (e.Key == cashProfile.CashFastKeys[FastKeys.ChangePlaceInRestaurant].Key)
			{
				ChangePlace();
				e.IsCommit = true;
			}
			else if (e.Key == cashProfile.CashFastKeys[FastKeys.SaveReceiptButton].Key && !cashProfile.Parameters[CashPvg.IsDemandCheckForRestaurant])
			{
				SaveOrder();
				e.IsCommit = true;
			}
			else if (e.Key == cashProfile.CashFastKeys[FastKeys.GoToPlaceButton].Key && !cashProfile.Parameters[CashPvg.IsDemandCheckForRestaurant])
			{
				GoToPlace();
				e.IsCommit = true;
			}
			else
			{
				e.IsCommit = false;
				base.ChekBody_FastKeyPressed(sender, e);
			}
		}

		/// <summary>
		/// The item, or its modifier's parent, that was current when ShowGrpTree last ran.
		/// </summary>
		private Receipt.ReceiptItem previousReceiptItem;

		/// <summary>
		/// The tree is rebuilt only while a modifier group is open and the selected item has
		/// changed since the last build. This keeps the shown modifier groups tied to the selected
		/// position.
		/// </summary>
		private void receiptBodyGrid_CurrentCellChanged(object sender, System.EventArgs e)
		{
			Receipt.ReceiptItem actualReceiptItem = null;
			if (CurrentReceipt.IsOpen && CurrentReceipt.ReceiptItems.Length > 0)
			{
				actualReceiptItem = (CurrentReceipt.CurrentReceiptItem.IsModificator)
				                    	? CurrentReceipt.CurrentReceiptItem.ParentItem
				                    	: CurrentReceipt.CurrentReceiptItem;
			}

			//если ни одна позиция не добавлена, и необходимо добавить новую
			//для текущей позиции, необходимо показать группы
			//с которыми может связываться текущая позиция
			if (domainService.Restaurant.CurrentGroup != null && domainService.Restaurant.CurrentGroup.IsModificatorGrp &&
			    actualReceiptItem != previousReceiptItem)
			{
				ShowGrpTree();
			}
		}

		private void changePlaceButton_Click(object sender, System.EventArgs e)
		{
			ChangePlace();
		}

		private void Restaurant_GrpTreeChanged(object sender, EventArgs e)
		{
			ShowGrpTree();
		}

		private void saveButton_Click(object sender, System.EventArgs e)
		{
			SaveOrder();
		}

		/// <summary>
		/// The grid columns are fitted again whenever the form is shown or activated, because the
		/// form's size may differ from the last fit.
		/// </summary>
		private void RestaurantReceiptBodyForm_Shown(object sender, System.EventArgs e)
		{
			ResizeGrid();
		}

		private void RestaurantReceiptBodyForm_Activated(object sender, System.EventArgs e)
		{
			ResizeGrid();
		}

		private void escButton_Click(object sender, System.EventArgs e)
		{}

		private void showItemButton2_Click(object sender, System.EventArgs e)
		{
			ShowReceiptItemInfo();
		}

		private void goToPlaceButton_Click(object sender, System.EventArgs e)
		{
			GoToPlace();
		}
	}
}
