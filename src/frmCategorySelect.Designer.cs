namespace yahoo_csv_editor
{
    partial class frmCategorySelect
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
            this.lblKeyword = new System.Windows.Forms.Label();
            this.rtxKeyword = new System.Windows.Forms.RichTextBox();
            this.lstCategory = new System.Windows.Forms.ListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblKeyword
            // 
            this.lblKeyword.Location = new System.Drawing.Point(12, 15);
            this.lblKeyword.Name = "lblKeyword";
            this.lblKeyword.Size = new System.Drawing.Size(80, 20);
            this.lblKeyword.Text = "キーワード";
            // 
            // rtxKeyword
            // 
            this.rtxKeyword.Location = new System.Drawing.Point(96, 12);
            this.rtxKeyword.Name = "rtxKeyword";
            this.rtxKeyword.Size = new System.Drawing.Size(292, 24);
            this.rtxKeyword.TextChanged += new System.EventHandler(this.rtxKeyword_TextChanged);
            // 
            // lstCategory
            // 
            this.lstCategory.Location = new System.Drawing.Point(12, 44);
            this.lstCategory.Name = "lstCategory";
            this.lstCategory.Size = new System.Drawing.Size(376, 240);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(222, 294);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 26);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(308, 294);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 26);
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmCategorySelect
            // 
            this.ClientSize = new System.Drawing.Size(400, 330);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lstCategory);
            this.Controls.Add(this.rtxKeyword);
            this.Controls.Add(this.lblKeyword);
            this.Name = "frmCategorySelect";
            this.Text = "カテゴリID検索";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblKeyword;
        private System.Windows.Forms.RichTextBox rtxKeyword;
        private System.Windows.Forms.ListBox lstCategory;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
