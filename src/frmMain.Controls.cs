/*
 * Builds registries of frmMain's input controls and drives them from the listing table tblField.
 * setControlList fills parallel lists in which each combo box or rich text box sits at the same
 * index as its Japanese column name. readCbbMenu, bindDtAndTextBox, setEnable and changeFieldName
 * all find controls through that pairing, so setControlList must run before them. readCbbMenu
 * loads drop-down choices from a Shift_JIS settings file, bindDtAndTextBox ties each control's
 * Text to its column through the BindingSource bs, and setEnable turns on only fields whose column
 * exists. setCharCount shows the remaining Shift_JIS bytes for a field, and
 * btnCategorySearch_Click opens the category picker.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.IO.Compression;

namespace yahoo_csv_editor
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Rebuilds every control list. The pairs lstTblCbb/lstTblCbbJa and lstTblRtx/lstTblRtxJa
        /// must be added in lockstep: index i in the control list and in the name list must
        /// describe the same field, because lookups find an index in one list and read the other.
        /// The Japanese names are also the column captions expected in a loaded file and the
        /// &lt;!--name--&gt; markers that setPreview replaces.
        /// </summary>
        private void setControlList()
        {
            lstTblCbb.Clear();
            lstTblCbbJa.Clear();
            // Combo box fields come first. Each name added here must match a header caption
            // exactly for binding and enabling to find its column.
            lstTblCbb.Add(cbbKosu);
            lstTblCbbJa.Add("個数");
            lstTblCbb.Add(cbbCategory);
            lstTblCbbJa.Add("カテゴリ");
            lstTblCbb.Add(cbbKaisiKakaku);
            lstTblCbbJa.Add("開始価格");
            lstTblCbb.Add(cbbKikan);
            lstTblCbbJa.Add("期間");
            lstTblCbb.Add(cbbSyuryouJikan);
            lstTblCbbJa.Add("終了時間");
            lstTblCbb.Add(cbbShouhinJoutai);
            lstTblCbbJa.Add("商品の状態");
            lstTblCbb.Add(cbbShouhinJoutaiBikou);
            lstTblCbbJa.Add("商品の状態備考");
            lstTblCbb.Add(cbbStoreSearch);
            lstTblCbbJa.Add("ストア内商品検索用キーワード");
            lstTblCbb.Add(cbbShouhizei);
            lstTblCbbJa.Add("消費税設定");
            lstTblCbb.Add(cbbHenpin);
            lstTblCbbJa.Add("返品の可否");
            lstTblCbb.Add(cbbHenpinBikou);
            lstTblCbbJa.Add("返品の可否備考");
            lstTblCbb.Add(cbbJidouEntyou);
            lstTblCbbJa.Add("自動延長");
            lstTblCbb.Add(cbbSoukiSyuryo);
            lstTblCbbJa.Add("早期終了");
            lstTblCbb.Add(cbbSokketuKakaku);
            lstTblCbbJa.Add("即決価格");
            lstTblCbb.Add(cbbNesageKousyo);
            lstTblCbbJa.Add("値下げ交渉");
            lstTblCbb.Add(cbbJidouSaisyuppin);
            lstTblCbbJa.Add("商品の自動再出品");
            lstTblCbb.Add(cbbJidouNesage);
            lstTblCbbJa.Add("自動値下げ");
            lstTblCbb.Add(cbbNimotuOkisa);
            lstTblCbbJa.Add("荷物の大きさ");
            lstTblCbb.Add(cbbNimotuJuryo);
            lstTblCbbJa.Add("荷物の重量");
            lstTblCbb.Add(cbbKessaiHouhou);
            lstTblCbbJa.Add("落札ナビ決済方法設定");
            lstTblCbb.Add(cbbTodoufuken);
            lstTblCbbJa.Add("商品発送元の都道府県");
            lstTblCbb.Add(cbbSikutyouson);
            lstTblCbbJa.Add("商品発送元の市区町村");
            lstTblCbb.Add(cbbAkuhyouWariai);
            lstTblCbbJa.Add("悪評割合制限");
            lstTblCbb.Add(cbbNyusatushaNinshou);
            lstTblCbbJa.Add("入札者認証制限");
            lstTblCbb.Add(cbbSaiteiHyouka);
            lstTblCbbJa.Add("最低評価");
            lstTblCbb.Add(cbbNyusatuKosu);
            lstTblCbbJa.Add("入札個数制限");
            lstTblCbb.Add(cbbSouryoFutan);
            lstTblCbbJa.Add("送料負担");
            lstTblCbb.Add(cbbDaikinSakiAto);
            lstTblCbbJa.Add("代金先払い、後払い");
            lstTblCbb.Add(cbbMembersAuction);
            lstTblCbbJa.Add("メンバーズオークション");
            lstTblCbb.Add(cbbKaigaiHasso);
            lstTblCbbJa.Add("海外発送");
            lstTblCbb.Add(cbbHakoBoon);
            lstTblCbbJa.Add("はこBOON");
            // cbbHaisou1 to cbbHaisou10 are registered here with their own column names and again
            // in lstCbbHaisou below, so each is bound on its own yet all share one menu.
            lstTblCbb.Add(cbbHaisou1);
            lstTblCbbJa.Add("その他配送方法1");
            lstTblCbb.Add(cbbHaisou2);
            lstTblCbbJa.Add("その他配送方法2");
            lstTblCbb.Add(cbbHaisou3);
            lstTblCbbJa.Add("その他配送方法3");
            lstTblCbb.Add(cbbHaisou4);
            lstTblCbbJa.Add("その他配送方法4");
            lstTblCbb.Add(cbbHaisou5);
            lstTblCbbJa.Add("その他配送方法5");
            lstTblCbb.Add(cbbHaisou6);
            lstTblCbbJa.Add("その他配送方法6");
            lstTblCbb.Add(cbbHaisou7);
            lstTblCbbJa.Add("その他配送方法7");
            lstTblCbb.Add(cbbHaisou8);
            lstTblCbbJa.Add("その他配送方法8");
            lstTblCbb.Add(cbbHaisou9);
            lstTblCbbJa.Add("その他配送方法9");
            lstTblCbb.Add(cbbHaisou10);
            lstTblCbbJa.Add("その他配送方法10");
            lstTblCbb.Add(cbbHaisouLink1);
            lstTblCbbJa.Add("その他配送方法1料金表ページリンク");
            lstTblCbb.Add(cbbHaisouLink2);
            lstTblCbbJa.Add("その他配送方法2料金表ページリンク");
            lstTblCbb.Add(cbbHaisouLink3);
            lstTblCbbJa.Add("その他配送方法3料金表ページリンク");
            lstTblCbb.Add(cbbHaisouLink4);
            lstTblCbbJa.Add("その他配送方法4料金表ページリンク");
            lstTblCbb.Add(cbbHaisouLink5);
            lstTblCbbJa.Add("その他配送方法5料金表ページリンク");
            lstTblCbb.Add(cbbHaisouLink6);
            lstTblCbbJa.Add("その他配送方法6料金表ページリンク");
            lstTblCbb.Add(cbbHaisouLink7);
            lstTblCbbJa.Add("その他配送方法7料金表ページリンク");
            lstTblCbb.Add(cbbHaisouLink8);
            lstTblCbbJa.Add("その他配送方法8料金表ページリンク");
            lstTblCbb.Add(cbbHaisouLink9);
            lstTblCbbJa.Add("その他配送方法9料金表ページリンク");
            lstTblCbb.Add(cbbHaisouLink10);
            lstTblCbbJa.Add("その他配送方法10料金表ページリンク");
            lstTblCbb.Add(cbbHaisouKakaku1);
            lstTblCbbJa.Add("その他配送方法1全国一律価格");
            lstTblCbb.Add(cbbHaisouKakaku2);
            lstTblCbbJa.Add("その他配送方法2全国一律価格");
            lstTblCbb.Add(cbbHaisouKakaku3);
            lstTblCbbJa.Add("その他配送方法3全国一律価格");
            lstTblCbb.Add(cbbHaisouKakaku4);
            lstTblCbbJa.Add("その他配送方法4全国一律価格");
            lstTblCbb.Add(cbbHaisouKakaku5);
            lstTblCbbJa.Add("その他配送方法5全国一律価格");
            lstTblCbb.Add(cbbHaisouKakaku6);
            lstTblCbbJa.Add("その他配送方法6全国一律価格");
            lstTblCbb.Add(cbbHaisouKakaku7);
            lstTblCbbJa.Add("その他配送方法7全国一律価格");
            lstTblCbb.Add(cbbHaisouKakaku8);
            lstTblCbbJa.Add("その他配送方法8全国一律価格");
            lstTblCbb.Add(cbbHaisouKakaku9);
            lstTblCbbJa.Add("その他配送方法9全国一律価格");
            lstTblCbb.Add(cbbHaisouKakaku10);
            lstTblCbbJa.Add("その他配送方法10全国一律価格");
            lstTblCbb.Add(cbbSaiteiKakaku);
            lstTblCbbJa.Add("最低落札価格");
            lstTblCbb.Add(cbbCharity);
            lstTblCbbJa.Add("チャリティー");
            lstTblCbb.Add(cbbTyumokuAuction);
            lstTblCbbJa.Add("注目のオークション");
            lstTblCbb.Add(cbbFotojiText);
            lstTblCbbJa.Add("太字テキスト");
            lstTblCbb.Add(cbbHaikeisyoku);
            lstTblCbbJa.Add("背景色");
            lstTblCbb.Add(cbbStoreHotAuction);
            lstTblCbbJa.Add("ストアホットオークション");
            lstTblCbb.Add(cbbMedatiIcon);
            lstTblCbbJa.Add("目立ちアイコン");
            lstTblCbb.Add(cbbZoutouIcon);
            lstTblCbbJa.Add("贈答品アイコン");
            lstTblCbb.Add(cbbTPoint);
            lstTblCbbJa.Add("Tポイントオプション");
            lstTblCbb.Add(cbbAffiliate);
            lstTblCbbJa.Add("アフィリエイトオプション");

            lstTblRtx.Clear();
            lstTblRtxJa.Clear();
            // Rich text fields follow. The name 管理番号 paired with rtxKanriNo is also read by name
            // in addRecord, setCsvAndYac and the ZIP error message.
            lstTblRtx.Add(rtxKanriNo);
            lstTblRtxJa.Add("管理番号");
            lstTblRtx.Add(rtxTitle);
            lstTblRtxJa.Add("タイトル");
            lstTblRtx.Add(rtxMobileSetumei);
            lstTblRtxJa.Add("モバイル版用説明");
            // rtxSetumeiTemplate is both a bound field (説明) and element 0 of lstRtxSetumei, the
            // template that the free-word boxes are merged into.
            lstTblRtx.Add(rtxSetumeiTemplate);
            lstTblRtxJa.Add("説明");
            lstTblRtx.Add(rtxSetumeiFree1);
            lstTblRtxJa.Add("フリーワード1");
            lstTblRtx.Add(rtxSetumeiFree2);
            lstTblRtxJa.Add("フリーワード2");
            lstTblRtx.Add(rtxSetumeiFree3);
            lstTblRtxJa.Add("フリーワード3");
            lstTblRtx.Add(rtxSetumeiFree4);
            lstTblRtxJa.Add("フリーワード4");
            lstTblRtx.Add(rtxSetumeiFree5);
            lstTblRtxJa.Add("フリーワード5");
            lstTblRtx.Add(rtxGazou1);
            lstTblRtxJa.Add("画像1");
            lstTblRtx.Add(rtxGazou2);
            lstTblRtxJa.Add("画像2");
            lstTblRtx.Add(rtxGazou3);
            lstTblRtxJa.Add("画像3");
            lstTblRtx.Add(rtxGazou4);
            lstTblRtxJa.Add("画像4");
            lstTblRtx.Add(rtxGazou5);
            lstTblRtxJa.Add("画像5");
            lstTblRtx.Add(rtxGazou6);
            lstTblRtxJa.Add("画像6");
            lstTblRtx.Add(rtxGazou7);
            lstTblRtxJa.Add("画像7");
            lstTblRtx.Add(rtxGazou8);
            lstTblRtxJa.Add("画像8");
            lstTblRtx.Add(rtxGazou9);
            lstTblRtxJa.Add("画像9");
            lstTblRtx.Add(rtxGazou10);
            lstTblRtxJa.Add("画像10");
            lstTblRtx.Add(rtxGazouComment1);
            lstTblRtxJa.Add("画像1コメント");
            lstTblRtx.Add(rtxGazouComment2);
            lstTblRtxJa.Add("画像2コメント");
            lstTblRtx.Add(rtxGazouComment3);
            lstTblRtxJa.Add("画像3コメント");
            lstTblRtx.Add(rtxGazouComment4);
            lstTblRtxJa.Add("画像4コメント");
            lstTblRtx.Add(rtxGazouComment5);
            lstTblRtxJa.Add("画像5コメント");
            lstTblRtx.Add(rtxGazouComment6);
            lstTblRtxJa.Add("画像6コメント");
            lstTblRtx.Add(rtxGazouComment7);
            lstTblRtxJa.Add("画像7コメント");
            lstTblRtx.Add(rtxGazouComment8);
            lstTblRtxJa.Add("画像8コメント");
            lstTblRtx.Add(rtxGazouComment9);
            lstTblRtxJa.Add("画像9コメント");
            lstTblRtx.Add(rtxGazouComment10);
            lstTblRtxJa.Add("画像10コメント");
            // These groups each receive one shared menu from readCbbMenu; each holds its ten
            // numbered boxes in order 1 to 10.
            lstCbbHaisou.Clear();
            lstCbbHaisou.Add(cbbHaisou1);
            lstCbbHaisou.Add(cbbHaisou2);
            lstCbbHaisou.Add(cbbHaisou3);
            lstCbbHaisou.Add(cbbHaisou4);
            lstCbbHaisou.Add(cbbHaisou5);
            lstCbbHaisou.Add(cbbHaisou6);
            lstCbbHaisou.Add(cbbHaisou7);
            lstCbbHaisou.Add(cbbHaisou8);
            lstCbbHaisou.Add(cbbHaisou9);
            lstCbbHaisou.Add(cbbHaisou10);
            lstCbbHaisouLink.Add(cbbHaisouLink1);
            lstCbbHaisouLink.Add(cbbHaisouLink2);
            lstCbbHaisouLink.Add(cbbHaisouLink3);
            lstCbbHaisouLink.Add(cbbHaisouLink4);
            lstCbbHaisouLink.Add(cbbHaisouLink5);
            lstCbbHaisouLink.Add(cbbHaisouLink6);
            lstCbbHaisouLink.Add(cbbHaisouLink7);
            lstCbbHaisouLink.Add(cbbHaisouLink8);
            lstCbbHaisouLink.Add(cbbHaisouLink9);
            lstCbbHaisouLink.Add(cbbHaisouLink10);
            lstCbbHaisouKakaku.Add(cbbHaisouKakaku1);
            lstCbbHaisouKakaku.Add(cbbHaisouKakaku2);
            lstCbbHaisouKakaku.Add(cbbHaisouKakaku3);
            lstCbbHaisouKakaku.Add(cbbHaisouKakaku4);
            lstCbbHaisouKakaku.Add(cbbHaisouKakaku5);
            lstCbbHaisouKakaku.Add(cbbHaisouKakaku6);
            lstCbbHaisouKakaku.Add(cbbHaisouKakaku7);
            lstCbbHaisouKakaku.Add(cbbHaisouKakaku8);
            lstCbbHaisouKakaku.Add(cbbHaisouKakaku9);
            lstCbbHaisouKakaku.Add(cbbHaisouKakaku10);
            // Order matters here: setPreview and saveZipFile treat element 0 as the template and
            // elements 1 onward as the free words put into its markers.
            lstRtxSetumei.Clear();
            lstRtxSetumei.Add(rtxSetumeiTemplate);
            lstRtxSetumei.Add(rtxSetumeiFree1);
            lstRtxSetumei.Add(rtxSetumeiFree2);
            lstRtxSetumei.Add(rtxSetumeiFree3);
            lstRtxSetumei.Add(rtxSetumeiFree4);
            lstRtxSetumei.Add(rtxSetumeiFree5);
            lstRtxGazouPath.Clear();
            lstRtxGazouPath.Add(rtxGazou1);
            lstRtxGazouPath.Add(rtxGazou2);
            lstRtxGazouPath.Add(rtxGazou3);
            lstRtxGazouPath.Add(rtxGazou4);
            lstRtxGazouPath.Add(rtxGazou5);
            lstRtxGazouPath.Add(rtxGazou6);
            lstRtxGazouPath.Add(rtxGazou7);
            lstRtxGazouPath.Add(rtxGazou8);
            lstRtxGazouPath.Add(rtxGazou9);
            lstRtxGazouPath.Add(rtxGazou10);
            lstRtxGazouComment.Clear();
            lstRtxGazouComment.Add(rtxGazouComment1);
            lstRtxGazouComment.Add(rtxGazouComment2);
            lstRtxGazouComment.Add(rtxGazouComment3);
            lstRtxGazouComment.Add(rtxGazouComment4);
            lstRtxGazouComment.Add(rtxGazouComment5);
            lstRtxGazouComment.Add(rtxGazouComment6);
            lstRtxGazouComment.Add(rtxGazouComment7);
            lstRtxGazouComment.Add(rtxGazouComment8);
            lstRtxGazouComment.Add(rtxGazouComment9);
            lstRtxGazouComment.Add(rtxGazouComment10);
            lstPicGazou.Add(picGazou1);
            lstPicGazou.Add(picGazou2);
            lstPicGazou.Add(picGazou3);
            lstPicGazou.Add(picGazou4);
            lstPicGazou.Add(picGazou5);
            lstPicGazou.Add(picGazou6);
            lstPicGazou.Add(picGazou7);
            lstPicGazou.Add(picGazou8);
            lstPicGazou.Add(picGazou9);
            lstPicGazou.Add(picGazou10);
            // Boxes with no column behind them, the search word and the preview host; resetControl
            // clears them through this list.
            lstRtxNoDt.Clear();
            lstRtxNoDt.Add(rtxSearchWord);
            lstRtxNoDt.Add(rtxPreview);
            lstBtnGazou.Clear();
            lstBtnGazou.Add(btnGazouSansyo1);
            lstBtnGazou.Add(btnGazouSansyo2);
            lstBtnGazou.Add(btnGazouSansyo3);
            lstBtnGazou.Add(btnGazouSansyo4);
            lstBtnGazou.Add(btnGazouSansyo5);
            lstBtnGazou.Add(btnGazouSansyo6);
            lstBtnGazou.Add(btnGazouSansyo7);
            lstBtnGazou.Add(btnGazouSansyo8);
            lstBtnGazou.Add(btnGazouSansyo9);
            lstBtnGazou.Add(btnGazouSansyo10);
            // The move-up buttons start at image 2 and the move-down buttons stop at image 9, so
            // each list holds nine buttons: image 1 has no up button and image 10 no down button.
            lstBtnGazouUp.Clear();
            lstBtnGazouUp.Add(btnGazouUp2);
            lstBtnGazouUp.Add(btnGazouUp3);
            lstBtnGazouUp.Add(btnGazouUp4);
            lstBtnGazouUp.Add(btnGazouUp5);
            lstBtnGazouUp.Add(btnGazouUp6);
            lstBtnGazouUp.Add(btnGazouUp7);
            lstBtnGazouUp.Add(btnGazouUp8);
            lstBtnGazouUp.Add(btnGazouUp9);
            lstBtnGazouUp.Add(btnGazouUp10);
            lstBtnGazouDown.Clear();
            lstBtnGazouDown.Add(btnGazouDown1);
            lstBtnGazouDown.Add(btnGazouDown2);
            lstBtnGazouDown.Add(btnGazouDown3);
            lstBtnGazouDown.Add(btnGazouDown4);
            lstBtnGazouDown.Add(btnGazouDown5);
            lstBtnGazouDown.Add(btnGazouDown6);
            lstBtnGazouDown.Add(btnGazouDown7);
            lstBtnGazouDown.Add(btnGazouDown8);
            lstBtnGazouDown.Add(btnGazouDown9);
            // Radio buttons in the same order as lstRtxSetumei: template first, then free words 1
            // to 5.
            lstRbtSetumei.Clear();
            lstRbtSetumei.Add(rbtSetumeiTemplate);
            lstRbtSetumei.Add(rbtSetumeiFree1);
            lstRbtSetumei.Add(rbtSetumeiFree2);
            lstRbtSetumei.Add(rbtSetumeiFree3);
            lstRbtSetumei.Add(rbtSetumeiFree4);
            lstRbtSetumei.Add(rbtSetumeiFree5);
        }

        /// <summary>
        /// Reads file\menu_setting.dat as Shift_JIS, one "field name,choice" pair per line, and
        /// appends the choice to the combo box whose Japanese name matches. For example, a line
        /// "期間,3" adds "3" to cbbKikan, because 期間 sits at the same index as cbbKikan. Lines for
        /// the three shipping group names go to all ten boxes of that group instead.
        /// </summary>
        private void readCbbMenu()
        {
            // 項目選択時に使用するComboBoxのメニューを設定
            int ci;
            string filePath = @"file\menu_setting.dat";
            // The reader is opened before the try, so a missing file throws here before any combo
            // box is cleared; once inside the try, the finally always closes it.
            StreamReader sr = new System.IO.StreamReader(filePath, Encoding.GetEncoding("shift_jis"));
            string[] readCbbRows;
            // 全てのComboBoxをクリア
            foreach (ComboBox cbb in lstTblCbb)
            {
                // Clearing first keeps choices from piling up if the menu is read again.
                cbb.Items.Clear();
            }

            try
            {
                // ファイルを1行ごとに読み込む
                while (sr.Peek() > -1)
                {
                    // 読み込んだ1行をカンマで分割
                    readCbbRows = sr.ReadLine().Replace("\n", "").Split(',');
                    //配送方法などの場合はまとめて格納
                    if (readCbbRows[0] == "その他配送方法")
                    {
                        foreach (ComboBox cbb in lstCbbHaisou)
                        {
                            cbb.Items.Add(readCbbRows[1]);
                        }
                        // continue skips the per-field lookup, since the group names themselves
                        // are not in lstTblCbbJa.
                        continue;
                    }
                    if (readCbbRows[0] == "その他配送方法料金表ページリンク")
                    {
                        foreach (ComboBox cbb in lstCbbHaisouLink)
                        {
                            cbb.Items.Add(readCbbRows[1]);
                        }
                        continue;
                    }
                    if (readCbbRows[0] == "その他配送方法全国一律価格")
                    {
                        foreach (ComboBox cbb in lstCbbHaisouKakaku)
                        {
                            cbb.Items.Add(readCbbRows[1]);
                        }
                        continue;
                    }
                    else
                    {
                        // A name missing from lstTblCbbJa gives -1 and the indexer then throws;
                        // the finally still closes the file.
                        ci = lstTblCbbJa.IndexOf(readCbbRows[0]);
                        lstTblCbb[ci].Items.Add(readCbbRows[1]);
                    }
                }
            }
            catch (Exception)
            {
                // Rethrows the original exception unchanged so the caller sees where reading
                // failed.
                throw;
            }
            finally
            {
                sr.Close();
                sr.Dispose();
            }
        }

        /// <summary>
        /// Binds each registered control's Text to the tblField column of the same Japanese name
        /// through bs. A column absent from the loaded file is skipped and its control stays
        /// unbound. OnPropertyChanged writes every keystroke into the current row at once, so
        /// setPreview and saveZipFile see edits without the control losing focus first.
        /// </summary>
        private void bindDtAndTextBox()
        {
            // 表示しているデータと各コンボボックス及びテキストボックスの紐づけを行う

            // 表示済みの紐づけがあれば全て削除しておく
            foreach (ComboBox cbb in lstTblCbb)
            {
                // Old bindings must be removed first, because adding a second binding for the same
                // Text property throws.
                cbb.DataBindings.Clear();
            }
            foreach (RichTextBox rtx in lstTblRtx)
            {
                rtx.DataBindings.Clear();
            }

            // bs must point at tblField before the loops, since each new binding reads its columns
            // through bs.
            bs.DataSource = tblField;

            // 各コンボボックスと日本語項目名をDataTableに関連付け
            for (int i = 0; i < lstTblCbb.Count; i++)
            {
                if (tblField.Columns.Contains(lstTblCbbJa[i]))
                {
                    lstTblCbb[i].DataBindings.Add("Text", bs, lstTblCbbJa[i], false, DataSourceUpdateMode.OnPropertyChanged);
                }
            }

            for (int i = 0; i < lstTblRtx.Count; i++)
            {
                if (tblField.Columns.Contains(lstTblRtxJa[i]))
                {
                    lstTblRtx[i].DataBindings.Add("Text", bs, lstTblRtxJa[i], false, DataSourceUpdateMode.OnPropertyChanged);
                }

            }
        }

        /// <summary>
        /// With at least one row, a field is enabled only if its column exists in tblField. With no
        /// rows every field is disabled and every combo box loses its selection.
        /// </summary>
        private void setEnable()
        {
            // コンボボックス、テキストボックスの入力可否を設定
            if (tblField.Rows.Count >= 1)
            {
                cbbItem.Enabled = true;
                cbbSearchKoumoku.Enabled = true;
                rtxSearchWord.Enabled = true;
                for (int i = 0; i < lstTblRtx.Count; i++)
                {
                    // Tying Enabled to column presence stops edits to fields that the loaded file
                    // cannot store.
                    lstTblRtx[i].Enabled = tblField.Columns.Contains(lstTblRtxJa[i]);
                }
                for (int i = 0; i < lstTblCbb.Count; i++)
                {
                    lstTblCbb[i].Enabled = tblField.Columns.Contains(lstTblCbbJa[i]);
                }
            }
            else
            {
                cbbItem.Enabled = false;
                cbbSearchKoumoku.Enabled = false;
                rtxSearchWord.Enabled = false;
                foreach (RichTextBox item in lstTblRtx)
                {
                    item.Enabled = false;
                }
                foreach (ComboBox cbb in lstTblCbb)
                {
                    // Resetting SelectedIndex before disabling leaves no stale choice showing in a
                    // greyed-out box.
                    cbb.SelectedIndex = -1;
                    cbb.Enabled = false;
                }
            }
        }

        /// <summary>
        /// A maxByte of -1 means no limit and shows "-". Otherwise the label shows maxByte minus
        /// the Shift_JIS byte count of str, with line breaks not counted. Example: maxByte 10 and
        /// str "あ\nb" give cut 1 and byteCount 2+1+1 = 4, so 10 - 4 + 1 = 7 is shown; a negative
        /// result turns red.
        /// </summary>
        private void setCharCount(int maxByte, string str)
        {
            // 最大値（半角）、文字列を渡して文字数表示を変更
            if (maxByte == -1)
            {
                lblMojisu.Text = "-";
                lblMojisu.ForeColor = SystemColors.ControlText;
                return;
            }
            // Only the number of removed "\n" characters is used. Each is one byte in Shift_JIS,
            // so adding cut back cancels them out of byteCount.
            string str1 = str.Replace("\n", "");
            int cut = str.Length - str1.Length;
            int byteCount = Encoding.GetEncoding("Shift_JIS").GetByteCount(str);
            // 項目の最大値-（文字列のByte-改行分）
            lblMojisu.Text = (maxByte - byteCount + cut).ToString();
            // 残文字がマイナスの場合は赤字表示に変更
            lblMojisu.ForeColor = ((maxByte - byteCount + cut) >= 0) ? SystemColors.ControlText : Color.Red;
        }

        /// <summary>
        /// Maps a control's Name to its Japanese column name by index in the parallel lists,
        /// searching combo boxes first and then rich text boxes. An unregistered name returns the
        /// empty string, which callers then compare with column captions or put into
        /// &lt;!--...--&gt; markers.
        /// </summary>
        private string changeFieldName(string controlName)
        {
            //ControlテキストボックスやComboBoxの名前から、格納先のDataTableの項目名を取得する
            for (int i = 0; i < lstTblCbb.Count; i++)
            {
                if (controlName == lstTblCbb[i].Name)
                {
                    return lstTblCbbJa[i];
                }
            }

            for (int i = 0; i < lstTblRtx.Count; i++)
            {
                if (controlName == lstTblRtx[i].Name)
                {
                    return lstTblRtxJa[i];
                }
            }

            return "";
        }

        /// <summary>
        /// Acts only when the category field is usable. The current text is saved in strCategoryID
        /// before the dialog. OK with a selection hands the chosen ID to
        /// frmMain.FormMainInstance.CategoryID, and the value of strCategoryID is copied back into
        /// the box afterwards.
        /// </summary>
        private void btnCategorySearch_Click(object sender, EventArgs e)
        {
            if (cbbCategory.Enabled)
            {
                strCategoryID = cbbCategory.Text;
                frmCategorySelect newForm = new frmCategorySelect();
                newForm.ShowDialog();
                // The dialog is disposed explicitly, since a form shown with ShowDialog is not
                // disposed when it closes.
                newForm.Dispose();
                cbbCategory.Text = strCategoryID;
            }
        }

        /// <summary>
        /// Disposes the designer's component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
