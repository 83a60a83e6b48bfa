/*
 * Exercises the main form's ten image slots (choosing, swapping, bulk filling, automatic search by
 * 管理番号) and the ZIP export of CSV plus images. Each test opens its CSV and puts generated 4×4 JPEG
 * files in the opened file's folder, so lookups by file name find them there. Gazou3 gives files
 * three image columns, each followed by its comment column.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace yahoo_csv_editor.Tests
{
    // 画像の指定・並べ替えとZIP出力
    [Collection("ui")]
    public class ImageZipTests
    {
        /// <summary>
        /// Header only; a data row needs seven comma-separated fields to match it.
        /// </summary>
        const string Gazou3 = "管理番号,画像1,画像1コメント,画像2,画像2コメント,画像3,画像3コメント\n";

        /// <summary>
        /// Creates any missing subfolder first, as in sub/x123.gif, and saves JPEG data under
        /// whatever extension the name has. Returns the full path.
        /// </summary>
        static string Image(string folder, string name)
        {
            string path = Path.Combine(folder, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (Bitmap bmp = new Bitmap(4, 4)) bmp.Save(path, ImageFormat.Jpeg);
            return path;
        }

        /// <summary>
        /// Reads all ten slot boxes, rtxGazou1 to rtxGazou10, in order, however many image columns
        /// the file has.
        /// </summary>
        static string[] Gazou(Ui ui) => Enumerable.Range(1, 10).Select(i => ui.Get<RichTextBox>("rtxGazou" + i).Text).ToArray();

        [Fact]
        public void GazouSansyo_PutsFileNameIntoSlotAndColumn()
        {
            using (Ui ui = new Ui())
            {
                string folder = Path.GetDirectoryName(ui.Open(Gazou3 + "001,,,,,,\n"));
                string image = Image(folder, "p1.jpg");
                // The slot box and the 画像3 column keep only the bare file name, while the picture
                // box loads the full path.
                ui.Click("btnGazouSansyo3", Ui.File(image));
                Assert.Equal("p1.jpg", ui.Get<RichTextBox>("rtxGazou3").Text);
                Assert.Equal("p1.jpg", ui.Table.Rows[0]["画像3"]);
                Assert.Equal(image, ui.Get<PictureBox>("picGazou3").ImageLocation);
            }
        }

        [Fact]
        public void GazouUpDown_SwapPathAndComment()
        {
            using (Ui ui = new Ui())
            {
                ui.Open(Gazou3 + "001,a.jpg,ca,b.jpg,cb,,\n");
                // Down on slot 1 swaps slots 1 and 2 together with their comments. Up on slot 3
                // then swaps the empty slot 3 with slot 2, so a.jpg and ca end up in slot 3.
                ui.Click("btnGazouDown1");
                Assert.Equal(new[] { "b.jpg", "cb", "a.jpg", "ca" }, new[] { "rtxGazou1", "rtxGazouComment1", "rtxGazou2", "rtxGazouComment2" }.Select(n => ui.Get<RichTextBox>(n).Text));
                ui.Click("btnGazouUp3");
                Assert.Equal(new[] { "b.jpg", "", "a.jpg" }, Gazou(ui).Take(3));
                Assert.Equal("ca", ui.Get<RichTextBox>("rtxGazouComment3").Text);
            }
        }

        [Fact]
        public void GazouFukusu_FillsNextEmptyEnabledSlots()
        {
            using (Ui ui = new Ui())
            {
                string folder = Path.GetDirectoryName(ui.Open(Gazou3 + "001,a.jpg,,,,,\n"));
                // Three quoted full paths joined by spaces. With slot 1 taken, x.jpg and y.jpg
                // fill slots 2 and 3. The file has only three image columns, so z.jpg lands
                // nowhere and slot 4 stays empty.
                string files = string.Join(" ", new[] { "x.jpg", "y.jpg", "z.jpg" }.Select(n => "\"" + Image(folder, n) + "\""));
                ui.Click("btnGazouFukusu", Ui.File(files));
                Assert.Equal(new[] { "a.jpg", "x.jpg", "y.jpg", "" }, Gazou(ui).Take(4));
            }
        }

        [Fact]
        public void GazouFileAuto_FindsImagesHoldingKanriNo()
        {
            using (Ui ui = new Ui())
            {
                // A record added to a file that has never been saved makes the automatic search
                // stop with a request to save first.
                ui.Click("btnAddRecord", ui.KanriNo("123"));
                ui.Click("btnGazouFileAuto", Ui.Ok);
                Assert.Equal("|この機能を使うにはファイルを一度保存してください。", ui.Messages.Last());

                string folder = Path.GetDirectoryName(ui.Open(Gazou3 + "123,old.jpg,,,,,\n", Ui.No));
                // Of these files, only 123_a.jpg is expected to match. The .gif in the subfolder,
                // 999.jpg and 123.txt are passed over, and old.jpg is replaced, leaving slots 2
                // and 3 empty.
                Image(folder, "123_a.jpg");
                Image(folder, Path.Combine("sub", "x123.gif"));
                Image(folder, "999.jpg");
                File.WriteAllText(Path.Combine(folder, "123.txt"), "");
                ui.Click("btnGazouFileAuto", Ui.Yes);
                Assert.Equal(new[] { "123_a.jpg", "", "" }, Gazou(ui).Take(3));
            }
        }

        [Fact]
        public void Output_ZipsCsvWithDescriptionFilledAndImages()
        {
            using (Ui ui = new Ui())
            {
                string folder = Path.GetDirectoryName(ui.Open(
                    "管理番号,タイトル,説明,画像1,画像1コメント,フリーワード1\n001,a,<p><!--フリーワード1--></p>,p1.jpg,c1,x\0y\n002,b,s\0t,,,\n"));
                Image(folder, "p1.jpg");
                MainWindowTests.Type(ui, "rtxTitle", "A");
                string zip = Path.Combine(folder, "out.zip");
                ui.Click("btnOutput", Ui.File(zip), Ui.Ok);
                Assert.Equal("完了|ZIPファイルの出力が完了しました", ui.Messages.Last());
                using (ZipArchive archive = ZipFile.OpenRead(zip))
                {
                    Assert.Contains(archive.Entries, e => e.Name == "p1.jpg");
                    ZipArchiveEntry csv = Assert.Single(archive.Entries, e => e.Name.EndsWith(".csv"));
                    using (StreamReader reader = new StreamReader(csv.Open(), Ui.Sjis))
                    {
                        // The expected CSV drops the フリーワード1 column and fills the marker with
                        // "xy", with the NUL removed. Row 2's description loses its NUL too. Row 1
                        // carries the typed title "A".
                        Assert.Equal("管理番号,タイトル,説明,画像1,画像1コメント\n001,A,<p>xy</p>,p1.jpg,c1\n002,b,st,,\n", reader.ReadToEnd());
                    }
                }
                // 出力しても作業ファイルは未保存のまま
                ui.Do(() => ui.Main.Close(), Ui.No, Ui.No);
                // Closing still raises a confirmation, so the export did not mark the working file
                // as saved.
                Assert.StartsWith("確認|", ui.Messages[ui.Messages.Count - 2]);
            }
        }

        [Fact]
        public void Output_RefusesUnsavedMissingImageAndOverTenUnlicensed()
        {
            using (Ui ui = new Ui())
            {
                ui.Click("btnAddRecord", ui.KanriNo("1"));
                ui.Click("btnOutput", Ui.Ok);
                // An added record in a file not yet saved in yac format is refused before any file
                // dialog.
                Assert.Equal("ZIP出力|まずyac形式でファイルを保存してください。", ui.Messages.Last());

                string folder = Path.GetDirectoryName(ui.Open("管理番号,画像1\n001,none.jpg\n", Ui.No));
                ui.Click("btnOutput", Ui.File(Path.Combine(folder, "out.zip")), Ui.Ok);
                // A missing image is named in the error, and no zip is left behind.
                Assert.Contains("none.jpg\nは存在しません。", ui.Messages.Last());
                Assert.False(File.Exists(Path.Combine(folder, "out.zip")));

                // Eleven records are expected to hit the feature-limit message.
                ui.Open("管理番号\n" + string.Concat(Enumerable.Range(1, 11).Select(i => i + "\n")));
                ui.Click("btnOutput", Ui.Ok);
                Assert.StartsWith("機能制限|", ui.Messages.Last());
            }
        }
    }
}
