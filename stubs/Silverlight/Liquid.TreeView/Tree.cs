// Stand-in for Liquid's tree view (Liquid.TreeView.dll, a Silverlight control library): nodes on WPF's TreeViewItem, whose
// children are asked for through Populate the first time a node is expanded; a click selects a node and raises NodeClick.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace Liquid
{
    public class TreeEventArgs : EventArgs
    {
        public TreeEventArgs(string id)
        {
            ID = id;
        }

        public string ID { get; }

        /// <summary>Set by a Populate handler that could not fill the node: the node folds again.</summary>
        public bool Cancel { get; set; }
    }

    public class BaseTreeViewControl : TreeViewItem
    {
        public string ID { get; set; }
    }

    /// <summary>The children of a node; a node added here takes the owner as its ParentNode.</summary>
    public class NodeCollection : ObservableCollection<Node>
    {
        private readonly Node owner;

        public NodeCollection(Node owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, Node item)
        {
            item.ParentNode = owner;
            base.InsertItem(index, item);
        }
    }

    public class Node : BaseTreeViewControl
    {
        private readonly Image image = new Image { Width = 16, Height = 16, Margin = new Thickness(0, 0, 4, 0) };
        private readonly string icon, iconExpanded;
        private bool populated;

        public Node()
        {
            Nodes = new NodeCollection(this);
            ItemsSource = Nodes;
        }

        /// <param name="hasChildren">Whether the node has children to ask for through Populate when it is expanded.</param>
        /// <param name="icon">Resource address of the icon of the folded node; iconExpanded that of the expanded one.</param>
        public Node(string id, string title, bool hasChildren, string icon, string iconExpanded, bool isEnabled = true) : this()
        {
            ID = id;
            Title = title;
            HasChildren = hasChildren;
            IsEnabled = isEnabled;
            this.icon = icon;
            this.iconExpanded = iconExpanded;
            image.Source = new BitmapImage(new Uri(icon, UriKind.Relative));
            Header = new StackPanel { Orientation = Orientation.Horizontal, Children = { image, new TextBlock { Text = title } } };
        }

        public string Title { get; set; }

        public bool HasChildren { get; set; }

        /// <summary>The node that holds this one; kept after Delete, so the caller can still tell where it stood.</summary>
        public Node ParentNode { get; internal set; }

        public NodeCollection Nodes { get; }

        private Tree OwnerTree => this as Tree ?? ParentNode?.OwnerTree;

        public void Expand()
        {
            IsExpanded = true;
        }

        public void ExpandAll()
        {
            Expand();
            foreach (Node node in Nodes.ToArray()) node.ExpandAll();
        }

        /// <summary>Expands this node and every node above it, so that it shows.</summary>
        public void ExpandOut()
        {
            for (Node node = this; node != null; node = node.ParentNode) node.Expand();
        }

        public Node Next()
        {
            int index = ParentNode == null ? -1 : ParentNode.Nodes.IndexOf(this);
            return index >= 0 && index + 1 < ParentNode.Nodes.Count ? ParentNode.Nodes[index + 1] : null;
        }

        public Node Previous()
        {
            int index = ParentNode == null ? -1 : ParentNode.Nodes.IndexOf(this);
            return index > 0 ? ParentNode.Nodes[index - 1] : null;
        }

        public void Delete()
        {
            ParentNode?.Nodes.Remove(this);
        }

        /// <summary>The children of this node with the given title.</summary>
        public List<Node> Find(string title)
        {
            return Nodes.Where(n => n.Title == title).ToList();
        }

        /// <summary>Between Begin and End the view is detached from the children, and redrawn once at the end.</summary>
        public void BulkUpdateBegin()
        {
            ItemsSource = null;
        }

        public void BulkUpdateEnd()
        {
            ItemsSource = Nodes;
        }

        protected override void OnExpanded(RoutedEventArgs e)
        {
            base.OnExpanded(e);
            if (iconExpanded != null) image.Source = new BitmapImage(new Uri(iconExpanded, UriKind.Relative));
            if (populated || !HasChildren) return;
            populated = true;
            TreeEventArgs args = new TreeEventArgs(ID);
            OwnerTree?.OnPopulate(this, args);
            if (args.Cancel) IsExpanded = false;
        }

        protected override void OnCollapsed(RoutedEventArgs e)
        {
            base.OnCollapsed(e);
            if (icon != null) image.Source = new BitmapImage(new Uri(icon, UriKind.Relative));
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // The innermost node under the pointer takes the click; the base marks it handled for the nodes above.
            if (!e.Handled && !(this is Tree)) OwnerTree?.SetSelected(this);
            base.OnMouseLeftButtonDown(e);
        }
    }

    /// <summary>The tree is its own (invisible) root node: the top-level nodes are its Nodes.</summary>
    public class Tree : Node
    {
        public Tree()
        {
            FrameworkElementFactory scroller = new FrameworkElementFactory(typeof(ScrollViewer));
            scroller.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
            Template = new ControlTemplate(typeof(Tree)) { VisualTree = scroller };
        }

        public event EventHandler<TreeEventArgs> Populate;

        public event EventHandler<TreeEventArgs> NodeClick;

        public Node Selected { get; private set; }

        /// <summary>Empties the tree and asks Populate (sent by the tree itself) for its top-level nodes.</summary>
        public void BuildRoot()
        {
            Nodes.Clear();
            Selected = null;
            Populate?.Invoke(this, new TreeEventArgs(ID));
        }

        public void SetSelected(Node node)
        {
            if (Selected != null) Selected.IsSelected = false;
            Selected = node;
            node.IsSelected = true;
            NodeClick?.Invoke(node, new TreeEventArgs(node.ID));
        }

        /// <summary>Selects the first node of the given title anywhere in the tree.</summary>
        public void SelectChild(string title)
        {
            Node node = Descendants(this).FirstOrDefault(n => n.Title == title);
            if (node != null) SetSelected(node);
        }

        internal void OnPopulate(Node node, TreeEventArgs e)
        {
            Populate?.Invoke(node, e);
        }

        private static IEnumerable<Node> Descendants(Node node)
        {
            return node.Nodes.SelectMany(n => new[] { n }.Concat(Descendants(n)));
        }
    }
}
