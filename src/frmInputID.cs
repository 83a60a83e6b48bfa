/*
 * Dialog that shows a proposed management number in rtxKanriNo for editing; OK passes the text to
 * frmMain.FormMainInstance.KanriNo, while Cancel closes without touching it.
 */
using System;
using System.Windows.Forms;

namespace yahoo_csv_editor
{
    /// <summary>
    /// 追加するレコードの管理番号を確定する画面
    /// </summary>
    public partial class frmInputID : Form
    {
        public frmInputID()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // 確定した管理番号をメイン画面に渡す
            frmMain.FormMainInstance.KanriNo = rtxKanriNo.Text;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
