/*
 * Lets the user find a category ID by keyword. The constructor reads file\category.csv as
 * Shift_JIS, one "ID,name" pair per line, into lstCategoryAll as "ID : name" strings.
 * setCategoryList then shows only the entries that contain the keyword, and it runs again on every
 * keystroke. OK passes the text before " : " to the main form's CategoryID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace yahoo_csv_editor
{
    /// <summary>
    /// カテゴリ一覧からカテゴリIDを検索する画面
    /// </summary>
    public partial class frmCategorySelect : Form
    {
        private List<string> lstCategoryAll = new List<string>();   // 「ID : カテゴリ名」の一覧

        public frmCategorySelect()
        {
            InitializeComponent();

            // カテゴリ一覧CSV（ID,カテゴリ名）を読み込む
            using (StreamReader sr = new StreamReader(@"file\category.csv", Encoding.GetEncoding("shift_jis")))
            {
                while (sr.Peek() > -1)
                {
                    // Each line needs at least one comma or strRecord[1] throws; fields after the
                    // second are ignored.
                    string[] strRecord = sr.ReadLine().Split(',');
                    lstCategoryAll.Add(strRecord[0] + " : " + strRecord[1]);
                }
            }
            setCategoryList();
        }

        // キーワードを含むカテゴリだけを表示する
        private void setCategoryList()
        {
            lstCategory.Items.Clear();
            foreach (string strCategory in lstCategoryAll)
            {
                // Contains is ordinal and case-sensitive, and an empty keyword matches every
                // entry, so the full list shows at start.
                if (strCategory.Contains(rtxKeyword.Text))
                {
                    lstCategory.Items.Add(strCategory);
                }
            }
        }

        private void rtxKeyword_TextChanged(object sender, EventArgs e)
        {
            setCategoryList();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // 選択したカテゴリのIDをメイン画面に渡す
            if (lstCategory.SelectedIndex != -1)
            {
                // For example "100 : Books" yields "100". With nothing selected, CategoryID is not
                // touched.
                frmMain.FormMainInstance.CategoryID = lstCategory.Text.Substring(0, lstCategory.Text.IndexOf(" : "));
            }
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
