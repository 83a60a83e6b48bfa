/*
 * Drives the main editor window the way a user would, through the Ui helper. Each test builds a
 * fresh window. It then opens Shift_JIS YAC text or clicks buttons, and queues answers for the
 * modal dialogs those actions raise. Finally it checks the record list, field contents, the
 * underlying DataTable, the isChanged flag and the logged messages. Controls and private fields
 * are reached by name through reflection, so renaming one in the form breaks these tests only at
 * run time. All tests share the "ui" collection, which runs without parallelization, because they
 * share the current directory, Application.OpenForms and file/preview.html.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace yahoo_csv_editor.Tests
{
    // メイン画面の操作（ファイル・レコード・検索・文字装飾・プレビュー・終了）
    [Collection("ui")]
    public class MainWindowTests
    {
        /// <summary>
        /// Each list entry joins the management number and the title, e.g. "001 ： a", so comparing
        /// these arrays checks both columns at once.
        /// </summary>
        internal static string[] Items(Ui ui) => ui.Get<ComboBox>("cbbItem").Items.Cast<string>().ToArray();

        // 入力欄に入力して次の欄へ移る（Leave と Validating が起きる）
        internal static void Type(Ui ui, string field, string text, string next = "rtxKanriNo")
        {
            // Focus comes first and text second, so that the later focus move raises Leave and
            // Validating on this field with the new text already in place.
            ui.Get<Control>(field).Focus();
            ui.Get<Control>(field).Text = text;
            // Moving focus to next is what raises the field's Leave and Validating; DoEvents then
            // runs those queued focus messages before the caller asserts anything.
            ui.Get<Control>(next).Focus();
            Application.DoEvents();
        }

        // コントロールのイベントを起こす（OnKeyPress、OnClick など）
        static void Raise(Control control, string method, EventArgs e) =>
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });

        /// <summary>
        /// Raises OnKeyPress directly, so the box needs no focus; handled reports whether the
        /// window's handler rejected the character by setting Handled.
        /// </summary>
        static void KeyPress(Control control, char key, out bool handled)
        {
            KeyPressEventArgs e = new KeyPressEventArgs(key);
            Raise(control, "OnKeyPress", e);
            handled = e.Handled;
        }

        /// <summary>
        /// With no file open, the record list is empty and the search controls are disabled, while
        /// fixed choice lists are already filled (period choices 2 to 7). The table already has
        /// every column up to フリーワード5, and the preview box hosts a WebBrowser as its first child.
        /// </summary>
        [Fact]
        public void Start_ShowsEmptyNewFileWithMenusUnlicensed()
        {
            using (Ui ui = new Ui())
            {
                Assert.Empty(Items(ui));
                Assert.False(ui.Get<ComboBox>("cbbItem").Enabled);
                Assert.False(ui.Get<RichTextBox>("rtxSearchWord").Enabled);
                Assert.Equal(new[] { "2", "3", "4", "5", "6", "7" }, ui.Get<ComboBox>("cbbKikan").Items.Cast<string>());
                Assert.Contains("定形外郵便", ui.Get<ComboBox>("cbbHaisou10").Items.Cast<string>());
                Assert.True(ui.Table.Columns.Contains("タイトル") && ui.Table.Columns.Contains("フリーワード5"));
                Assert.False(ui.Main.IsLicensed);
                Assert.IsType<WebBrowser>(ui.Get<RichTextBox>("rtxPreview").Controls[0]);
            }
        }

        [Fact]
        public void NewData_AsksToSaveThenStartsWithConfirmedRecord()
        {
            using (Ui ui = new Ui())
            {
                ui.Click("btnAddRecord", ui.KanriNo("005"));
                Control browser = ui.Get<RichTextBox>("rtxPreview").Controls[0];
                // The first dialog, the changed-data confirmation checked below, is answered No
                // and the second Yes. The number dialog then enters 100.
                ui.Click("btnNewData", Ui.No, Ui.Yes, ui.KanriNo("100"));
                // Starting new data disposes the previous preview browser, so a reference taken
                // before must not be used again.
                Assert.True(browser.IsDisposed);
                Assert.StartsWith("確認|データが変更されています。", ui.Messages[0]);
                Assert.Equal(new[] { "100 ： " }, Items(ui));
                Assert.Equal("100", ui.Get<RichTextBox>("rtxKanriNo").Text);
                // The new data starts with exactly one record and a cleared isChanged, even though
                // that record came from the number dialog.
                Assert.Equal(1, ui.Table.Rows.Count);
                Assert.False(ui.Get<bool>("isChanged"));
            }
        }

        [Fact]
        public void DeleteRecord_SelectsNeighbourAndClearsAfterLast()
        {
            using (Ui ui = new Ui())
            {
                ui.Open("管理番号,タイトル\n001,a\n002,b\n003,c\n");
                ui.Get<ComboBox>("cbbItem").SelectedIndex = 2;
                // Deleting the last of three records selects the one before it, 002, and loads its
                // title.
                ui.Click("btnDeleteRecord", Ui.Yes);
                Assert.Equal(new[] { "001 ： a", "002 ： b" }, Items(ui));
                Assert.Equal("b", ui.Get<RichTextBox>("rtxTitle").Text);

                ui.Get<ComboBox>("cbbItem").SelectedIndex = 0;
                // Deleting the first record selects the one that moves into index 0, here 002.
                ui.Click("btnDeleteRecord", Ui.Yes);
                Assert.Equal(new[] { "002 ： b" }, Items(ui));
                Assert.Equal("002", ui.Get<RichTextBox>("rtxKanriNo").Text);

                // Deleting the only record leaves an empty list, an empty table and blank fields,
                // with no record selected.
                ui.Click("btnDeleteRecord", Ui.Yes);
                Assert.Empty(Items(ui));
                Assert.Equal(0, ui.Table.Rows.Count);
                Assert.Equal("", ui.Get<RichTextBox>("rtxKanriNo").Text + ui.Get<RichTextBox>("rtxTitle").Text);
            }
        }

        [Fact]
        public void RecordButtons_DoNothingWithoutRecord()
        {
            using (Ui ui = new Ui())
            {
                // No answers are queued, so any dialog from these buttons would be recorded as
                // unexpected and fail Click; none may appear while there is no record.
                foreach (string button in new[] { "btnDeleteRecord", "btnTemplate", "btnClear", "btnSort", "btnGazouSansyo1", "btnGazouFukusu", "btnGazouFileAuto" })
                {
                    ui.Click(button);
                }
                Assert.Empty(ui.Messages);
                Assert.Equal(0, ui.Table.Rows.Count);
            }
        }

        [Fact]
        public void SelectAndEdit_ShowsRowAndWritesEditBack()
        {
            using (Ui ui = new Ui())
            {
                ui.Open("管理番号,タイトル\n001,a\n002,b\n");
                // Changing the selection alone loads that row into the fields, with no button
                // press.
                ui.Get<ComboBox>("cbbItem").SelectedIndex = 1;
                Assert.Equal("002", ui.Get<RichTextBox>("rtxKanriNo").Text);
                // After the edit leaves the title box, both row 1 of the table and the list entry
                // carry the new title.
                Type(ui, "rtxTitle", "bb");
                Assert.Equal("bb", ui.Table.Rows[1]["タイトル"]);
                Assert.Equal("002 ： bb", Items(ui)[1]);
                Assert.True(ui.Get<bool>("isChanged"));
            }
        }

        [Fact]
        public void Open_ReadsRecordsLineBreaksAndMissingColumns()
        {
            using (Ui ui = new Ui())
            {
                // A \0 inside a value is read as a line break, so x\0y shows as two lines in the
                // description box.
                ui.Open("管理番号,タイトル,説明\n001,a,x\0y\n002,b,z\n");
                Assert.Equal(new[] { "001 ： a", "002 ： b" }, Items(ui));
                // The search column list follows the header of the opened file, not the full
                // column set of the table.
                Assert.Equal(new[] { "管理番号", "タイトル", "説明" }, ui.Get<ComboBox>("cbbSearchKoumoku").Items.Cast<string>());
                Assert.Equal("x\ny", ui.Get<RichTextBox>("rtxSetumeiTemplate").Text);
                Assert.True(ui.Get<RichTextBox>("rtxTitle").Enabled);
                // Fields whose column is missing from the file, such as the first image and the
                // quantity, stay disabled.
                Assert.False(ui.Get<RichTextBox>("rtxGazou1").Enabled);
                Assert.False(ui.Get<ComboBox>("cbbKosu").Enabled);
            }
        }

        [Fact]
        public void Save_WritesShiftJisYacThatOpensAgain()
        {
            using (Ui ui = new Ui())
            {
                string path = ui.Open("管理番号,タイトル,説明\n001,a,x\0y\n");
                Type(ui, "rtxTitle", "c,d");
                string saved = Path.Combine(Path.GetDirectoryName(path), "saved.yac");
                // The file dialog receives the path, and OK then acknowledges the message shown
                // after saving.
                ui.Click("btnSave", Ui.File(saved), Ui.Ok);
                // The saved header adds the five フリーワード columns that the opened file lacked. The
                // line break goes back to \0, and the typed "c,d" is written as cd, so the comma
                // never reaches the file.
                Assert.Equal("管理番号,タイトル,説明,フリーワード1,フリーワード2,フリーワード3,フリーワード4,フリーワード5\n001,cd,x\0y,,,,,\n",
                    File.ReadAllText(saved, Ui.Sjis));
                Assert.False(ui.Get<bool>("isChanged"));

                // No save answer is queued before the file dialog, because saving cleared
                // isChanged.
                ui.Click("btnOpen", Ui.File(saved));
                Assert.Equal(new[] { "001 ： cd" }, Items(ui));
                Assert.Equal("x\ny", ui.Get<RichTextBox>("rtxSetumeiTemplate").Text);
            }
        }

        [Fact]
        public void Clear_EmptiesFieldsButKeepsKanriNo()
        {
            using (Ui ui = new Ui())
            {
                ui.Open("管理番号,タイトル,説明,個数\n001,a,x,3\n");
                // After Yes, every field is emptied except the management number, including the
                // quantity combobox; the list entry then shows an empty title.
                ui.Click("btnClear", Ui.Yes);
                Assert.Equal("001", ui.Get<RichTextBox>("rtxKanriNo").Text);
                Assert.Equal("", ui.Get<RichTextBox>("rtxTitle").Text + ui.Get<RichTextBox>("rtxSetumeiTemplate").Text + ui.Get<ComboBox>("cbbKosu").Text);
                Assert.Equal(new[] { "001 ： " }, Items(ui));
            }
        }

        [Fact]
        public void Sort_OrdersByKanriNoAndKeepsEditingTheSortedTable()
        {
            using (Ui ui = new Ui())
            {
                string path = ui.Open("管理番号,タイトル\n003,c\n001,a\n002,b\n");
                // Yes confirms the sort and OK acknowledges the result; the order 003, 001, 002
                // becomes 001, 002, 003 and the first record is selected.
                ui.Click("btnSort", Ui.Yes, Ui.Ok);
                Assert.Equal(new[] { "001 ： a", "002 ： b", "003 ： c" }, Items(ui));
                Assert.Equal("001", ui.Get<RichTextBox>("rtxKanriNo").Text);
                Assert.Equal("a", ui.Get<RichTextBox>("rtxTitle").Text);

                // This edit must land on row 001 of the sorted table, which the saved file checks
                // below.
                Type(ui, "rtxTitle", "aa");
                string saved = Path.Combine(Path.GetDirectoryName(path), "sorted.yac");
                ui.Click("btnSave", Ui.File(saved), Ui.Ok);
                // Split with a count of 2 drops the header line. The first data row must then be
                // 001,aa followed by the five empty フリーワード fields.
                Assert.StartsWith("001,aa,,,,,\n002,b,", File.ReadAllText(saved, Ui.Sjis).Split(new[] { '\n' }, 2)[1]);
            }
        }

        [Fact]
        public void Search_FindsFirstPreviousAndNextInChosenColumn()
        {
            using (Ui ui = new Ui())
            {
                ui.Open("管理番号,タイトル\n001,apple\n002,banana\n003,apple pie\n");
                ComboBox cbbItem = ui.Get<ComboBox>("cbbItem");
                RichTextBox rtxSearchWord = ui.Get<RichTextBox>("rtxSearchWord");
                // Index 1 is the タイトル column, so matching looks only at titles.
                ui.Get<ComboBox>("cbbSearchKoumoku").SelectedIndex = 1;
                rtxSearchWord.Text = "apple";
                cbbItem.SelectedIndex = 1;
                // The search button finds the first match from the top, whatever is selected: from
                // index 1 it goes to 0.
                ui.Click("btnSearch");
                Assert.Equal(0, cbbItem.SelectedIndex);
                // Matching is by substring, so "apple pie" at index 2 counts as the next match
                // after index 0, and Back returns to 0.
                ui.Click("btnSearchNext");
                Assert.Equal(2, cbbItem.SelectedIndex);
                ui.Click("btnSearchBack");
                Assert.Equal(0, cbbItem.SelectedIndex);

                cbbItem.SelectedIndex = 2;
                // An Enter key press in the search box moves the selection from 2 to 0, the same
                // result the search button gave.
                KeyPress(rtxSearchWord, '\r', out bool handled);
                Assert.Equal(0, cbbItem.SelectedIndex);
            }
        }

        [Fact]
        public void Search_WordNowhereOrEmptyKeepsSelection()
        {
            using (Ui ui = new Ui())
            {
                ui.Open("管理番号,タイトル\n001,apple\n002,banana\n");
                ComboBox cbbItem = ui.Get<ComboBox>("cbbItem");
                ui.Get<ComboBox>("cbbSearchKoumoku").SelectedIndex = 1;
                ui.Get<RichTextBox>("rtxSearchWord").Text = "cherry";
                foreach (string button in new[] { "btnSearch", "btnSearchNext", "btnSearchBack" })
                {
                    // Each of the three buttons shows exactly one message that nothing matched,
                    // answered with OK, and leaves the selection at 0.
                    ui.Click(button, Ui.Ok);
                    Assert.Equal(0, cbbItem.SelectedIndex);
                }
                Assert.All(ui.Messages, m => Assert.Equal("|キーワードに適合するレコードがありません。", m));

                ui.Get<RichTextBox>("rtxSearchWord").Text = "";
                // With an empty word, no answer is queued, so Next must show no dialog at all
                // while keeping the selection.
                ui.Click("btnSearchNext");
                Assert.Equal(0, cbbItem.SelectedIndex);
            }
        }

        [Fact]
        public void FontButtons_WrapSelectionOfShownDescription()
        {
            using (Ui ui = new Ui())
            {
                ui.Open("管理番号,説明\n001,abcdef\n");
                ui.Get<TabControl>("tabControl1").SelectedIndex = 1;
                // Clicking the colour panel opens a dialog answered with OK; the colour it leaves
                // is the #000000 expected below.
                ui.Do(() => Raise(ui.Get<Panel>("pnlColor"), "OnClick", EventArgs.Empty), Ui.Ok);
                RichTextBox box = ui.Get<RichTextBox>("rtxSetumeiTemplate");
                var cases = new[]
                {
                    ("btnFontColor", 0, "ab<font color='#000000'>cd</font>ef"),
                    ("btnFontSize", 0, "ab<big>cd</big>ef"),
                    ("btnFontSize", 1, "ab<small>cd</small>ef"),
                    ("btnFontBold", 0, "ab<b>cd</b>ef"),
                    ("btnFontItalic", 0, "ab<i>cd</i>ef"),
                    ("btnUnderLine", 0, "ab<u>cd</u>ef"),
                };
                foreach (var (button, size, expected) in cases)
                {
                    box.Text = "abcdef";
                    // Size index 0 wraps the selection in big, and index 1 in small.
                    ui.Get<ComboBox>("cbbFontSize").SelectedIndex = size;
                    box.Focus();
                    // Selecting start 2, length 2 picks "cd". Focus then moves to the button as in
                    // a real click, and the selection must survive the box losing focus.
                    box.Select(2, 2);
                    ui.Get<Button>(button).Focus();
                    Application.DoEvents();
                    ui.Click(button);
                    Assert.Equal(expected, box.Text);
                }
            }
        }

        [Fact]
        public void DescriptionRadioButtons_ShowOnlyTheirBox()
        {
            using (Ui ui = new Ui())
            {
                ui.Get<TabControl>("tabControl1").SelectedIndex = 1;
                // Checking one option hides the other five description boxes, including the
                // template box.
                ui.Get<RadioButton>("rbtSetumeiFree2").Checked = true;
                Application.DoEvents();
                string[] boxes = { "rtxSetumeiTemplate", "rtxSetumeiFree1", "rtxSetumeiFree2", "rtxSetumeiFree3", "rtxSetumeiFree4", "rtxSetumeiFree5" };
                Assert.Equal(new[] { "rtxSetumeiFree2" }, boxes.Where(b => ui.Get<RichTextBox>(b).Visible));
            }
        }

        [Fact]
        public void Preview_FillsSkeletonWithRecordAndBrTagsOnlyWhenChecked()
        {
            using (Ui ui = new Ui())
            {
                // The description contains a marker comment for フリーワード1, which the preview
                // replaces with that column's value.
                ui.Open("管理番号,タイトル,説明,フリーワード1\n001,a,<p><!--フリーワード1--></p>,x\0y\n");
                Type(ui, "rtxTitle", "Title1");
                Control browser = ui.Get<RichTextBox>("rtxPreview").Controls[0];
                // The preview is written to file/preview.html relative to the current directory
                // that Ui sets to the test output folder.
                string preview = File.ReadAllText(@"file/preview.html", Ui.Sjis);
                Assert.Contains("<title>Title1</title>", preview);
                Assert.Contains("<td>001</td>", preview);
                // Without the checkbox, the line break from \0 stays a plain newline in the
                // generated page.
                Assert.Contains("<div><p>x\ny</p></div>", preview);

                ui.Get<CheckBox>("ckbSetumeiBrTag").Checked = true;
                // Checking the box rebuilds the page at once with <br>, and it also replaces the
                // hosted browser control.
                Assert.Contains("<div><p>x<br>y</p></div>", File.ReadAllText(@"file/preview.html", Ui.Sjis));
                Assert.True(browser.IsDisposed);
            }
        }

        [Fact]
        public void GuideAndCharactersLeft_FollowTheField()
        {
            using (Ui ui = new Ui())
            {
                ui.Open("管理番号,タイトル\n001,a\n");
                Label lblMojisu = ui.Get<Label>("lblMojisu");
                ui.Get<RichTextBox>("rtxTitle").Focus();
                Application.DoEvents();
                // Focusing a field switches the guide label to that field's help text.
                Assert.StartsWith("出品商品のタイトルです。", ui.Get<Label>("lblGuide").Text);
                // The numbers fit a limit of 60 where each full-width character counts as two: "a"
                // leaves 59, and 31 あ leaves 60 - 62 = -2.
                Assert.Equal("59", lblMojisu.Text);

                ui.Get<RichTextBox>("rtxTitle").Text = new string('あ', 31);
                // A negative remainder turns the label red.
                Assert.Equal("-2", lblMojisu.Text);
                Assert.Equal(Color.Red, lblMojisu.ForeColor);
            }
        }

        [Fact]
        public void KanriNo_TakesDigitsAndBackspaceOnly()
        {
            using (Ui ui = new Ui())
            {
                RichTextBox rtxKanriNo = ui.Get<RichTextBox>("rtxKanriNo");
                // Digits and backspace are let through.
                foreach (char key in "09\b")
                {
                    KeyPress(rtxKanriNo, key, out bool handled);
                    Assert.False(handled);
                }
                // A letter, a hyphen, a full-width digit and a space are all rejected.
                foreach (char key in "a-１ ")
                {
                    KeyPress(rtxKanriNo, key, out bool handled);
                    Assert.True(handled);
                }
            }
        }

        [Fact]
        public void Close_AsksToSaveThenKeepsWindowOnNo()
        {
            using (Ui ui = new Ui())
            {
                ui.Click("btnAddRecord", ui.KanriNo("1"));
                // The first dialog is the confirmation and the second asks about exiting;
                // answering No to both keeps the window open.
                ui.Do(() => ui.Main.Close(), Ui.No, Ui.No);
                Assert.StartsWith("確認|", ui.Messages[0]);
                Assert.StartsWith("終了|", ui.Messages[1]);
                Assert.True(ui.Main.Visible);
            }
        }
    }
}
