/*
 * Lists the file names found in the "template" folder, resolved against the current working
 * directory, in lstTemplate. OK passes the selected name to the main form's Template through its
 * static FormMainInstance, then closes. Cancel closes without passing anything, and so does OK
 * with no selection.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace yahoo_csv_editor
{
    /// <summary>
    /// templateフォルダのテンプレートを選択する画面
    /// </summary>
    public partial class frmTemplate : Form
    {
        public frmTemplate()
        {
            InitializeComponent();

            // テンプレートファイルを一覧表示
            foreach (string strFile in Directory.GetFiles("template"))
            {
                lstTemplate.Items.Add(Path.GetFileName(strFile));
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // 選択したテンプレートのファイル名をメイン画面に渡す
            if (lstTemplate.SelectedIndex != -1)
            {
                // lstTemplate.Text is the selected item's text, which is the bare file name
                // without the folder.
                frmMain.FormMainInstance.Template = lstTemplate.Text;
            }
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
