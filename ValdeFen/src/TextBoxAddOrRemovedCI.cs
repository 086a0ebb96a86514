/*
 * An undo record for adding, removing or replacing one element in a UIElementCollection. Undo puts
 * the older element back and removes the newer one, and Redo does the reverse. A null on either
 * side turns the record into a plain add or remove. Records made by an erase-all chain together:
 * after acting, an erase-all record looks at the top of the shared CommandStack's undo or redo
 * stack and runs Undo or Redo again when that item is also an erase-all text box or stroke record.
 * Merge always refuses, so each record stays separate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ValdeFen
{
    class TextBoxAddOrRemovedCI : CommandItem
    {

        /// <summary>
        /// Element present after the change. It is null when the change only removed an element.
        /// </summary>
        private FrameworkElement _newer;
        /// <summary>
        /// Element present before the change. It is null when the change only added an element.
        /// </summary>
        private FrameworkElement _older;

        private int _editingOperationCount;

        /// <summary>
        /// The collection holding the elements. Undo and Redo add to it and remove from it
        /// directly.
        /// </summary>
        private UIElementCollection _col = null;

        // 全消去モードがどうか
        private bool _eraseAll;


        public TextBoxAddOrRemovedCI(CommandStack commandStack, UIElementCollection col, bool eraseAll, FrameworkElement newer, FrameworkElement older, int editingOperationCount)
            : base(commandStack)
        {

            _eraseAll = eraseAll;

            _newer = newer;
            _older = older;

            _col = col;

            _editingOperationCount = editingOperationCount;
        }

        public override void Undo()
        {
            if (_older != null)
            {
                _col.Add(_older);
            }

            if (_newer != null)
            {
                _col.Remove(_newer);
            }

            // Each chained Undo makes the same check, so one call walks down a whole run of
            // erase-all records. It stops at the first record that is not erase-all or when the
            // stack is empty.
            if (_eraseAll)
            {
                // The chain uses the CommandStack.Instance singleton, not the stack given to the
                // constructor.
                if (0 < CommandStack.Instance._undoStack.Count)
                {
                    CommandItem ci = CommandStack.Instance._undoStack.Peek();
                    if (ci is TextBoxAddOrRemovedCI)
                    {
                        if (((TextBoxAddOrRemovedCI)ci)._eraseAll == true)
                        {
                            CommandStack.Instance.Undo();
                        }
                    }
                    else if (ci is StrokesAddedOrRemovedCI)
                    {
                        if (((StrokesAddedOrRemovedCI)ci)._eraseAll == true)
                        {
                            CommandStack.Instance.Undo();
                        }
                    }
                }
            }
        }

        public override void Redo()
        {
            if (_newer != null)
            {
                _col.Add(_newer);
            }

            if (_older != null)
            {
                _col.Remove(_older);
            }

            // Mirrors the chained Undo: the item on top of the redo stack is also redone if it
            // belongs to the same erase-all.
            if (_eraseAll)
            {
                if (0 < CommandStack.Instance._redoStack.Count)
                {
                    CommandItem ci = CommandStack.Instance._redoStack.Peek();
                    if (ci is TextBoxAddOrRemovedCI)
                    {
                        if (((TextBoxAddOrRemovedCI)ci)._eraseAll == true)
                        {
                            CommandStack.Instance.Redo();
                        }
                    }
                    else if (ci is StrokesAddedOrRemovedCI)
                    {
                        if (((StrokesAddedOrRemovedCI)ci)._eraseAll == true)
                        {
                            CommandStack.Instance.Redo();
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Never merges, so each add or remove stays its own undo step.
        /// </summary>
        public override bool Merge(CommandItem newitem)
        {
            return false;
        }
    }
}
