namespace Xam13H_S
{
	partial class frmMain
	{
		private System.Windows.Forms.MainMenu MainMenu1;
		private System.Windows.Forms.MenuItem MenuTest;

		public frmMain()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.MainMenu1 = new System.Windows.Forms.MainMenu();
			this.MenuTest = new System.Windows.Forms.MenuItem();
			this.MenuTResultExp = new System.Windows.Forms.MenuItem();
			this.MainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.MenuTest });
			this.MenuTest.Index = 0;
			this.MenuTest.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.MenuTResultExp });
			this.MenuTest.Text = "テスト(&T)";
			this.MenuTResultExp.Index = 0;
			this.MenuTResultExp.Text = "テスト結果のエクスポート(&E)...";
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Menu = this.MainMenu1;
			this.Name = "frmMain";
			this.Text = "Xam13H_S";
		}
	}
}
