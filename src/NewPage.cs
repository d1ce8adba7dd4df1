/*
 * Wraps one rich-edit control on its own tab page as a single open document. CreateNewPage must
 * run first, because it creates both the control and the tab, and most other members use them
 * without a null check. That method also sets page size, margins, font and view, and hooks the
 * change, autocorrect, popup-menu and invalid-format handlers. Text changes are passed on to every
 * Action registered through SetChangeEvent. Autocorrect turns straight quotes into curly ones and
 * double hyphens into an em dash, each behind its own flag. Loading and saving pick a document
 * format from the file extension via GLS.GetFileType.
 */
using System;
using System.IO;
using DevExpress.Utils.Menu;
using DevExpress.XtraRichEdit;
using DevExpress.XtraTab;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.Office.Utils;

namespace Judoom
{
    internal class NewPage
    {
        /// <summary>
        /// Multicast delegate that combines every Action passed to SetChangeEvent and is invoked on
        /// each text change of the control.
        /// </summary>
        private Action textChangeEvent; // So we can all other entities interested in our change
        private RichEditControl richEdit;
        private XtraTabPage tabPage;
        private string fileName;
        /// <summary>
        /// Both flags start true in the constructor, can only be written through the SmartQuotes
        /// and EmDashes properties, and are read in richEdit_AutoCorrect.
        /// </summary>
        private bool m_bSmartQuotes;
        private bool m_bHandleEmDashes;
        /// <summary>
        /// Defaults to print layout, and is applied both when the control is created and on every
        /// later set.
        /// </summary>
        private bool m_bPrintLayout = true;

        public RichEditControl RichEdit
        {
            get { return richEdit; }
        }

        public XtraTabPage TabPage
        {
            get { return tabPage; }
        }

        public bool SmartQuotes
        {
            set { m_bSmartQuotes = value; }
        }

        public bool EmDashes
        {
            set { m_bHandleEmDashes = value; }
        }

        public bool PrintLayout
        {
            get { return m_bPrintLayout; }
            set
            {
                m_bPrintLayout = value;

                // print view == true, draft view = false
                if (richEdit != null)
                {
                    // Before CreateNewPage runs the control is still null, so a set here only
                    // records the flag, and CreateNewPage applies it later.
                    richEdit.ActiveViewType = (value == true) ? RichEditViewType.PrintLayout : RichEditViewType.Simple;
                }
            }
        }

        public string FileName
        {
            get
            {
                return fileName;
            }

            set
            {
                fileName = value;
                // The tab caption is the bare name, so a value of C:\Docs\Chapter1.rtf shows
                // Chapter1. The tab page must already exist, so CreateNewPage has to run before
                // this.
                tabPage.Text = Path.GetFileNameWithoutExtension(fileName);
            }
        }

        /// <summary>
        /// The file name starts empty, so GetFileType returns FILE_OTHER and DoFileSave returns
        /// false until a name is set.
        /// </summary>
        public NewPage()
        {
            fileName = "";
            m_bSmartQuotes = true;
            m_bHandleEmDashes = true;
        }

        // Call this function to install our event handler
        public void SetChangeEvent(Action myEvent)
        {
            // Handlers accumulate through +=, so registering the same Action twice makes it run
            // twice per change.
            textChangeEvent += myEvent;
        }

        // Handle this text change event
        private void textChange(object sender, EventArgs e)
        {
            // Tell our clients
            textChangeEvent(); 
        }

        // Change the filename
        public void ChangeText(string sText)
        {
            // Changes only the caption, and fileName is left as it was.
            tabPage.Text = sText;
        }

        // Called by the parent application
        // during setup.
        public void CreateNewPage(XtraTabControl tabControl, RibbonControl ribbon, string sName, AppSettings settings)
        {
            // Create page
            richEdit = new RichEditControl();
            // sName becomes the caption of the newly added tab.
            tabPage = tabControl.TabPages.Add(sName);

            richEdit.Dispose();
            richEdit = new RichEditControl();
            // Only the first section is set up: A4 paper and a margin on every side of 100
            // hundredths of an inch, which is one inch converted to document units.
            richEdit.Document.Sections[0].Page.PaperKind = System.Drawing.Printing.PaperKind.A4;
            SectionMargins margins = richEdit.Document.Sections[0].Margins;
            margins.Right = Units.HundredthsOfInchToDocuments(100);
            margins.Left = Units.HundredthsOfInchToDocuments(100);
            margins.Bottom = Units.HundredthsOfInchToDocuments(100);
            margins.Top = Units.HundredthsOfInchToDocuments(100);

            // Reads the flag's current value, so a PrintLayout set before this call takes effect
            // here.
            richEdit.ActiveViewType = (m_bPrintLayout == true) ? RichEditViewType.PrintLayout : RichEditViewType.Simple;
            // Font face and size come from the passed settings.
            richEdit.Appearance.Text.Font = new System.Drawing.Font(settings.m_sDefaultFont, settings.m_nDefaultFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            richEdit.Appearance.Text.Options.UseFont = true;
            richEdit.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
            richEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            richEdit.Location = new System.Drawing.Point(0, 0);
            richEdit.MenuManager = ribbon;
            richEdit.Options.Behavior.ShowPopupMenu = DocumentCapability.Enabled;
            richEdit.Options.DocumentCapabilities.Bookmarks = DocumentCapability.Disabled;
            // RTF is the control's default save format, and bookmarks are switched off above.
            richEdit.Options.DocumentSaveOptions.CurrentFormat = DocumentFormat.Rtf;
            richEdit.Options.Fields.UseCurrentCultureDateTimeFormat = false;
            richEdit.Options.HorizontalRuler.Visibility = RichEditRulerVisibility.Hidden;
            richEdit.Options.MailMerge.KeepLastParagraph = false;
            richEdit.Options.VerticalRuler.Visibility = RichEditRulerVisibility.Hidden;
            richEdit.Size = new System.Drawing.Size(537, 366);
            richEdit.TabIndex = 0;
            richEdit.Views.SimpleView.Padding = new System.Windows.Forms.Padding(30, 20, 30, 20);
            richEdit.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            // The control's own create, open, save and save-as commands are disabled, and this
            // class provides DoFileLoad and DoFileSave instead.
            richEdit.Options.Behavior.CreateNew = DocumentCapability.Disabled;
            richEdit.Options.Behavior.Open = DocumentCapability.Disabled;
            richEdit.Options.Behavior.Save = DocumentCapability.Disabled;
            richEdit.Options.Behavior.SaveAs = DocumentCapability.Disabled;
            richEdit.PopupMenuShowing += new PopupMenuShowingEventHandler(editorMenuShow);
            richEdit.AutoCorrect += new AutoCorrectEventHandler(richEdit_AutoCorrect);
            richEdit.TextChanged += new EventHandler(textChange);
            richEdit.InvalidFormatException += new DevExpress.XtraRichEdit.RichEditInvalidFormatExceptionEventHandler(richEdit_InvalidFormatException);
            // Docked to fill, so the editor takes the whole tab page.
            tabPage.Controls.Add(richEdit);
        }

        // Don't need the whole darn menu
        private void editorMenuShow(object sender, PopupMenuShowingEventArgs e)
        {
            // Keeps only the first 16 items. Removal runs from the end down to index 16 so that
            // lower indexes never shift; for example, a menu of 20 items loses indexes 19 through
            // 16.
            if (e.Menu.Items.Count > 16)
            {
                for (int i = e.Menu.Items.Count - 1; i > 15; i--)
                {
                    e.Menu.Items.RemoveAt(i);
                }
            }
        }

        // Change the smart quote chars
        private void richEdit_AutoCorrect(object sender, DevExpress.XtraRichEdit.AutoCorrectEventArgs e)
        {
            AutoCorrectInfo info = e.AutoCorrectInfo;
            // The info is taken off the event first, so any path that returns without putting it
            // back applies no autocorrection.
            e.AutoCorrectInfo = null;

            // Something to check?
            if (info.Text.Length <= 0)
            {
                return;
            }

            // Is smartquotes okay?
            if (m_bSmartQuotes && info.Text[0] == '"')
            {
                // Defaults to an opening quote. The loop walks back one character at a time and
                // stops at the document start, a closing quote or a paragraph mark. Only an
                // unclosed opening quote found first turns this quote into a closing one. For
                // example, with “abc before the cursor, the walk passes c, b and a, reaches “
                // after 4 steps, and the typed quote becomes ”.
                string sReplace = "“";
                int nCount = 0;
                while (true)
                {
                    // Next char, or stop trying?
                    if (info.DecrementStartPosition() == false)
                    {
                        break;
                    }

                    // A char back we found
                    nCount++;

                    // Is it the replacement char?
                    if (info.Text[0] == '”')
                    {
                        break;
                    }

                    // Is this the start of the range we're checking?
                    if (info.Text[0] == '\r')
                    {
                        break;
                    }

                    // Is this a cue that we've got a start quote?
                    if (info.Text[0] == '“')
                    {
                        sReplace = "”";
                        break;
                    }
                }

                // Restore our cursor
                for (int i = 0; i < nCount; i++)
                {
                    // Moves the start forward by the same number of steps, so the replacement
                    // covers only the typed quote.
                    info.IncrementStartPosition();
                }

                // This is completely legit...
                info.ReplaceWith = sReplace;

                // Complete the event
                e.AutoCorrectInfo = info;
                return;
            }

            // The single quote counts, too
            if (m_bSmartQuotes && info.Text[0] == '\'')
            {
                // Defaults to a right single quote, as in don't. At the document start, or after a
                // space or paragraph mark, it becomes a left single quote instead, as in a word
                // typed after a space.
                string sReplace = "’";

                // Try to get the previous char
                if (info.DecrementStartPosition() == false)
                {
                    // Couldn't, we're at the beginning
                    sReplace = "‘";
                }
                else
                {
                    // See if it's a whitespace char
                    if (info.Text[0] == ' ' || info.Text[0] == '\r')
                    {
                        sReplace = "‘";
                    }

                    // Restore our cursor
                    info.IncrementStartPosition();
                }

                // This is completely legit...
                info.ReplaceWith = sReplace;

                // Complete the event
                e.AutoCorrectInfo = info;
                return;
            }

            // If the previous character is also a hyphen, the start stays one character back, so
            // the range spans both hyphens and -- becomes one em dash. Otherwise the info stays
            // null and the hyphen is left as typed.
            if (m_bHandleEmDashes && info.Text[0] == '-')
            {
                // This is completely legit...
                string sReplace = "—";

                if (info.DecrementStartPosition() == true && info.Text[0] == '-')
                {
                    info.ReplaceWith = sReplace;
                    e.AutoCorrectInfo = info;
                }
            }
        }
 
        // Call this when adding a new page and we have a filename
        public void DoFileLoad(string sFileName)
        {
            // Validate file type
            FILE_TYPE ft = GLS.GetFileType(sFileName);
            // An unrecognised extension is skipped without loading anything and without raising an
            // error.
            if (ft != FILE_TYPE.FILE_OTHER)
            {
                if (richEdit != null)
                {
                    // Any exception from loading goes to the caller.
                    try
                    {
                        // Support many file types
                        if (ft == FILE_TYPE.FILE_RTF)
                        {
                            richEdit.LoadDocument(sFileName, DocumentFormat.Rtf);
                        }
                        else if (ft == FILE_TYPE.FILE_DOCX)
                        {
                            richEdit.LoadDocument(sFileName, DocumentFormat.OpenXml);
                        }
                        else if (ft == FILE_TYPE.FILE_DOC)
                        {
                            richEdit.LoadDocument(sFileName, DocumentFormat.Doc);
                        }
                        else if (ft == FILE_TYPE.FILE_ODT)
                        {
                            richEdit.LoadDocument(sFileName, DocumentFormat.OpenDocument);
                        }
                        else if (ft == FILE_TYPE.FILE_TEXT)
                        {
                            richEdit.LoadDocument(sFileName, DocumentFormat.PlainText);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Delegate to caller
                        throw ex;
                    }
                }
            }
        }

        // Call this when saving a file
        public bool DoFileSave()
        {
            // The stored fileName decides the format, so a name with an unknown or missing
            // extension takes the else branch.
            FILE_TYPE ft = GLS.GetFileType(fileName);
            bool bResult = true;

            // A file type it cannot write, or any exception from saving, returns false and leaves
            // Modified set, so the document still counts as unsaved.
            try
            {
                // Support many file types
                if (ft == FILE_TYPE.FILE_RTF)
                {
                    richEdit.SaveDocument(fileName, DocumentFormat.Rtf);
                }
                else if (ft == FILE_TYPE.FILE_DOCX )
                {
                    richEdit.SaveDocument(fileName, DocumentFormat.OpenXml);
                }
                else if (ft == FILE_TYPE.FILE_DOC )
                {
                    richEdit.SaveDocument(fileName, DocumentFormat.Doc);
                }
                else if (ft == FILE_TYPE.FILE_ODT)
                {
                    richEdit.SaveDocument(fileName, DocumentFormat.OpenDocument);
                }
                else if (ft == FILE_TYPE.FILE_TEXT)
                {
                    richEdit.SaveDocument(fileName, DocumentFormat.PlainText);
                }
                else
                {
                    bResult = false;
                }
            }
            catch
            {
                bResult = false;
            }

            if (bResult == true)
            {
                // Modified is cleared only after a successful write, which marks the document as
                // saved.
                richEdit.Modified = false;
            }

            return bResult;
        }

        // Called if problems opening this file
        private void richEdit_InvalidFormatException(object sender, DevExpress.XtraRichEdit.RichEditInvalidFormatExceptionEventArgs e)
        {
            // Replaces the control's invalid-format report with a Doc97Exception that carries a
            // message meant for the user.
            throw new Doc97Exception("This file could not be opened. It may be an old format, password protected, or corrupt in some way.");
        }
    }
}
