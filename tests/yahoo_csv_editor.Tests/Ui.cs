// テスト用ヘルパー：Program と同じようにメイン画面を作って表示し、開いたダイアログに利用者のように答える
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace yahoo_csv_editor.Tests
{
    /// <summary>
    /// Tests marked with this collection run one at a time, because each Ui changes the current
    /// directory and answers whatever modal form is open.
    /// </summary>
    [CollectionDefinition("ui", DisableParallelization = true)]
    public class UiCollection { }

    public sealed class Ui : IDisposable
    {
        public static readonly Encoding Sjis = Encoding.GetEncoding("shift_jis");
        public readonly frmMain Main;
        public readonly List<string> Messages = new List<string>();      // 表示されたメッセージ（タイトル|本文）
        /// <summary>
        /// Answers are used strictly in the order they were queued, one per newly seen modal form.
        /// </summary>
        readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();
        /// <summary>
        /// Remembers each form already handled, so a dialog still open on a later tick is not
        /// answered twice.
        /// </summary>
        readonly HashSet<Form> answered = new HashSet<Form>();
        readonly List<string> unexpected = new List<string>();
        /// <summary>
        /// A WinForms timer ticks through the UI message loop, so it keeps firing while a modal
        /// dialog runs its own loop inside the tested action.
        /// </summary>
        readonly Timer timer = new Timer { Interval = 50 };

        public Ui()
        {
            // Makes relative paths such as file/preview.html resolve in the test output folder.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            timer.Tick += (s, e) => Answer();
            // The timer starts before the window is built, so any dialog raised during
            // construction is caught as unexpected.
            timer.Start();
            Main = new frmMain();
            Main.Show();
            Application.DoEvents();
            Assert.Empty(unexpected);
        }

        // モーダルダイアログに順番に答える。予定外のダイアログは記録して閉じる
        void Answer()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                // Add both tests and records the form, so only visible modal forms not seen before
                // get an answer.
                if (!form.Modal || !form.Visible || !answered.Add(form)) continue;
                // Message boxes are recognised by a private msgbox_text field; only those are
                // logged as "title|text".
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                if (text != null) Messages.Add(form.Text + "|" + text.GetValue(form));
                // With no answer queued, the form is recorded as unexpected and cancelled, so the
                // test fails instead of hanging.
                if (answers.Count > 0) answers.Dequeue()(form);
                else { unexpected.Add(form.Text + "|" + text?.GetValue(form)); form.DialogResult = DialogResult.Cancel; }
            }
        }

        public T Get<T>(string name) => Get<T>(Main, name);

        /// <summary>
        /// Looks up instance fields only, public or not; an unknown name makes GetField return null
        /// and GetValue throw.
        /// </summary>
        public T Get<T>(object obj, string name) =>
            (T)obj.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(obj);

        public System.Data.DataTable Table => Get<System.Data.DataTable>("tblField");

        // ボタンを押し、表示されるダイアログに steps で答える
        public void Click(string button, params Action<Form>[] steps) => Do(() => Get<Button>(button).PerformClick(), steps);

        public void Do(Action action, params Action<Form>[] steps)
        {
            foreach (Action<Form> step in steps) answers.Enqueue(step);
            // The action may block inside a modal dialog until the timer answers it.
            action();
            Application.DoEvents();
            // After one more message pump, every queued answer must have been used and no extra
            // dialog may have appeared.
            Assert.Empty(unexpected);
            Assert.Empty(answers);
        }

        public static Action<Form> Reply(DialogResult result) => form => form.DialogResult = result;
        public static readonly Action<Form> Yes = Reply(DialogResult.Yes), No = Reply(DialogResult.No), Ok = Reply(DialogResult.OK);

        // ファイルダイアログ：ファイル名欄にパス（複数なら "a" "b"）を入れて確定する。
        // 画像のサムネイル作成が終わるまで待ってから押す（途中で閉じるとMonoのダイアログが止まる）
        public static Action<Form> File(string path) => form =>
        {
            form.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            for (DateTime end = DateTime.Now.AddSeconds(1); DateTime.Now < end; System.Threading.Thread.Sleep(10)) Application.DoEvents();
            ((Button)form.AcceptButton).PerformClick();
        };

        public static Action<Form> Dialog<T>(Action<T> fill) where T : Form => form => fill((T)form);

        public void ClickIn(Form form, string button) => Get<Button>(form, button).PerformClick();

        // 管理番号の入力画面で number を確定する
        public Action<Form> KanriNo(string number) => Dialog<frmInputID>(f => { f.rtxKanriNo.Text = number; ClickIn(f, "btnOK"); });

        // Shift_JISのYACファイルを一時フォルダに作り、開くボタンで読み込む（steps は保存の確認への答え）
        public string Open(string text, params Action<Form>[] steps)
        {
            // A fresh folder per call keeps files from different opens apart and gives a place to
            // save next to the opened file.
            string folder = Path.Combine(Path.GetTempPath(), "yac" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "data.yac");
            System.IO.File.WriteAllText(path, text, Sjis);
            // The given steps answer any save prompt that comes before the file dialog.
            Click("btnOpen", steps.Concat(new[] { File(path) }).ToArray());
            return path;
        }

        public void Dispose()
        {
            timer.Dispose();
            // Disposes every open form, the main window included, so the next test starts with
            // none open.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                form.Dispose();
            }
        }
    }
}
