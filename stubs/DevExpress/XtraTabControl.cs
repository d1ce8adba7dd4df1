// Stand-in for the DevExpress XtraTabControl, built on the WinForms TabControl. It holds only the
// members this project calls.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    /// <summary>
    /// These arguments carry no pages in this stub, unlike DevExpress, whose
    /// TabPageChangedEventArgs give the new Page and the PrevPage.
    /// </summary>
    public class TabPageChangedEventArgs : EventArgs
    {
    }

    public class XtraTabPage : TabPage
    {
    }

    public class XtraTabPageCollection
    {
        private readonly TabControl owner;
        internal XtraTabPageCollection(TabControl owner) { this.owner = owner; }

        // Adds a page with the caption and hands it back.
        public XtraTabPage Add(string text)
        {
            XtraTabPage page = new XtraTabPage { Text = text };
            owner.TabPages.Add(page);
            return page;
        }

        public void Remove(XtraTabPage page)
        {
            owner.TabPages.Remove(page);
        }
    }

    public class XtraTabControl : TabControl
    {
        public XtraTabControl()
        {
            TabPages = new XtraTabPageCollection(this);
        }

        public new XtraTabPageCollection TabPages { get; }
        public event TabPageChangedEventHandler SelectedPageChanged;

        public XtraTabPage SelectedTabPage
        {
            get { return (XtraTabPage)SelectedTab; }
            set { SelectedTab = value; }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs());
        }
    }
}
