/*
 * Records and later restores which tree list nodes are expanded, identifying each node by the text
 * of its data record.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace Judoom
{
  class ExpandedNodeOperations : TreeListOperation
  {
    // ------------------------------------------------------------------------
    TREE_ACTION action;
    List<string> list = new List<string>();
    public List<string> ExpandedList { get => list; set => list = value; }

    public ExpandedNodeOperations(TREE_ACTION action)
    {
      this.action = action;
    }

    public override void Execute(TreeListNode node)
    {
      // In save mode, the record text of each expanded node is added to the list; any other action
      // expands the nodes whose record text is already in it.
      if (action == TREE_ACTION.ACTION_SAVE)
      {
        if (node.Expanded)
        {
          object data = node.TreeList.GetDataRecordByNode(node);
          if (data != null)
            list.Add(data.ToString());
        }
      }
      else
      {
        object data = node.TreeList.GetDataRecordByNode(node);
        // Nodes whose records print the same text are treated alike, and nodes that are not listed
        // are left unchanged rather than collapsed.
        if (data != null && list.IndexOf(data.ToString()) != -1)
          node.Expanded = true;
      }
    }
  }
} // end of namespace
