/*
 * Records one change of the main canvas background so it can be undone and redone. Undo paints the
 * old colour and Redo the new one, each converting a stored packed ARGB int into a SolidColorBrush
 * on the command stack's bound canvas. Successive changes with the same editing mode and operation
 * count merge into one item, but only in Select or Ink mode.
 */
using System;
using System.Windows.Controls;

using System.Windows.Media;


namespace ValdeFen
{
    class BackgroundColorAddedOrRemovedCI : CommandItem
    {
        public InkCanvasEditingMode _editingMode;
        public DrawBackgroundColor _newColor; //新しい状態
        public DrawBackgroundColor _oldColor; //古い状態

        // 何回目の編集操作で追加または削除されたか(Mergeで必要)
        private int _editingOperationCount;

        public BackgroundColorAddedOrRemovedCI(CommandStack commandStack, InkCanvasEditingMode editingMode, DrawBackgroundColor newColor, DrawBackgroundColor oldColor, int editingOperationCount)
            : base(commandStack)
        {
            this._editingMode = editingMode;
            this._newColor = newColor;
            this._oldColor = oldColor;
            this._editingOperationCount = editingOperationCount;
        }

        public override void Undo()
        {
            try
            {
                // With no bound canvas nothing is painted. A NullReferenceException raised while
                // reading the stored colour is caught, so the background stays as it was.
                if (_commandStack.bindedMainCanvas != null)
                {
                    Color oldC = int2color(_oldColor.getBackgroundColor());
                    _commandStack.bindedMainCanvas.Background = new SolidColorBrush(oldC);
                }
            }
            catch (NullReferenceException)
            {
            }

        }
        /// <summary>
        /// Unpacks an ARGB int one byte per channel, alpha in the top byte. For example, 0xFF336699
        /// gives A=255, R=0x33, G=0x66, B=0x99.
        /// </summary>
        private static Color int2color(int ci)
        {
            return new Color
            {
                A = (byte)((ci & 0xff000000) >> 24),
                R = (byte)((ci & 0x00ff0000) >> 16),
                G = (byte)((ci & 0x0000ff00) >> 8),
                B = (byte)(ci & 0x000000ff)
            };
        }

        public override void Redo()
        {
            try
            {
                if (_commandStack.bindedMainCanvas != null)
                {
                    Color C = int2color(_newColor.getBackgroundColor());
                    _commandStack.bindedMainCanvas.Background = new SolidColorBrush(C);
                }
            }
            catch (NullReferenceException)
            {
            }
        }
        /// <summary>
        /// On a merge this item keeps its own old colour and takes the incoming item's new colour.
        /// One Undo then restores the colour from before the whole run of changes.
        /// </summary>
        public override bool Merge(CommandItem newitem)
        {
            if (newitem is BackgroundColorAddedOrRemovedCI)
            {
                BackgroundColorAddedOrRemovedCI bci = (BackgroundColorAddedOrRemovedCI)newitem;
                if ((bci._editingMode != this._editingMode) || (bci._editingOperationCount != this._editingOperationCount))
                    return false;

                // Modes other than Select and Ink never merge, even when the mode and the
                // operation count match.
                if (this._editingMode == InkCanvasEditingMode.Select || this._editingMode == InkCanvasEditingMode.Ink)
                {
                    this._newColor = bci._newColor;
                }
                else
                {
                    return false;
                }

                return true;
            }
            return false;
        }
    }
}
