using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Ink;

namespace ValdeFen
{
    /// <summary>
    /// Undo/redo history of one board canvas. New items go on the undo stack (merged into the top
    /// one when it accepts them, or folded into the first item of the user action running) and clear
    /// the redo stack; Undo moves the top item to the redo stack and Redo moves it back. Instance is
    /// the stack of the canvas being edited.
    /// </summary>
    public class CommandStack
    {
        public static CommandStack Instance { get; set; }

        public Stack<CommandItem> _undoStack = new Stack<CommandItem>();
        public Stack<CommandItem> _redoStack = new Stack<CommandItem>();

        /// <summary>The canvas whose background and strokes the items change.</summary>
        public InkCanvas bindedMainCanvas;

        public StrokeCollection StrokeCollection
        {
            get { return bindedMainCanvas == null ? null : bindedMainCanvas.Strokes; }
        }

        /// <summary>True while an item is undone or redone, so the changes it makes are not recorded again.</summary>
        public bool IsUndoRedoing { get; private set; }

        public CommandStack(InkCanvas canvas)
        {
            bindedMainCanvas = canvas;
        }

        /// <summary>Set between BeginAction and EndAction.</summary>
        private bool _inAction;

        /// <summary>The first stroke item of the user action running, which its later stroke changes fold into.</summary>
        private StrokesAddedOrRemovedCI _actionItem;

        /// <summary>
        /// Starts one user action made of several stroke changes (a selection edit or clone, one drag
        /// of the genuine eraser): until EndAction they make one undo step, apart from the steps before.
        /// </summary>
        public void BeginAction()
        {
            _inAction = true;
            _actionItem = null;
        }

        public void EndAction()
        {
            _inAction = false;
            _actionItem = null;
        }

        public bool CanUndo { get { return _undoStack.Count > 0; } }

        public bool CanRedo { get { return _redoStack.Count > 0; } }

        public void Enqueue(CommandItem item)
        {
            if (IsUndoRedoing)
                return;
            CommandItem top = _undoStack.Count > 0 ? _undoStack.Peek() : null;
            if (_inAction ? _actionItem != null && top == _actionItem && _actionItem.Fold(item) : top != null && top.Merge(item))
                return;
            _undoStack.Push(item);
            _redoStack.Clear();
            if (_inAction && _actionItem == null)
                _actionItem = item as StrokesAddedOrRemovedCI;
        }

        public void Undo()
        {
            if (CanUndo)
                Move(_undoStack, _redoStack, true);
        }

        public void Redo()
        {
            if (CanRedo)
                Move(_redoStack, _undoStack, false);
        }

        /// <summary>Moves the top item to the other stack and undoes or redoes it, unrecorded.</summary>
        private void Move(Stack<CommandItem> from, Stack<CommandItem> to, bool undo)
        {
            CommandItem item = from.Pop();
            to.Push(item);
            bool outer = !IsUndoRedoing;
            IsUndoRedoing = true;
            try
            {
                if (undo)
                    item.Undo();
                else
                    item.Redo();
            }
            finally
            {
                if (outer)
                    IsUndoRedoing = false;
            }
        }

        public void Clear()
        {
            _undoStack.Clear();
            _redoStack.Clear();
        }
    }

    /// <summary>One undoable change.</summary>
    public abstract class CommandItem
    {
        protected CommandStack _commandStack;

        protected CommandItem(CommandStack commandStack)
        {
            _commandStack = commandStack;
        }

        public abstract void Undo();

        public abstract void Redo();

        /// <summary>Folds a following change into this item; false keeps them apart.</summary>
        public abstract bool Merge(CommandItem newitem);
    }

    /// <summary>
    /// Strokes added to and removed from the canvas by one edit. Changes made in the same editing
    /// operation (e.g. one eraser drag) merge into one item.
    /// </summary>
    public class StrokesAddedOrRemovedCI : CommandItem
    {
        private InkCanvasEditingMode _editingMode;
        private StrokeCollection _added;
        private StrokeCollection _removed;
        private int _editingOperationCount;
        public bool _eraseAll;

        public StrokesAddedOrRemovedCI(CommandStack commandStack, InkCanvasEditingMode editingMode, StrokeCollection added, StrokeCollection removed, int editingOperationCount)
            : base(commandStack)
        {
            _editingMode = editingMode;
            _added = added;
            _removed = removed;
            _editingOperationCount = editingOperationCount;
        }

        public override void Undo()
        {
            StrokeCollection strokes = _commandStack.StrokeCollection;
            strokes.Remove(Present(strokes, _added));
            strokes.Add(Absent(strokes, _removed));
        }

        public override void Redo()
        {
            StrokeCollection strokes = _commandStack.StrokeCollection;
            strokes.Add(Absent(strokes, _added));
            strokes.Remove(Present(strokes, _removed));
        }

        public override bool Merge(CommandItem newitem)
        {
            StrokesAddedOrRemovedCI next = newitem as StrokesAddedOrRemovedCI;
            if (next == null || next._editingMode != _editingMode || next._editingOperationCount != _editingOperationCount || next._eraseAll != _eraseAll)
                return false;
            if (_editingMode != InkCanvasEditingMode.EraseByPoint && _editingMode != InkCanvasEditingMode.EraseByStroke)
                return false;
            return Fold(next);
        }

        /// <summary>
        /// Takes the changes of a following stroke item into this one (Merge asks for the same editing
        /// operation first; a user action folds its changes whatever was pressed between them).
        /// </summary>
        public bool Fold(CommandItem newitem)
        {
            StrokesAddedOrRemovedCI next = newitem as StrokesAddedOrRemovedCI;
            if (next == null)
                return false;
            foreach (Stroke s in next._added)
                _added.Add(s);
            foreach (Stroke s in next._removed)
            {
                // A stroke split by the point eraser and then erased again never existed before
                // this operation: forget it instead of restoring it.
                if (_added.Contains(s))
                    _added.Remove(s);
                else
                    _removed.Add(s);
            }
            return true;
        }

        private static StrokeCollection Present(StrokeCollection strokes, StrokeCollection which)
        {
            StrokeCollection r = new StrokeCollection();
            foreach (Stroke s in which)
                if (strokes.Contains(s))
                    r.Add(s);
            return r;
        }

        private static StrokeCollection Absent(StrokeCollection strokes, StrokeCollection which)
        {
            StrokeCollection r = new StrokeCollection();
            foreach (Stroke s in which)
                if (!strokes.Contains(s))
                    r.Add(s);
            return r;
        }
    }
}
