/*
 * Turns the pages of a loaded XPS document into board pages one timer tick at a time, and handles
 * the page panel's save, export, import and drag actions. xpsTimer_Tick stops its DispatcherTimer,
 * advances xpsPageIndex, renders that page to a JPEG under the data folder and builds a page from
 * it. It then restarts the timer so the next page follows. Once the index passes xpsPageCount it
 * closes xpsDoc and hands control back to the main window. New pages go in after
 * PowerInkWindow.Instance.PivotSli, which then moves to the new page, and the other handlers hide
 * the panel around file dialogs, pass chosen files on, and clamp the panel's drag offset.
 */
using LGMultiTouchDriver;
using Microsoft.Win32;
using PDFLibNet;
using PenTouchCommon;
using Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Mail;
using System.Printing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;

namespace ValdeFen
{
	public partial class PageNavi2018 : UserControl, INotifyPropertyChanged, IPageNaviPopup, IContentsLibControl, IComponentConnector
	{
		/// <summary>
		/// Runs once per tick of the import timer. The timer is stopped first and is restarted only
		/// after a page that succeeded or was skipped, so the interval counts from the end of each
		/// page's work. A page that throws leaves the timer stopped and ends the import.
		/// </summary>
		private void xpsTimer_Tick(object sender, EventArgs e)
		{
			DispatcherTimer dispatcherTimer = (DispatcherTimer)sender;
			try
			{
				dispatcherTimer.Stop();
				try
				{
					// checked makes an overflow throw into the outer catch instead of wrapping.
					xpsPageIndex = checked(xpsPageIndex + 1);
					// Reached one tick after the last page, or right after the width check below
					// forces the index to xpsPageCount.
					if (xpsPageIndex >= xpsPageCount)
					{
						dispatcherTimer.Stop();
						dispatcherTimer = null;
						xpsTimer_is_null = true;
						scrollview.IsEnabled = true;
						du(false);
						if (m_gifPlay_Program != null)
						{
							m_gifPlay_Program = PowerInkWindow.gifPlay_Program_Kill(m_gifPlay_Program);
						}
						if (dl != null)
						{
							dl(this, 100.0);
						}
						xpsDoc.Close();
						xpsDoc = null;
						GC.Collect();
						// pageHolderStart is set only by the fitted or scaled path for the first
						// page of the range, and the other path clears it, so in other cases this
						// click is skipped.
						if (!IsCombineDocument && pageHolderStart != null)
						{
							sli_MouseLeftButtonDown(pageHolderStart, null);
						}
						// ZoomViewCallTime is stamped before zoomViewInit runs through the
						// dispatcher.
						Action method = delegate
						{
							PowerInkWindow.Instance.ZoomViewCallTime = CNativeWIN32.TickMillis();
							PowerInkWindow.Instance.zoomViewInit(false);
						};
						base.Dispatcher.Invoke(method);
						// Each page moved PivotSli on; the board opens on the page after the one the import started from.
						PowerInkWindow.Instance.PivotSli = importPivot;
						PowerInkWindow.Instance.DocTransCompleteFirst();
						if (CNativeWIN32.isWindows8)
						{
							// On Windows 8 the PowerPoint process is also ended through CPPTMake.
							CPPTMake.POWERPNTkill(true);
						}
						PowerInkWindow.Instance.doCombineDocumetVisibleAutoInvokeSavedPage = -1;
						PowerInkWindow.Instance.doCombineDocumetVisibleAutoInvoke();
					}
					else
					{
						// First page of the requested range: the interval drops to 1 ms so the
						// rest follow almost back to back, and the page list is locked (scrollview
						// disabled, du(true)) until the end branch undoes it.
						if (xpsPageIndex == checked(PartFrom - 1))
						{
							dispatcherTimer.Interval = TimeSpan.FromMilliseconds(1.0);
							scrollview.IsEnabled = false;
							du(true);
							ExpandToRight();
							Action method2 = delegate
							{
								PowerInkWindow.Instance.ScreenNaviPopup.Visibility = Visibility.Hidden;
							};
							base.Dispatcher.Invoke(method2);
						}
						// Pages are written to <DataRootPath>/<PageDocuFileSubFolder>/Xps, which
						// is created on first use.
						string text = PowerInkConfig.DataRootPath + Utils.SEPA + PageDocuFileSubFolder + Utils.SEPA + "Xps";
						if (!Directory.Exists(text))
						{
							Directory.CreateDirectory(text);
						}
						int num = xpsPageIndex;
						// Render scale is 3 for normal imports and 2 for combined documents. An
						// 816 x 1056 page at scale 3 becomes a 2448 x 3168 bitmap at 288 DPI, so
						// the page is drawn at three times its size rather than stretched.
						int num2 = 3;
						if (IsCombineDocument)
						{
							num2 = 2;
						}
						if (docSeq != null)
						{
							int value = 0;
							int value2 = 0;
							// The width is only tested for parsability. For 793.7, int.TryParse
							// fails, Convert.ToInt32 rounds it to 794, and that parses; the casts
							// below then truncate the real size to 793. If even the double
							// conversion fails, the page goes to the warning branch at the end.
							string text2 = docSeq.DocumentPaginator.GetPage(num).Size.Width.ToString();
							double num3 = 0.0;
							if (!int.TryParse(text2, out value))
							{
								try
								{
									num3 = Utils.ToDouble(text2, 0.0);
									text2 = Convert.ToInt32(num3).ToString();
								}
								catch (Exception)
								{
								}
							}
							if (int.TryParse(text2, out value))
							{
								value = checked((int)docSeq.DocumentPaginator.GetPage(num).Size.Width);
								value2 = checked((int)docSeq.DocumentPaginator.GetPage(num).Size.Height);
								RenderTargetBitmap renderTargetBitmap = checked(new RenderTargetBitmap(value * num2, value2 * num2, num2 * 96, num2 * 96, PixelFormats.Default));
								// The name comes out as xps__<baseTime>_<page>.jpg: the literal
								// "xps_" plus the "_" separator gives the double underscore,
								// followed by baseTime and the zero-based page index.
								string text3 = string.Format("{0}" + Utils.SEPA + "{1}_{2}_{3}.jpg", (object)text, (object)"xps_", (object)baseTime, (object)num);
								renderTargetBitmap.Render(docSeq.DocumentPaginator.GetPage(num).Visual);
								JpegBitmapEncoder jpegBitmapEncoder = new JpegBitmapEncoder();
								jpegBitmapEncoder.Frames.Add(BitmapFrame.Create(renderTargetBitmap));
								// The stream is closed before the JPEG is loaded again by path in
								// the code below.
								FileStream fileStream = new FileStream(text3, FileMode.Create, FileAccess.Write);
								jpegBitmapEncoder.Save(fileStream);
								fileStream.Close();
								fileStream.Dispose();
								fileStream = null;
								if (dl != null)
								{
									// Progress is a percentage, so page index 3 of 10 reports 30.
									dl(this, 100.0 * (double)xpsPageIndex / (double)xpsPageCount);
								}
								// Chooses between a fitted or scaled page and a plain screen-sized
								// page. num7 is the relative gap between the screen and page
								// aspect ratios. With a 1920 x 1080 screen (1.778) and an 816 x
								// 1056 page (0.773), num7 is about 0.565 and 816 is under 1536
								// (80% of the width), so the first path is taken even with
								// UnitFitPage set. Combined documents never take it.
								double num4 = m_FullScreenSize.Width / m_FullScreenSize.Height;
								double num5 = (double)value / (double)value2;
								double num6 = m_FullScreenSize.Width * 0.8;
								double num7 = Math.Abs((num4 - num5) / num4);
								if (!IsCombineDocument && (!windowOpenDocSel.UnitFitPage || (value > value2 && m_FullScreenSize.Width / m_FullScreenSize.Height <= 1.78) || (0.5 < num7 && (double)value < num6)))
								{
									PageHolder pageHolder;
									if (!windowOpenDocSel.UnitFitPage)
									{
										// Without UnitFitPage, the page is scaled to 90% of the
										// screen width times pdfZoomScale: 1920 / 816 * 0.9 is
										// about 2.12 before pdfZoomScale.
										double sSizeFactor = m_FullScreenSize.Width / (double)value * 0.9 * pdfZoomScale;
										pageHolder = ImportImageNoMove2(text3, sSizeFactor);
									}
									else
									{
										FileInfo fileInfo = new FileInfo(text3);
										BitmapImage bitmapImage = new BitmapImage(new Uri(fileInfo.FullName));
										Image image = new Image();
										image.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.IMAGE, image, fileInfo.FullName);
										Panel.SetZIndex(image, 0);
										image.Source = bitmapImage;
										TransformGroup tg = new TransformGroup();
										pageHolder = UnitDocBGProcessByPage(fileInfo, bitmapImage, image, tg);
									}
									// Kept so the end branch can click it and show the first
									// imported page.
									if (xpsPageIndex == checked(PartFrom - 1))
									{
										pageHolderStart = pageHolder;
									}
								}
								else
								{
									pageHolderStart = null;
									BitmapImage bitmapImage2 = new BitmapImage(new Uri(text3));
									Image image2 = new Image();
									image2.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.IMAGE, image2, text3);
									Panel.SetZIndex(image2, 0);
									image2.Source = bitmapImage2;
									TransformGroup transformGroup = new TransformGroup();
									PowerInkWindow instance = (PowerInkWindow)System.Windows.Application.Current.MainWindow;
									// Combined documents place every page after the first on the
									// main window's single canvas instead of creating a page for
									// each.
									if (IsCombineDocument)
									{
										transformGroup.Children.Add(new RotateTransform(0.0));
										transformGroup.Children.Add(new ScaleTransform(1.0, 1.0));
										transformGroup.Children.Add(new TranslateTransform(0.0, 0.0));
										transformGroup.Children.Add(new MatrixTransform());
										image2.RenderTransform = transformGroup;
										image2.RenderTransformOrigin = new Point(0.5, 0.5);
										image2.IsHitTestVisible = false;
										image2.Width = PowerInkWindow.SWidth();
										image2.Height = PowerInkWindow.SHeight();
										image2.Visibility = Visibility.Collapsed;
										// The first page of the range still becomes its own
										// PageHolder, inserted after PivotSli and selected, and
										// the timer is restarted. The return skips the canvas
										// layout, but the finally block still runs.
										if (xpsPageIndex == checked(PartFrom - 1))
										{
											PowerInkCanvas powerInkCanvas = new PowerInkCanvas();
											powerInkCanvas.Width = PowerInkWindow.SWidth();
											powerInkCanvas.Height = PowerInkWindow.SHeight();
											if (IsBackgroundOpacity)
											{
												SolidColorBrush solidColorBrush = new SolidColorBrush();
												solidColorBrush.Opacity = 0.0;
												powerInkCanvas.Background = solidColorBrush;
											}
											else
											{
												powerInkCanvas.Background = Brushes.White;
											}
											powerInkCanvas.Children.Add(image2);
											PageHolder pageHolder2 = new PageHolder();
											pageHolder2.CreateTime = DateTime.Now;
											pageHolder2.Margin = new Thickness(1.0, 1.0, 1.0, 1.0);
											pageHolder2.XamlCanvas = XamlWriter.Save(powerInkCanvas);
											pageHolder2.IconPath = MakePageIcon(text3, 400.0, 225.0, pageHolder2.IconPath);
											pageHolder2.strImgPath = text3;
											pageHolder2.ImgHeight = bitmapImage2.Height;
											pageHolder2.ImgWidth = bitmapImage2.Width;
											pageHolder2.IsUnit = false;
											if (IsImportBottom)
											{
												pageHolder2.IsBottom = true;
											}
											else
											{
												pageHolder2.IsBottom = false;
											}
											WrapPanel wrapPanel = (WrapPanel)scrollview.Content;
											// A PivotSli that is not found in the panel (index -1)
											// falls back to appending.
											if (PowerInkWindow.Instance.PivotSli != null)
											{
												int index = getIndex(PowerInkWindow.Instance.PivotSli);
												if (-1 < index && index < wrapPanel.Children.Count)
												{
													wrapPanel.Children.Insert(checked(index + 1), pageHolder2);
												}
												else
												{
													wrapPanel.Children.Add(pageHolder2);
												}
											}
											else
											{
												wrapPanel.Children.Add(pageHolder2);
											}
											PowerInkWindow.Instance.PivotSli = pageHolder2;
											pageHolder2.MouseLeftButtonDown += sli_MouseLeftButtonDown;
											pageHolder2.MouseLeftButtonUp += sli_MouseLeftButtonUp;
											if (m_selectedPageHolder != null)
											{
												m_selectedPageHolder.IsSelected = false;
											}
											m_selectedPageHolder = pageHolder2;
											ds(m_selectedPageHolder);
											m_selectedPageHolder.IsSelected = true;
											dispatcherTimer.Start();
											return;
										}
										// The selected page's XAML must parse. If it does not, the
										// error is shown and this page is skipped with the timer
										// restarted.
										if (m_selectedPageHolder != null)
										{
											try
											{
												XamlReader.Parse(m_selectedPageHolder.XamlCanvas);
											}
											catch (Exception ex2)
											{
												Utils.MessageBoxShowError(ex2);
												dispatcherTimer.Start();
												return;
											}
										}
										// IsImportBottom stacks pages downward; otherwise they run
										// to the right. With IsPdfPart the canvas is sized for the
										// PartTo - PartFrom + 1 pages of the range, and each image
										// is placed by its offset in that range: PartFrom 3 and
										// PartTo 6 give a canvas four screens tall, and page index
										// 4 sits 2 * SHeight down. Without IsPdfPart the canvas
										// grows to xpsPageIndex + 1 screens on each tick.
										if (IsImportBottom)
										{
											if (IsPdfPart)
											{
												instance.canvas.Height = PowerInkWindow.SHeight() * checked(PartTo - PartFrom + 1);
												instance.canvas.Width = PowerInkWindow.SWidth();
												instance.inkPresenter.Height = PowerInkWindow.SHeight() * checked(PartTo - PartFrom + 1);
												instance.inkPresenter.Width = PowerInkWindow.SWidth();
												// Inserted at child 0 so the page image sits beneath
												// anything already on the canvas.
												instance.canvas.Children.Insert(0, image2);
												((TranslateTransform)transformGroup.Children[2]).X = 0.0;
												((TranslateTransform)transformGroup.Children[2]).Y = 0.0 + PowerInkWindow.SHeight() * checked(xpsPageIndex - PartFrom + 1);
											}
											else
											{
												instance.canvas.Height = PowerInkWindow.SHeight() * checked(xpsPageIndex + 1);
												instance.canvas.Width = PowerInkWindow.SWidth();
												instance.inkPresenter.Height = PowerInkWindow.SHeight() * checked(xpsPageIndex + 1);
												instance.inkPresenter.Width = PowerInkWindow.SWidth();
												instance.canvas.Children.Insert(0, image2);
												((TranslateTransform)transformGroup.Children[2]).X = 0.0;
												((TranslateTransform)transformGroup.Children[2]).Y = 0.0 + PowerInkWindow.SHeight() * xpsPageIndex;
											}
										}
										else if (IsPdfPart)
										{
											// The side-by-side layout adds a 10-unit inset on both
											// axes. Page index 4 of a range starting at PartFrom 3
											// sits at X = 10 + 2 * SWidth.
											instance.canvas.Height = PowerInkWindow.SHeight();
											instance.canvas.Width = PowerInkWindow.SWidth() * checked(PartTo - PartFrom + 1);
											instance.inkPresenter.Height = PowerInkWindow.SHeight();
											instance.inkPresenter.Width = PowerInkWindow.SWidth() * checked(PartTo - PartFrom + 1);
											instance.canvas.Children.Insert(0, image2);
											((TranslateTransform)transformGroup.Children[2]).X = 10.0 + PowerInkWindow.SWidth() * checked(xpsPageIndex - PartFrom + 1);
											((TranslateTransform)transformGroup.Children[2]).Y = 10.0;
										}
										else
										{
											instance.canvas.Height = PowerInkWindow.SHeight();
											instance.canvas.Width = PowerInkWindow.SWidth() * checked(xpsPageIndex + 1);
											instance.inkPresenter.Height = PowerInkWindow.SHeight();
											instance.inkPresenter.Width = PowerInkWindow.SWidth() * checked(xpsPageIndex + 1);
											instance.canvas.Children.Insert(0, image2);
											((TranslateTransform)transformGroup.Children[2]).X = 10.0 + PowerInkWindow.SWidth() * xpsPageIndex;
											((TranslateTransform)transformGroup.Children[2]).Y = 10.0;
										}
										// After the last page, the whole canvas is saved into the
										// current page (CurSli). Its icon is made from height.png
										// or width.png in the application folder, matching the
										// layout direction, and its image size is set to the
										// canvas size.
										if (xpsPageIndex == checked(xpsPageCount - 1))
										{
											instance.CurSli.CreateTime = DateTime.Now;
											((FrameworkElement)instance.CurSli).Margin = new Thickness(1.0, 1.0, 1.0, 1.0);
											instance.CurSli.XamlCanvas = XamlWriter.Save(instance.canvas);
											string str = RegiHelperSrc.Instance.AppRootPath;
											string text4;
											if (IsImportBottom)
											{
												instance.CurSli.IsBottom = true;
												text4 = str + Utils.SEPA + "height.png";
											}
											else
											{
												instance.CurSli.IsBottom = false;
												text4 = str + Utils.SEPA + "width.png";
											}
											instance.CurSli.strImgPath = text4;
											instance.CurSli.IconPath = MakePageIcon(text4, 400.0, 225.0, instance.CurSli.IconPath);
											instance.CurSli.ImgHeight = instance.canvas.Height;
											instance.CurSli.ImgWidth = instance.canvas.Width;
											if (IsCombineDocument)
											{
												Action method3 = delegate
												{
													PowerInkWindow.Instance.ShowHideScreenNaviAuto(false);
												};
												base.Dispatcher.Invoke(method3);
											}
										}
										bitmapImage2 = null;
										transformGroup = null;
										image2 = null;
									}
									else
									{
										// Non-combined pages each get their own screen-sized
										// canvas, holding the image at the origin, which is
										// serialized into a new PageHolder.
										transformGroup.Children.Add(new RotateTransform(0.0));
										transformGroup.Children.Add(new ScaleTransform(1.0, 1.0));
										transformGroup.Children.Add(new TranslateTransform(0.0, 0.0));
										transformGroup.Children.Add(new MatrixTransform());
										image2.RenderTransform = transformGroup;
										image2.RenderTransformOrigin = new Point(0.5, 0.5);
										image2.IsHitTestVisible = false;
										PowerInkCanvas powerInkCanvas2 = new PowerInkCanvas();
										powerInkCanvas2.Width = PowerInkWindow.SWidth();
										powerInkCanvas2.Height = PowerInkWindow.SHeight();
										if (IsBackgroundOpacity)
										{
											SolidColorBrush solidColorBrush2 = new SolidColorBrush();
											solidColorBrush2.Opacity = 0.0;
											powerInkCanvas2.Background = solidColorBrush2;
										}
										else
										{
											powerInkCanvas2.Background = Brushes.White;
										}
										powerInkCanvas2.Children.Add(image2);
										InkCanvas.SetLeft(image2, 0.0);
										InkCanvas.SetTop(image2, 0.0);
										((TranslateTransform)transformGroup.Children[2]).X = 0.0;
										((TranslateTransform)transformGroup.Children[2]).Y = 0.0;
										image2.Width = PowerInkWindow.SWidth();
										image2.Height = PowerInkWindow.SHeight();
										PageHolder pageHolder3 = new PageHolder();
										pageHolder3.CreateTime = DateTime.Now;
										pageHolder3.Margin = new Thickness(1.0, 1.0, 1.0, 1.0);
										pageHolder3.XamlCanvas = XamlWriter.Save(powerInkCanvas2);
										pageHolder3.IconPath = MakePageIcon(text3, 400.0, 225.0, pageHolder3.IconPath);
										pageHolder3.strImgPath = text3;
										pageHolder3.ImgHeight = bitmapImage2.Height;
										pageHolder3.ImgWidth = bitmapImage2.Width;
										// Each page is inserted after PivotSli, and PivotSli then
										// moves to the new page, so imported pages keep their
										// document order.
										WrapPanel wrapPanel2 = (WrapPanel)scrollview.Content;
										if (PowerInkWindow.Instance.PivotSli != null)
										{
											int index2 = getIndex(PowerInkWindow.Instance.PivotSli);
											if (-1 < index2 && index2 < wrapPanel2.Children.Count)
											{
												wrapPanel2.Children.Insert(checked(index2 + 1), pageHolder3);
											}
											else
											{
												wrapPanel2.Children.Add(pageHolder3);
											}
										}
										else
										{
											wrapPanel2.Children.Add(pageHolder3);
										}
										PowerInkWindow.Instance.PivotSli = pageHolder3;
										pageHolder3.MouseLeftButtonDown += sli_MouseLeftButtonDown;
										pageHolder3.MouseLeftButtonUp += sli_MouseLeftButtonUp;
										// Only the first page of the range is selected and passed
										// to ds.
										if (xpsPageIndex == checked(PartFrom - 1))
										{
											if (m_selectedPageHolder != null)
											{
												m_selectedPageHolder.IsSelected = false;
											}
											m_selectedPageHolder = pageHolder3;
											ds(m_selectedPageHolder);
											m_selectedPageHolder.IsSelected = true;
										}
										// smartClear is given the canvas children once the XAML
										// has been saved; the canvas object is not used again.
										if (powerInkCanvas2.Children != null && powerInkCanvas2.Children.Count != 0)
										{
											smartClear(powerInkCanvas2.Children);
										}
										// The main canvas and ink presenter sizes are synced, and
										// the zoom view is scrolled to its top-left with the
										// stored offsets reset to match.
										instance.canvasInkPresenterSizeSync();
										instance.zoomView.ScrollToTop();
										PowerInkWindow.zoomView_VerticalOffset = 0.0;
										instance.zoomView.ScrollToLeftEnd();
										PowerInkWindow.zoomView_HorizontalOffset = 0.0;
										powerInkCanvas2 = null;
										pageHolder3 = null;
									}
									instance = null;
									// Each page's full-resolution bitmap and encoder frames are
									// released and the GC is run before the next tick.
									renderTargetBitmap.Clear();
									renderTargetBitmap = null;
									jpegBitmapEncoder.Frames.Clear();
									jpegBitmapEncoder = null;
									bitmapImage2 = null;
									transformGroup = null;
									image2 = null;
									NotifyPropertyChanged("PageCount");
									GC.Collect();
								}
								// On the last page, dj is told whether the current page equals
								// PageCount.
								if (xpsPageIndex == checked(xpsPageCount - 1) && PageCount > 0)
								{
									dj(this, Convert.ToInt32(GetValue(currentPageProperty).ToString()) == PageCount);
								}
								dispatcherTimer.Start();
							}
							else
							{
								// A width that could not be parsed ends the import. The index is
								// set to xpsPageCount, a warning is shown, and the restarted
								// timer's next tick runs the end branch.
								xpsPageIndex = xpsPageCount;
								string str2 = (string)LocalizationManager.LocalizationProvider.GetValue("Info.HiddenPagesWarning");
								Utils.MessageBoxShow(str2);
								dispatcherTimer.Start();
							}
						}
					}
				}
				finally
				{
					// Runs after every page, including the early return for a combined document's
					// first page.
					NotifyPropertyChanged("PageCount");
					GC.Collect();
				}
			}
			catch (Exception ex3)
			{
				// The timer is not restarted here, so an error stops the import.
				dispatcherTimer = null;
				xpsTimer_is_null = true;
				// A topmost main window is switched back to pen mode before the error is shown.
				if (System.Windows.Application.Current.MainWindow.Topmost)
				{
					PowerInkWindow.Instance.CurrentWindowMode = MYBOARD_MODE.PEN;
				}
				Utils.MessageBoxShowError(ex3);
			}
		}

		/// <summary>
		/// Hides the panel while the dialog is open; on OK, keeps the shown page's canvas, writes the
		/// page list as XAML to the chosen file and makes it the current document file.
		/// </summary>
		public void miSaveAs_Click(object sender, RoutedEventArgs e)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.DefaultExt = "*.bdf";
			saveFileDialog.InitialDirectory = PowerInkConfig.DataRootPath;
			saveFileDialog.Filter = "Board Data File (*.bdf) |*.bdf";
			saveFileDialog.FileName = mCurFileDoc;
			saveFileDialog.AddExtension = true;
			base.Visibility = Visibility.Hidden;
			// A null dialog result counts as cancel: the panel is shown again and nothing is
			// saved.
			if (!saveFileDialog.ShowDialog().GetValueOrDefault())
			{
				base.Visibility = Visibility.Visible;
				return;
			}
			// The chosen path becomes both PageDocuFile and mCurFileDoc, so later saves go there.
			PageDocuFile = mCurFileDoc = saveFileDialog.FileName;
			base.Visibility = Visibility.Visible;
			SaveCurPage();
			// The WrapPanel of page holders inside scrollview is what gets serialized.
			StreamWriter streamWriter = new StreamWriter(PageDocuFile);
			XamlWriter.Save(scrollview.Content, streamWriter);
			streamWriter.Close();
		}

		/// <summary>
		/// Returns the same transform instance that floatMoveThumb_DragDelta changes, so callers
		/// see its live offset.
		/// </summary>
		public TranslateTransform getPageExplorer_Offset()
		{
			return pageExplorer_Offset;
		}

		/// <summary>
		/// Moves the panel by how far the mouse has travelled since startMousePoint, starting from
		/// startTx and startTy, then clamps the result. X is kept between -offsetPtX and the window
		/// width minus 232 * ScaleX minus offsetPtX; a 1920-wide window at scale 1 with offsetPtX 0
		/// allows 0 to 1688. Y is clamped the same way using PAGELSIT_HEIGHT * ScaleY.
		/// </summary>
		private void floatMoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			Point position = Mouse.GetPosition(System.Windows.Application.Current.MainWindow);
			Vector vector = position - startMousePoint;
			double num = startTx + vector.X;
			double num2 = startTy + vector.Y;
			if (num < 0.0 - offsetPtX)
			{
				num = 0.0 - offsetPtX;
			}
			else if (System.Windows.Application.Current.MainWindow.Width - 232.0 * PageNaviWindow_Scale.ScaleX - offsetPtX < num)
			{
				num = System.Windows.Application.Current.MainWindow.Width - 232.0 * PageNaviWindow_Scale.ScaleX - offsetPtX;
			}
			if (num2 < 0.0 - offsetPtY)
			{
				num2 = 0.0 - offsetPtY;
			}
			else if (System.Windows.Application.Current.MainWindow.Height - (double)PAGELSIT_HEIGHT * PageNaviWindow_Scale.ScaleY - offsetPtY < num2)
			{
				num2 = System.Windows.Application.Current.MainWindow.Height - (double)PAGELSIT_HEIGHT * PageNaviWindow_Scale.ScaleY - offsetPtY;
			}
			pageExplorer_Offset.X = num;
			pageExplorer_Offset.Y = num2;
		}

		/// <summary>
		/// The toolbar button and the menu item share the same JPEG export path.
		/// </summary>
		private void btnExportToImage_Click(object sender, RoutedEventArgs e)
		{
			miExportToJpg_Click(sender, e);
		}

		public void miExportToXps_Click(object sender, RoutedEventArgs e)
		{
			ExportToXpsFile();
		}

		public void miExportToJpg_Click(object sender, RoutedEventArgs e)
		{
			ExportToJpegFolder();
		}

		private void miExitApp_Click(object sender, RoutedEventArgs e)
		{
			System.Windows.Application.Current.MainWindow.Close();
		}

		private void btnExportToXps_Click(object sender, RoutedEventArgs e)
		{
			miExportToXps_Click(sender, e);
		}

		/// <summary>
		/// The stay-open choice is written straight to PowerInkConfig on every toggle.
		/// </summary>
		private void btnStayOpen_Checked(object sender, RoutedEventArgs e)
		{
			PowerInkConfig.PageExplorerStayOpen = true;
		}

		private void btnStayOpen_Unchecked(object sender, RoutedEventArgs e)
		{
			PowerInkConfig.PageExplorerStayOpen = false;
		}

		private void btnUseVisualBrush_Click(object sender, RoutedEventArgs e)
		{
			PowerInkConfig.UseVisualBrushInPageExplorer = btnUseVisualBrush.IsChecked.Value;
		}

		/// <summary>
		/// The panel is hidden while the dialog is open and shown again whether the import succeeds
		/// or fails. SetOpenDoc records the file before it is passed to ImportWordPdfToXps.
		/// </summary>
		private void btnAddPdf_Click(object sender, RoutedEventArgs e)
		{
			base.Visibility = Visibility.Hidden;
			System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
			openFileDialog.DefaultExt = "*.pdf";
			openFileDialog.Filter = "PDF File|*.pdf";
			try
			{
				if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					SetOpenDoc(openFileDialog.FileName, ".pdf");
					ImportWordPdfToXps(openFileDialog.FileName);
				}
			}
			catch (Exception ex)
			{
				Utils.MessageBoxShow("File Open Error : " + ex.Message);
			}
			base.Visibility = Visibility.Visible;
		}

		/// <summary>Image files the user picks, each opened as a page (ImportImage).</summary>
		private void btnImageApp_Click(object sender, RoutedEventArgs e)
		{
			System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
			openFileDialog.Filter = "Image File|*.jpg;*.jpeg;*.png;*.bmp;*.gif;*.tif;*.tiff";
			openFileDialog.Multiselect = true;
			try
			{
				if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					// Each file is passed to ImportImage with 0 in turn. An exception stops the
					// loop, so files after the failing one are not imported.
					foreach (string fileName in openFileDialog.FileNames)
					{
						ImportImage(fileName, 0);
					}
				}
			}
			catch (Exception ex)
			{
				Utils.MessageBoxShow("File Open Error : " + ex.Message);
			}
		}

		/// <summary>
		/// While the pointer is over the panel, the auto-hide timer is stopped and the multitouch
		/// driver is suspended; MouseLeave restarts both.
		/// </summary>
		private void popupPageExplorer_MouseEnter(object sender, MouseEventArgs e)
		{
			hidetimer.Stop();
			LGMultiTouchDriverAPI.Suspend();
		}

		private void popupPageExplorer_MouseLeave(object sender, MouseEventArgs e)
		{
			hidetimer.Start();
			LGMultiTouchDriverAPI.Resume();
		}
	}
}
