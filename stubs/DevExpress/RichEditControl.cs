// Stand-in for the DevExpress RichEditControl, built on the WinForms RichTextBox. It holds only
// the types and members this project calls; page setup, rulers and views are kept as values,
// since no page renderer is rebuilt.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit
{
    public enum RichEditViewType { Simple, PrintLayout }
    public enum DocumentCapability { Enabled, Disabled }
    public enum DocumentFormat { Rtf, OpenXml, Doc, OpenDocument, PlainText }
    public enum RichEditRulerVisibility { Hidden }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
    public delegate void AutoCorrectEventHandler(object sender, AutoCorrectEventArgs e);
    public delegate void RichEditInvalidFormatExceptionEventHandler(object sender, RichEditInvalidFormatExceptionEventArgs e);

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(DXPopupMenu menu) { Menu = menu; }
        public DXPopupMenu Menu { get; }
    }

    public class AutoCorrectEventArgs : EventArgs
    {
        public AutoCorrectInfo AutoCorrectInfo { get; set; }
    }

    /// <summary>
    /// These event arguments carry nothing in this stub, unlike DevExpress, whose
    /// RichEditInvalidFormatExceptionEventArgs expose the Exception that stopped the load.
    /// </summary>
    public class RichEditInvalidFormatExceptionEventArgs : EventArgs
    {
    }

    // The typed character with the text before the caret; Text starts at the start position,
    // which begins at the typed character.
    public class AutoCorrectInfo
    {
        private readonly string text;

        internal AutoCorrectInfo(string text)
        {
            this.text = text;
            Start = text.Length - 1;
        }

        internal int Start { get; private set; }
        public string Text { get { return text.Substring(Start); } }
        public string ReplaceWith { get; set; }

        public bool DecrementStartPosition()
        {
            if (Start == 0)
                return false;
            Start--;
            return true;
        }

        public bool IncrementStartPosition()
        {
            if (Start == text.Length - 1)
                return false;
            Start++;
            return true;
        }
    }

    public class AppearanceOptions { public bool UseFont; }

    public class AppearanceObject
    {
        private readonly Control owner;
        internal AppearanceObject(Control owner) { this.owner = owner; }
        public readonly AppearanceOptions Options = new AppearanceOptions();
        public Font Font { set { owner.Font = value; } }
    }

    public class RichEditAppearance
    {
        internal RichEditAppearance(Control owner) { Text = new AppearanceObject(owner); }
        public AppearanceObject Text { get; }
    }

    public class RichEditBehaviorOptions { public DocumentCapability ShowPopupMenu, CreateNew, Open, Save, SaveAs; }
    public class DocumentCapabilitiesOptions { public DocumentCapability Bookmarks; }
    public class DocumentSaveOptions { public DocumentFormat CurrentFormat; }
    public class FieldOptions { public bool UseCurrentCultureDateTimeFormat; }
    public class RulerOptions { public RichEditRulerVisibility Visibility; }
    public class MailMergeOptions { public bool KeepLastParagraph; }

    public class RichEditControlOptions
    {
        public readonly RichEditBehaviorOptions Behavior = new RichEditBehaviorOptions();
        public readonly DocumentCapabilitiesOptions DocumentCapabilities = new DocumentCapabilitiesOptions();
        public readonly DocumentSaveOptions DocumentSaveOptions = new DocumentSaveOptions();
        public readonly FieldOptions Fields = new FieldOptions();
        public readonly RulerOptions HorizontalRuler = new RulerOptions();
        public readonly RulerOptions VerticalRuler = new RulerOptions();
        public readonly MailMergeOptions MailMerge = new MailMergeOptions();
    }

    public class SimpleView { public Padding Padding; }
    public class RichEditViews { public readonly SimpleView SimpleView = new SimpleView(); }

    public class RichEditControl : RichTextBox
    {
        public RichEditControl()
        {
            Appearance = new RichEditAppearance(this);
        }

        public Document Document { get; } = new Document();
        public RichEditViewType ActiveViewType { get; set; }
        public RichEditAppearance Appearance { get; }
        public object MenuManager { get; set; }
        public RichEditControlOptions Options { get; } = new RichEditControlOptions();
        public RichEditViews Views { get; } = new RichEditViews();

        public new BorderStyles BorderStyle
        {
            set { base.BorderStyle = (value == BorderStyles.NoBorder) ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }

        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event AutoCorrectEventHandler AutoCorrect;
        public event RichEditInvalidFormatExceptionEventHandler InvalidFormatException;

        // A file that its format's reader cannot read raises InvalidFormatException and loads
        // nothing; what the handler throws leaves this method.
        public void LoadDocument(string fileName, DocumentFormat format)
        {
            string text;
            try
            {
                text = DocumentFiles.Read(fileName, format);
            }
            catch (Exception)
            {
                InvalidFormatException?.Invoke(this, new RichEditInvalidFormatExceptionEventArgs());
                return;
            }
            if (format == DocumentFormat.Rtf || format == DocumentFormat.Doc)
                Rtf = text;
            else
                Text = text;
            Modified = false;
        }

        public void SaveDocument(string fileName, DocumentFormat format)
        {
            DocumentFiles.Write(fileName, format, (format == DocumentFormat.Rtf || format == DocumentFormat.Doc) ? DocumentFiles.RepairMonoRtf(Rtf, Text) : Text);
        }

        // Each typed character goes through the AutoCorrect handlers, which may replace it and
        // the text before it. Paragraph ends read as \r there, as in the editor's document.
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled || char.IsControl(e.KeyChar) || AutoCorrect == null)
                return;
            AutoCorrectEventArgs args = new AutoCorrectEventArgs { AutoCorrectInfo = new AutoCorrectInfo(Text.Substring(0, SelectionStart).Replace('\n', '\r') + e.KeyChar) };
            AutoCorrect(this, args);
            AutoCorrectInfo info = args.AutoCorrectInfo;
            if (info != null && info.ReplaceWith != null)
            {
                Select(info.Start, SelectionStart + SelectionLength - info.Start);
                SelectedText = info.ReplaceWith;
                e.Handled = true;
            }
        }

        // Mono's RichTextBox puts its own RTF on the clipboard, which spoils characters above
        // U+00FF, so pasting takes the clipboard's text.
        private void PasteText()
        {
            Paste(DataFormats.GetFormat(DataFormats.UnicodeText));
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData != (Keys.Control | Keys.V))
                return base.ProcessCmdKey(ref msg, keyData);
            PasteText();
            return true;
        }

        // A right click builds the menu of the editor's commands, lets PopupMenuShowing trim it,
        // and shows what is left.
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Right || Options.Behavior.ShowPopupMenu == DocumentCapability.Disabled)
                return;
            // Only these six commands are offered here. The DevExpress popup menu also carries
            // formatting commands such as Font and Paragraph.
            DXPopupMenu menu = new DXPopupMenu();
            menu.Items.Add(new DXMenuItem("Undo", (s, a) => Undo()));
            menu.Items.Add(new DXMenuItem("Cut", (s, a) => Cut()));
            menu.Items.Add(new DXMenuItem("Copy", (s, a) => Copy()));
            menu.Items.Add(new DXMenuItem("Paste", (s, a) => PasteText()));
            menu.Items.Add(new DXMenuItem("Delete", (s, a) => SelectedText = ""));
            menu.Items.Add(new DXMenuItem("Select All", (s, a) => SelectAll()));
            PopupMenuShowing?.Invoke(this, new PopupMenuShowingEventArgs(menu));
            ContextMenuStrip strip = new ContextMenuStrip();
            foreach (DXMenuItem item in menu.Items)
                strip.Items.Add(item.Caption, null, item.Click);
            strip.Show(this, e.Location);
        }
    }
}

namespace DevExpress.XtraRichEdit.API.Native
{
    public class SectionPage { public PaperKind PaperKind; }
    public class SectionMargins { public float Left, Right, Top, Bottom; }

    public class Section
    {
        public readonly SectionPage Page = new SectionPage();
        public readonly SectionMargins Margins = new SectionMargins();
    }

    public class Document
    {
        public readonly List<Section> Sections = new List<Section> { new Section() };
    }
}

namespace DevExpress.Office.Utils
{
    public static class Units
    {
        // The document unit is 1/300 inch.
        public static int HundredthsOfInchToDocuments(int value)
        {
            return value * 3;
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { NoBorder, Flat }
}

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem(string caption, EventHandler click)
        {
            Caption = caption;
            Click = click;
        }

        public string Caption { get; }
        public EventHandler Click { get; }
    }

    public class DXPopupMenu
    {
        public readonly List<DXMenuItem> Items = new List<DXMenuItem>();
    }
}
