/*
 * Loads the license key and the combo-box menu settings from two files under the "file" folder
 * into the two text boxes, reading both as Shift_JIS. Save writes both texts back in the same
 * encoding and closes. Cancel closes without writing.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace yahoo_csv_editor
{
    /// <summary>
    /// ライセンスキーとコンボボックスのメニューを設定する画面
    /// </summary>
    public partial class frmTool : Form
    {
        public frmTool()
        {
            InitializeComponent();

            // 現在の設定を表示
            rtxLicenseKey.Text = File.ReadAllText(@"file\license.txt", Encoding.GetEncoding("shift_jis"));
            rtxMenu.Text = File.ReadAllText(@"file\menu_setting.dat", Encoding.GetEncoding("shift_jis"));
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // 保存した設定は、この画面を閉じた後にメイン画面が読み直す
            File.WriteAllText(@"file\license.txt", rtxLicenseKey.Text, Encoding.GetEncoding("shift_jis"));
            // The two files are written one after the other, so an exception from this second
            // write leaves the license file already replaced and skips Close.
            File.WriteAllText(@"file\menu_setting.dat", rtxMenu.Text, Encoding.GetEncoding("shift_jis"));
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
