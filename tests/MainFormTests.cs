/*
 * End-to-end tests that build the main window through Program.CreateMainWindow, passing document
 * paths as command-line arguments, then show it and inspect its controls by type. Documents are
 * written into the OS folder that GLS gives for MY_DOCS_JUDOOM. Each test calls Reset first, so no
 * settings or saved tree from another test changes what opens. Some tests close the window and
 * start it again, so state that is saved on close and read on start is checked too.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraRichEdit;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using Xunit;

namespace Judoom.Tests
{
    [Collection("Settings")]
    public class MainFormTests
    {
        /// <summary>
        /// File names are appended to this path directly with +.
        /// </summary>
        private static readonly string documents = GLS.GetOsFolder(OS_FOLDERS.MY_DOCS_JUDOOM);

        // No settings and no saved tree from an earlier start
        private static void Reset()
        {
            string working = new AppSettings().m_sWorkingFolder;
            File.Delete(working + GLS.m_sSettingsFile);
            // m_sTree1 is deleted along with the settings, so the panel's expanded folders from an
            // earlier start are not restored either.
            File.Delete(working + GLS.m_sTree1);
        }

        private static MainForm Start(params string[] args)
        {
            MainForm form = Program.CreateMainWindow(args);
            // Show creates the window handles and raises Load, as a real start does, before the
            // test looks at the controls.
            form.Show();
            return form;
        }

        private static string Document(string name, string text)
        {
            Directory.CreateDirectory(documents);
            File.WriteAllText(documents + name, text);
            return Path.GetFullPath(documents + name);
        }

        private static List<T> Find<T>(Control root) where T : Control
        {
            // The search goes depth first: a control's own children of type T come first, then
            // each child's subtree. The [0] indexes in the tests rely on that order.
            List<T> found = root.Controls.OfType<T>().ToList();
            foreach (Control child in root.Controls)
                found.AddRange(Find<T>(child));
            return found;
        }

        private static string[] Texts(MainForm form)
        {
            return Find<RichEditControl>(form).Select(e => e.Text).ToArray();
        }

        private static TabControl.TabPageCollection Pages(MainForm form)
        {
            // The cast reaches the base TabControl's pages, because XtraTabControl hides TabPages
            // behind its own collection, which cannot be enumerated.
            return ((TabControl)Find<XtraTabControl>(form)[0]).TabPages;
        }

        [Fact]
        public void StartedWithTwoDocumentsEachHasAPage()
        {
            Reset();
            MainForm form = Start(Document("one.txt", "alpha"), Document("two.rtf", "{\\rtf1 beta}"));
            // The RTF file's content "{\rtf1 beta}" shows as "beta", and each page is captioned
            // with its file name without the extension.
            Assert.Equal(new[] { "alpha", "beta" }, Texts(form));
            Assert.Equal(new[] { "one", "two" }, Pages(form).Cast<TabPage>().Select(p => p.Text));
            form.Close();
        }

        [Fact]
        public void SaveAfterAnEditWritesTheFileAndClearsTheUnsavedMark()
        {
            Reset();
            string file = Document("edit.txt", "first");
            MainForm form = Start(file);
            TabPage page = Pages(form)[0];
            // Setting the text counts as an edit and adds "*" to the caption. "first
            // words\nsecond" has 3 words and 18 characters, and dropping the line break gives 17.
            Find<RichEditControl>(form)[0].Text = "first words\nsecond";
            Assert.Equal("edit*", page.Text);
            Assert.Equal("Words: 3   Characters: 17", Find<StatusStrip>(form)[0].Items[0].Text);

            Find<Button>(form).First(b => b.Text == "Save").PerformClick();
            // The saved file holds the text exactly as set, with its "\n".
            Assert.Equal("first words\nsecond", File.ReadAllText(file));
            Assert.Equal("edit", page.Text);
            form.Close();
        }

        [Fact]
        public void StartingAgainBringsBackTheBoundsTheLastDocumentAndTheOpenFolders()
        {
            Reset();
            // Kept gets a subfolder so that its node has something to expand. Shut is left closed,
            // so the second start must restore only the one folder that was opened.
            Directory.CreateDirectory(documents + "Kept/Inner");
            Directory.CreateDirectory(documents + "Shut");
            MainForm form = Start(Document("last.txt", "last"));
            // The bounds and the expanded node are changed before Close, because the check after
            // the restart depends on them being stored at that point.
            form.Bounds = new Rectangle(30, 40, 700, 500);
            TreeList tree = Find<TreeList>(form)[0];
            tree.Nodes.Cast<TreeNode>().First(n => n.Text == "Kept").Expand();
            form.Close();

            // No path is passed on this start, so the document that appears can only be the last
            // document, reopened from the saved settings.
            form = Start();
            tree = Find<TreeList>(form)[0];
            Assert.Equal(new Rectangle(30, 40, 700, 500), form.Bounds);
            Assert.Equal(new[] { "last" }, Texts(form));
            Assert.True(tree.Nodes.Cast<TreeNode>().First(n => n.Text == "Kept").IsExpanded);
            Assert.False(tree.Nodes.Cast<TreeNode>().First(n => n.Text == "Shut").IsExpanded);
            form.Close();
        }

        [Fact]
        public void BrokenDocumentGivesItsMessageAndNoPage()
        {
            Reset();
            string file = Document("broken.docx", "not a zip");
            string message = null;
            // The message box is closed from its own message loop, and its text kept.
            Timer timer = new Timer { Interval = 100 };
            // The timer's ticks are handled inside the message box's modal loop. They find the
            // open message box form by its type name, read its text from a private field, and
            // close it, so that Start can return.
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
                {
                    message = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                    box.Close();
                }
            };
            timer.Start();
            MainForm form = Start(file);
            // By the time Start returns, the box has been closed, so the timer is no longer
            // needed.
            timer.Dispose();

            Assert.StartsWith("This file could not be opened.", message);
            Assert.Empty(Texts(form));
            form.Close();
        }

        [Fact]
        public void DoubleClickInThePanelOpensADocument()
        {
            Reset();
            Document("panel.txt", "from the panel");
            MainForm form = Start();
            TreeList tree = Find<TreeList>(form)[0];
            // The node is selected before the double click, so the double click acts on the
            // "panel" document. OnDoubleClick is protected, so it is called by reflection.
            tree.SelectedNode = tree.Nodes.Cast<TreeNode>().First(n => n.Text == "panel");
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { EventArgs.Empty });
            Assert.Equal(new[] { "from the panel" }, Texts(form));
            form.Close();
        }
    }
}
