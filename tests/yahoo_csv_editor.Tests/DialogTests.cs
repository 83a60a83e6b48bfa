/*
 * Drives the main form buttons that open dialogs and checks what each dialog leaves behind in the
 * main form's controls, its DataTable and the settings files. Each dialog is handled inside a
 * lambda that receives the dialog form. That lambda sets the dialog's controls and presses its
 * buttons. Each test disposes its session through a using block. The "ui" collection keeps these
 * tests from running in parallel with each other.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace yahoo_csv_editor.Tests
{
    // メイン画面から開く画面（管理番号の入力・テンプレート・カテゴリID検索・便利ツール・ヘルプ）
    [Collection("ui")]
    public class DialogTests
    {
        // 追加ボタンで提案された管理番号を返し、追加はしない
        static string Proposed(Ui ui)
        {
            // Reads the suggested number from the input dialog and then presses Cancel, so the
            // suggestion is seen without adding a row. The result stays null if the dialog never
            // appears.
            string proposed = null;
            ui.Click("btnAddRecord", Ui.Dialog<frmInputID>(f => { proposed = f.rtxKanriNo.Text; ui.ClickIn(f, "btnCancel"); }));
            return proposed;
        }

        [Fact]
        public void AddRecord_ProposesNextNumberAndAddsConfirmedOne()
        {
            using (Ui ui = new Ui())
            {
                ui.Open("管理番号,タイトル\n009,a\n");
                // 009 is followed by 010, keeping the three-digit width. The row count stays 1
                // because Proposed cancelled.
                Assert.Equal("010", Proposed(ui));
                Assert.Equal(1, ui.Table.Rows.Count);

                // Confirming 010 adds a second row. cbbItem lists entries as "number ： title" and
                // selects the new one, index 1, and both rtxKanriNo and the row hold 010.
                ui.Click("btnAddRecord", ui.KanriNo("010"));
                Assert.Equal(new[] { "009 ： a", "010 ： " }, MainWindowTests.Items(ui));
                Assert.Equal(1, ui.Get<ComboBox>("cbbItem").SelectedIndex);
                Assert.Equal("010", ui.Get<RichTextBox>("rtxKanriNo").Text);
                Assert.Equal("010", ui.Table.Rows[1]["管理番号"]);
            }
        }

        /// <summary>
        /// "9" gives "10", so the width grows past one digit. "000" gives "001", keeping the
        /// leading zeros. A non-numeric "x1" above "002" still yields "003".
        /// </summary>
        [Theory]
        [InlineData("9", "10")]
        [InlineData("000", "001")]
        [InlineData("x1\n002", "003")]
        public void AddRecord_NextNumberRules(string numbers, string expected)
        {
            using (Ui ui = new Ui())
            {
                ui.Open("管理番号\n" + numbers + "\n");
                Assert.Equal(expected, Proposed(ui));
            }
        }

        [Fact]
        public void Template_FillsCurrentRecord()
        {
            using (Ui ui = new Ui())
            {
                ui.Open("管理番号,タイトル,説明,個数,期間\n001,a,,,\n");
                ui.Click("btnTemplate", Ui.Dialog<frmTemplate>(f =>
                {
                    // The item is chosen by its listed file name, so sample_template.txt must
                    // exist in the template folder.
                    ui.Get<ListBox>(f, "lstTemplate").SelectedItem = "sample_template.txt";
                    ui.ClickIn(f, "btnOK");
                }));
                Assert.Equal("7", ui.Get<ComboBox>("cbbKikan").Text);
                Assert.Equal("<b>商品説明</b>\n<!--フリーワード1-->\n<!--フリーワード2-->", ui.Get<RichTextBox>("rtxSetumeiTemplate").Text);
                // The row value is checked only after EndEdit commits the bound controls' pending
                // edit into the DataTable.
                ui.Get<BindingSource>("bs").EndEdit();
                Assert.Equal("1", ui.Table.Rows[0]["個数"]);
                // The main form's strTemplate is expected to be empty again once the template has
                // been applied.
                Assert.Equal("", ui.Get<string>("strTemplate"));
            }
        }

        [Fact]
        public void CategorySearch_PutsChosenIdIntoCategory()
        {
            using (Ui ui = new Ui())
            {
                ui.Open("管理番号,カテゴリ\n001,555\n");
                // Cancel leaves cbbCategory at the row's 555. The keyword プリンタ must then narrow
                // lstCategory to exactly one entry, and OK puts 10003 into cbbCategory.
                ui.Click("btnCategorySearch", Ui.Dialog<frmCategorySelect>(f => ui.ClickIn(f, "btnCancel")));
                Assert.Equal("555", ui.Get<ComboBox>("cbbCategory").Text);
                ui.Click("btnCategorySearch", Ui.Dialog<frmCategorySelect>(f =>
                {
                    ui.Get<RichTextBox>(f, "rtxKeyword").Text = "プリンタ";
                    ListBox list = ui.Get<ListBox>(f, "lstCategory");
                    Assert.Single(list.Items);
                    list.SelectedIndex = 0;
                    ui.ClickIn(f, "btnOK");
                }));
                Assert.Equal("10003", ui.Get<ComboBox>("cbbCategory").Text);
            }
        }

        [Fact]
        public void Tool_SavesMenuAndKeyThenRereadsThem()
        {
            // The menu file is captured before the test and restored in finally, where the license
            // file is also emptied. This keeps the saved settings from reaching other tests even
            // when an assertion fails.
            string menu = File.ReadAllText(@"file/menu_setting.dat", Ui.Sjis);
            try
            {
                using (Ui ui = new Ui())
                {
                    ui.Click("btnTool", Ui.Dialog<frmTool>(f =>
                    {
                        // The dialog must first show the stored menu unchanged before the new key
                        // and the two 個数 lines are saved.
                        Assert.Equal(menu, ui.Get<RichTextBox>(f, "rtxMenu").Text);
                        ui.Get<RichTextBox>(f, "rtxLicenseKey").Text = "0000-0000-0000-0000";
                        ui.Get<RichTextBox>(f, "rtxMenu").Text = "個数,1\n個数,2\n";
                        ui.ClickIn(f, "btnSave");
                    }));
                    // After the save, cbbKosu lists 1 and 2 from the two 個数 lines, and cbbKikan is
                    // expected to be empty. The license file holds the typed key, yet the main
                    // form does not report itself licensed.
                    Assert.Equal(new[] { "1", "2" }, ui.Get<ComboBox>("cbbKosu").Items.Cast<string>());
                    Assert.Empty(ui.Get<ComboBox>("cbbKikan").Items);
                    Assert.Equal("0000-0000-0000-0000", File.ReadAllText(@"file/license.txt"));
                    Assert.False(ui.Main.IsLicensed);
                }
            }
            finally
            {
                File.WriteAllText(@"file/menu_setting.dat", menu, Ui.Sjis);
                File.WriteAllText(@"file/license.txt", "");
            }
        }

        [Fact]
        public void Help_OpensHelpWindow()
        {
            using (Ui ui = new Ui())
            {
                ui.Click("btnHelp");
                // The help button is checked only by finding a visible frmHelp among
                // Application.OpenForms.
                Assert.Contains(Application.OpenForms.Cast<Form>(), f => f is frmHelp && f.Visible);
            }
        }
    }
}
