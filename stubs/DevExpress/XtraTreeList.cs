// Stand-in for the DevExpress tree list: a WinForms TreeView whose first column is the node text, with the
// node, focus, hit-test and custom-draw members the controls library calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public enum ScrollVisibility
    {
        Never,
        Auto
    }

    public enum HitInfoType
    {
        None,
        Cell
    }

    /// <summary>What lies under a point of the tree.</summary>
    public class TreeListHitInfo
    {
        public HitInfoType HitInfoType { get; internal set; }

        public TreeListNode Node { get; internal set; }
    }

    public class FocusedNodeChangedEventArgs : EventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode node)
        {
            Node = node;
        }

        public TreeListNode Node { get; private set; }
    }

    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class CustomDrawNodeCellEventArgs : EventArgs
    {
        public CustomDrawNodeCellEventArgs(TreeListNode node, Graphics graphics, Rectangle bounds)
        {
            Node = node;
            Graphics = graphics;
            Bounds = bounds;
        }

        public TreeListNode Node { get; private set; }

        public Graphics Graphics { get; private set; }

        public Rectangle Bounds { get; private set; }
    }

    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);

    public class TreeListColumnCollection : List<TreeListColumn>
    {
    }

    public class TreeListOptionsBehavior
    {
        private readonly TreeView _tree;

        internal TreeListOptionsBehavior(TreeView tree)
        {
            _tree = tree;
        }

        public bool Editable
        {
            get { return _tree.LabelEdit; }
            set { _tree.LabelEdit = value; }
        }
    }

    public class TreeListOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
    }

    /// <summary>Grid-look options; a tree view has no column headers, grid lines or indicator, so they are kept only.</summary>
    public class TreeListOptionsView
    {
        public bool ShowColumns { get; set; } = true;
        public bool ShowFocusedFrame { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
    }

    /// <summary>A tree of nodes; each node shows its first caption.</summary>
    public class TreeList : TreeView, ISupportInitialize
    {
        private TreeListNode _focusedNode;

        public TreeList()
        {
            HideSelection = false;
            FullRowSelect = true;
            ShowLines = false;
            DrawMode = TreeViewDrawMode.OwnerDrawText;
            OptionsBehavior = new TreeListOptionsBehavior(this);
        }

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;

        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;

        public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();

        public TreeListOptionsBehavior OptionsBehavior { get; private set; }

        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();

        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();

        public new TreeListNodes Nodes
        {
            get { return new TreeListNodes(base.Nodes); }
        }

        public TreeListNode FocusedNode
        {
            get { return SelectedNode as TreeListNode; }
        }

        /// <summary>The selected nodes: a tree view selects one at most.</summary>
        public List<TreeListNode> Selection
        {
            get
            {
                // Holds at most the focused node, unlike DevExpress, where a multi-select tree
                // list can hold many selected nodes.
                List<TreeListNode> list = new List<TreeListNode>();
                if (FocusedNode != null)
                    list.Add(FocusedNode);
                return list;
            }
        }

        public int RowHeight
        {
            get { return ItemHeight; }
            set { ItemHeight = value; }
        }

        public ScrollVisibility VertScrollVisibility
        {
            get { return Scrollable ? ScrollVisibility.Auto : ScrollVisibility.Never; }
            set { Scrollable = value != ScrollVisibility.Never; }
        }

        public new BorderStyles BorderStyle
        {
            get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default; }
            set { base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D; }
        }

        /// <summary>Adds a node showing the first of <paramref name="nodeData"/>'s captions under <paramref name="parentNode"/> (the root when null).</summary>
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, object tag)
        {
            object[] captions = nodeData as object[];
            TreeListNode node = new TreeListNode();
            // Only the first array value is shown; in DevExpress each element of the array fills
            // one column, in column order.
            node.Text = Convert.ToString(captions != null ? (captions.Length > 0 ? captions[0] : null) : nodeData);
            node.Tag = tag;
            (parentNode != null ? ((TreeNode)parentNode).Nodes : base.Nodes).Add(node);
            return node;
        }

        /// <summary>Moves the focus to the node (none when null) and raises <see cref="FocusedNodeChanged"/>.</summary>
        public void SetFocusedNode(TreeListNode node)
        {
            SelectedNode = node;
            RaiseFocusedNodeChanged(node);
        }

        public TreeListHitInfo CalcHitInfo(Point point)
        {
            TreeViewHitTestInfo hit = HitTest(point);
            TreeListHitInfo info = new TreeListHitInfo();
            info.Node = hit.Node as TreeListNode;
            // Only None or Cell comes back here; DevExpress reports buttons, indents, column
            // headers and other areas as their own hit types.
            if (info.Node != null && (hit.Location == TreeViewHitTestLocations.Label || hit.Location == TreeViewHitTestLocations.Image))
                info.HitInfoType = HitInfoType.Cell;
            return info;
        }

        /// <summary>
        /// Both do nothing in this stub; in DevExpress, changes made between BeginInit and EndInit
        /// are applied at EndInit.
        /// </summary>
        public void BeginInit() { }

        public void EndInit() { }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            RaiseFocusedNodeChanged(e.Node as TreeListNode);
        }

        /// <summary>Draws the focused row's highlight, then the custom drawing, then the node text.</summary>
        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            bool focused = e.Node == SelectedNode;
            if (focused)
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
            if (CustomDrawNodeCell != null && e.Node is TreeListNode)
                CustomDrawNodeCell(this, new CustomDrawNodeCellEventArgs((TreeListNode)e.Node, e.Graphics, e.Bounds));
            TextRenderer.DrawText(e.Graphics, e.Node.Text, e.Node.NodeFont ?? Font, e.Bounds, focused ? SystemColors.HighlightText : ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
            base.OnDrawNode(e);
        }

        private void RaiseFocusedNodeChanged(TreeListNode node)
        {
            if (node == _focusedNode)
                return;
            _focusedNode = node;
            if (FocusedNodeChanged != null)
                FocusedNodeChanged(this, new FocusedNodeChangedEventArgs(node));
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A tree list node.</summary>
    public class TreeListNode : TreeNode
    {
        public new TreeListNodes Nodes
        {
            get { return new TreeListNodes(base.Nodes); }
        }

        public bool Focused
        {
            get { return TreeView != null && TreeView.SelectedNode == this; }
        }

        /// <summary>Whether the node is selected; a tree view's selection is its focused node.</summary>
        public bool Selected
        {
            get { return Focused; }
            set
            {
                if (TreeView == null || value == Focused)
                    return;
                TreeView.SelectedNode = value ? this : null;
            }
        }
    }

    /// <summary>The child nodes of a tree list or node.</summary>
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly TreeNodeCollection _nodes;

        internal TreeListNodes(TreeNodeCollection nodes)
        {
            _nodes = nodes;
        }

        public IEnumerator<TreeListNode> GetEnumerator()
        {
            foreach (TreeNode node in _nodes)
                yield return (TreeListNode)node;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    /// <summary>A column of the tree list; the first shows the node text.</summary>
    public class TreeListColumn
    {
        public string Name { get; set; }

        public bool Visible { get; set; }

        public int VisibleIndex { get; set; } = -1;
    }
}
