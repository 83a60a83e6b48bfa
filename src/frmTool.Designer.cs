namespace yahoo_csv_editor
{
    partial class frmTool
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            this.lblLicenseKey = new System.Windows.Forms.Label();
            this.rtxLicenseKey = new System.Windows.Forms.RichTextBox();
            this.lblMenu = new System.Windows.Forms.Label();
            this.rtxMenu = new System.Windows.Forms.RichTextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblLicenseKey
            // 
            this.lblLicenseKey.Location = new System.Drawing.Point(12, 12);
            this.lblLicenseKey.Name = "lblLicenseKey";
            this.lblLicenseKey.Size = new System.Drawing.Size(396, 20);
            this.lblLicenseKey.Text = "ライセンスキー";
            // 
            // rtxLicenseKey
            // 
            this.rtxLicenseKey.Location = new System.Drawing.Point(12, 36);
            this.rtxLicenseKey.Name = "rtxLicenseKey";
            this.rtxLicenseKey.Size = new System.Drawing.Size(396, 24);
            // 
            // lblMenu
            // 
            this.lblMenu.Location = new System.Drawing.Point(12, 72);
            this.lblMenu.Name = "lblMenu";
            this.lblMenu.Size = new System.Drawing.Size(396, 20);
            this.lblMenu.Text = "コンボボックスのメニュー設定（項目名,選択肢）";
            // 
            // rtxMenu
            // 
            this.rtxMenu.Location = new System.Drawing.Point(12, 96);
            this.rtxMenu.Name = "rtxMenu";
            this.rtxMenu.Size = new System.Drawing.Size(396, 258);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(242, 364);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(80, 26);
            this.btnSave.Text = "保存";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(328, 364);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 26);
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmTool
            // 
            this.ClientSize = new System.Drawing.Size(420, 400);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.rtxMenu);
            this.Controls.Add(this.lblMenu);
            this.Controls.Add(this.rtxLicenseKey);
            this.Controls.Add(this.lblLicenseKey);
            this.Name = "frmTool";
            this.Text = "便利ツール";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblLicenseKey;
        private System.Windows.Forms.RichTextBox rtxLicenseKey;
        private System.Windows.Forms.Label lblMenu;
        private System.Windows.Forms.RichTextBox rtxMenu;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
    }
}
