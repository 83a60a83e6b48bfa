/*
 * Main editor window for auction listing records, holding the records in a DataTable (tblField)
 * behind a BindingSource and showing one record at a time in the form's controls. The cbbItem
 * combo box lists one "管理番号 ： タイトル" entry per table row, and its index is used directly as the row
 * index and binding position, so any handler that adds, deletes or reorders rows must rebuild or
 * adjust that list to match. Handlers for new, open, save, export, template, clear and sort work
 * on the whole record set, while the image handlers rewrite the ten image path and comment boxes
 * of the current record. The isChanged flag drives the "save first?" prompts, and most edits
 * finish by calling setPreview.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace yahoo_csv_editor
{
    public partial class frmMain : Form
    {
        // 最大文字数
        private const int conMaxCharKanriNo = 20;           // 管理番号
        /// <summary>
        /// Character limits per input item; the trailing comments give the item each limit applies
        /// to.
        /// </summary>
        private const int conMaxCharTitle = 60;             // タイトル
        private const int conMaxCharSetumei = 50000;        // 商品説明1～5
        private const int conMaxCharMobSetumei = 2000;      // モバイル用商品説明
        private const int conMaxCharStoreSearch = 40;       // ストア内商品検索ワード
        private const int conMaxCharShouhinJoutaiBikou = 30;// 商品の状態の補足説明
        private const int conMaxCharHenpinBikou = 60;       // 返品可否の注意書き
        private const int conMaxCharGazouComment = 40;      // 画像1～10
        private const int conMaxCharHaisou = 30;            // 配送方法1～10

        // CSV関連
        private BindingSource bs = new BindingSource();     // CSVの登録データ用
        /// <summary>
        /// Holds the listing records; its row order must stay in step with the entries of cbbItem.
        /// </summary>
        private DataTable tblField = new DataTable();       // CSVの登録項目設定用

        // titleファイル用
        public string LicenseKey = "XXXX-XXXX-XXXX-XXXX";
        /// <summary>
        /// Exposed through the KanriNo, CategoryID and Template properties so other forms can read
        /// and set these values.
        /// </summary>
        private string strKanriID = "";     // 管理ID
        private string strTemplate = "";    // ヤフオクのカテゴリ選択用　カテゴリ一覧CSVファイル名
        private string strCategoryID = "";  // ヤフオクのカテゴリID確認用　カテゴリ一覧ID
        string strOpenFile = "";            // 読み込んだCSVファイルのファイルパス

        // 文字装飾用
        private string strHtml = "";        // プレビュー画面用HTMLタグ
        /// <summary>
        /// Six start and six end positions used by the text decoration code; they are zeroed
        /// whenever another record is selected or the form is cleared.
        /// </summary>
        private string strInput = "";       // 文字列選択用プレースホルダー
        private int[] startTagPosition = new int[6];
        private int[] endTagPosition = new int[6];

        // 更新があったか判定用
        private bool isChanged = false;

        // ライセンス認証済みか判定用
        public bool IsLicensed;

        // 入力チェック用リスト
        private List<ComboBox> lstTblCbb = new List<ComboBox>();            // 入力チェック対象のコンボボックスリスト
        /// <summary>
        /// Parallel to lstTblCbb: the name at index i labels the combo box at index i, and template
        /// import relies on this pairing to find a control by its item name.
        /// </summary>
        private List<string> lstTblCbbJa = new List<string>();              // 入力チェック対象のコンボボックス名称リスト
        private List<RichTextBox> lstTblRtx = new List<RichTextBox>();      // 入力チェック対象のリッチテキストボックスリスト
        /// <summary>
        /// Parallel to lstTblRtx in the same way as the combo box pair above.
        /// </summary>
        private List<string> lstTblRtxJa = new List<string>();              // 入力チェック対象のリッチテキストボックス名称リスト

        // ヤフオク商品説明文追加用リスト
        private List<RichTextBox> lstRtxSetumei = new List<RichTextBox>();  // 商品説明1～5入力用リッチテキストボックスリスト
        private List<RadioButton> lstRbtSetumei = new List<RadioButton>();  // 商品説明1～5挿入用ラジオボタンリスト

        // 画像用リスト
        private List<Button> lstBtnGazou = new List<Button>();          // 画像参照ボタンリスト
        /// <summary>
        /// Up and down buttons are looked up by their position in these lists, and that position
        /// decides which pair of image rows is swapped.
        /// </summary>
        private List<Button> lstBtnGazouUp = new List<Button>();        // 画像上ボタンリスト
        private List<Button> lstBtnGazouDown = new List<Button>();      // 画像下ボタンリスト
        private List<PictureBox> lstPicGazou = new List<PictureBox>();  // 画像リスト
        private List<RichTextBox> lstRtxGazouPath = new List<RichTextBox>();    // 画像1～10リスト
        private List<RichTextBox> lstRtxGazouComment = new List<RichTextBox>(); // 画像1～10コメントリスト
        /// <summary>
        /// Path and comment lists are index-aligned, so image n's path and comment share an index
        /// and are always swapped together.
        /// </summary>
        private List<RichTextBox> lstRtxNoDt = new List<RichTextBox>(); // 画像No列リスト

        // 配送方法用リスト
        private List<ComboBox> lstCbbHaisou = new List<ComboBox>();
        private List<ComboBox> lstCbbHaisouLink = new List<ComboBox>();
        private List<ComboBox> lstCbbHaisouKakaku = new List<ComboBox>();

        public frmMain()
        {
            InitializeComponent();

            // Starts the font size selector on its first entry.
            cbbFontSize.SelectedIndex = 0;
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            // Published before any dialog can open so other forms can reach this instance and its
            // public properties.
            frmMain.FormMainInstance = this;

            // タブコントローラーの表示設定
            foreach (TabPage tp in tabControl1.TabPages)
            {
                tp.Show();
            }
            //ライセンスキー認証確認
            IsLicensed = CheckLicensed();

            setControlList();

            readCbbMenu();

            // プレビュー画面用の文字列を呼出す
            using (StreamReader sr = new StreamReader(@"file\preview_hinagata.html", Encoding.GetEncoding("shift_jis")))
            {
                try
                {
                    // The preview HTML skeleton is read once as Shift_JIS text; if ReadToEnd
                    // fails, the message is shown and strHtml keeps its empty value.
                    strHtml = sr.ReadToEnd();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }

            // Starts with an empty record set, then sets which controls are enabled for that
            // state.
            setNewFile();
            setEnable();

            rbtSetumeiTemplate.Checked = true;
            ckbMobileSetumeiBrTag.Checked = true;
        }

        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (isChanged)
            {
                if (MessageBox.Show("データが変更されています。\n保存しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    // Saving happens before the exit question, so answering No to the exit prompt
                    // still leaves the data saved.
                    saveYacFile();
                }
            }

            if (MessageBox.Show("アプリケーションを終了しますか？", "終了", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                // Cancelling the event keeps the window open.
                e.Cancel = true;
            }
        }

        // プロパティ
        public static frmMain FormMainInstance
        {
            get; set;
        }

        public string KanriNo
        {
            get { return strKanriID; }
            set { strKanriID = value; }
        }

        public string CategoryID
        {
            get { return strCategoryID; }
            set { strCategoryID = value; }
        }

        public string Template
        {
            get { return strTemplate; }
            set { strTemplate = value; }
        }

        #region 操作時のイベント

        #region データ操作関係

        // レコード選択時にコントロールへ内容表示
        private void cbbItem_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clears the decoration positions so positions stored for the previous record are not
            // used for this one.
            for (int i = 0; i < startTagPosition.Length; i++)
            {
                startTagPosition[i] = 0;
            }

            for (int i = 0; i < endTagPosition.Length; i++)
            {
                endTagPosition[i] = 0;
            }

            // Works because cbbItem entries and binding source rows share the same order:
            // selecting entry 2 shows row 2.
            bs.Position = cbbItem.SelectedIndex;
            setPreview();
        }

        private void btnNewData_Click(object sender, EventArgs e)
        {
            // 未保存データの確認
            if (isChanged)
            {
                if (MessageBox.Show("データが変更されています。\n保存しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    saveYacFile();
                }
            }

            if (MessageBox.Show("新しくCSVファイルを作成しますか？", "新規作成", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            // 管理番号と商品名が表示されているコンボボックスの中身を消す
            cbbItem.Items.Clear();

            // コンボボックスの中身を消す
            cbbSearchKoumoku.Items.Clear();

            // The old data is replaced only after the user confirms, and one blank record is added
            // so the form has a row to bind to.
            setNewFile();
            addRecord();

            setEnable();
            cbbItem.SelectedIndex = cbbItem.Items.Count == 0 ? -1 : 0;
            cbbSearchKoumoku.SelectedIndex = cbbSearchKoumoku.Items.Count == 0 ? -1 : 0;
            // Reset after the blank record is added, so an untouched new file does not trigger the
            // save prompt.
            isChanged = false;
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();

            // 未保存データの確認
            if (isChanged)
            {
                if (MessageBox.Show("データが変更されています。\n保存しますか？", "確認"
                    , MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    saveYacFile();
                }
            }

            ofd.Title = "開くファイルを選択してください";
            ofd.Filter = "YACファイル(*.yac)|*.yac|CSVファイル(*.csv)|*.csv";

            if (ofd.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }

            // 管理番号と商品名が表示されているコンボボックスの中身を消す
            cbbItem.Items.Clear();

            // コンボボックスの中身を消す
            cbbSearchKoumoku.Items.Clear();

            // Both list boxes are emptied before loading so entries from the previous file are not
            // left beside the new rows.
            resetControl();

            // Kept so image browse dialogs open in the folder of the loaded file.
            strOpenFile = ofd.FileName;
            setCsvAndYac(ofd.FileName);
            setEnable();
            bindDtAndTextBox();

            cbbItem.SelectedIndex = cbbItem.Items.Count == 0 ? -1 : 0;
            cbbSearchKoumoku.SelectedIndex = cbbSearchKoumoku.Items.Count == 0 ? -1 : 0;
            isChanged = false;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Commits edits still pending in bound controls into the current row, so the saved
            // file includes the last typed values.
            bs.EndEdit();

            saveYacFile();
        }

        private void btnOutput_Click(object sender, EventArgs e)
        {
            bs.EndEdit();

            // Without a license, more than ten rows refuses export entirely: 10 rows export, 11
            // rows show the notice and nothing is written.
            if(!IsLicensed)
            {
                if(tblField.Rows.Count > 10)
                {
                    MessageBox.Show("ライセンスキー未認証時は、10件までのレコードに機能を限定しています"
                        , "機能制限", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            saveZipFile();
        }

        // レコードの新規追加
        private void btnAddRecord_Click(object sender, EventArgs e)
        {
            addRecord();
            setEnable();
        }

        // レコードの削除
        private void btnDeleteRecord_Click(object sender, EventArgs e)
        {
            // The combo index is also the table row index, so one index removes both the row and
            // its list entry.
            int DeleteIdx = cbbItem.SelectedIndex;
            // 選択されていない場合処理を抜ける
            if (DeleteIdx == -1)
            {
                return;
            }

            if (MessageBox.Show("選択したレコードを削除しますか？", "レコード削除"
                , MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            // データテーブルから選択した行を削除
            tblField.Rows[DeleteIdx].Delete();

            // コンボボックスから指定したインデックスの項目を削除する
            cbbItem.Items.RemoveAt(DeleteIdx);

            // 削除後のカーソル位置設定
            if (DeleteIdx == 0 && cbbItem.Items.Count == 0)
            {
                // With no record left, the controls are reset so nothing from the deleted row
                // stays visible.
                cbbItem.SelectedIndex = -1;
                resetControl();
            }
            else if (DeleteIdx == 0 && cbbItem.Items.Count != 0)
            {
                cbbItem.SelectedIndex = 0;
            }
            else
            {
                // After deleting entry 3, entry 2 is selected; deleting entry 0 selects the new
                // first entry instead.
                cbbItem.SelectedIndex = DeleteIdx - 1;
            }
            setEnable();
            isChanged = true;
        }

        // 選択したテンプレートの内容を適用
        private void btnTemplate_Click(object sender, EventArgs e)
        {
            if (cbbItem.SelectedIndex == -1)
            {
                return;
            }

            // The dialog is modal, so strTemplate is checked only after it closes; it stays empty
            // unless the dialog or other code sets it through the Template property.
            frmTemplate objTemplateForm = new frmTemplate();
            objTemplateForm.ShowDialog();

            // テンプレートが選択されていない場合
            if (strTemplate.Length == 0)
            {
                return;
            }

            using (StreamReader sr = new StreamReader(@"template\" + strTemplate, Encoding.GetEncoding("shift_jis")))
            {
                try
                {
                    // Each template line is "item name,value". Only the first two comma-separated
                    // fields are used, and "\0" in a value becomes a line break.
                    while (sr.Peek() > -1)
                    {
                        string strRead = sr.ReadLine();
                        string[] strRecord = strRead.Split(',');
                        // The item name is looked up in both the combo box and the rich text box
                        // name lists, so one line can fill a control in either group.
                        int Idx = lstTblCbbJa.IndexOf(strRecord[0]);
                        if (Idx > -1)
                        {
                            strRecord[1] = strRecord[1].Replace("\0", "\n");
                            lstTblCbb[Idx].Text = strRecord[1];
                        }
                        Idx = lstTblRtxJa.IndexOf(strRecord[0]);
                        if (Idx > -1)
                        {
                            strRecord[1] = strRecord[1].Replace("\0", "\n");
                            lstTblRtx[Idx].Text = strRecord[1];
                        }
                    }
                    setPreview();

                    // コンボボックスの書き換え
                    cbbItem.Items[cbbItem.SelectedIndex] = rtxKanriNo.Text + " ： " + rtxTitle.Text;

                    isChanged = true;
                    // Cleared so the next click does not reapply this template when the dialog
                    // closes without a choice.
                    strTemplate = "";
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        // コントロールのクリア
        private void btnClear_Click(object sender, EventArgs e)
        {
            if (cbbItem.SelectedIndex == -1)
            {
                return;
            }

            if (MessageBox.Show("入力項目をクリアしますか？", "クリア",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            int Idx = cbbItem.SelectedIndex;

            // The item number is kept across resetControl and written back, so a cleared record
            // keeps its identity in the list.
            string strKanri = rtxKanriNo.Text;
            resetControl();
            for (int i = 0; i < startTagPosition.Length; i++)
            {
                startTagPosition[i] = 0;
            }

            for (int i = 0; i < endTagPosition.Length; i++)
            {
                endTagPosition[i] = 0;
            }

            rtxKanriNo.Text = strKanri;
            cbbItem.Items[Idx]  = rtxKanriNo.Text + " ： " + rtxTitle.Text;
        }

        // 並び替え(辞書順)
        private void btnSort_Click(object sender, EventArgs e)
        {
            if (cbbItem.Items.Count == 0)
            {
                return;
            }

            if (MessageBox.Show("データを管理番号（辞書順）でソートしますか？", "ソート",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            // 管理番号で辞書順にソート
            DataView dv = new DataView(tblField);
            // Sorts item numbers as strings, so "10" comes before "9"; ToTable returns a new table
            // that replaces tblField.
            dv.Sort = "管理番号 ASC";
            tblField = dv.ToTable();
            bindDtAndTextBox();

            string kanriNo = "";
            string title = "";
            // 管理番号と商品名表示用ラベルに更新した値を表示
            cbbItem.Items.Clear();
            cbbItem.BeginUpdate();
            for (int i = 0; i < tblField.Rows.Count; i++)
            {
                // If a column is missing, its part of the label stays empty because the variable
                // is never assigned.
                if (tblField.Columns.Contains("管理番号"))
                {
                    kanriNo = tblField.Rows[i]["管理番号"].ToString();
                }
                if (tblField.Columns.Contains("タイトル"))
                {
                    title = tblField.Rows[i]["タイトル"].ToString();
                }
                cbbItem.Items.Add(kanriNo + " ： " + title);
            }
            cbbItem.EndUpdate();
            // Every list entry was rebuilt, so the selection moves back to the first record.
            cbbItem.SelectedIndex = tblField.Rows.Count == 0 ? -1 : 0;

            MessageBox.Show("ソートが完了しました", "ソート完了",
            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }        

        #endregion

        #region 画像操作関係
        // 画像の参照
        private void btnGazouSansyo_Click(object sender, EventArgs e)
        {
            if (tblField.Rows.Count == 0)
            {
                return;
            }

            OpenFileDialog ofd = new OpenFileDialog();
            string strGazou = "";

            // Uses the folder of the opened file, including the trailing backslash:
            // "C:\data\a.yac" gives "C:\data\".
            ofd.InitialDirectory = strOpenFile.Substring(0, (strOpenFile.LastIndexOf(Path.DirectorySeparatorChar)) + 1);
            ofd.Title = "開くファイルを選択してください";
            ofd.Filter = "イメージファイル(*.jpg;*.gif)|*.jpg;*.gif";

            if (ofd.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }

            strGazou = ofd.FileName;
            // Only the file name is stored, so "C:\img\p1.jpg" becomes "p1.jpg".
            strGazou = strGazou.Substring((strGazou.LastIndexOf(Path.DirectorySeparatorChar)) + 1);

            Button btn = (Button)sender;

            // The button's position in lstBtnGazou picks the image slot: button 0 fills the first
            // path box and column "画像1".
            int Idx = lstBtnGazou.IndexOf(btn);

            lstRtxGazouPath[Idx].Text = strGazou;
            // Written into the current row directly as well as into the text box.
            tblField.Rows[cbbItem.SelectedIndex]["画像" + (Idx + 1)] = strGazou;
            isChanged = true;

            setPreview();
        }

        // 画像の上下入れ替え
        private void btnGazouDown_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;

            string strTmpGazou = "";
            string strTmpComment = "";

            // The down button at position i swaps image i with image i+1, moving path and comment
            // together through temporary copies.
            int Idx = lstBtnGazouDown.IndexOf(btn);

            // 上の画像を下にコピー
            strTmpGazou = lstRtxGazouPath[Idx].Text;
            strTmpComment = lstRtxGazouComment[Idx].Text;
            lstRtxGazouPath[Idx].Text = lstRtxGazouPath[Idx + 1].Text;
            lstRtxGazouComment[Idx].Text = lstRtxGazouComment[Idx + 1].Text;
            lstRtxGazouPath[Idx + 1].Text = strTmpGazou;
            lstRtxGazouComment[Idx + 1].Text = strTmpComment;

            isChanged = true;

            setPreview();
        }
        private void btnGazouUp_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;

            string strTmpGazou = "";
            string strTmpComment = "";

            int Idx = lstBtnGazouUp.IndexOf(btn);
            // The up list starts at the second image, so up button k swaps images k and k+1: k = 0
            // gives Idx 1 and swaps the first two images.
            Idx++;
            // 下の画像を上にコピー
            strTmpGazou = lstRtxGazouPath[Idx - 1].Text;
            strTmpComment = lstRtxGazouComment[Idx - 1].Text;

            lstRtxGazouPath[Idx - 1].Text = lstRtxGazouPath[Idx].Text;
            lstRtxGazouComment[Idx - 1].Text = lstRtxGazouComment[Idx].Text;
            lstRtxGazouPath[Idx].Text = strTmpGazou;
            lstRtxGazouComment[Idx].Text = strTmpComment;

            isChanged = true;

            setPreview();
        }

        #endregion

        // 画像のパス
        private void btnGazouFukusu_Click(object sender, EventArgs e)
        {
            if (cbbItem.Items.Count == 0)
            {
                return;
            }

            OpenFileDialog ofd = new OpenFileDialog();
            string strGazou = "";

            // Several files can be picked at once, and each one goes into the next free slot.
            ofd.Multiselect = true;

            if (ofd.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }

            foreach (string filename in ofd.FileNames)
            {
                strGazou = filename.Substring(filename.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                int maxCnt = lstRtxGazouPath.Count;
                for (int i = 0; i < maxCnt; i++)
                {
                    // A slot is free only if it is both empty and enabled; with slots 1 and 2
                    // filled, the first chosen file goes to slot 3. When no slot is free, the file
                    // is skipped.
                    if (lstRtxGazouPath[i].Text.Length == 0 && lstRtxGazouPath[i].Enabled)
                    {
                        lstRtxGazouPath[i].Text = strGazou;
                        break;
                    }
                }
            }
            isChanged = true;
            setPreview();
        }

        #endregion
    }
}
