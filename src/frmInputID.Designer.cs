namespace yahoo_csv_editor
{
    partial class frmInputID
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
            this.lblKanriNo = new System.Windows.Forms.Label();
            this.rtxKanriNo = new System.Windows.Forms.RichTextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblKanriNo
            // 
            this.lblKanriNo.Location = new System.Drawing.Point(12, 12);
            this.lblKanriNo.Name = "lblKanriNo";
            this.lblKanriNo.Size = new System.Drawing.Size(276, 20);
            this.lblKanriNo.Text = "追加するレコードの管理番号";
            // 
            // rtxKanriNo
            // 
            this.rtxKanriNo.Location = new System.Drawing.Point(12, 36);
            this.rtxKanriNo.Name = "rtxKanriNo";
            this.rtxKanriNo.Size = new System.Drawing.Size(276, 24);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(122, 72);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 26);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(208, 72);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 26);
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmInputID
            // 
            this.ClientSize = new System.Drawing.Size(300, 110);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.rtxKanriNo);
            this.Controls.Add(this.lblKanriNo);
            this.Name = "frmInputID";
            this.Text = "管理番号の入力";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblKanriNo;
        public System.Windows.Forms.RichTextBox rtxKanriNo;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
