/*
 * Moves listing data between files, the table tblField and the screen. setCsvAndYac loads a
 * comma-separated file into tblField and the record picker cbbItem. addRecord appends a row under
 * a proposed management number, and searchWord jumps to the first matching row. setPreview merges
 * the current controls into the HTML template strHtml and shows the result in a WebBrowser.
 * saveZipFile rebuilds the table as CSV, copies the referenced images next to it in the temp
 * folder and zips that folder, checking image paths with isInsideFolder. Text files are read and
 * written as Shift_JIS.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using System.Reflection;
using System.Text;

namespace yahoo_csv_editor {
	public partial class frmMain : Form {

		//CSV＆ZIP出力
		private void saveZipFile() {
			string strCsvTmp = "";
			string strData = "";
			string strSetumeiData = "";
			string strFieldName = "";
			string strPictPath = "";
			string strPictF = "";
			string strFileName = "";
			//ダイアログの設定
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			// strOpenFile names the opened file; image names are resolved from its folder, so
			// export needs it set.
			if(strOpenFile.Length == 0) {
				System.Windows.Forms.MessageBox.Show("まずyac形式でファイルを保存してください。", "ZIP出力", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
				return;
			}
			//ファイル名を取得
			strFileName = strOpenFile.Substring(strOpenFile.LastIndexOf(Path.DirectorySeparatorChar) + 1);
			// Strips extensions to suggest a zip name, so "C:\a\shop.yac" becomes "shop". Replace
			// removes ".yac" or ".csv" wherever it appears in the name.
			strFileName = strFileName.Replace(".yac", "");
			strFileName = strFileName.Replace(".csv", "");
			saveFileDialog.FileName = strFileName;
			//ダイアログファイルの指定
			saveFileDialog.Filter = "zipファイル(*.zip)|*.zip";
			//ダイアログタイトルの指定
			saveFileDialog.Title = "保存先を選択してください";
			//ダイアログボックスを閉じる前に現在のディレクトリを復元
			saveFileDialog.RestoreDirectory = true;
			//ダイアログの結果を取得しキャンセルを押されたときは終了
			if (saveFileDialog.ShowDialog() == DialogResult.Cancel) {
				return;
			}
			// The temp folder must already exist. Its files are deleted because the whole folder
			// is zipped later, and leftovers would end up in the archive.
			string strTempF = "temp";
			//既存ファイルを消す
			foreach (string file in System.IO.Directory.GetFiles(strTempF)) {
			System.IO.File.Delete(file);
			}
			setPreview();
			// Header line: every column caption except the five free-word columns, joined by
			// commas; those columns only feed the description template.
			for(int col = 0; col < tblField.Columns.Count; col++) {
				//CSVでは使用しないカラムは除外する
				if(tblField.Columns[col].Caption == changeFieldName(rtxSetumeiFree1.Name) ||
					tblField.Columns[col].Caption == changeFieldName(rtxSetumeiFree2.Name) ||
					tblField.Columns[col].Caption == changeFieldName(rtxSetumeiFree3.Name) ||
					tblField.Columns[col].Caption == changeFieldName(rtxSetumeiFree4.Name) ||
					tblField.Columns[col].Caption == changeFieldName(rtxSetumeiFree5.Name)) {
					continue;
				} else {
					strCsvTmp += tblField.Columns[col].Caption + ",";
				}
			}
			// Cuts the trailing comma and ends the line, so "a,b," becomes "a,b\n".
			strCsvTmp = strCsvTmp.Substring(0, strCsvTmp.LastIndexOf(",")) + "\n";
			//この時点でCSVの1行めを作成完了
			//ここから2行めの作成に入る
			for(int row = 0; row < tblField.Rows.Count; row++) {
				for (int col = 0; col < tblField.Columns.Count; col++) {
					// Each data row skips the same free-word columns as the header, so fields stay
					// aligned with captions.
					if(tblField.Columns[col].Caption == changeFieldName(rtxSetumeiTemplate.Name)) {
						//説明テンプレートの場合、個別にデータを入れ込みを行う
						strData = tblField.Rows[row][col].ToString();
						// Starts at 1 because element 0 is the template itself. Each free word
						// replaces its <!--column--> marker, so "<p><!--フリーワード1--></p>" with free
						// word "x" becomes "<p>x</p>".
						for(int i = 1; i < lstRtxSetumei.Count; i++) {
							strFieldName = changeFieldName(lstRtxSetumei[i].Name);
							strSetumeiData = tblField.Rows[row][strFieldName].ToString();
							//チェックがついていたらbrを挿入
							if (ckbSetumeiBrTag.Checked) {
								strSetumeiData = strSetumeiData.Replace("\n", "<br>");
							}
							strData = strData.Replace("<!--" + strFieldName + "-->", strSetumeiData);
						}
						// Newlines and commas are stripped from every field because fields are
						// written without quoting; with the br option checked, line breaks survive
						// as <br> tags instead.
						strData = strData.Replace("\n", "");
						strData = strData.Replace(",", "");
						strData += ",";
						strCsvTmp += strData;
					} else if(tblField.Columns[col].Caption == changeFieldName(rtxSetumeiFree1.Name) ||
						tblField.Columns[col].Caption == changeFieldName(rtxSetumeiFree2.Name) ||
						tblField.Columns[col].Caption == changeFieldName(rtxSetumeiFree3.Name) ||
						tblField.Columns[col].Caption == changeFieldName(rtxSetumeiFree4.Name) ||
						tblField.Columns[col].Caption == changeFieldName(rtxSetumeiFree5.Name)) {
						//CSVでは使用しないカラムは除外する
						continue;
					} else if(tblField.Columns[col].Caption == changeFieldName(rtxMobileSetumei.Name)) {
						//スマホ説明のみ
						strData = tblField.Rows[row][col].ToString();
						//<br>タグ挿入
						if (ckbMobileSetumeiBrTag.Checked) {
							strData = strData.Replace("\n", "<br>");
						}
						strData = strData.Replace(",", "");
						strData = strData.Replace("\n", "");
						strData += ",";
						strCsvTmp += strData;
					} else if (tblField.Columns[col].Caption == changeFieldName(rtxGazou1.Name) ||
						tblField.Columns[col].Caption == changeFieldName(rtxGazou2.Name) ||
						tblField.Columns[col].Caption == changeFieldName(rtxGazou3.Name) ||
						tblField.Columns[col].Caption == changeFieldName(rtxGazou4.Name) ||
						tblField.Columns[col].Caption == changeFieldName(rtxGazou5.Name) ||
						tblField.Columns[col].Caption == changeFieldName(rtxGazou6.Name) ||
						tblField.Columns[col].Caption == changeFieldName(rtxGazou7.Name) ||
						tblField.Columns[col].Caption == changeFieldName(rtxGazou8.Name) ||
						tblField.Columns[col].Caption == changeFieldName(rtxGazou9.Name) ||
						tblField.Columns[col].Caption == changeFieldName(rtxGazou10.Name)) {
						// A non-empty image cell holds a file name relative to the opened file's
						// folder. The file is copied into temp so it lands in the zip next to the
						// CSV.
						strData = tblField.Rows[row][col].ToString();
						//画像ファイルの場合は、コピーを行ってファイルを設定する
						if (strData.Length != 0) {
							//ファイルオープンを行った時の場所
							strPictPath = strOpenFile.Substring(0, strOpenFile.LastIndexOf(Path.DirectorySeparatorChar) + 1) + strData;
							//ファイルの書き出し先
							strPictF = "temp" + Path.DirectorySeparatorChar + strData;
							// Both the source and the copy target must resolve inside their
							// folders, so a name such as "..\x.jpg" is refused. Failing either
							// check, or a missing file, shows the row's 管理番号 and stops without
							// writing the CSV or the zip.
							if (isInsideFolder(strOpenFile.Substring(0, strOpenFile.LastIndexOf(Path.DirectorySeparatorChar) + 1), strPictPath) &&
								isInsideFolder("temp", strPictF) &&
								System.IO.File.Exists(strPictPath)) {
								//書き出し先が存在しうるがデータの上書きを行う
								System.IO.File.Copy(strPictPath, strPictF, true);
							} else {
								//もう二度とエラーになる事がないようにきちんと管理番号などをポップアップで出すようにしてる
								System.Windows.Forms.MessageBox.Show("管理番号 ： " + tblField.Rows[row]["管理番号"] + "でエラーが発生しました。\n" + strPictPath + "\nは存在しません。\nファイルが削除されていないか確認してください。", "ZIP出力",
									System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
								return;
							}
						}
						strData = strData.Replace(",", "");
						strData = strData.Replace("\n", "");
						strData += ",";
						strCsvTmp += strData;
					} else {
						//それ以外のカラムを作成する
						strData = tblField.Rows[row][col].ToString();
						strData = strData.Replace(",", "");
						strData = strData.Replace("\n", "");
						strData += ",";
						strCsvTmp += strData;
					}
				}
				// Trims this row's final comma and ends the line, in the same way as the header.
				strCsvTmp = strCsvTmp.Substring(0, strCsvTmp.LastIndexOf(",")) + "\n";
			}
			//Zip圧縮時のファイル名
			strTempF = "temp\\" + DateTime.Now.ToString("yyyyMMddhhmm") + ".csv";
			//CSVで書き出す
			using (StreamWriter sw1 = new StreamWriter(strTempF, false, Encoding.GetEncoding("shift_jis"))) {
				sw1.Write(strCsvTmp);
			}
			//ZIP化作業
			string dirF = "temp";
			// The zip path comes from the dialog. An existing file is deleted first because
			// ZipFile.CreateFromDirectory throws when the destination exists.
			string zipF = saveFileDialog.FileName;
			//出力先ファイルがすでに存在する場合は削除する
			if(File.Exists(zipF)) {
				File.Delete(zipF);
			}
			//圧縮 zip
			ZipFile.CreateFromDirectory(dirF, zipF);
			System.Windows.Forms.MessageBox.Show("ZIPファイルの出力が完了しました", "完了", 
				System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
		}

		//パスが指定フォルダの配下にあるかを確認する
		private static bool isInsideFolder(string baseDir, string path) {
			// Resolves both paths to absolute form, so ".." segments collapse before comparing,
			// and compares ignoring case. The separator appended to the base stops a sibling such
			// as "temp2" from matching "temp". An empty base means the current directory, and any
			// exception from an invalid path gives false. Example: base "temp" and path
			// "temp\..\a.jpg" resolve to "<cwd>\temp\" and "<cwd>\a.jpg", so the result is false.
			try {
				string fullBase = Path.GetFullPath(baseDir.Length == 0 ? "." : baseDir);
				if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString())) {
					fullBase += Path.DirectorySeparatorChar;
				}
				string fullPath = Path.GetFullPath(path);
				return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
			} catch (Exception) {
				return false;
			}
		}

		//出品テーブル検索
		private void searchWord() {
			// Selects the first row whose value in the column named by cbbSearchKoumoku contains
			// the search text. This works because cbbItem entries follow row order. An empty
			// search does nothing, and no match shows a message. The chosen name must be a column
			// of tblField or the indexer throws.
			string str;
			if(rtxSearchWord.Text.Length == 0) {
				return;
			}
			for(int row = 0; row < tblField.Rows.Count; row++) {
				str = tblField.Rows[row][cbbSearchKoumoku.Text].ToString();
				if (str.Contains(rtxSearchWord.Text)) {
					cbbItem.SelectedIndex = row;
					return;
				}
			}
			System.Windows.Forms.MessageBox.Show("キーワードに適合するレコードがありません。");
		}

		//出品テーブルにレコードを追加
		private void addRecord() {
			// Proposes the next 管理番号 from the largest numeric one and keeps its leading zeros, so
			// the width stays the same. Examples: "007" gives "008", and "0099" gives "0100"
			// because the extra digit uses up one zero. "000" gives "001" because for the value
			// zero one "0" is the number itself. Values that do not parse as decimal are ignored;
			// if none parse, numMax stays 0 and row 0's text decides the zero count.
			int zeroCnt = 0;
			string strKanriNo = "";
			decimal numMax = 0;
			decimal numTmp = 0;
			int maxIndex = 0;
			//最初は管理IDの初期値を空にする
			if(tblField.Rows.Count == 0) {
				strKanriNo = "";
			} else {
				for(int row = 0; row < tblField.Rows.Count; row++) {
					//すでに登録済みの桁数最大の管理IDをもとめる
					//数以外が含まれていると登録者の責任なので無視する
					if(decimal.TryParse(tblField.Rows[row]["管理番号"].ToString(), out numTmp)) {
						if(numMax < numTmp) {
							numMax = numTmp;
							maxIndex = row;
						}
					}
				}
				strKanriNo = tblField.Rows[maxIndex]["管理番号"].ToString();
				for(int i = 0; i < strKanriNo.Length; i++) {
					if(strKanriNo.Substring(i, 1) == "0") {
						zeroCnt++;
					} else {
						break;
					}
				}
				//登録済みの数値が0の場合のみ0の個数を1からとして数える
				if(numMax == 0) {
					zeroCnt--;
				}
				//登録済みの数値に対して次の管理IDを作るとき桁が増えている場合
				if(numMax.ToString().Length != (numMax + 1).ToString().Length) {
					zeroCnt--;
				}
				//新たに作成するための管理ID作成
				strKanriNo = "";
				for (int i = 0; i < zeroCnt; i++) {
					strKanriNo += "0";
				}
				strKanriNo += (numMax + 1).ToString();
			}
			//frmInputID はレコード確定前のコードを表示するもの
			frmInputID frmInputID = new frmInputID();
			//管理番号とデフォの自動作成した値を表示
			frmInputID.rtxKanriNo.Text = strKanriNo;
			// OK in the dialog passes the edited text to frmMain.FormMainInstance.KanriNo. The row
			// is added only when strKanriID is non-empty afterwards.
			frmInputID.ShowDialog();
			if(strKanriID.Length == 0) {
				return;
			}
			//管理番号を登録する
			System.Data.DataRow newRow = tblField.NewRow();
			newRow["管理番号"] = strKanriID;
			tblField.Rows.Add(newRow);
			// The picker text follows setCsvAndYac's "number ： title" format with an empty title.
			// Selecting the last index shows the new row.
			cbbItem.Items.Add(strKanriID + " ： ");
			cbbItem.Enabled = true;
			cbbItem.SelectedIndex = tblField.Rows.Count - 1;
			isChanged = true;
			// Reset so that a later call does not reuse this number.
			strKanriID = "";
		}

		//モニタの入力をプレビューに反映させる
		private void setPreview() {
			// Builds the preview from the HTML template strHtml by replacing <!--column-->
			// markers. Images go in first, then the description (the template box with the free
			// words merged in), then every non-empty combo box and rich text box by its column
			// name. An empty field leaves its marker in place, and the browser shows nothing there
			// since the marker is an HTML comment.
			string strPreview;
			string strSetumei;
			string strSetumei2;
			string strImgFileF;

			if(cbbItem.SelectedIndex == -1) {
				return;
			}
			strPreview = strHtml;

			//相対パスは使えないので、開いたファイルのフォルダを付けて画像を指定する
			strImgFileF = strOpenFile.Substring(0, strOpenFile.LastIndexOf(Path.DirectorySeparatorChar) + 1);
			// Image names are relative to the opened file, but the page is written to the file
			// folder, so the opened file's folder is prefixed: "1.jpg" beside "C:\d\a.yac" becomes
			// <img src = 'C:\d\1.jpg'>.
			for(int i = 0; i < lstRtxGazouPath.Count; i++) {
				//画像ファイルにファイルがない場合は変換を行わない
				if(lstRtxGazouPath[i].Text.Length != 0) {
					strPreview = strPreview.Replace("<!--" + changeFieldName(lstRtxGazouPath[i].Name) + "-->", "<img src = '" + strImgFileF + lstRtxGazouPath[i].Text + "'>");
				}
			}

			strSetumei=lstRtxSetumei[0].Text;
			for (int i = 1; i < lstRtxSetumei.Count; i++) {
				strSetumei2 = lstRtxSetumei[i].Text;
				if (ckbSetumeiBrTag.Checked) {
					strSetumei2 = strSetumei2.Replace("\n", "<br>");
				}
				strSetumei = strSetumei.Replace("<!--" + changeFieldName(lstRtxSetumei[i].Name) + "-->", strSetumei2);
			}
			// The description marker is filled before the rich text loop; that loop also holds the
			// 説明 box and would otherwise insert the raw template without the free words.
			strPreview = strPreview.Replace("<!--" + changeFieldName(lstRtxSetumei[0].Name) + "-->", strSetumei);

			for (int i = 0; i < lstTblCbb.Count; i++) {
				if (lstTblCbb[i].Text.Length != 0) {
					strPreview = strPreview.Replace("<!--" + lstTblCbbJa[i] + "-->", lstTblCbb[i].Text);
				}
			}
			for (int i = 0; i < lstTblRtx.Count; i++) {
				if (lstTblRtx[i].Text.Length != 0) {
					strPreview = strPreview.Replace("<!--" + lstTblRtxJa[i] + "-->", lstTblRtx[i].Text);
				}
			}

			//一旦、現在のフォルダのファイルフォルダにHTMLを出力後ページを塗替える
			using (StreamWriter sw = new StreamWriter("file" + "\\preview.html", false, Encoding.GetEncoding("shift_jis"))) {
				sw.Write(strPreview);
			}
			//前回のブラウザは破棄してから差し替える
			for (int i = rtxPreview.Controls.Count - 1; i >= 0; i--) {
				rtxPreview.Controls[i].Dispose();
			}
			rtxPreview.Controls.Clear();
			WebBrowser web = new WebBrowser();
			//親コントロールいっぱいに表示
			web.Dock = DockStyle.Fill;
			rtxPreview.Controls.Add(web);

			//実行ファイルのフォルダにあるpreview.htmlを表示する
			string strUrl = Assembly.GetExecutingAssembly().Location;
			// Builds an absolute path to preview.html from the executable's folder for Navigate.
			strUrl = strUrl.Substring(0, strUrl.LastIndexOf(Path.DirectorySeparatorChar) + 1) + "File\\preview.html";
			web.Navigate(strUrl);
		}

		//yac/csvファイルを読み込んでテーブルに展開する
		private void setCsvAndYac(string path) {
			// Loads a file whose first line holds column names and each later line holds one
			// record, split on commas without quoting. Column names become tblField columns and
			// search choices. The five free-word columns are added when the file lacks them so
			// their boxes can bind. A record with more fields than columns throws, while a shorter
			// one leaves the remaining cells as DBNull, which read back as empty text.
			string strKanriNo = "";
			string strTitle = "";
			using (StreamReader sr = new StreamReader(path, Encoding.GetEncoding("shift_jis"))) {
				//古い紐づけが作り直すテーブルから更新されないよう、BindingSourceを切り離して作り直す
				bs.DataSource = null;
				// The new bs has no data source until bindDtAndTextBox points it at tblField
				// again.
				bs = new BindingSource();
				tblField.Columns.Clear();
				tblField.Clear();

				//1行めにあるフィールド名リストを作成
				string stBuffer = sr.ReadLine();
				string[] arrayTemp;
				// An empty file makes stBuffer null, and Split then throws.
				arrayTemp = stBuffer.Split(',');
				cbbSearchKoumoku.BeginUpdate();
				for (int i = 0; i < arrayTemp.Length; i++) {
					tblField.Columns.Add(arrayTemp[i]);
					cbbSearchKoumoku.Items.Add(arrayTemp[i]);
				}
				cbbSearchKoumoku.EndUpdate();
				//20210920 自由項目が存在しない場合はここで利用できるようにカラムを追加するようにする 
				if (!tblField.Columns.Contains("フリーワード1")) {
					tblField.Columns.Add("フリーワード1");
				}
				if (!tblField.Columns.Contains("フリーワード2")) {
					tblField.Columns.Add("フリーワード2");
				}
				if (!tblField.Columns.Contains("フリーワード3")) {
					tblField.Columns.Add("フリーワード3");
				}
				if (!tblField.Columns.Contains("フリーワード4")) {
					tblField.Columns.Add("フリーワード4");
				}
				if (!tblField.Columns.Contains("フリーワード5")) {
					tblField.Columns.Add("フリーワード5");
				}
				//2行め以降を順番に表示
				int lineCnt = 0;
				while (sr.Peek() > -1) {
					stBuffer = sr.ReadLine();
					arrayTemp = stBuffer.Split(',');
					// Rows.Add() appends an empty row and lineCnt indexes it, so fields are stored
					// by position in header order; "\0" in a field is turned back into a newline.
					tblField.Rows.Add();
					for (int i = 0; i < arrayTemp.Length; i++) {
						//保存時に改行を\0にしているので元に戻す
						arrayTemp[i] = arrayTemp[i].Replace('\0', '\n');
						tblField.Rows[lineCnt][i] = arrayTemp[i];
					}
					lineCnt++;
				}
			}
			//レコードの数分コンボボックスに追加する
			strKanriNo = "";
			strTitle = "";
			cbbItem.BeginUpdate();
			// Adds one picker entry per row in row order, which searchWord and addRecord rely on
			// when they select by row index. A missing 管理番号 or タイトル column leaves that part empty.
			for (int i = 0; i < tblField.Rows.Count; i++) {
				if (tblField.Columns.Contains("管理番号")) {
					strKanriNo = tblField.Rows[i]["管理番号"].ToString();
				}
				if (tblField.Columns.Contains("タイトル")) {
					strTitle = tblField.Rows[i]["タイトル"].ToString();
				}
				cbbItem.Items.Add(strKanriNo + " ： " + strTitle);
			}
			cbbItem.EndUpdate();
			//最初からレコードがないときはリストの最初からにすると動作しないので。
			cbbItem.SelectedIndex = tblField.Rows.Count == 0 ? -1 : 0;

		}
		/// <summary>
		/// Empties every registered field, and combo boxes also lose their selection. Some boxes
		/// sit in two lists and are simply cleared twice.
		/// </summary>
		private void resetControl() {
			//管理番号などを入れるコンボボックス
			foreach (ComboBox cbbTmp in lstTblCbb) {
				cbbTmp.SelectedIndex = -1;
				cbbTmp.Text = "";
			}
			//管理番号など文字を入れるリッチテキスト
			foreach (RichTextBox rtxTmp in lstRtxNoDt) {
				rtxTmp.Clear();
			}
			//出品テーブルのリッチテキスト
			foreach (RichTextBox rtxTmp in lstTblRtx) {
				rtxTmp.Clear();
			}
			//画像があるパスのパス名
			foreach (RichTextBox rtxTmp in lstRtxGazouPath) {
				rtxTmp.Clear();
			}
			//画像について説明のあるテキストボックス
			foreach (RichTextBox rtxTmp in lstRtxGazouComment) {
				rtxTmp.Clear();
			}
			foreach (RichTextBox rtxTmp in lstRtxSetumei) {
				rtxTmp.Clear();
			}
		}
		//ライセンスの有無を確認する
		private bool CheckLicensed()
		{
			// Returns true only when the whole text of file\license.txt equals LicenseKey exactly,
			// trailing newlines included. A read failure shows the exception message and returns
			// false.
			StreamReader sr = null;
			try
			{
				string path1 = "file" + "\\license.txt";
				sr = new StreamReader(path1, Encoding.GetEncoding("shift_jis"));
				string html = sr.ReadToEnd();
				if (LicenseKey.Equals(html))
				{
					return true;
				}
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message);
			}
			finally
			{
				if (sr != null)
				{
					sr.Close();
					sr.Dispose();
				}
			}
			return false;
		}
	}
}
