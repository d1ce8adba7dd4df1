/*
 * Tests NewPage, which owns one editor page. They cover saving and reloading each supported
 * format, reading DOCX and ODT files made by other tools, what happens with unreadable files,
 * unknown extensions and missing names, the typing corrections for quotes and dashes, and the
 * trimming of the popup menu. Keys are fed in as window character messages, so the editor's own
 * key handling and its AutoCorrect handlers run as they do for real typing. Every test makes a
 * separate page and uses new, randomly named files in the temp folder.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraRichEdit;
using DevExpress.XtraTab;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;
using Xunit;

namespace Judoom.Tests
{
    public class NewPageTests
    {
        /// <summary>
        /// The text mixes curly quotes, an em dash, an é and a paragraph break, so every format's
        /// round trip must keep characters above U+00FF and the line break.
        /// </summary>
        private const string Quoted = "He said \u201chi\u201d \u2014 \u2018ok\u2019 caf\u00e9 9f\nNext paragraph";

        // As the program makes a page: settings first, then CreateNewPage and SetChangeEvent.
        private static NewPage CreatePage(bool corrections = true)
        {
            // The correction switches are set before CreateNewPage.
            NewPage page = new NewPage { SmartQuotes = corrections, EmDashes = corrections };
            page.CreateNewPage(new XtraTabControl(), new RibbonControl(), "Document", new AppSettings());
            page.SetChangeEvent(() => { });
            return page;
        }

        private static string NewFile(string extension)
        {
            // Only a path is made here. The file does not exist until a test writes it.
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + extension);
        }

        // Typing: each character arrives as the window message a key press sends.
        private static void Type(RichEditControl edit, string keys)
        {
            MethodInfo wndProc = typeof(RichTextBox).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (char c in keys)
                wndProc.Invoke(edit, new object[] { Message.Create(edit.Handle, 0x0102, (IntPtr)c, IntPtr.Zero) });
        }

        [Theory]
        [InlineData(".rtf")]
        [InlineData(".docx")]
        [InlineData(".doc")]
        [InlineData(".odt")]
        [InlineData(".txt")]
        public void SavedDocumentLoadsBackAsItWas(string extension)
        {
            NewPage saved = CreatePage();
            saved.FileName = NewFile(extension);
            saved.RichEdit.Text = Quoted;
            Assert.True(saved.DoFileSave());

            NewPage loaded = CreatePage();
            loaded.DoFileLoad(saved.FileName);
            Assert.Equal(Quoted, loaded.RichEdit.Text);
            // A freshly loaded document must not count as modified.
            Assert.False(loaded.RichEdit.Modified);
        }

        [Fact]
        public void DocumentsMadeElsewhereLoadTheirParagraphs()
        {
            string docx = NewFile(".docx");
            using (WordprocessingDocument doc = WordprocessingDocument.Create(docx, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
                doc.AddMainDocumentPart().Document = new W.Document(new W.Body(
                    new W.Paragraph(new W.Run(new W.Text("One"))), new W.Paragraph(new W.Run(new W.Text("Two")))));
            string odt = NewFile(".odt");
            using (ZipArchive zip = new ZipArchive(File.Create(odt), ZipArchiveMode.Create))
            using (StreamWriter writer = new StreamWriter(zip.CreateEntry("content.xml").Open()))
                writer.Write("<office:document-content xmlns:office='urn:oasis:names:tc:opendocument:xmlns:office:1.0' " +
                    "xmlns:text='urn:oasis:names:tc:opendocument:xmlns:text:1.0'><office:body><office:text>" +
                    "<text:h>Title</text:h><text:p>One <text:span>a</text:span></text:p><text:p>Two</text:p></office:text></office:body></office:document-content>");

            NewPage page = CreatePage();
            page.DoFileLoad(docx);
            Assert.Equal("One\nTwo", page.RichEdit.Text);
            // The second load replaces the first document's text rather than adding to it.
            page.DoFileLoad(odt);
            Assert.Equal("One a\nTwo", page.RichEdit.Text);
        }

        [Theory]
        [InlineData(".rtf", new byte[] { 0x50, 0x4b, 0x03, 0x04 })]
        [InlineData(".docx", new byte[] { 0x7b, 0x5c, 0x72, 0x74, 0x66 })]
        [InlineData(".doc", new byte[] { 0xd0, 0xcf, 0x11, 0xe0, 0xa1, 0xb1, 0x1a, 0xe1, 0, 0, 0, 0 })]
        public void UnreadableDocumentThrowsDoc97Exception(string extension, byte[] content)
        {
            string file = NewFile(extension);
            File.WriteAllBytes(file, content);
            NewPage page = CreatePage();
            page.RichEdit.Text = "kept";

            // The load must throw Doc97Exception and leave the earlier text in place, so a failed
            // load does not touch the page.
            Doc97Exception error = Assert.Throws<Doc97Exception>(() => page.DoFileLoad(file));
            Assert.StartsWith("This file could not be opened.", error.Message);
            Assert.Equal("kept", page.RichEdit.Text);
        }

        [Fact]
        public void UnknownExtensionLoadsNothing()
        {
            string file = NewFile(".pdf");
            File.WriteAllText(file, "text");
            NewPage page = CreatePage();
            page.DoFileLoad(file);
            // A .pdf is not read, and the new page's text stays empty.
            Assert.Equal("", page.RichEdit.Text);
        }

        [Fact]
        public void WithNoNameOrAnUnknownExtensionSaveFailsAndTheEditsStayUnsaved()
        {
            NewPage page = CreatePage();
            // The text is typed rather than set, so the page is modified when the saves are tried.
            // The asserts show that neither failed save clears Modified or creates the file.
            Type(page.RichEdit, "text");
            Assert.False(page.DoFileSave());
            page.FileName = NewFile(".pdf");
            Assert.False(page.DoFileSave());
            Assert.False(File.Exists(page.FileName));
            Assert.True(page.RichEdit.Modified);
        }

        [Fact]
        public void TypingGetsSmartQuotesAndEmDashes()
        {
            NewPage page = CreatePage();
            // The typed "\r" is Enter and reads back as "\n". A quote at the start of a word or
            // line becomes an opening mark, and a quote after a letter, as in don't, becomes a
            // closing mark. "--" becomes "—".
            Type(page.RichEdit, "he said \"hi\" -- don't\r'a' \"b\"");
            Assert.Equal("he said \u201chi\u201d \u2014 don\u2019t\n\u2018a\u2019 \u201cb\u201d", page.RichEdit.Text);
            Assert.True(page.RichEdit.Modified);
        }

        [Fact]
        public void WithoutCorrectionsTypingStaysAsTyped()
        {
            NewPage page = CreatePage(false);
            Type(page.RichEdit, "he said \"hi\" -- don't");
            Assert.Equal("he said \"hi\" -- don't", page.RichEdit.Text);
        }

        [Fact]
        public void MenuKeepsItsFirstSixteenItems()
        {
            NewPage page = CreatePage();
            DXPopupMenu menu = new DXPopupMenu();
            for (int i = 0; i < 20; i++)
                menu.Items.Add(new DXMenuItem(i.ToString(), null));
            // A field-like event keeps its handlers in a private field of the same name, so
            // reading that field gives the handler NewPage attached, which can then be called
            // directly.
            var showing = (PopupMenuShowingEventHandler)typeof(RichEditControl)
                .GetField("PopupMenuShowing", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page.RichEdit);
            showing(page.RichEdit, new PopupMenuShowingEventArgs(menu));
            // Of the 20 items, the first 16 stay in their order, so the last one kept is captioned
            // "15".
            Assert.Equal(16, menu.Items.Count);
            Assert.Equal("15", menu.Items[15].Caption);
        }
    }
}
