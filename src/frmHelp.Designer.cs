namespace yahoo_csv_editor
{
    partial class frmHelp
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
            this.rtxHelp = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // rtxHelp
            // 
            this.rtxHelp.Location = new System.Drawing.Point(12, 12);
            this.rtxHelp.Name = "rtxHelp";
            this.rtxHelp.Size = new System.Drawing.Size(496, 396);
            this.rtxHelp.ReadOnly = true;
            // 
            // frmHelp
            // 
            this.ClientSize = new System.Drawing.Size(520, 420);
            this.Controls.Add(this.rtxHelp);
            this.Name = "frmHelp";
            this.Text = "ヘルプ";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.RichTextBox rtxHelp;
    }
}
