/*
 * Wraps an existing WPF ListView that is passed to the constructor. After checking that list, the
 * extender stores itself in the list's Tag, keeps the list in mListView and subscribes to its
 * MouseLeave, MouseDown and SizeChanged events, whose handlers here are empty. It also prepares a
 * header button and label, two solid brushes and a one-unit pen. AddColumn links each column back
 * to this extender and keys it by its ColumnIndex, and GetColumn or Columns read the columns back.
 * Dispose releases only the Font.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.ComponentModel;

namespace FenveRia
{
    public class PenListViewExtender : ListView, IDisposable
    {
        private IContainer components;

        private Brush Brushes1;
        private Brush Brushes2;

        private Button header_btn;
        private Label header_lbl;

        private System.Windows.Media.Pen Pen1;

        private Rectangle e_bounds;
        private int e_columnindex;

        public delegate void ResizedHandler(int w, int h);
        /// <summary>
        /// Starting with an empty delegate means Resized can be raised without a null check, even
        /// with no subscribers.
        /// </summary>
        public event ResizedHandler Resized = delegate (int a, int b) { };

        private String m_headerText;

        private bool drawEventAdded = false;

        public System.Windows.Controls.ListView referenceListView;

        /// <summary>
        /// components is created only in InitializeComponent, so it may still be null here.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
        }

        public string headerText
        {
            set
            {
                m_headerText = value;
                // Setting the text also pushes it straight into header_lbl's Content.
                header_lbl.Content = m_headerText;
            }
            get
            {
                return m_headerText;
            }
        }

        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        public PenListViewExtender(ListView listView)
        {
            header_btn = new Button();
            header_btn.Content = "";

            header_lbl = new Label();
            header_lbl.Content = "List";

            System.Windows.Point aPoint = new System.Windows.Point(0, 0);


            if (listView == null)
                throw new ArgumentNullException("listView");

            // The passed list must carry the same View value as this instance, otherwise the
            // constructor throws ArgumentException.
            if (listView.View != View)
                throw new ArgumentException(null, "listView");



            // Storing the extender in Tag lets code holding only the ListView reach it; any
            // earlier Tag value is replaced.
            listView.Tag = this;
            mListView = listView;

            this.DrawEventAdd();

            mListView.MouseLeave += new System.Windows.Input.MouseEventHandler(mListView_MouseLeave);
            mListView.MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.OnMouseClick);
            mListView.SizeChanged += new System.Windows.SizeChangedEventHandler(mListView_SizeChanged);

            Brushes1 = new SolidColorBrush(Color.FromRgb(62, 83, 126));
            Brushes2 = new SolidColorBrush(Color.FromRgb(25, 34, 51));

            Pen1 = new System.Windows.Media.Pen(Brushes2, 1);
        }

        void mListView_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        void mListView_SizeChanged(object sender, EventArgs e)
        {
        }

        public void DrawEventRemove()
        {
            // The guard plus negation amount to setting the flag false; a second call changes
            // nothing.
            if (this.drawEventAdded)
                this.drawEventAdded = !this.drawEventAdded;
        }

        public void DrawEventAdd()
        {
            if (this.drawEventAdded == false)
                this.drawEventAdded = !this.drawEventAdded;
        }

        public virtual System.Drawing.Font Font { get; private set; }
        public System.Windows.Controls.ListView mListView { get; private set; }

        protected virtual void OnMouseClick(object sender, MouseButtonEventArgs e)
        {
        }

        protected virtual void OnMouseMove(object sender, MouseButtonEventArgs e)
        {

        }

        private readonly Dictionary<int, ListViewColumn> _columns =
            new Dictionary<int, ListViewColumn>();

        public void AddColumn(ListViewColumn column)
        {
            if (column == null)
                throw new ArgumentNullException("column");

            column.Extender = this;

            // Indexer assignment replaces an earlier column with the same ColumnIndex instead of
            // throwing.
            this._columns[column.ColumnIndex] = column;
        }

        public ListViewColumn GetColumn(int index)
        {
            ListViewColumn result;
            // An unknown index yields null rather than an exception.
            return this._columns.TryGetValue(index, out result)
                ? result
                : null;
        }

        public IEnumerable<ListViewColumn> Columns { get { return this._columns.Values; } }

        public virtual void Dispose()
        {
            // Clearing Font after disposal makes a repeated Dispose call do nothing.
            if (this.Font != null)
            {
                this.Font.Dispose();
                this.Font = null;
            }
        }

    }
}
