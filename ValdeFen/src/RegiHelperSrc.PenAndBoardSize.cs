/*
 * Holds pen, palette, editing-mode and board-size settings for data binding, and raises
 * PropertyChanged after each change so bound controls refresh. Most numeric and flag settings live
 * as values under the current user's strKey registry subkey. Their getters read the registry once
 * into a nullable field and serve that cached value afterwards, while the scale and margin values
 * near the end are read on every access and range-checked. The board diagonal in inches and the
 * writing size in centimetres feed the derived pixel sizes, so the setters for those two also
 * announce the derived properties. The CanvasEditingMode setter pushes the chosen mode out to the
 * menus and palettes of the main window before it announces the change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;
using PenTouchCommon;

namespace ValdeFen
{
    public partial class RegiHelperSrc : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Each of the three pen-type flags only stores its value and notifies. None of these
        /// setters clears the other two, so any exclusivity between them has to come from the
        /// controls bound to them.
        /// </summary>
        public bool IsRdoPen2013Normal
        {
            get { return mIsRdoPen2013Normal; }
            set { 
                mIsRdoPen2013Normal = value;
                NotifyPropertyChanged("IsRdoPen2013Normal");
            }
        }

        public bool IsRdoPen2013Pressure
        {
            get { return mIsRdoPen2013Pressure; }
            set
            {
                mIsRdoPen2013Pressure = value;
                NotifyPropertyChanged("IsRdoPen2013Pressure");
            }
        }

        public bool IsRdoPen2013Highlight
        {
            get { return mIsRdoPen2013Highlight; }
            set
            {
                mIsRdoPen2013Highlight = value;
                NotifyPropertyChanged("IsRdoPen2013Highlight");
            }
        }


        public Boolean MainPaletteIsMultiOn
        {
            get {
                // Every read pushes this field into the shared RegHelperCom instance, so that copy
                // is overwritten to match this object whenever the property is read.
                RegHelperCom.Instance.MainPaletteIsMultiOn= mMainPaletteIsMultiOn;
                return mMainPaletteIsMultiOn; 
            }
            set {
                mMainPaletteIsMultiOn = value;
                RegHelperCom.Instance.MainPaletteIsMultiOn = value;
                NotifyPropertyChanged("MainPaletteIsMultiOn");
                // MainPaletteIsMultiOnVisibility is computed from this field, so it is announced
                // as well; without that notification the bound element would keep its old
                // visibility.
                NotifyPropertyChanged("MainPaletteIsMultiOnVisibility"); 
            }
        }


        /// <summary>
        /// The gesture counts only in the seven listed product modes. In any other mode the getter
        /// returns false whatever was stored, although the setter still records and announces the
        /// value.
        /// </summary>
        public bool IsUseStrokeObjectMoveGesture
        {            
            get {
                if ((ProductMode == RegHelperCom.enumProductMode.PenLited2012)
                    || (ProductMode == RegHelperCom.enumProductMode.PenLited2016)
                    || (ProductMode == RegHelperCom.enumProductMode.Pen2013)
                    || (ProductMode == RegHelperCom.enumProductMode.PenEdgeUD)                    
                    || (ProductMode == RegHelperCom.enumProductMode.PenLited2015)
                    || (ProductMode == RegHelperCom.enumProductMode.ValdeFen2017)
                    || (ProductMode == RegHelperCom.enumProductMode.ValdeFen2018)
                    )
                {

                    // The first read in a supported mode derives the flag from
                    // RGBoardDataMoveGestureSet being "Use" and caches it. Later changes to that
                    // setting are not seen here until the setter replaces the cached value.
                    if (mIsUseStrokeObjectMoveGesture == null)
                    {
                        mIsUseStrokeObjectMoveGesture = (RGBoardDataMoveGestureSet == "Use");
                    }                    
                    return mIsUseStrokeObjectMoveGesture.Value && (mIsUseStrokeObjectMoveGesture == true);
                }
                else
                {
                    return false;
                }                
            }
            set {              
                mIsUseStrokeObjectMoveGesture = value;
                NotifyPropertyChanged("IsUseStrokeObjectMoveGesture");
            }
        }

        public InkCanvasEditingMode CanvasEditingMode
        {
            get {
                return m_CanvasEditingMode;
            }
            set
            {
                
                // The field is stored before any menu is touched, because the erase branch below
                // reads m_CanvasEditingMode to pick which eraser checkbox to tick.
                m_CanvasEditingMode = value;
                InkCanvasEditingMode editMode = m_CanvasEditingMode;
                switch (editMode)
                {
                    case InkCanvasEditingMode.EraseByPoint:
                    case InkCanvasEditingMode.EraseByStroke:
                        {
                            // Pen buttons are released only when the canvas itself is not in
                            // ink-and-gesture mode. SBMODE works on the 2013 menus and EDGE on the
                            // EdgeUD menus; other product modes skip this step.
                            if (PowerInkWindow.Instance.canvas.EditingMode != InkCanvasEditingMode.InkAndGesture)
                            {
                                if (ProductMode == RegHelperCom.enumProductMode.SBMODE)
                                {
                                    PowerInkWindow.Instance.mainBottomMenu2013.procSbPenNoSelect(true);
                                    PowerInkWindow.Instance.mainRightMenu2013.procSbPenNoSelect(true);
                                }
                                else if (ProductMode == RegHelperCom.enumProductMode.EDGE)
                                {
                                    PowerInkWindow.Instance.mainBottomMenuEdgeUD.procSbPenNoSelect(true);
                                    PowerInkWindow.Instance.mainRightMenuEdgeUD.procSbPenNoSelect(true);
                                }                                
                            }

                            // The two-person board panel may be null or hidden. Only when it is
                            // visible are both its left and right palettes updated, so the two
                            // sides show the same state.
                            if (PowerInkWindow.Instance.m_Panel2ManBoard != null && PowerInkWindow.Instance.m_Panel2ManBoard.Visibility == System.Windows.Visibility.Visible)
                            {
                                // All pen, colour and thickness checkboxes on both palettes are
                                // cleared, so no drawing tool appears selected while erasing.
                                PowerInkWindow.Instance.m_Panel2ManBoard.LeftPalette.chkPen1.IsChecked = false;
                                PowerInkWindow.Instance.m_Panel2ManBoard.LeftPalette.chkPen2.IsChecked = false;
                                PowerInkWindow.Instance.m_Panel2ManBoard.LeftPalette.chkPen3.IsChecked = false;
                                PowerInkWindow.Instance.m_Panel2ManBoard.LeftPalette.chkColor1.IsChecked = false;
                                PowerInkWindow.Instance.m_Panel2ManBoard.LeftPalette.chkColor2.IsChecked = false;
                                PowerInkWindow.Instance.m_Panel2ManBoard.LeftPalette.chkColor3.IsChecked = false;
                                PowerInkWindow.Instance.m_Panel2ManBoard.LeftPalette.chkColor4.IsChecked = false;
                                PowerInkWindow.Instance.m_Panel2ManBoard.LeftPalette.chkTh2.IsChecked = false;
                                PowerInkWindow.Instance.m_Panel2ManBoard.LeftPalette.chkTh3.IsChecked = false;
                                PowerInkWindow.Instance.m_Panel2ManBoard.LeftPalette.chkTh4.IsChecked = false;

                                PowerInkWindow.Instance.m_Panel2ManBoard.RightPalette.chkPen1.IsChecked = false;
                                PowerInkWindow.Instance.m_Panel2ManBoard.RightPalette.chkPen2.IsChecked = false;
                                PowerInkWindow.Instance.m_Panel2ManBoard.RightPalette.chkPen3.IsChecked = false;
                                PowerInkWindow.Instance.m_Panel2ManBoard.RightPalette.chkColor1.IsChecked = false;
                                PowerInkWindow.Instance.m_Panel2ManBoard.RightPalette.chkColor2.IsChecked = false;
                                PowerInkWindow.Instance.m_Panel2ManBoard.RightPalette.chkColor3.IsChecked = false;
                                PowerInkWindow.Instance.m_Panel2ManBoard.RightPalette.chkColor4.IsChecked = false;
                                PowerInkWindow.Instance.m_Panel2ManBoard.RightPalette.chkTh2.IsChecked = false;
                                PowerInkWindow.Instance.m_Panel2ManBoard.RightPalette.chkTh3.IsChecked = false;
                                PowerInkWindow.Instance.m_Panel2ManBoard.RightPalette.chkTh4.IsChecked = false;

                                // Point erasing ticks the first eraser checkbox on each palette
                                // and stroke erasing ticks the second. For example, switching to
                                // EraseByStroke checks chkEraser2 on both sides and leaves
                                // chkEraser1 untouched.
                                if (m_CanvasEditingMode == InkCanvasEditingMode.EraseByPoint)
                                {
                                    PowerInkWindow.Instance.m_Panel2ManBoard.LeftPalette.chkEraser1.IsChecked = true;
                                    PowerInkWindow.Instance.m_Panel2ManBoard.RightPalette.chkEraser1.IsChecked = true;                                    
                                }
                                else if (m_CanvasEditingMode == InkCanvasEditingMode.EraseByStroke)
                                {
                                    PowerInkWindow.Instance.m_Panel2ManBoard.LeftPalette.chkEraser2.IsChecked = true;
                                    PowerInkWindow.Instance.m_Panel2ManBoard.RightPalette.chkEraser2.IsChecked = true;
                                }
                            }

                            // The shared IsSelectingMode flag becomes true only in the Select
                            // branch; every other branch clears it.
                            RegHelperCom.Instance.IsSelectingMode = false;
                        }
                        break;



                    // Selecting releases the pen buttons and unchecks all four eraser radio
                    // buttons on the bottom and right menus, so neither a pen nor an eraser looks
                    // active. Product modes other than SBMODE and EDGE only get the flag change.
                    case InkCanvasEditingMode.Select:
                        {
                            if (ProductMode == RegHelperCom.enumProductMode.SBMODE)
                            {
                                PowerInkWindow.Instance.mainBottomMenu2013.procSbPenNoSelect(true);
                                PowerInkWindow.Instance.mainRightMenu2013.procSbPenNoSelect(true);

                                PowerInkWindow.Instance.mainBottomMenu2013.rdoEraserNormal.IsChecked = false;
                                PowerInkWindow.Instance.mainBottomMenu2013.rdoEraserNormalHalf.IsChecked = false;
                                PowerInkWindow.Instance.mainBottomMenu2013.rdoEraserNormalDouble.IsChecked = false;
                                PowerInkWindow.Instance.mainBottomMenu2013.rdoEraserObject.IsChecked = false;

                                PowerInkWindow.Instance.mainRightMenu2013.rdoEraserNormal.IsChecked = false;
                                PowerInkWindow.Instance.mainRightMenu2013.rdoEraserNormalHalf.IsChecked = false;
                                PowerInkWindow.Instance.mainRightMenu2013.rdoEraserNormalDouble.IsChecked = false;
                                PowerInkWindow.Instance.mainRightMenu2013.rdoEraserObject.IsChecked = false;
                            }
                            else if (ProductMode == RegHelperCom.enumProductMode.EDGE)
                            {
                                PowerInkWindow.Instance.mainBottomMenuEdgeUD.procSbPenNoSelect(true);
                                PowerInkWindow.Instance.mainRightMenuEdgeUD.procSbPenNoSelect(true);


                                PowerInkWindow.Instance.mainBottomMenuEdgeUD.rdoEraserNormal.IsChecked = false;
                                PowerInkWindow.Instance.mainBottomMenuEdgeUD.rdoEraserNormalHalf.IsChecked = false;
                                PowerInkWindow.Instance.mainBottomMenuEdgeUD.rdoEraserNormalDouble.IsChecked = false;
                                PowerInkWindow.Instance.mainBottomMenuEdgeUD.rdoEraserObject.IsChecked = false;

                                PowerInkWindow.Instance.mainRightMenuEdgeUD.rdoEraserNormal.IsChecked = false;
                                PowerInkWindow.Instance.mainRightMenuEdgeUD.rdoEraserNormalHalf.IsChecked = false;
                                PowerInkWindow.Instance.mainRightMenuEdgeUD.rdoEraserNormalDouble.IsChecked = false;
                                PowerInkWindow.Instance.mainRightMenuEdgeUD.rdoEraserObject.IsChecked = false;
                            }

                            RegHelperCom.Instance.IsSelectingMode = true;
                        }
                        break;
                    case InkCanvasEditingMode.Ink:
                    case InkCanvasEditingMode.InkAndGesture:
                        {                            
                            RegHelperCom.Instance.IsSelectingMode = false;
                            // In HLINE_MODE the main palette colour and width are not reapplied.
                            // In every other window mode they are pushed back into the menus, so
                            // the ink tools show the palette's current pen again after an eraser
                            // or selection was used.
                            if (PowerInkWindow.Instance.CurrentWindowMode != MYBOARD_MODE.HLINE_MODE)
                            {
                                PowerInkWindow.Instance.mainMenuPenColorSetting(RegHelperCom.MainPaletteDrawingAttributes.Color);
                                PowerInkWindow.Instance.mainMenuPenThicknessSetting(0, RegHelperCom.MainPaletteDrawingAttributes.Width);
                            }
                            
                            if (PowerInkWindow.Instance.m_Panel2ManBoard != null && PowerInkWindow.Instance.m_Panel2ManBoard.Visibility == System.Windows.Visibility.Visible)
                            {
                                // Here the visible two-person board rebuilds its palette buttons
                                // from its own state, rather than having them cleared as in the
                                // erase branch.
                                PowerInkWindow.Instance.m_Panel2ManBoard.doPaletteButtonSetting();
                            }
                        }
                        break;
                    // Any other mode, such as None, only clears the selecting flag and leaves
                    // every menu as it was.
                    default:
                        RegHelperCom.Instance.IsSelectingMode = false;
                        break;
                }

                // This second pass runs after the first switch and acts only for the ink modes. It
                // clears the eraser radio buttons on the floating palette as well as on the bottom
                // and right menus. Erase and select values match no case here, so they leave the
                // menus as the first switch set them.
                if (ProductMode == RegHelperCom.enumProductMode.SBMODE)                
                {
                    switch (value)
                    {
                        case InkCanvasEditingMode.Ink:                        
                        case InkCanvasEditingMode.InkAndGesture:
                            //캔버스 상태가 바뀔경우 지우개선택 상태 초기화
                            PowerInkWindow.Instance.paletteMenu2013.rdoEraserNormal.IsChecked = false;
                            PowerInkWindow.Instance.paletteMenu2013.rdoEraserNormalHalf.IsChecked = false;
                            PowerInkWindow.Instance.paletteMenu2013.rdoEraserNormalDouble.IsChecked = false;
                            PowerInkWindow.Instance.paletteMenu2013.rdoEraserObject.IsChecked = false;

                            PowerInkWindow.Instance.mainBottomMenu2013.rdoEraserNormalDouble.IsChecked = false;
                            PowerInkWindow.Instance.mainBottomMenu2013.rdoEraserNormal.IsChecked = false;
                            PowerInkWindow.Instance.mainBottomMenu2013.rdoEraserNormalHalf.IsChecked = false;
                            PowerInkWindow.Instance.mainBottomMenu2013.rdoEraserObject.IsChecked = false;

                            PowerInkWindow.Instance.mainRightMenu2013.rdoEraserNormalDouble.IsChecked = false;
                            PowerInkWindow.Instance.mainRightMenu2013.rdoEraserNormal.IsChecked = false;
                            PowerInkWindow.Instance.mainRightMenu2013.rdoEraserNormalHalf.IsChecked = false;
                            PowerInkWindow.Instance.mainRightMenu2013.rdoEraserObject.IsChecked = false;
                            break;
                    }
                    
                }
                else if (ProductMode == RegHelperCom.enumProductMode.EDGE)
                {
                    // This is the same eraser reset for EDGE, applied to the UD palette and the
                    // EdgeUD bottom and right menus.
                    switch (value)
                    {
                        case InkCanvasEditingMode.Ink:
                        case InkCanvasEditingMode.InkAndGesture:

                            //캔버스 상태가 바뀔경우 지우개선택 상태 초기화
                            PowerInkWindow.Instance.paletteMenuUD.rdoEraserNormal.IsChecked = false;
                            PowerInkWindow.Instance.paletteMenuUD.rdoEraserNormalHalf.IsChecked = false;
                            PowerInkWindow.Instance.paletteMenuUD.rdoEraserNormalDouble.IsChecked = false;
                            PowerInkWindow.Instance.paletteMenuUD.rdoEraserObject.IsChecked = false;

                            PowerInkWindow.Instance.mainBottomMenuEdgeUD.rdoEraserNormalDouble.IsChecked = false;
                            PowerInkWindow.Instance.mainBottomMenuEdgeUD.rdoEraserNormal.IsChecked = false;
                            PowerInkWindow.Instance.mainBottomMenuEdgeUD.rdoEraserNormalHalf.IsChecked = false;
                            PowerInkWindow.Instance.mainBottomMenuEdgeUD.rdoEraserObject.IsChecked = false;

                            PowerInkWindow.Instance.mainRightMenuEdgeUD.rdoEraserNormalDouble.IsChecked = false;
                            PowerInkWindow.Instance.mainRightMenuEdgeUD.rdoEraserNormal.IsChecked = false;
                            PowerInkWindow.Instance.mainRightMenuEdgeUD.rdoEraserNormalHalf.IsChecked = false;
                            PowerInkWindow.Instance.mainRightMenuEdgeUD.rdoEraserObject.IsChecked = false;
                            break;
                    }
                }

                

                // The notification comes last, so listeners see the menus already brought in line
                // with the new mode.
                NotifyPropertyChanged("CanvasEditingMode"); 
            }
        }
       
        /// <summary>
        /// Visible needs three things at once: the multi-writing option must be "MultiBoard", the
        /// multi flag must be on, and the touch hardware must report more than one touch point or
        /// say that multi-touch is ready. In every other case the result is Hidden, which in WPF
        /// keeps the element's layout space without drawing it.
        /// </summary>
        public Visibility MainPaletteIsMultiOnVisibility
        {
            get
            {
                if (this.RGMultiWrittingOption == "MultiBoard" && mMainPaletteIsMultiOn)
                {
                    if (CNativeWIN32.MaxumumTouches() > 1 || CNativeWIN32.IsMultiTouchReady())
                    {
                        return System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        return System.Windows.Visibility.Hidden;
                    }
                }
                else
                {
                    return System.Windows.Visibility.Hidden;
                }
                
            }
        }

        //Infinite blackboard built independent standard width for WPFPainting
        public double InifiniteBlackBoardStandardWidth
        {
            get
            {
                double width = PowerInkWindow.SWidth();
                double height = PowerInkWindow.SHeight();
                // k is pixels per centimetre of board: the screen diagonal in pixels, divided by
                // the board diagonal in inches, divided by 2.54. On a 1920 by 1080 screen with a
                // 75-inch board, the diagonal is about 2202.9 px, which gives about 29.4 px per
                // inch and about 11.57 px per cm.
                double k = Math.Pow(Math.Pow(width, 2) + Math.Pow(height, 2), 0.5) / spnEboardSizeInch / 2.54;
                // With spnSizeCm at 30, the example above gives about 347 px.
                double normalWriteSize = spnSizeCm * k;
                // Reading this property also updates cm2toPixel, the pixel length of two
                // centimetres (about 23.1 px in the example). That field changes only when this
                // getter runs.
                cm2toPixel = k * 2;

                // Both rates are computed from the width, so their average below equals width / 4,
                // which is 480 px on a 1920-pixel-wide screen.
                double widthRate = width / 4;
                double heightRate = width / 4;

                double minDoRater = (widthRate + heightRate) / 2;

                // The result is the smaller of the size and the cap. In the example 347 px is
                // kept, while a 60 cm setting (about 694 px) would be cut to 480 px.
                if (minDoRater < normalWriteSize)
                {
                    normalWriteSize = minDoRater;
                }

                return normalWriteSize;
            }
        }

        public int EMREraserSizePX
        {
            get {
                double width = PowerInkWindow.SWidth();
                double height = PowerInkWindow.SHeight();
                // This uses the same diagonal scale as above, but per millimetre: about 1.157 px
                // per mm for a 1920 by 1080 screen and a 75-inch board.
                double k = Math.Pow(Math.Pow(width, 2) + Math.Pow(height, 2), 0.5) / spnEboardSizeInch / 25.4;
                // Convert.ToInt32 rounds to the nearest integer, and exact halves go to the even
                // neighbour. A 20 mm eraser gives 23.13 here, so 23 px.
                int size =Convert.ToInt32(EMREraserSizeMM * k);
                // onemmtoPixel is refreshed as a side effect, and only when this getter is read.
                onemmtoPixel = k;
                // The result is clamped to the range 2 through 300 px. For example, a 0.5 mm
                // eraser in the example above rounds to 1 px and is raised to 2 px.
                if (size < 2)
                {
                    size = 2;
                }
                else if (size > 300)
                {
                    size = 300;
                }
                return size;
            }
        }

        public double spnEboardSizeInch
        {
            get
            {
                double val = BOARD_INCH75;

                // The stored value is read only while the cache is empty. Once a read succeeds,
                // later reads and the setter work through m_spnEboardSizeInch.
                if (m_spnEboardSizeInch == null)
                {
                    // A read-only handle is opened first, and the subkey is created when it is
                    // missing, so GetValue always has a key to query.
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);

                    if (key == null)
                        key = Registry.CurrentUser.CreateSubKey(strKey);
                    try
                    {
                        // The setter writes a double, and SetValue stores a double as text, so the
                        // cast to string holds for those values. If the stored value has another
                        // type, the cast throws and the exception is swallowed. The default is
                        // then returned and the cache stays empty, so the next read tries the
                        // registry again.
                        string str = (string)key.GetValue("spnEboardSizeInch", BOARD_INCH75.ToString());
                        val = Utils.ToDouble(str, 0);
                        m_spnEboardSizeInch = val;
                    }
                    catch (Exception exc)
                    {
                    }
                }
                else
                {
                    val = m_spnEboardSizeInch.Value;
                }

                return val;
            }
            set {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);

                if (key == null)
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                // The registry receives the value rounded to whole inches, while the cache keeps
                // it unrounded. So 75.6 reads back as 75.6 for the rest of this session but as 76
                // once the cache is rebuilt from the registry.
                key.SetValue("spnEboardSizeInch", Math.Round(value,0));
                m_spnEboardSizeInch = value;
                NotifyPropertyChanged("spnEboardSizeInch");
                NotifyPropertyChanged("spnEboardSizeInchString");
                // Both derived pixel sizes divide by the board diagonal, so both are announced
                // along with the size itself.
                NotifyPropertyChanged("InifiniteBlackBoardStandardWidth");
                NotifyPropertyChanged("EMREraserSizePX");
            }
        }

        public double spnSizeCm
        {
            get
            {
                // 30 cm is returned when the registry read fails; it is also the text default for
                // a missing value.
                double val = 30;

                if (m_spnSizeCm==null)
                {
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);

                    if (key == null)
                        key = Registry.CurrentUser.CreateSubKey(strKey);
                    try
                    {
                        string str = (string)key.GetValue("spnSizeCm", 30.ToString());
                        val = Utils.ToDouble(str, 0);
                        m_spnSizeCm = val;
                    }
                    catch (Exception exc)
                    {
                    }
                }
                else
                {
                    val = m_spnSizeCm.Value;
                }

                return val;                
            }
            set {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);

                if (key == null)
                    key = Registry.CurrentUser.CreateSubKey(strKey);

               
                // The size is rounded to whole centimetres in the registry, while the cache keeps
                // the exact value, as with the board size.
                key.SetValue("spnSizeCm", Math.Round(value,0));
                m_spnSizeCm = value;

                NotifyPropertyChanged("spnSizeCm");
                NotifyPropertyChanged("spnSizeCmString");
                // Only the blackboard width depends on this size. EMREraserSizePX does not use it,
                // so it is not announced here.
                NotifyPropertyChanged("InifiniteBlackBoardStandardWidth");                
            }
        }

        public string spnEboardSizeInchString
        {
            get
            {
                // ToString follows the current culture, so 75.5 may display as "75,5" where a
                // comma is the decimal separator.
                return this.spnEboardSizeInch.ToString();
            }
        }

        public string spnSizeCmString
        {
            get
            {
                return this.spnSizeCm.ToString();
            }
        }

        public double spnWriteingDataObjectify
        {
            get {
                // 0.9 is returned when the registry read fails, and its text form is the default
                // for a missing value.
                double val = 0.9;
                if (m_spnWriteingDataObjectify == null)
                {
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);

                    if (key == null)
                        key = Registry.CurrentUser.CreateSubKey(strKey);
                    try
                    {
                        string str = (string)key.GetValue("spnWriteingDataObjectify", 0.9.ToString());
                        val = Utils.ToDouble(str, 0);
                        m_spnWriteingDataObjectify = val;
                    }
                    catch (Exception exc)
                    {
                    }
                }
                else
                {
                    val = m_spnWriteingDataObjectify.Value;
                }
                return val;
            }
            set {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);

                if (key == null)
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                // The value is rounded to one decimal place for storage only. For example, 0.94 is
                // written as 0.9 but stays 0.94 in the cache for this session.
                key.SetValue("spnWriteingDataObjectify",Math.Round(value,1));
                m_spnWriteingDataObjectify = value;
                NotifyPropertyChanged("spnWriteingDataObjectify");
                NotifyPropertyChanged("spnWriteingDataObjectifyString");                

            }
        }


        public double spnWriteingObjectInitilize
        {
            get
            {
                // 1.4 is returned when the read fails, and its text form is the default for a
                // missing value.
                double val = 1.4;
                if (m_spnWriteingObjectInitilize == null)
                {
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);

                    if (key == null)
                        key = Registry.CurrentUser.CreateSubKey(strKey);
                    try
                    {
                        string str = (string)key.GetValue("spnWriteingObjectInitilize", 1.4.ToString());
                        val = Utils.ToDouble(str, 0);
                        m_spnWriteingObjectInitilize = val;
                    }
                    catch (Exception exc)
                    {
                    }
                }
                else
                {
                    val = m_spnWriteingObjectInitilize.Value;
                }

                return val;
            }
            set
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);

                if (key == null)
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                // The same one-decimal rounding applies here: 1.46 is stored as 1.5 while the
                // cache keeps 1.46.
                key.SetValue("spnWriteingObjectInitilize",Math.Round(value,1));                
                m_spnWriteingObjectInitilize = value;
                NotifyPropertyChanged("spnWriteingObjectInitilize");
                NotifyPropertyChanged("spnWriteingObjectInitilizeString");                
            }
        }

        public string spnWriteingDataObjectifyString
        {
            get
            {
                return this.spnWriteingDataObjectify.ToString();
            }
        }

        public string spnWriteingObjectInitilizeString
        {
            get
            {
                return this.spnWriteingObjectInitilize.ToString();
            }
        }

        public bool IsHColorMemoryUse
        {
            get
            {                 
                // On the first read, the default depends on the product mode: false for PenEdgeUD
                // and true for every other mode.
                if (m_IsHColorMemoryUse == null)
                {                    
                    // The key is opened writable here because the getter writes back through the
                    // setter a few lines below.
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);

                    if (key == null)
                        key = Registry.CurrentUser.CreateSubKey(strKey);                    
                    if (ProductMode == RegHelperCom.enumProductMode.PenEdgeUD)
                    {
                        // bool.Parse has no guard around it. A stored value that is not the text
                        // of a boolean makes this getter throw, and a value stored as another
                        // registry type fails the string cast.
                        m_IsHColorMemoryUse = bool.Parse((string)key.GetValue("IsHColorMemoryUse", false.ToString()));
                    }
                    else
                    {
                        m_IsHColorMemoryUse = bool.Parse((string)key.GetValue("IsHColorMemoryUse", true.ToString()));
                    }
                    // Assigning through the property runs the setter. That persists the loaded or
                    // default flag to the registry and raises all three notifications from inside
                    // the first read.
                    IsHColorMemoryUse = m_IsHColorMemoryUse.Value;
                }                
                return m_IsHColorMemoryUse.Value;
            }
            set
            {                                
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);

                if (key == null)
                    key = Registry.CurrentUser.CreateSubKey(strKey);

                m_IsHColorMemoryUse = value;
                // A bool passed to SetValue is stored as the text "True" or "False", which is the
                // form bool.Parse in the getter accepts.
                key.SetValue("IsHColorMemoryUse", value);
                
                NotifyPropertyChanged("IsHColorMemoryUse");
                // Two further property names are announced with this flag, so anything bound to
                // them is refreshed at the same time.
                NotifyPropertyChanged("OptPenColorOpacity");
                NotifyPropertyChanged("IsHColorMemoryUseInv");
            }
        }

        public bool PenTypeBtnActivate
        {
            get { return m_PenTypeBtnActivate; }
            set { m_PenTypeBtnActivate = value;
            NotifyPropertyChanged("PenTypeBtnActivate");
            }
        }

        public string GestureSetSelectedAreaShow
        {
          get
            {
                string val;
                // A non-empty cached string is returned directly. Otherwise the registry is read,
                // with the cached value as the default.
                if(m_GestureSetSelectedAreaShow != "")
                       return m_GestureSetSelectedAreaShow;
                else
                {
                      RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);  
                      if (key == null)
                          key = Registry.CurrentUser.CreateSubKey(strKey);
                      
                      val  = (string)key.GetValue("GestureSetSelectedAreaShow",m_GestureSetSelectedAreaShow);
                      // When the registry also yields an empty string, "False" is written both to
                      // the cache and to the registry, so later reads return it from the cache.
                      if (val == "")
                      {
                          val = "False";
                          m_GestureSetSelectedAreaShow = val;
                          key.SetValue("GestureSetSelectedAreaShow",val);
                      }
                      // A non-empty registry value is returned but not cached, so every call reads
                      // the registry again until the setter fills the cache.
                      return val;
                }
            }
          set
            {
                  RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);               
                  if (key == null)
                        key = Registry.CurrentUser.CreateSubKey(strKey);
                  // A null value is ignored: nothing is written and no notification is raised.
                  if(value != null)
                  {
                      key.SetValue("GestureSetSelectedAreaShow", value);
                      m_GestureSetSelectedAreaShow = value;
                      NotifyPropertyChanged("GestureSetSelectedAreaShow");
                  }
                  
            }
        }


        public double UDScale100to200pro
        {
            get
            {
                // This value is not cached, so every read opens the registry again.
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);

                if (key == null)
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                double val = 100;
                try
                {
                    // The default text "0" lies outside the accepted range, so the first read on a
                    // fresh profile writes 100 and returns it.
                    string str = (string)key.GetValue("UDScale100to200pro", 0.ToString());
                    val = Utils.ToDouble(str, 0);
                    // The accepted range is 100 to 200 inclusive. A value outside it, such as 250,
                    // is replaced by 100 both in the result and in the registry, and the key is
                    // reopened writable for that write.
                    if (val < 100 || val > 200)
                    {
                        val = 100;                        
                        key = Registry.CurrentUser.OpenSubKey(strKey, true);

                        if (key == null)
                            key = Registry.CurrentUser.CreateSubKey(strKey);
                        key.SetValue("UDScale100to200pro", Math.Round(val, 0));
                    }
                }
                catch (Exception exc)
                {
                }
                return val;
            }
            set
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);

                if (key == null)
                    key = Registry.CurrentUser.CreateSubKey(strKey);

                // The setter stores the value rounded but not range-checked. An out-of-range value
                // therefore stays in the registry only until the next read resets it to 100.
                key.SetValue("UDScale100to200pro", Math.Round(value, 0));                
                NotifyPropertyChanged("UDScale100to200pro");                
            }
        }

        public double UDMarginTop200Range
        {
            get
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);

                if (key == null)
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                double val = 0;
                try
                {
                    // The default text "50000" is out of range, so the first read on a fresh
                    // profile writes 0 and returns it.
                    string str = (string)key.GetValue("UDMarginTop200Range", 50000.ToString());
                    val = Utils.ToDouble(str, 0);
                    // The accepted range is -200 to 200 inclusive. For example, -250 becomes 0 in
                    // the result and is also written back as 0.
                    if (val < -200 || val > 200)
                    {
                        val = 0;
                        key = Registry.CurrentUser.OpenSubKey(strKey, true);

                        if (key == null)
                            key = Registry.CurrentUser.CreateSubKey(strKey);
                        key.SetValue("UDMarginTop200Range", Math.Round(val, 0));
                    }
                }
                catch (Exception exc)
                {
                }
                return val;
            }
            set
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);

                if (key == null)
                    key = Registry.CurrentUser.CreateSubKey(strKey);

                // The setter stores without a range check, so the next read resets an out-of-range
                // value to 0.
                key.SetValue("UDMarginTop200Range", Math.Round(value, 0));
                NotifyPropertyChanged("UDMarginTop200Range");
            }
        }


        public double UDMarginLeft200Range
        {
            get
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);

                if (key == null)
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                double val = 0;
                try
                {
                    // The left margin follows the same rules as the top margin under its own value
                    // name: the default text "50000" becomes 0, and the valid range is -200 to
                    // 200.
                    string str = (string)key.GetValue("UDMarginLeft200Range", 50000.ToString());
                    val = Utils.ToDouble(str, 0);
                    if (val < -200 || val > 200)
                    {
                        val = 0;
                        key = Registry.CurrentUser.OpenSubKey(strKey, true);

                        if (key == null)
                            key = Registry.CurrentUser.CreateSubKey(strKey);
                        key.SetValue("UDMarginLeft200Range", Math.Round(val, 0));
                    }
                }
                catch (Exception exc)
                {
                }
                return val;
            }
            set
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);

                if (key == null)
                    key = Registry.CurrentUser.CreateSubKey(strKey);

                key.SetValue("UDMarginLeft200Range", Math.Round(value, 0));
                NotifyPropertyChanged("UDMarginLeft200Range");
            }
        }
    }
}
