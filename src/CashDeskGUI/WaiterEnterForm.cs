/*
 * Reuses the permissions dialog to store a non-empty entered key as CashierKey and then hide,
 * without asking the domain service to raise permissions. CashierKey stays empty until a key is
 * entered.
 */
namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	public class WaiterEnterForm : RisePermissionsForm
	{
		private string cashierKey = "";

		public WaiterEnterForm()
		{
		}

    public string CashierKey
    {
      get {return cashierKey;}
    }

    protected override void Authorization()
    {
      if(passwordLabel.Text == "") return;

      cashierKey = passwordLabel.Text;
      ChildHide();
    }

		#region WindowsFormDesigner

		private void InitializeComponent()
		{
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WaiterEnterForm));
      ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
      this.captionPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // $this
      // 
      resources.ApplyResources(this, "$this");
      this.Name = "WaiterEnterForm";
      ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
      this.captionPanel.ResumeLayout(false);
      this.ResumeLayout(false);
    }

		#endregion
	}
}
