/*
 * These are the main form's event handlers for editing a table of listing records (tblField),
 * where cbbItem selects the current row. When a text box gets focus, setGuide shows a hint and
 * saves its text in strInput. When it loses focus, rtxCbb_Leave compares the text with that
 * snapshot and only then sets isChanged and rebuilds the preview. The font buttons wrap text in
 * tags at the start and end offsets that rtxCbb_Validating saved as focus left a description box.
 * strOpenFile is empty until a file is opened or saved: image lookup needs it, and saveYacFile
 * sets it to the chosen path.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace yahoo_csv_editor
{
    /// ------------------------------------------------------------------------
    /// <summary>
    /// CSVエディタ for Yahoo!オークションのフォーム起動部分を扱うクラス </summary>
    /// <remarks>
    /// Date       : 2013/02/22 <para />
    /// </remarks>
    /// ------------------------------------------------------------------------
    public partial class frmMain : Form
    {

        /// <summary>
        /// 「画像ファイル名オート指定」ボタンのクリックイベント
        /// </summary>
        private void btnGazouFileAuto_Click(object sender, EventArgs e)
        {
            // With no records in the item list there is no current row whose 管理番号 could be used,
            // so nothing is done.
            if (cbbItem.Items.Count == 0)
            {
                return;
            }

            // An empty strOpenFile means no file path is known yet, and the image folder is taken
            // from that path, so the user is asked to save first.
            if (strOpenFile.Length == 0)
            {
                MessageBox.Show("この機能を使うにはファイルを一度保存してください。");
                return;
            }

            // Answering No returns before anything is cleared, so the current image names stay as
            // they are.
            if (MessageBox.Show("管理番号をファイル名に含む画像をまとめて指定します。\nよろしいですか？", "画像ファイル名オート指定", MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                System.Windows.Forms.DialogResult.No)
            {
                return;
            }

            // Keeps the folder part of the open file's path, with its trailing separator; for
            // example "C:\work\items.yac" gives "C:\work\".
            string strFileFolder = strOpenFile.Substring(0, strOpenFile.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            // The selected row's 管理番号 becomes a wildcard pattern; for example "123" gives "*123*",
            // which matches any name containing 123, such as "123_a.jpg" and also "51234.gif".
            string strExt = "*" + tblField.Rows[cbbItem.SelectedIndex]["管理番号"] + "*";
            // Only the folder itself is searched, not its subfolders, and the slots below are
            // filled in the order this call returns the names.
            string[] files = Directory.GetFiles(strFileFolder, strExt, SearchOption.TopDirectoryOnly);

            // Every image name box is cleared first, including disabled ones, so names from an
            // earlier fill cannot remain next to the new ones.
            foreach (RichTextBox rtx in lstRtxGazouPath)
            {
                rtx.Clear();
            }

            string strExtension = "";

            for (int i = 0; i < files.Length; i++)
            {
                // Only the file name is kept, because the image boxes hold names relative to the
                // open file's folder (see rtxCbb_TextChanged).
                files[i] = files[i].Substring(files[i].LastIndexOf(Path.DirectorySeparatorChar) + 1);
                // The extension is the text after the last dot and is compared case-sensitively,
                // so "a.jpg" and "a.JPG" pass but "a.Jpg" and "a.jpeg" do not; a name without a
                // dot yields the whole name, which fails the test.
                strExtension = files[i].Substring(files[i].LastIndexOf(".") + 1);

                if (strExtension == "jpg" || strExtension == "JPG" ||
                    strExtension == "gif" || strExtension == "GIF")
                {
                    // Each accepted file goes into the first box that is empty and enabled; once
                    // all such boxes are full, the remaining matches are not placed anywhere.
                    for (int j = 0; j < lstRtxGazouPath.Count; j++)
                    {
                        if (lstRtxGazouPath[j].Text.Length == 0 && lstRtxGazouPath[j].Enabled)
                        {
                            lstRtxGazouPath[j].Text = files[i];
                            break;
                        }
                    }
                }
            }

            // The change flag is set and the preview is rebuilt once, after all slots are filled,
            // rather than once for each file.
            isChanged = true;
            setPreview();

        }

        #region メニューバー
        /// <summary>
        /// ヘルプ画面を表示
        /// </summary>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            // A new help window is created on every click and shown modelessly, so the main form
            // stays usable and several help windows can be open.
            frmHelp frm = new frmHelp();
            frm.Show();
        }


        /// <summary>
        /// 次を検索ボタンのクリックイベント
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            searchWord();
        }

        /// <summary>
        /// Backward search that scans the rows before the current one toward the first row and
        /// stops at the nearest match. There is no wrap-around, and with no selection (-1) the loop
        /// starts at -2 and finds nothing.
        /// </summary>
        private void btnSearchBack_Click(object sender, EventArgs e)
        {
            if (rtxSearchWord.Text.Length == 0)
            {
                return;
            }

            string strTmp = "";

            for (int i = cbbItem.SelectedIndex - 1; i >= 0; i--)
            {
                // The column is looked up by the name shown in cbbSearchKoumoku, and Contains is
                // an ordinal, case-sensitive substring test.
                strTmp = tblField.Rows[i][cbbSearchKoumoku.Text].ToString();
                if (strTmp.Contains(rtxSearchWord.Text))
                {
                    // Moving the item selection to the match is what makes it the current record;
                    // the search stops at the first hit.
                    cbbItem.SelectedIndex = i;
                    return;
                }
            }

            MessageBox.Show("キーワードに適合するレコードがありません。");
        }


        /// <summary>
        /// Forward counterpart of btnSearchBack_Click: it scans from the row after the current one
        /// to the last row and also does not wrap around.
        /// </summary>
        private void btnSearchNext_Click(object sender, EventArgs e)
        {
            if (rtxSearchWord.Text.Length == 0)
            {
                return;
            }

            string strTmp = "";

            for (int i = cbbItem.SelectedIndex + 1; i < tblField.Rows.Count; i++)
            {
                strTmp = tblField.Rows[i][cbbSearchKoumoku.Text].ToString();
                if (strTmp.Contains(rtxSearchWord.Text))
                {
                    cbbItem.SelectedIndex = i;
                    return;
                }
            }

            MessageBox.Show("キーワードに適合するレコードがありません。");
        }

        /// <summary>
        /// 文字修飾ボタンのクリックイベント
        /// </summary>
        private void btnFont_Click(object sender, EventArgs e)
        {
            // One handler serves five buttons, and the sender decides the tag pair. Any other
            // sender leaves both tags empty, so nothing visible is inserted.
            Button btn = (Button)sender;
            string strTmp = "";
            string strStartTag = "";
            string strEndTag = "";
            if (btn == this.btnFontColor)
            {
                Color col = pnlColor.BackColor;
                // The panel colour becomes lowercase hex "#rrggbb"; for example R=255, G=128, B=0
                // gives "#ff8000".
                strTmp = "#" + col.R.ToString("x2") + col.G.ToString("x2") + col.B.ToString("x2");
                strStartTag = "<font color='" + strTmp + "'>";
                strEndTag = "</font>";

            }
            else if (btn == this.btnFontSize)
            {
                // Index 0 selects "big", and every other index, including -1 when nothing is
                // selected, selects "small".
                strTmp = cbbFontSize.SelectedIndex == 0 ? "big" : "small";
                strStartTag = "<" + strTmp + ">";
                strEndTag = "</" + strTmp + ">";
            }
            else if (btn == this.btnFontBold)
            {
                strStartTag = "<b>";
                strEndTag = "</b>";
            }
            else if (btn == this.btnFontItalic)
            {
                strStartTag = "<i>";
                strEndTag = "</i>";
            }
            else if (btn == this.btnUnderLine)
            {
                strStartTag = "<u>";
                strEndTag = "</u>";
            }

            // Only the first description box whose radio button is checked and which is enabled
            // gets the tags, and the handler returns after that single insertion.
            for (int i = 0; i < lstRbtSetumei.Count; i++)
            {
                if (lstRbtSetumei[i].Checked && lstRtxSetumei[i].Enabled)
                {
                    // The end tag is inserted before the start tag because it lies at or after the
                    // start offset. With a selection from 4 to 9 and "<b>", "</b>" goes in at 9
                    // and then "<b>" at 4; doing it the other way round would leave the end offset
                    // 3 characters short.
                    lstRtxSetumei[i].Text = lstRtxSetumei[i].Text.Insert(endTagPosition[i], strEndTag);
                    lstRtxSetumei[i].Text = lstRtxSetumei[i].Text.Insert(startTagPosition[i], strStartTag);
                    return;
                }
            }
        }
        #endregion

        #region テキストボックス用のイベント

        /// <summary>
        /// テキストボックスの内容が変わったら、プレビューを表示するイベント
        /// </summary>
        private void rtxCbb_TextChanged(object sender, EventArgs e)
        {

            // Without a selected record there is no row to edit, so character counting and image
            // preview are both skipped.
            if (cbbItem.SelectedIndex == -1)
            {
                return;
            }

            // 文字数カウントを表示
            controlCharCount(sender);


            // GetType().Equals matches only the exact RichTextBox type; combo boxes get their
            // count above and nothing more here.
            if (sender.GetType().Equals(typeof(RichTextBox)))
            {
                RichTextBox rtx = (RichTextBox)sender;
                // 画像をプレビュー表示
                if (rtx == this.rtxGazou1 || rtx == this.rtxGazou2 || rtx == this.rtxGazou3 || rtx == this.rtxGazou4 || rtx == this.rtxGazou5 ||
                    rtx == this.rtxGazou6 || rtx == this.rtxGazou7 || rtx == this.rtxGazou8 || rtx == this.rtxGazou9 || rtx == this.rtxGazou10)
                {
                    // An image location can only be built relative to a known file path, so
                    // nothing is previewed before the file has been saved or opened.
                    if (strOpenFile.Length > 0)
                    {
                        // 画像ファイル名が空の写真枠は見えなくする
                        for (int i = 0; i < lstRtxGazouPath.Count; i++)
                        {
                            // Each picture's visibility is set on every image-name edit, so a slot
                            // whose name is cleared has its picture hidden at once.
                            lstPicGazou[i].Visible = lstRtxGazouPath[i].Text.Length != 0;
                        }

                        // 画像パスを設定
                        for (int i = 0; i < lstRtxGazouPath.Count; i++)
                        {
                            if (rtx == lstRtxGazouPath[i])
                            {
                                // The full path is the open file's folder plus the typed name; for
                                // example "C:\work\a.yac" and "x.jpg" give "C:\work\x.jpg". Only
                                // the picture of the edited slot is reloaded.
                                lstPicGazou[i].ImageLocation = strOpenFile.Substring(0, strOpenFile.LastIndexOf(Path.DirectorySeparatorChar)) + Path.DirectorySeparatorChar + lstRtxGazouPath[i].Text;
                                return;
                            }
                        }
                    }
                }


            }

        }



        /// <summary>
        /// テキストBOXに入力し始めたら、説明を表示するイベント
        /// </summary>
        private void rtxCbb_Enter(object sender, EventArgs e)
        {
            // 文字数カウントを表示
            controlCharCount(sender);

            // ガイド行を表示
            setGuide(sender);

        }


        /// <summary>
        /// テキストBOXから抜けたら、プレビューを更新するイベント
        /// </summary>
        private void rtxCbb_Leave(object sender, EventArgs e)
        {
            // strInput is the text saved by setGuide when the control got focus, so leaving
            // without an edit neither sets isChanged nor rebuilds the preview.
            if (sender.GetType().Equals(typeof(ComboBox)))
            {
                ComboBox cbb = (ComboBox)sender;
                if (strInput != cbb.Text)
                {
                    isChanged = true;
                    // プレビューは入力後に更新する（処理が重いので）
                    setPreview();
                }
            }
            else
            {
                // Any sender that is not exactly a ComboBox is treated as a RichTextBox here.
                RichTextBox rtx = (RichTextBox)sender;
                if (strInput != rtx.Text)
                {
                    // The item list label has the form 管理番号 + " ： " + title, for example "12 ：
                    // Watch", so it is rebuilt whenever either of the two fields changes.
                    if (rtx == this.rtxKanriNo || rtx == this.rtxTitle)
                    {
                        // コンボボックス内の名称も更新
                        cbbItem.Items[cbbItem.SelectedIndex] = rtxKanriNo.Text + " ： " + rtxTitle.Text;
                    }
                    isChanged = true;
                    // プレビューは入力後に更新する（処理が重いので）
                    setPreview();
                }
            }

        }

        #endregion


        #region その他のイベント
        /// <summary>
        /// 検索キーワード欄でEnterキーを押した時のイベント
        /// </summary>
        private void rtxSearchWord_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character code 13 is the carriage return sent by the Enter key, so pressing Enter
            // runs the same search as the search button.
            if (e.KeyChar == 13)
            {
                searchWord();
            }
        }

        /// <summary>
        /// 色変更を押したイベント
        /// </summary>
        private void pnlColor_Click(object sender, EventArgs e)
        {
            // The chosen colour is kept only as the panel's BackColor, which btnFont_Click reads
            // when it builds the colour tag; Cancel leaves the previous colour.
            ColorDialog clrDig = new ColorDialog();
            if (clrDig.ShowDialog() == DialogResult.OK)
            {
                pnlColor.BackColor = clrDig.Color;
            }
        }

        /// <summary>
        /// 管理番号で、半角数字だけ入力できるようにするイベント
        /// </summary>
        private void rtxKanriNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only the ASCII digits '0' to '9' and backspace (code 8) get through, and every other
            // typed key is swallowed by setting Handled.
            if ((e.KeyChar < '0' || '9' < e.KeyChar) && e.KeyChar != 8)
            {
                e.Handled = true;
                return;
            }
        }
        /// <summary>
        /// PC版商品説明の改行操作が変更されたイベント
        /// </summary>
        private void ckbSetumeiBrTag_CheckedChanged(object sender, EventArgs e)
        {
            // The preview is rebuilt at once, so switching line-break handling shows its effect
            // without editing any text.
            setPreview();
        }

        /// <summary>
        /// モバイル版商品説明の改行操作が変更されたイベント
        /// </summary>
        private void ckbMobileSetumeiBrTag_CheckedChanged(object sender, EventArgs e)
        {
            setPreview();
        }

        /// <summary>
        /// 便利ツールを起動
        /// </summary>
        private void btnTool_Click(object sender, EventArgs e)
        {
            // The tool window is modal, so the licence check and the menu reload below run only
            // after it closes.
            frmTool frm = new frmTool();
            frm.ShowDialog();
            // The licence check runs again only when the form is not yet licensed, so a licensed
            // state is never reset here.
            if (!IsLicensed)
            {
                IsLicensed = CheckLicensed();
            }

            // メニューの設定を読み込む
            readCbbMenu();
        }

        #endregion



        /// <summary>
        /// 表示する商品説明欄を切り替えるイベント
        /// </summary>
        private void rbtSetumei_CheckedChanged(object sender, EventArgs e)
        {
            // Exactly the description box whose radio button is checked is shown, and all the
            // others are hidden.
            for (int i = 0; i < lstRbtSetumei.Count; i++)
            {
                lstRtxSetumei[i].Visible = lstRbtSetumei[i].Checked;
            }
        }

        /// <summary>
        /// 開始・終了地点をラジオボタン分記憶する
        /// </summary>
        private void rtxCbb_Validating(object sender, CancelEventArgs e)
        {
            // Combo boxes take no tags, so no offsets are saved for them.
            if (sender.GetType().Equals(typeof(ComboBox)))
            {
                return;
            }
            else
            {
                // The offsets are saved for every enabled description box, not only the one being
                // left. The start is SelectionStart and the end is start + SelectionLength; for
                // example, start 4 and length 5 give an end of 9, and an empty selection gives
                // equal offsets, so the tags are inserted together at the caret.
                for (int i = 0; i < lstRbtSetumei.Count; i++)
                {
                    if (lstRtxSetumei[i].Enabled)
                    {
                        startTagPosition[i] = lstRtxSetumei[i].SelectionStart;
                        endTagPosition[i] = startTagPosition[i] + lstRtxSetumei[i].SelectionLength;
                    }
                }

            }
        }

        /// <summary>
        /// ガイド文をセット
        /// </summary>
        private void setGuide(object sender)
        {
            // Besides choosing the hint, this saves strInput, the text at focus time that
            // rtxCbb_Leave later compares against.
            if (sender.GetType().Equals(typeof(ComboBox)))
            {
                ComboBox cbb = (ComboBox)sender;
                strInput = cbb.Text;
                // 項目の説明
                if (cbb == this.cbbKosu)
                {
                    lblGuide.Text = "一度に落札できる出品商品の数量です。同一商品を複数準備している際には、その数量を入力することが可能です。";
                }
                else if (cbb == this.cbbCategory)
                {
                    lblGuide.Text = "出品商品に該当するカテゴリIDを入力します。カテゴリID検索を使用して、カテゴリIDを検索できます。";
                }
                else if (cbb == this.cbbKaisiKakaku)
                {
                    lblGuide.Text = "出品商品のオークション開始価格です。開始価格が1,000円であれば、「1000」と入力します。（カンマ、けた区切りは使用不可）";
                }
                else if (cbb == this.cbbKikan)
                {
                    lblGuide.Text = "オークションが開催される日数を入力します。 最短で2日、最長で7日まで設定可能です。";
                }
                else if (cbb == this.cbbSyuryouJikan)
                {
                    lblGuide.Text = "オークションを終了させたい時刻を入力します。 0～23の数値は24時間制の時刻を表しています。 例えば午後1時に終了させたい場合には 「13」と入力します。分単位は、システムにより1時間の間でランダムに設定されます。";
                }
                else if (cbb == this.cbbTodoufuken)
                {
                    lblGuide.Text = "商品発送元の都道府県を入力します。「都」「道」「府」「県」まで入力してください。Yahoo! JAPAN ID登録情報に入力されている場合は、その情報が反映されます。";
                }
                else if (cbb == this.cbbSikutyouson)
                {
                    lblGuide.Text = "商品発送元の市区町村を入力します。";
                }
                else if (cbb == this.cbbSouryoFutan)
                {
                    lblGuide.Text = "落札者と出品者のどちらが送料を負担するかを入力します。";
                }
                else if (cbb == this.cbbDaikinSakiAto)
                {
                    lblGuide.Text = "商品の代金を先払いにするか後払いにするかを設定します。";
                }
                else if (cbb == this.cbbNyusatuKosu)
                {
                    lblGuide.Text = "開始価格＝即決価格の商品について、入札可能個数を制限することができます。「お一人さま1個」～「お一人さま5個」までの制限の設定が可能です。";
                }
                else if (cbb == this.cbbKessaiHouhou)
                {
                    lblGuide.Text = "落札ナビの「決済方法設定」で設定済みの項目で、どの項目を商品ページに表示するかを設定します。複数項目を表示する場合は、「A1_A2」のように、項目名を半角のアンダーバーで区切って入力します。";
                }
                else if (cbb == this.cbbShouhizei)
                {
                    lblGuide.Text = "落札ナビの「消費税設定」で設定済みの項目の中から、出品商品ごとに設定します。開始価格（商品価格）の消費税は、税別/税込/設定なしの3種類から選択できます。";
                }
                else if (cbb == this.cbbShouhinJoutai)
                {
                    lblGuide.Text = "商品の状態を入力します。「新品」と入力すると新品アイコンが表示されます。";
                }
                else if (cbb == this.cbbShouhinJoutaiBikou)
                {
                    lblGuide.Text = "商品の状態に関する補足説明があれば入力します。";
                }
                else if (cbb == this.cbbHenpin)
                {
                    lblGuide.Text = "商品の返品の可否を入力します。";
                }
                else if (cbb == this.cbbHenpinBikou)
                {
                    lblGuide.Text = "返品の可否に関する補足説明があれば入力します。";
                }
                else if (cbb == this.cbbSaiteiHyouka)
                {
                    lblGuide.Text = "このオークションに入札できるユーザーの評価値を設定します。初期設定は「-5」になっており、すべてのユーザーが入札できます。これを「0」にすると、評価の合計がマイナスになるユーザーは入札できなくなります。";
                }
                else if (cbb == this.cbbAkuhyouWariai)
                {
                    lblGuide.Text = "「非常に悪い・悪い」の評価の割合が多いユーザーは入札できなくなります。";
                }
                else if (cbb == this.cbbNyusatushaNinshou)
                {
                    lblGuide.Text = "入札者認証制限のオプションを設定すると本人確認、モバイル確認またはこれらに代わる条件を満たしていないユーザーは入札できなくなります。";
                }
                else if (cbb == this.cbbJidouEntyou)
                {
                    lblGuide.Text = "このフィールドを「はい」にすると、オークションが終了する5分前から終了までに入札があった場合、自動的に5分間オークションが延長されます。";
                }
                else if (cbb == this.cbbSoukiSyuryo)
                {
                    lblGuide.Text = "このフィールドを「はい」にすると、設定期間の終了を待たずに現在の最高額入札者が落札できます。しかし最低落札価格を設定している場合は、それ以下の金額では早期終了することはできません。";
                }
                else if (cbb == this.cbbSokketuKakaku)
                {
                    lblGuide.Text = "その商品が即座に落札される価格を設定できます。即決価格が5,000円であれば、「5000」と入力します。入札価格が5,000円になった時点で、そのオークションは終了し、落札されます。設定すると「即決価格アイコン」が表示されます。";
                }
                else if (cbb == this.cbbNesageKousyo)
                {
                    lblGuide.Text = "ここを「はい」にすると、オークションページに[値下げ交渉]ボタンが表示され、値下げ交渉を受け付けます。\n※開始価格と即決価格が同額の場合のみ、設定できます。即決価格が1円の場合は、設定できません。";
                }
                else if (cbb == this.cbbJidouSaisyuppin)
                {
                    lblGuide.Text = "オークションが落札されずに終了した場合、自動的に商品を再出品する回数を設定します。";
                }
                else if (cbb == this.cbbJidouNesage)
                {
                    lblGuide.Text = "自動再出品時に自動的に価格を下げて再出品をする設定をします。";
                }
                else if (cbb == this.cbbSaiteiKakaku)
                {
                    lblGuide.Text = "落札を許可する最低価格を設定できます。最低落札価格以下の入札では、オークション開催期間が終了になっても落札されません。最低落札価格が3,000円であれば、「3000」と入力します。設定には数量1個あたり54円（税込）のオプション利用料が発生します。（船体、オートバイ車体カテゴリは無料です）";
                }
                else if (cbb == this.cbbCharity)
                {
                    lblGuide.Text = "チャリティーオプションを設定する場合は下記のように「チャリティー」の項目にご入力ください。\nチャリティーオプション設定なし：空欄\nチャリティーオプション設定あり（10％を募金）：10（半角で入力）\nチャリティーオプション設定あり（全額を募金）：100（半角で入力）";
                }
                else if (cbb == this.cbbTyumokuAuction)
                {
                    lblGuide.Text = "注目のオークションに掲載するために、1出品1日あたりに支払う金額を入力してください。最低20円以上1円単位です。";
                }
                else if (cbb == this.cbbFotojiText)
                {
                    lblGuide.Text = "このフィールドを「はい」にすると、リストページや検索結果ページ上で商品タイトルが太字で表示されます。設定には1商品あたり5.4円（税込）必要です。";
                }
                else if (cbb == this.cbbHaikeisyoku)
                {
                    lblGuide.Text = "このフィールドを「はい」にするとリストページや検索結果ページ上で商品タイトルなどの背景色を黄色にして目立たせることができます。設定には1商品あたり16.2円（税込）必要です。";
                }
                else if (cbb == this.cbbStoreHotAuction)
                {
                    lblGuide.Text = "このフィールドを「はい」にすると、「注目のオークション」に設定している商品を各カテゴリページ上部に 画像付きで表示できるオプションに登録されます。オプション登録した商品のなかから、終了24時間前の商品を 対象に、ランダムで3商品ずつ掲載されます。設定には1商品あたり54円（税込）必要です。";
                }
                else if (cbb == this.cbbMedatiIcon)
                {
                    lblGuide.Text = "オークションを目立たせるためのアイコンを表示できます。該当するアイコンの番号を入力します。1オークションあたり10.8円（税込）のオプション利用料が発生します。\n指定番号\t2:美品、3:非売品、4:限定品、5:保証書付、6:全巻セット、7:正規店購入、8:産地直送";
                }
                else if (cbb == this.cbbZoutouIcon)
                {
                    lblGuide.Text = "このフィールドを「はい」にすると、贈答品や季節の贈り物としてふさわしい商品であることをアイコンで表示できます。設定には1商品あたり10.8円（税込）必要です。";
                }
                else if (cbb == this.cbbTPoint)
                {
                    lblGuide.Text = "落札されると落札者にポイントを還元します。ポイントの還元率を入力してください。落札した場合、落札者がポイントを獲得できることをアイコンで表示できます。\nオークションが落札された場合、1ポイントあたり1円のオプション利用料を負担していただきます（非課税）。";
                }
                else if (cbb == this.cbbAffiliate)
                {
                    lblGuide.Text = "アフィリエイトの報酬率を設定します。\nアフィリエイト経由で落札された場合、パートナー（紹介者）へ報酬を支払う必要があります。また、パートナーへの成果報酬額の30％をシステム利用料としてお支払いいただきます。";
                }
                else if (cbb == this.cbbNimotuOkisa)
                {
                    lblGuide.Text = "こん包後の商品の大きさを入力します。縦、横、高さを合計して、その数値が含まれる範囲を入力します。";
                }
                else if (cbb == this.cbbNimotuJuryo)
                {
                    lblGuide.Text = "こん包後の商品の重さを入力します。その数値が含まれる範囲を入力します。 荷物に関する情報の欄に重さが表示されます。";
                }
                else if (cbb == this.cbbHakoBoon)
                {
                    lblGuide.Text = "ここを「はい」にすると、配送方法の欄にはこBOONが表示されます。また、料金表ページへのリンクも表示されます。";
                }
                else if (cbb == this.cbbHaisou1 || cbb == this.cbbHaisou2 || cbb == this.cbbHaisou3 || cbb == this.cbbHaisou4 || cbb == this.cbbHaisou5 ||
                         cbb == this.cbbHaisou6 || cbb == this.cbbHaisou7 || cbb == this.cbbHaisou8 || cbb == this.cbbHaisou9 || cbb == this.cbbHaisou10)
                {
                    lblGuide.Text = "「Yahoo!ゆうパック」以外の配送方法を利用する場合に、配送方法名を入力します。その他配送方法を複数設定する場合は、「その他配送方法2」「その他配送方法3」と項目を増やして入力します。10件まで入力可能です。";
                }
                else if (cbb == this.cbbHaisouLink1 || cbb == this.cbbHaisouLink2 || cbb == this.cbbHaisouLink3 || cbb == this.cbbHaisouLink4 || cbb == this.cbbHaisouLink5 ||
                         cbb == this.cbbHaisouLink6 || cbb == this.cbbHaisouLink7 || cbb == this.cbbHaisouLink8 || cbb == this.cbbHaisouLink9 || cbb == this.cbbHaisouLink10)
                {
                    lblGuide.Text = "「その他配送方法1」に入力したサービス料金表ページを表示する場合は、そのページのURLを入力します。「その他配送方法」を複数設定する場合は、「その他配送方法2料金表ページリンク」「その他配送方法3料金表ページリンク」と項目を増やして、それぞれのサービスの料金表ページURLを入力します。\n※無効なURLを入力するとエラーとなります。その他配送方法の送料設定は、「料金表ページリンク」または「全国一律送料」のどちらか一方を設定してください。両方の欄に入力し設定するとエラーとなります。";
                }
                else if (cbb == this.cbbHaisouKakaku1 || cbb == this.cbbHaisouKakaku2 || cbb == this.cbbHaisouKakaku3 || cbb == this.cbbHaisouKakaku4 || cbb == this.cbbHaisouKakaku5 ||
                         cbb == this.cbbHaisouKakaku6 || cbb == this.cbbHaisouKakaku7 || cbb == this.cbbHaisouKakaku8 || cbb == this.cbbHaisouKakaku9 || cbb == this.cbbHaisouKakaku10)
                {
                    lblGuide.Text = "「その他配送方法1」に入力したサービス送料が全国一律料金の場合、ここに金額を入力します。「その他配送方法」を複数設定する場合は、「その他配送方法2全国一律価格」「その他配送方法3全国一律価格」と必要な項目を増やして、それぞれのサービスの送料を入力します。\n※その他配送方法の送料設定は、「料金表ページリンク」または「全国一律送料」のどちらか一方を設定してください。両方の欄に入力し設定するとエラーとなります。";
                }
                else if (cbb == this.cbbKaigaiHasso)
                {
                    lblGuide.Text = "ここを「はい」にすると、「海外発送します」と表示されます。";
                }
                else if (cbb == this.cbbMembersAuction)
                {
                    lblGuide.Text = "出品するオークションのメンバーズオークションIDを入力してください。";
                }
                else if (cbb == this.cbbStoreSearch)
                {
                    lblGuide.Text = "ストア内検索用のキーワードを入力します。HTMLタグは使用できません。";
                }
                else
                {
                    // A combo with no hint of its own clears the label, so the hint of the
                    // previous field does not stay on screen.
                    lblGuide.Text = "";
                }
            }

            if (sender.GetType().Equals(typeof(RichTextBox)))
            {
                RichTextBox rtx = (RichTextBox)sender;
                // Rich text boxes save their snapshot in the same way, so the change check in
                // rtxCbb_Leave covers both kinds of control.
                strInput = rtx.Text;
                // 項目の説明
                if (rtx == this.rtxKanriNo)
                {
                    lblGuide.Text = "データ管理用の管理番号を20けた以内で任意で入力できます。";
                }
                else if (rtx == this.rtxTitle)
                {
                    lblGuide.Text = "出品商品のタイトルです。全角30文字（60バイト）以内で入力してください。半角カナは全角として認識されます。";
                }
                else if (rtx == this.rtxGazou1 || rtx == this.rtxGazou2 || rtx == this.rtxGazou3 || rtx == this.rtxGazou4 || rtx == this.rtxGazou5 ||
                        rtx == this.rtxGazou6 || rtx == this.rtxGazou7 || rtx == this.rtxGazou8 || rtx == this.rtxGazou9 || rtx == this.rtxGazou10)
                {
                    lblGuide.Text = "使用したい画像の「画像ファイル名」を入力します。必ず拡張子をつけて入力してください。画像を複数使用する場合は、「画像2～10」の項目に入力します。10点まで使用可能です。";
                }
                else if (rtx == this.rtxGazouComment1 || rtx == this.rtxGazouComment2 || rtx == this.rtxGazouComment3 || rtx == this.rtxGazouComment4 || rtx == this.rtxGazouComment5 ||
                        rtx == this.rtxGazouComment6 || rtx == this.rtxGazouComment7 || rtx == this.rtxGazouComment8 || rtx == this.rtxGazouComment9 || rtx == this.rtxGazouComment10)
                {
                    lblGuide.Text = "画像にコメントをつけて表示する場合はここに入力します。画像を複数使用する場合は、「画像2コメント」～「画像10コメント」の項目に、それぞれの画像に対応するコメントを入力します。\n※対応する画像ファイル名を入力せず、コメントのみを入力するとエラーとなります。";
                }
                else if (rtx == this.rtxSetumeiTemplate)
                {
                    lblGuide.Text = "PC版用の商品説明部分です。一部のHTMLタグが使用可能です（半角カンマ不可）。入札者の立場に立って、より購入しやすく分かりやすい商品説明をお願いします。";
                }
                else if (rtx == this.rtxMobileSetumei)
                {
                    lblGuide.Text = "モバイル版用の商品説明です。改行<BR>以外のHTMLタグは利用できません。また、全角カナは半角として認識されます。何も入力がない場合は、PC版用説明がモバイル版用説明として流用されます。";
                }
                else
                {
                    // As with combos, a text box without a hint blanks the guide label.
                    lblGuide.Text = "";
                }

            }

        }


        /// <summary>
        /// 文字数をカウントを制御する
        /// </summary>
        private void controlCharCount(object sender)
        {
            //コントロールごとの最大文字数
            int intMaxLength = -1;
            // strChar is the text that is measured, and a maximum of -1 is what is passed for
            // fields without a listed limit.
            string strChar = "";

            if (sender.GetType().Equals(typeof(ComboBox)))
            {
                ComboBox cbb = (ComboBox)sender;
                // ストア内検索
                if (cbb == this.cbbStoreSearch)
                {
                    intMaxLength = conMaxCharStoreSearch;
                    strChar = cbb.Text;
                    // 商品状態
                }
                else if (cbb == this.cbbShouhinJoutaiBikou)
                {
                    intMaxLength = conMaxCharShouhinJoutaiBikou;
                    strChar = cbb.Text;
                    // 返品補足
                }
                else if (cbb == this.cbbHenpinBikou)
                {
                    intMaxLength = conMaxCharHenpinBikou;
                    strChar = cbb.Text;
                    // 配送方法名
                }
                else if (cbb == this.cbbHaisou1 || cbb == this.cbbHaisou2 || cbb == this.cbbHaisou3 || cbb == this.cbbHaisou4 || cbb == this.cbbHaisou5 ||
                         cbb == this.cbbHaisou6 || cbb == this.cbbHaisou7 || cbb == this.cbbHaisou8 || cbb == this.cbbHaisou9 || cbb == this.cbbHaisou10)
                {
                    intMaxLength = conMaxCharHaisou;
                    strChar = cbb.Text;
                    // そのた
                }
                else
                {
                    intMaxLength = -1;
                    strChar = "";
                }
                // The combo's text is passed together with the maximum chosen above, which is -1
                // for combos not listed.
                setCharCount(intMaxLength, cbb.Text);
            }
            else
            {
                RichTextBox rtx = (RichTextBox)sender;
                // 管理番号
                if (rtx == this.rtxKanriNo)
                {
                    intMaxLength = conMaxCharKanriNo;
                    strChar = rtx.Text;
                    // タイトル
                }
                else if (rtx == this.rtxTitle)
                {
                    intMaxLength = conMaxCharTitle;
                    strChar = rtx.Text;
                }
                // 商品説明
                else if (rtx == this.rtxSetumeiTemplate ||
                    rtx == this.rtxSetumeiFree1 ||
                    rtx == this.rtxSetumeiFree2 ||
                    rtx == this.rtxSetumeiFree3 ||
                    rtx == this.rtxSetumeiFree4 ||
                    rtx == this.rtxSetumeiFree5
                    )
                {
                    // For any description box, the count is taken on the combined text. The
                    // template's text has each "<!--" + changeFieldName(name) + "-->" marker
                    // replaced by the text of the box with that name, for every box after index 0.
                    intMaxLength = conMaxCharSetumei;
                    strChar = rtxSetumeiTemplate.Text;
                    string strParam = "";

                    // 各タブからデータを取得する
                    for (int i = 1; i < lstRtxSetumei.Count; i++)
                    {
                        strParam = lstRtxSetumei[i].Text;
                        if (ckbSetumeiBrTag.Checked)
                        {
                            // With the line-break option on, each line feed counts as "<br>", so
                            // every line break adds 4 characters instead of 1 to the measured
                            // length.
                            strParam = strParam.Replace("\n", "<br>");
                        }
                        strChar = strChar.Replace("<!--" + changeFieldName(lstRtxSetumei[i].Name) + "-->", strParam);
                    }


                    //モバイル商品説明
                }
                else if (rtx == this.rtxMobileSetumei)
                {
                    // The mobile description follows the same rule: with its option on, line feeds
                    // are measured as "<br>".
                    intMaxLength = conMaxCharMobSetumei;
                    if (ckbMobileSetumeiBrTag.Checked)
                    {
                        strChar = rtx.Text.Replace("\n", "<br>");
                    }
                    else
                    {
                        strChar = rtx.Text;
                    }

                    // 画像のコメント
                }
                else if (rtx == this.rtxGazouComment1 || rtx == this.rtxGazouComment2 || rtx == this.rtxGazouComment3 || rtx == this.rtxGazouComment4 || rtx == this.rtxGazouComment5 ||
                        rtx == this.rtxGazouComment6 || rtx == this.rtxGazouComment7 || rtx == this.rtxGazouComment8 || rtx == this.rtxGazouComment9 || rtx == this.rtxGazouComment10)
                {
                    // Image comments are measured as typed, with no line-feed conversion.
                    intMaxLength = conMaxCharGazouComment;
                    strChar = rtx.Text;
                }
                else
                {
                    intMaxLength = -1;
                    strChar = "";
                }
                // For rich text boxes the converted strChar is passed, not the raw text, so the
                // count matches the text as it would be emitted.
                setCharCount(intMaxLength, strChar);
            }
        }
        #region ファイルの操作
        /// <summary>
        /// 新規ファイルを開くイベント
        /// </summary>
        private void setNewFile()
        {
            // The order matters: controls are reset, the table is loaded from the bundled
            // template, and the form is bound to it. strOpenFile is then cleared so that saving
            // offers "NewFile.yac" and the image features ask for a save first.
            resetControl();

            // csvファイルを読込むファイルのパスを設定
            setCsvAndYac(@"file\auctions.csv");

            // Tableとフォームをバインドする
            bindDtAndTextBox();

            // openファイル名をリセット
            strOpenFile = "";

            // プレビューの初期化（前回のブラウザは破棄する）
            for (int i = this.rtxPreview.Controls.Count - 1; i >= 0; i--)
            {
                // Disposing a child control removes it from its parent's Controls collection, so
                // the loop runs from the end to keep the remaining indices valid.
                this.rtxPreview.Controls[i].Dispose();
            }
            this.rtxPreview.Controls.Clear();
            // A new browser is created each time, so no page or state from the previous preview
            // carries over.
            WebBrowser webBrowser = new WebBrowser();
            webBrowser.Dock = DockStyle.Fill;
            this.rtxPreview.Controls.Add(webBrowser);

            // プレビューにinformation.htmlを表示
            string strFile = Assembly.GetExecutingAssembly().Location;
            // information.html is resolved against the folder of the running assembly rather than
            // the current working directory.
            strFile = strFile.Substring(0, (strFile.LastIndexOf(Path.DirectorySeparatorChar) + 1)) + @"file\information.html";
            // After the page loads, isChanged is cleared last, so any change flags raised during
            // the reset and binding above are discarded.
            webBrowser.Navigate(strFile);

            // 変更管理フラグも初期化
            isChanged = false;
        }




        /// <summary>
        /// YAC形式（カンマ区切り）で保存する
        /// </summary>
        private void saveYacFile()
        {
            string stText = "";
            string strTmp = "";
            string strFileName = "";
            SaveFileDialog dlg = new SaveFileDialog();

            // 新規だったらNewFile.yacを初期設定に
            if (strOpenFile.Length == 0)
            {
                // With no known path the dialog suggests "NewFile.yac", and the filter below adds
                // nothing else.
                dlg.FileName = "NewFile.yac";
            }
            else
            {
                // The existing name loses its folder and every ".csv" in it; for example
                // "C:\d\items.csv" gives "items", while "items.yac" is kept as is.
                strFileName = strOpenFile.Substring(strOpenFile.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                strFileName = strFileName.Replace(".csv", "");
                dlg.FileName = strFileName;
            }

            // ●フィルタ上の表示文字列----拡張子
            dlg.Filter = "YACファイル(*.yac)|*.yac";
            // ●ダイアログボックスの表題
            dlg.Title = "保存先のファイルを選択してください";
            // ●ダイアログボックスを閉じる前に現在のディレクトリを復元するようにする
            dlg.RestoreDirectory = true;
            // ●ダイアログを表示する
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
            {
                // Cancelling returns before strOpenFile changes, so the file state stays exactly
                // as it was.
                return;
            }
            // From here the chosen path is the open file, so image paths in the preview resolve
            // against the new folder before anything is written.
            strOpenFile = dlg.FileName;
            setPreview();

            // ファイル見出しを作成
            for (int i = 0; i < tblField.Columns.Count; i++)
            {
                // The header line is the column captions joined by commas, and the comma after the
                // last caption is then replaced by a line feed.
                stText = stText + tblField.Columns[i].Caption + ",";
            }
            stText = stText.Substring(0, stText.LastIndexOf(",")) + "\n";

            // 本文を作成
            for (int i = 0; i < tblField.Rows.Count; i++)
            {
                // Each cell has its commas removed and its line feeds replaced by the NUL
                // character "\0" before being appended. No quoting is used, so "1,000" is saved as
                // "1000" and a multi-line description stays on one physical line.
                for (int j = 0; j < tblField.Columns.Count; j++)
                {
                    // カンマは削除（カンマで区切って保存するので）
                    strTmp = tblField.Rows[i][j].ToString().Replace(",", "");
                    //改行を文字コードに置き換える
                    strTmp = strTmp.Replace("\n", "\0");
                    // Every cell is followed by a comma, and the comma after the last cell of the
                    // row is then swapped for a line feed.
                    strTmp = strTmp + ",";
                    stText = stText + strTmp;
                }
                // For example, cells "12" and "Watch" become "12,Watch\n".
                stText = stText.Substring(0, stText.LastIndexOf(",")) + "\n";
            }

            // 書き込み
            StreamWriter writer = new StreamWriter(dlg.FileName, false, System.Text.Encoding.GetEncoding("shift_jis"));
            // The file is overwritten in Shift_JIS, not appended to. isChanged is cleared only
            // after Write returns, and the finally block closes the writer even when writing
            // throws.
            try
            {
                writer.Write(stText);
                isChanged = false;
                MessageBox.Show("YACファイルの書き出しが完了しました", "完了", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                writer.Close();
                writer.Dispose();
            }

        }
        #endregion

    }
}
