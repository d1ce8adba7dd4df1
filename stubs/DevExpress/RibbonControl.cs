// Stand-in for the DevExpress RibbonControl and its BarButtonItem, built on the WinForms
// TabControl: a ribbon page is a tab, a group a box of buttons. It holds only the members this
// project calls.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
    }

    public class BarButtonItem
    {
        public string Caption { get; set; }
        public event ItemClickEventHandler ItemClick;

        internal void OnItemClick()
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs());
        }
    }
}

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonPageGroupItemLinkCollection
    {
        private readonly Control owner;
        internal RibbonPageGroupItemLinkCollection(Control owner) { this.owner = owner; }

        // Each item shows as a button that raises its ItemClick.
        public void Add(BarButtonItem item)
        {
            Button button = new Button { Text = item.Caption, AutoSize = true };
            button.Click += (s, e) => item.OnItemClick();
            owner.Controls.Add(button);
        }
    }

    public class RibbonPageGroup : GroupBox
    {
        public RibbonPageGroup(string text)
        {
            FlowLayoutPanel items = new FlowLayoutPanel { Dock = DockStyle.Fill };
            Text = text;
            Dock = DockStyle.Left;
            Width = 360;
            Controls.Add(items);
            ItemLinks = new RibbonPageGroupItemLinkCollection(items);
        }

        public RibbonPageGroupItemLinkCollection ItemLinks { get; }
    }

    public class RibbonPage : TabPage
    {
        public RibbonPage(string text) : base(text) { }
        public ControlCollection Groups { get { return Controls; } }
    }

    public class RibbonControl : TabControl
    {
        public RibbonControl()
        {
            Dock = DockStyle.Top;
            Height = 90;
        }

        public TabPageCollection Pages { get { return TabPages; } }
    }
}
