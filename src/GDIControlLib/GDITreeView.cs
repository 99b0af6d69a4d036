/*
 * A drawn tree that keeps its selection through the nodes' Checked flags. Setting Checked on a
 * node calls back into its tree, which makes that node SelectedNode and unchecks the one selected
 * before. A node finds its tree by walking ParentNode up to a top-level node, whose Tree is set
 * when it is added to the tree's Nodes. Painting and clicking both flatten the expanded part of
 * the tree into fixed-height rows, so a row's index maps straight to its y position. Adding,
 * removing or clearing nodes invalidates the tree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PriviZo.Plugin.GDIControlLib.Controls
{
    /// <summary>
    /// Carries the node whose Checked changed; that node may be one being selected or one being
    /// unchecked.
    /// </summary>
    public class GDITreeView_SelectedIndexChanged_EventArgs : EventArgs
    {
        public GDITreeView_SelectedIndexChanged_EventArgs(GDITreeNode node)
        {
            this.Node = node;
        }

        public GDITreeNode Node { get; private set; }
    }

    /// <summary>
    /// A drawn tree in which one node at a time is selected: a node is selected by setting its
    /// Checked (or calling Select, or clicking it), which raises SelectedIndexChanged.
    /// </summary>
    public class GDITreeView : Panel
    {
        /// <summary>
        /// Every row is 20 pixels high, and both painting and hit testing rely on that.
        /// </summary>
        private const int RowHeight = 20;

        public delegate void SelectedIndexChangedEventHandler(object sender, GDITreeView_SelectedIndexChanged_EventArgs e);

        public event SelectedIndexChangedEventHandler SelectedIndexChanged;

        public GDITreeView()
        {
            this.Nodes = new GDITreeNodeCollection(this, null);
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public GDITreeNodeCollection Nodes { get; private set; }
        public GDITreeNode SelectedNode { get; private set; }
        public ImageList ImageList { get; set; }
        public bool SuspendRefreshUI { get; set; }

        internal void OnNodeChecked(GDITreeNode node)
        {
            if (node.Checked)
            {
                GDITreeNode old = this.SelectedNode;
                this.SelectedNode = node;
                if (old != null && old != node)
                {
                    // Unchecking the old node re-enters this method for it, so
                    // SelectedIndexChanged fires for the old node before the new one. SelectedNode
                    // is already set, so that re-entry does not clear it.
                    old.Checked = false;
                }
            }
            else if (this.SelectedNode == node)
            {
                this.SelectedNode = null;
            }
            // The event fires on unchecking as well as checking, and e.Node.Checked tells which.
            if (this.SelectedIndexChanged != null)
            {
                this.SelectedIndexChanged(this, new GDITreeView_SelectedIndexChanged_EventArgs(node));
            }
            this.Invalidate();
        }

        /// <summary>
        /// Returns node and depth pairs in display order; children of collapsed nodes are left out.
        /// </summary>
        private List<KeyValuePair<GDITreeNode, int>> VisibleRows()
        {
            List<KeyValuePair<GDITreeNode, int>> rows = new List<KeyValuePair<GDITreeNode, int>>();
            AddRows(rows, this.Nodes, 0);
            return rows;
        }

        private static void AddRows(List<KeyValuePair<GDITreeNode, int>> rows, GDITreeNodeCollection nodes, int level)
        {
            foreach (GDITreeNode node in nodes)
            {
                rows.Add(new KeyValuePair<GDITreeNode, int>(node, level));
                if (node.Expanded)
                {
                    // Descends only into expanded nodes, one level deeper each time.
                    AddRows(rows, node.ChildNodes, level + 1);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // With SuspendRefreshUI set, only the base background is painted, so many changes can
            // be made without drawing each one.
            if (this.SuspendRefreshUI)
            {
                return;
            }
            List<KeyValuePair<GDITreeNode, int>> rows = VisibleRows();
            for (int i = 0; i < rows.Count; i++)
            {
                GDITreeNode node = rows[i].Key;
                Rectangle row = new Rectangle(0, i * RowHeight, this.Width, RowHeight);
                // The indent is 16 pixels per level after a 4-pixel margin: a node at depth 2
                // starts at x 36, and its text at x 56 when a 20-pixel icon slot comes first.
                int x = 4 + rows[i].Value * 16;
                if (node == this.SelectedNode)
                {
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, row);
                }
                // An icon is drawn only when ImageIndex falls within the image list, so the
                // default of -1 draws none.
                if (this.ImageList != null && node.ImageIndex >= 0 && node.ImageIndex < this.ImageList.Images.Count)
                {
                    e.Graphics.DrawImage(this.ImageList.Images[node.ImageIndex], x, row.Y + 2, 16, 16);
                    x += 20;
                }
                // Disabled nodes stay grey even when selected; the selected node draws highlight
                // text on the highlight fill.
                Color color = !node.Enabled ? SystemColors.GrayText : (node == this.SelectedNode ? SystemColors.HighlightText : this.ForeColor);
                TextRenderer.DrawText(e.Graphics, node.Text, this.Font, new Rectangle(x, row.Y, this.Width - x, RowHeight), color, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            List<KeyValuePair<GDITreeNode, int>> rows = VisibleRows();
            // The row index comes from y alone: a click at y 45 hits row 2.
            int index = e.Y / RowHeight;
            // Clicks below the last row or on a disabled node select nothing, and clicking the
            // selected node changes nothing because its Checked value stays the same.
            if (index < rows.Count && rows[index].Key.Enabled)
            {
                rows[index].Key.Checked = true;
            }
        }
    }

    public class GDITreeNode
    {
        private bool isChecked;

        public GDITreeNode(string name, string text, bool expanded)
        {
            this.Name = name;
            this.Text = text;
            this.Expanded = expanded;
            this.Enabled = true;
            // An ImageIndex of -1 means no icon.
            this.ImageIndex = -1;
            this.ChildNodes = new GDITreeNodeCollection(null, this);
        }

        public string Name { get; set; }
        public string Text { get; set; }
        public bool Expanded { get; set; }
        public bool Enabled { get; set; }
        public int ImageIndex { get; set; }
        public object Tag { get; set; }
        public GDITreeNodeCollection ChildNodes { get; private set; }
        public GDITreeNode ParentNode { get; internal set; }
        internal GDITreeView Tree { get; set; }

        internal GDITreeView TreeView
        {
            // Walks up to the top-level node, whose Tree was set when it was added to the tree's
            // Nodes; a child's own Tree is null because its collection has no tree.
            get { return this.ParentNode != null ? this.ParentNode.TreeView : this.Tree; }
        }

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                // Only a real change notifies the tree, which keeps the re-entrant unchecking in
                // OnNodeChecked from looping.
                if (isChecked != value)
                {
                    isChecked = value;
                    // A node not yet in a tree just keeps the flag.
                    if (this.TreeView != null)
                    {
                        this.TreeView.OnNodeChecked(this);
                    }
                }
            }
        }

        public void Select()
        {
            this.Checked = true;
        }
    }

    public class GDITreeNodeCollection : List<GDITreeNode>
    {
        /// <summary>
        /// tree is set only for the tree's top-level collection, and owner only for a node's child
        /// collection.
        /// </summary>
        private readonly GDITreeView tree;
        private readonly GDITreeNode owner;

        internal GDITreeNodeCollection(GDITreeView tree, GDITreeNode owner)
        {
            this.tree = tree;
            this.owner = owner;
        }

        public GDITreeNode this[string name]
        {
            // Returns the first node with that Name, or null when none matches.
            get { return this.Find(node => node.Name == name); }
        }

        /// <summary>
        /// new hides List.Add, so a call made through a List&lt;GDITreeNode&gt; reference skips the
        /// parent and tree wiring and the repaint.
        /// </summary>
        public new void Add(GDITreeNode node)
        {
            // The node is linked to this collection's owner and tree before it is stored, so its
            // TreeView resolves at once.
            node.ParentNode = owner;
            node.Tree = tree;
            base.Add(node);
            Refresh();
        }

        public GDITreeNode Add(string name, string text, bool expanded)
        {
            GDITreeNode node = new GDITreeNode(name, text, expanded);
            this.Add(node);
            return node;
        }

        public new bool Remove(GDITreeNode node)
        {
            // Unchecking first lets the tree clear SelectedNode and raise its event while the node
            // is still linked; once ParentNode is cleared, a child node could no longer reach the
            // tree.
            if (node.Checked)
            {
                node.Checked = false;
            }
            node.ParentNode = null;
            bool removed = base.Remove(node);
            Refresh();
            return removed;
        }

        public new void Clear()
        {
            base.Clear();
            Refresh();
        }

        private void Refresh()
        {
            // The top-level collection has the tree directly, and a child collection reaches it
            // through its owner node; when neither is attached, nothing is repainted.
            GDITreeView view = tree ?? (owner != null ? owner.TreeView : null);
            if (view != null)
            {
                view.Invalidate();
            }
        }
    }
}
