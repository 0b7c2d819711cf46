// 替身：DSkin 皮肤库的模板树 DSkinTreeView / DSkinTreeViewNode / DSkinTreeViewNodeTemplate（只有调用到的成员）。
// 每个节点一行（Item），行里的第一个控件是节点的模板：节点的 Template 类型，没有时是只显示文字的默认模板；全部展开。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DSkin.DirectUI;

namespace DSkin.Controls
{
    public class DSkinTreeViewNodeTemplate : DuiBaseControl
    {
        public DSkinTreeViewNodeTemplate()
        {
            AutoOffset = true;
        }

        public DSkinTreeViewNode Node { get; internal set; }

        /// <summary>为真时模板按节点层级向右缩进。</summary>
        public bool AutoOffset { get; set; }
    }

    public class DSkinTreeViewNode
    {
        public DSkinTreeViewNode()
        {
            Nodes = new DSkinTreeViewNodeCollection(this);
        }

        public DSkinTreeViewNode(string text) : this()
        {
            Text = text;
        }

        public string Text { get; set; }

        public string Name { get; set; }

        public object Tag { get; set; }

        /// <summary>上级节点；根节点的上级是树本身。</summary>
        public object ParentNode { get; internal set; }

        public DSkinTreeViewNodeCollection Nodes { get; private set; }

        /// <summary>本节点的模板类型（DSkinTreeViewNodeTemplate 的子类，有无参构造函数）。</summary>
        public Type Template { get; set; }

        /// <summary>本节点的行；Controls[0] 是它的模板。</summary>
        public DuiBaseControl Item { get; internal set; }

        internal DSkinTreeView TreeView
        {
            get
            {
                DSkinTreeViewNode parent = ParentNode as DSkinTreeViewNode;
                return parent != null ? parent.TreeView : ParentNode as DSkinTreeView;
            }
        }
    }

    public class DSkinTreeViewNodeCollection : IEnumerable<DSkinTreeViewNode>
    {
        private readonly object owner;

        private readonly List<DSkinTreeViewNode> nodes = new List<DSkinTreeViewNode>();

        internal DSkinTreeViewNodeCollection(object owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return nodes.Count; }
        }

        public DSkinTreeViewNode this[int index]
        {
            get { return nodes[index]; }
        }

        public DSkinTreeViewNode Add(DSkinTreeViewNode node)
        {
            node.ParentNode = owner;
            nodes.Add(node);
            DSkinTreeView tree = owner as DSkinTreeView ?? ((DSkinTreeViewNode)owner).TreeView;
            if (tree != null)
            {
                tree.LayoutNodes();
            }
            return node;
        }

        public IEnumerator<DSkinTreeViewNode> GetEnumerator()
        {
            return nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return nodes.GetEnumerator();
        }
    }

    public class DSkinTreeView : ScrollableControl
    {
        private const int Indent = 20;

        public DSkinTreeView()
        {
            SetStyle(SkinPaint.Styles, true);
            AutoScroll = true;
            BackColor = Color.White;
            Nodes = new DSkinTreeViewNodeCollection(this);
        }

        public DSkinTreeViewNodeCollection Nodes { get; private set; }

        /// <summary>给还没有行的节点建行，再把所有行自上而下排好。</summary>
        internal void LayoutNodes()
        {
            int top = AutoScrollPosition.Y;
            foreach (DSkinTreeViewNode node in Nodes)
            {
                top = Place(node, 0, top);
            }
        }

        private int Place(DSkinTreeViewNode node, int level, int top)
        {
            if (node.Item == null)
            {
                DSkinTreeViewNodeTemplate template = node.Template != null
                    ? (DSkinTreeViewNodeTemplate)Activator.CreateInstance(node.Template)
                    : new DSkinTreeViewNodeTemplate { Height = 30, Controls = { new DuiLabel { Text = node.Text, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft } } };
                template.Node = node;
                DuiBaseControl item = new DuiBaseControl { Size = new Size(ClientSize.Width, template.Height), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
                int offset = template.AutoOffset ? level * Indent : 0;
                template.SetBounds(offset, 0, item.Width - offset, item.Height);
                template.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                item.Controls.Add(template);
                node.Item = item;
                Controls.Add(item);
            }
            node.Item.Top = top;
            top += node.Item.Height;
            foreach (DSkinTreeViewNode child in node.Nodes)
            {
                top = Place(child, level + 1, top);
            }
            return top;
        }
    }
}
