/*
 * Builds the editor's main window from an AppSettings object, wires the ribbon's File buttons to
 * open and save document pages, fills a file panel from the documents folder and writes the
 * window's state back to the settings on close. Each open document is a NewPage kept in the pages
 * list, whose tab sits in tabControl; CurrentPage finds the page by the selected tab, and both
 * saving and the status counts work on that page. The panel's open folders go round through one
 * file: SaveState writes the expanded nodes and FillPanel reads them back at the next start.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Judoom
{
    /// <summary>
    /// The main window: the ribbon's file commands, the file panel on the left and a tab for each
    /// open document. It takes its place and state from the settings and saves them at close.
    /// </summary>
    internal class MainForm : Form
    {
        // In the order DefaultFileFilter counts them
        private const string fileFilter = "Rich text format (*.rtf)|*.rtf|Word document (*.docx)|*.docx|Word 97 document (*.doc)|*.doc|Open document (*.odt)|*.odt|Text file (*.txt)|*.txt";

        private AppSettings settings;
        private RibbonControl ribbon = new RibbonControl();
        private XtraTabControl tabControl = new XtraTabControl();
        private TreeList fileTree = new TreeList();
        private ToolStripStatusLabel statusText = new ToolStripStatusLabel();
        /// <summary>
        /// Each open page, whether untitled or loaded from a file. A page missing from this list
        /// cannot be found from its tab, so saving and the counts would skip it.
        /// </summary>
        private List<NewPage> pages = new List<NewPage>();

        public MainForm(AppSettings settings, string[] files)
        {
            this.settings = settings;
            Text = "Editor";
            StartPosition = FormStartPosition.Manual;
            // The normal-size rectangle is set before any maximising, so restoring the window from
            // maximised returns it to the saved size.
            Bounds = new Rectangle(settings.m_nLeft, settings.m_nTop, settings.m_nWidth, settings.m_nHeight);
            if (settings.m_bMaximised)
                WindowState = FormWindowState.Maximized;

            RibbonPageGroup group = new RibbonPageGroup("File");
            AddButton(group, "New", () => OpenPage(""));
            AddButton(group, "Open", OpenDocument);
            AddButton(group, "Save", () => SaveDocument(false));
            AddButton(group, "Save As", () => SaveDocument(true));
            RibbonPage ribbonPage = new RibbonPage("Home");
            ribbonPage.Groups.Add(group);
            ribbon.Pages.Add(ribbonPage);

            tabControl.Dock = DockStyle.Fill;
            tabControl.SelectedPageChanged += (s, e) => ShowCounts();
            fileTree.Dock = DockStyle.Left;
            fileTree.Width = settings.m_nPanelWidth;
            fileTree.Visible = settings.m_bShowFilePanel;
            fileTree.DoubleClick += (s, e) => OpenFromPanel();
            StatusStrip status = new StatusStrip();
            status.Items.Add(statusText);
            // Docked controls take their room last first: status line, ribbon, panel, then the tabs.
            Controls.AddRange(new Control[] { tabControl, new Splitter { Visible = fileTree.Visible }, fileTree, ribbon, status });
            // FillPanel runs after the tree is added to the form, and its restored expansion shows
            // even when the panel starts hidden.
            FillPanel();
            FormClosing += (s, e) => SaveState();

            // The documents on the command line, else the last one
            foreach (string file in files)
                OpenPage(Path.GetFullPath(file));
            // The last document reopens only when no files were given and it still exists; an
            // empty saved name fails File.Exists, so nothing opens.
            if (files.Length == 0 && settings.m_bOpenLastDocument && File.Exists(settings.m_sLastDoc))
                OpenPage(settings.m_sLastDoc);
            ShowCounts();
        }

        private void AddButton(RibbonPageGroup group, string caption, Action action)
        {
            BarButtonItem item = new BarButtonItem { Caption = caption };
            item.ItemClick += (s, e) => action();
            group.ItemLinks.Add(item);
        }

        // A page for the file, or an empty one for "". A file that cannot be loaded is reported
        // and its page dropped.
        private void OpenPage(string file)
        {
            NewPage page = new NewPage();
            page.SmartQuotes = settings.m_bSmartQuotes;
            page.EmDashes = settings.m_bEmDashHandler;
            page.PrintLayout = settings.m_bPrintLayout;
            page.CreateNewPage(tabControl, ribbon, "Untitled", settings);
            // The lambda holds this page, so an edit marks this page's caption even when another
            // tab is selected.
            page.SetChangeEvent(() => PageChanged(page));
            // The page is listed before loading, so a failed load must take it out of both the
            // list and the tab control.
            pages.Add(page);
            if (file != "")
            {
                try
                {
                    page.DoFileLoad(file);
                    // The name is set only after a good load; on failure the page and its tab are
                    // dropped.
                    page.FileName = file;
                }
                catch (Exception ex)
                {
                    tabControl.TabPages.Remove(page.TabPage);
                    pages.Remove(page);
                    MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            tabControl.SelectedTabPage = page.TabPage;
            ShowCounts();
        }

        private void OpenDocument()
        {
            OpenFileDialog dialog = new OpenFileDialog { Filter = fileFilter, InitialDirectory = settings.m_sRtfFilesFolder };
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                // The next Open dialog starts in the folder of this file.
                settings.m_sRtfFilesFolder = Path.GetDirectoryName(dialog.FileName);
                OpenPage(dialog.FileName);
            }
        }

        // Saves the current page; one with no file name, or Save As, asks for a name first.
        private void SaveDocument(bool saveAs)
        {
            NewPage page = CurrentPage();
            if (page == null)
                return;
            // An empty FileName marks a page that was never saved, as New creates it.
            if (saveAs || page.FileName == "")
            {
                SaveFileDialog dialog = new SaveFileDialog { Filter = fileFilter, FilterIndex = settings.DefaultFileFilter, DefaultExt = settings.DefaultFileExtension, InitialDirectory = settings.m_sSaveToFolder };
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                // The new name is kept even if the save below fails, so the next Save writes to
                // the same file without asking.
                page.FileName = dialog.FileName;
                settings.m_sSaveToFolder = Path.GetDirectoryName(dialog.FileName);
            }
            if (page.DoFileSave())
            {
                // The name shown again drops the unsaved mark.
                page.FileName = page.FileName;
            }
            else
            {
                // Marks the page unsaved again, so a failed save leaves the star on the caption.
                PageChanged(page);
                MessageBox.Show("The file was not saved: " + page.FileName, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // The change event: the caption shows that the page is unsaved, and the counts follow.
        private void PageChanged(NewPage page)
        {
            // The star is added once: "Untitled" becomes "Untitled*" and later edits keep it as it
            // is.
            if (!page.TabPage.Text.EndsWith("*"))
                page.ChangeText(page.TabPage.Text + "*");
            ShowCounts();
        }

        private NewPage CurrentPage()
        {
            // Null when no tab is selected or the selected tab belongs to no listed page.
            return pages.Find(p => p.TabPage == tabControl.SelectedTabPage);
        }

        private void ShowCounts()
        {
            NewPage page = CurrentPage();
            // With no page the counts come from the empty string.
            string text = (page == null) ? "" : page.RichEdit.Text;
            statusText.Text = String.Format("Words: {0}   Characters: {1}", GLS.WordCount(text), GLS.GetCharCount(text));
        }

        // The file panel: the folders and files under the documents folder, with the folders
        // that were open at the last close opened again.
        private void FillPanel()
        {
            string folder = GLS.GetOsFolder(OS_FOLDERS.MY_DOCS_JUDOOM);
            // Creates the folder on a first run, so GetDirectories below has a folder to read; an
            // existing folder is left as it is.
            Directory.CreateDirectory(folder);
            AddFolder(folder, null);
            ExpandedNodeOperations restore = new ExpandedNodeOperations(TREE_ACTION.ACTION_RESTORE);
            // Reads the list that SaveState writes to the same path, then expands the matching
            // nodes.
            GLS.LoadFile(restore.ExpandedList, settings.m_sWorkingFolder + GLS.m_sTree1);
            fileTree.NodesIterator.DoOperation(restore);
        }

        private void AddFolder(string folder, TreeListNode parent)
        {
            // Folders come before files, each sorted by full path, and each folder is filled depth
            // first, so the tree mirrors the disk.
            foreach (string sub in Directory.GetDirectories(folder).OrderBy(s => s))
                AddFolder(sub, AddNode(sub, Path.GetFileName(sub), parent));
            foreach (string file in Directory.GetFiles(folder).OrderBy(s => s))
                AddNode(file, settings.m_bFileExtensions ? Path.GetFileName(file) : Path.GetFileNameWithoutExtension(file), parent);
        }

        private TreeListNode AddNode(string path, string name, TreeListNode parent)
        {
            // The full path becomes the node's data record, which OpenFromPanel reads back.
            TreeListNode node = fileTree.AppendNode(path, parent);
            node.SetValue(0, name);
            return node;
        }

        // A document opens in a page; any other file in the program the system gives it.
        private void OpenFromPanel()
        {
            TreeListNode node = fileTree.FocusedNode;
            string path = (node == null) ? "" : (string)fileTree.GetDataRecordByNode(node);
            // A folder node, or a file deleted since the panel was filled, fails this test, so the
            // double-click does nothing.
            if (!File.Exists(path))
                return;
            // Files with a known document extension open in an editor tab instead of another
            // program.
            if (GLS.GetFileType(path) != FILE_TYPE.FILE_OTHER)
            {
                OpenPage(path);
                return;
            }
            try
            {
                GLS.OpenFileInApp(path);
            }
            catch (Exception ex)
            {
                // No program opens this kind of file.
                MessageBox.Show(ex.Message + ": " + path, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void SaveState()
        {
            // When the window is maximised or minimised, RestoreBounds holds its normal size,
            // which the constructor needs to restore it.
            Rectangle bounds = (WindowState == FormWindowState.Normal) ? Bounds : RestoreBounds;
            settings.m_nLeft = bounds.Left;
            settings.m_nTop = bounds.Top;
            settings.m_nWidth = bounds.Width;
            settings.m_nHeight = bounds.Height;
            settings.m_bMaximised = WindowState == FormWindowState.Maximized;
            settings.m_nPanelWidth = fileTree.Width;
            NewPage page = CurrentPage();
            // An untitled page stores an empty name, which reopens nothing at the next start.
            settings.m_sLastDoc = (page == null) ? "" : page.FileName;
            ExpandedNodeOperations save = new ExpandedNodeOperations(TREE_ACTION.ACTION_SAVE);
            // The iterator visits parents before their children, collecting the state of the
            // expanded folders.
            fileTree.NodesIterator.DoOperation(save);
            GLS.WriteFile(save.ExpandedList, settings.m_sWorkingFolder + GLS.m_sTree1);
            // The tree file and the panel width are written before the settings themselves are
            // saved.
            settings.SaveSettings();
        }
    }
}
