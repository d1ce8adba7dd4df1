// Stand-in for the DevExpress TreeList, built on the WinForms TreeView. It holds only the members
// this project calls.
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList
{
    public class TreeList : TreeView
    {
        public TreeList()
        {
            NodesIterator = new TreeListNodesIterator(this);
        }

        public TreeListNodesIterator NodesIterator { get; }
        public TreeListNode FocusedNode { get { return (TreeListNode)SelectedNode; } }

        // Adds a node under the parent, or at the top for null, with nodeData as its data record.
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            TreeListNode node = new TreeListNode { DataRecord = nodeData };
            (parentNode == null ? Nodes : parentNode.Nodes).Add(node);
            return node;
        }

        public object GetDataRecordByNode(TreeListNode node)
        {
            return node.DataRecord;
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode : TreeNode
    {
        internal object DataRecord;

        public TreeList TreeList { get { return (TreeList)TreeView; } }

        // The tree has one column, whose value the node shows.
        public void SetValue(object columnID, object value)
        {
            Text = value.ToString();
        }

        public bool Expanded
        {
            get { return IsExpanded; }
            set
            {
                if (value)
                    Expand();
                else
                    Collapse();
            }
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes.Operations
{
    public abstract class TreeListOperation
    {
        public abstract void Execute(TreeListNode node);
    }

    // Runs an operation over every node of the tree, parents before their children.
    public class TreeListNodesIterator
    {
        private readonly TreeList tree;
        internal TreeListNodesIterator(TreeList tree) { this.tree = tree; }

        public void DoOperation(TreeListOperation operation)
        {
            DoOperation(tree.Nodes, operation);
        }

        private static void DoOperation(TreeNodeCollection nodes, TreeListOperation operation)
        {
            foreach (TreeListNode node in nodes)
            {
                operation.Execute(node);
                DoOperation(node.Nodes, operation);
            }
        }
    }
}
