/*
 * Shows one picture, video or audio file in a user control and gives it simple playback controls.
 * SetImage picks a mode from the file extension and loads the content into either the BackImage
 * picture or the mediaEx player. It resizes the control for some formats and records the chosen
 * kind in the two selection fields that the mouse enter and leave handlers read to choose an
 * overlay. While media plays, a 50 ms timer redraws the time text and slider, and a slider seek
 * pauses the player until a one-shot 500 ms timer resumes it. SetMonitorSize must be called before
 * SetImage for its aspect ratio to apply, and the capture button saves the current video frame as
 * a JPEG for the root page.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Resources;
using ImageTools;
using ImageTools.IO;
using ImageTools.IO.Gif;
using ImageTools.IO.Jpeg;
using ImageTools.IO.Bmp;
using System.IO.IsolatedStorage;

namespace ContentsLibrary.images
{
    public partial class SCImage : UserControl
    {
        /// <summary>
        /// Selected content kind. The constructor replaces this initial MK_IMAGE with MK_NONE, so
        /// until SetImage runs, hovering shows the slider rather than the button.
        /// </summary>
        eMediaSelectElement eMediaSelected = eMediaSelectElement.MK_IMAGE;
        eMediaSelectElementSub eMediaSelectedSub;
        /// <summary>
        /// Aspect ratio used to size the control for GIF, BMP and media files. The 800 by 600
        /// default gives 4:3 until SetMonitorSize changes it.
        /// </summary>
        double MonitorWidth = 800;
        double MonitorHeight = 600;
        /// <summary>
        /// True while the player is treated as playing. The play button toggles on it and picks its
        /// icon from it, and MediaOpened and MediaEnded set it.
        /// </summary>
        Boolean _PlayType=false;
        /// <summary>
        /// Refreshes the time display every 50 ms while playing.
        /// </summary>
        private DispatcherTimer _playTimer = new DispatcherTimer();
        /// <summary>
        /// One-shot delay after a slider seek. Its tick stops itself, restarts the refresh timer
        /// and resumes the player.
        /// </summary>
        private DispatcherTimer _playTimerEx = new DispatcherTimer();
        TimeSpan _duration;
        /// <summary>
        /// Last file given to SetImage, and null until then.
        /// </summary>
        public FileInfo fpFileInfo;

        #region Constructor
        public SCImage()
        {
            InitializeComponent();
            // content scan timer setting
            _playTimer.Interval = TimeSpan.FromMilliseconds(50);
            _playTimer.Tick += new EventHandler(_playTimer_Tick);

            _playTimerEx.Interval = TimeSpan.FromMilliseconds(500);
            _playTimerEx.Tick += new EventHandler(_playTimer_TickEx);
            // An item taken off the page stops its timers: its closed media has no duration to show.
            Unloaded += (s, e) => { _playTimerEx.Stop(); _playTimer.Stop(); };

            eMediaSelected = eMediaSelectElement.MK_NONE;
            eMediaSelectedSub = eMediaSelectElementSub.MK_SUB_NONE;

            _PlayType = false;

            mediaEx.IsMuted = false;
            mediaEx.MediaEnded +=new RoutedEventHandler(mediaEx_MediaEnded);

            // Both overlays start hidden, and the mouse enter handler reveals one of them by mode.
            MediaSlider.Visibility = System.Windows.Visibility.Collapsed;
            MediaButton.Visibility = System.Windows.Visibility.Collapsed;

            MediaTime.ValueChanged+=new RoutedPropertyChangedEventHandler<double>(MediaTime_ValueChanged);
            VolumeMute.MouseLeftButtonDown +=new MouseButtonEventHandler(VolumeMute_MouseLeftButtonDown);
        }
        #endregion

        #region Image Behind Class Interface
        public FileInfo GetImageFileInfo()
        {
            return fpFileInfo;
        }
        #endregion

        #region Media Conent event handler
        private void mediaEx_CurrentStateChanged(object sender, RoutedEventArgs e)
        {
        }

        public void SetMonitorSize(double width, double height)
        {
            MonitorWidth = width;
            MonitorHeight = height;
        }

        private void _playTimer_TickEx(object sender, EventArgs e)
        {
            // Stopping first makes this a single delayed resume rather than a repeating one.
            _playTimerEx.Stop();
            _playTimer.Start();
            mediaEx.Play();
        }

        private void _playTimer_Tick(object sender, EventArgs e)
        {
                UpdateTime();
        }

        void UpdateTime()
        {
            // Minutes use Math.Floor of TotalMinutes, so values past an hour keep counting, while
            // seconds use the 0 to 59 component. A 125.7 s position with a 3725 s duration shows
            // 02:05 / 62:05.
            tbTotalTime.Text = string.Format("{0}:{1} / {2}:{3}",
                                Math.Floor(mediaEx.Position.TotalMinutes).ToString("00"),
                                mediaEx.Position.Seconds.ToString("00"),
                                Math.Floor(mediaEx.NaturalDuration.TimeSpan.TotalMinutes).ToString("00"),
                                mediaEx.NaturalDuration.TimeSpan.Seconds.ToString("00"));
            // Setting the slider fires MediaTime_ValueChanged, which seeks only when the slider
            // has focus and the value differs from the position.
            MediaTime.Value = mediaEx.Position.TotalSeconds;
        }

        void VolumeMute_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mediaEx.IsMuted = !mediaEx.IsMuted;
            // The icon follows the new muted state: the mute picture while muted, the volume
            // picture otherwise.
            if (mediaEx.IsMuted)
                VolumeMute.Source = new BitmapImage(new Uri("images/Movie_VolumeMute.png", UriKind.Relative));
            else
                VolumeMute.Source = new BitmapImage(new Uri("images/Movie_Volume.png", UriKind.Relative));
        }

        #endregion

        #region UI event handler

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            // Pictures get the button overlay. Any other mode, including MK_NONE before a file is
            // set, gets the slider.
            if(eMediaSelected==eMediaSelectElement.MK_IMAGE)
                MediaButton.Visibility = System.Windows.Visibility.Visible;
            else
                MediaSlider.Visibility = System.Windows.Visibility.Visible;
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            if(eMediaSelected==eMediaSelectElement.MK_IMAGE)
                MediaButton.Visibility = System.Windows.Visibility.Collapsed;
            else
                MediaSlider.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void mediaEx_MediaOpened(object sender, System.Windows.RoutedEventArgs e)
        {
            _PlayType = true;
            _playTimer.Start();
            // The slider range becomes 0 to the duration in seconds, matching the
            // Position.TotalSeconds values that UpdateTime writes.
            MediaTime.Maximum = mediaEx.NaturalDuration.TimeSpan.TotalSeconds;
            _duration = mediaEx.NaturalDuration.TimeSpan;
            imgPlay.Source = new BitmapImage(new Uri("images/Movie_Stop.png", UriKind.Relative));
        }
        
        private void mediaEx_MediaEnded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Rewinds to zero and refreshes once more after the refresh timer stops, so the text
            // and slider end at the start position.
            TimeSpan ts = new TimeSpan(0, 0, 0, 0);
            _PlayType = false;
            _playTimer.Stop();
            mediaEx.Position = ts;
            mediaEx.Stop();
            UpdateTime();
            imgPlay.Source = new BitmapImage(new Uri("images/Movie_Play.png", UriKind.Relative));
        }

        private void MediaTime_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Focus separates a user drag from the programmatic updates in UpdateTime, so only the
            // user's changes seek.
            if (MediaTime.IsFocused)
            {
               double value = MediaTime.Value;
                TimeSpan ts = TimeSpan.FromSeconds(e.NewValue);
                if (mediaEx.Position != ts)
                {
                    // Both timers stop so the refresh does not move the slider back mid-seek.
                    // Restarting the one-shot timer pushes the resume back while the user keeps
                    // dragging, so it fires 500 ms after the last change.
                    _playTimerEx.Stop();
                    _playTimer.Stop();
                    mediaEx.Pause();
                    mediaEx.Position = ts;
                    _playTimerEx.Start();
                }
            }
        }

        private void imgPlayer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Toggles on the tracked flag rather than on the player's own state. Play starts the
            // refresh timer, pause stops it, and the icon swaps to match.
            if (_PlayType == false)
            {
                _playTimer.Start();
                mediaEx.Play();
                _PlayType = true;
                imgPlay.Source = new BitmapImage(new Uri("images/Movie_Stop.png", UriKind.Relative));
            }
            else
            {
                _playTimer.Stop();
                mediaEx.Pause();
                _PlayType = false;
                imgPlay.Source = new BitmapImage(new Uri("images/Movie_Play.png", UriKind.Relative));
            }
        }
        #endregion

        private void MediaSlider_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // About 230 px of the bar is left for the other controls, with a 30 px floor. A 400 px
            // bar gives a 170 px time slider, and a 250 px bar gives 30.
            double cx = MediaSlider.ActualWidth - 230;
            if (cx < 30)
                cx = 30;
            MediaTime.Width = cx;
        }

        public void SetImage(FileInfo file)
        {
            // Lowercased so names such as .JPG match the literal cases. A file with no extension
            // matches none.
            string _Etx = file.Extension.ToLowerInvariant();

            fpFileInfo = file;

            // Everything is hidden first and LayoutRect is shown again at the end, so only the
            // parts for the new mode become visible.
            LayoutRect.Visibility = System.Windows.Visibility.Collapsed;
            BackImage.Visibility = System.Windows.Visibility.Collapsed;
            mediaEx.Visibility = System.Windows.Visibility.Collapsed;
            // An unmatched extension loads nothing and falls into image mode with MK_SUB_NONE,
            // showing whatever BackImage already held.
            if (_Etx == ".jpg" || _Etx == ".png")
            {
                BitmapImage bitmap = new BitmapImage();
                // The stream is closed once SetSource has read it. JPG and PNG keep the control's
                // current size.
                using (Stream stream = file.OpenRead())
                {
                    bitmap.SetSource(stream);
                }
                BackImage.Source = bitmap;
                BackImage.Stretch = Stretch.Fill; ;
            }
            else if (_Etx == ".gif")
            {
                BitmapImage bitmap = new BitmapImage();
                // GIF and BMP are decoded with ImageTools and re-encoded through ToStream into a
                // form that BitmapImage can load.
                ImageTools.IO.Gif.GifDecoder decoder = new ImageTools.IO.Gif.GifDecoder();
                ExtendedImage image = new ExtendedImage();
                using (Stream stream = file.OpenRead())
                {
                    decoder.Decode(image, stream);
                    bitmap.SetSource(image.ToStream());
                }
                BackImage.Source = bitmap;
                BackImage.Stretch = Stretch.Fill;
                // Height follows the picture's pixel height and width follows the monitor ratio. A
                // 300 px high picture on 800 by 600 gives a 400 by 300 control.
                Width = (bitmap.PixelHeight * MonitorWidth / MonitorHeight);
                Height = bitmap.PixelHeight;
            }
            else if (_Etx == ".bmp")
            {
                BitmapImage bitmap = new BitmapImage();
                ImageTools.IO.Bmp.BmpDecoder decoder = new ImageTools.IO.Bmp.BmpDecoder();
                ExtendedImage image = new ExtendedImage();
                using (Stream stream = file.OpenRead())
                {
                    decoder.Decode(image, stream);
                    bitmap.SetSource(image.ToStream());
                }
                BackImage.Source = bitmap;
                BackImage.Stretch = Stretch.Fill;
                Width = (bitmap.PixelHeight * MonitorWidth / MonitorHeight);
                Height = bitmap.PixelHeight;
            }
            else if (_Etx == ".wmv" || _Etx == ".mp4" || _Etx == ".wma" || _Etx == ".mp3")
            {
                // SetSource plays the file by its name and closes the stream.
                mediaEx.SetSource(file.OpenRead());
                mediaEx.Stretch = Stretch.Fill;
                // Media keeps the current height and takes its width from the monitor ratio. At
                // 600 high on a 1920 by 1080 monitor that gives about 1066.7.
                Width = Height * MonitorWidth / MonitorHeight;
            }
            // A second pass over the same extension sets the mode, so the mouse handlers know
            // which overlay belongs to this file.
            if (_Etx == ".wmv" || _Etx == ".mp4" || _Etx == ".wma" || _Etx == ".mp3")
            {
                eMediaSelected = eMediaSelectElement.MK_MEDIA;
                mediaEx.Visibility = System.Windows.Visibility.Visible;
                if (_Etx == ".wmv")
                {
                    eMediaSelectedSub = eMediaSelectElementSub.MK_SUB_WMV;
                }
                else if (_Etx == ".mp4")
                {
                    eMediaSelectedSub = eMediaSelectElementSub.MK_SUB_MP4;
                }
                else if (_Etx == ".wma")
                {
                    eMediaSelectedSub = eMediaSelectElementSub.MK_SUB_WMA;
                }
                else if (_Etx == ".mp3")
                {
                    eMediaSelectedSub = eMediaSelectElementSub.MK_SUB_MP3;
                }
                else
                {
                    eMediaSelectedSub = eMediaSelectElementSub.MK_SUB_NONE;
                }
            }
            else
            {
                eMediaSelected = eMediaSelectElement.MK_IMAGE;
                BackImage.Visibility = System.Windows.Visibility.Visible;
                if (_Etx == ".jpg")
                {
                    eMediaSelectedSub = eMediaSelectElementSub.MK_SUB_JPG;
                }
                else if (_Etx == ".png")
                {
                    eMediaSelectedSub = eMediaSelectElementSub.MK_SUB_PNG;
                }
                else if (_Etx == ".gif")
                {
                    eMediaSelectedSub = eMediaSelectElementSub.MK_SUB_GIF;
                }
                else if (_Etx == ".bmp")
                {
                    eMediaSelectedSub = eMediaSelectElementSub.MK_SUB_BMP;
                }
                else
                {
                    eMediaSelectedSub = eMediaSelectElementSub.MK_SUB_NONE;
                }
            }
            // Audio has no picture, so a packaged skin image is shown behind the player.
            if (_Etx == ".wma" || _Etx == ".mp3")
            {
                BitmapImage bitmap = new BitmapImage(new Uri("images/large/audioskin.png", UriKind.Relative));
                BackImage.Source = bitmap;
                BackImage.Stretch = Stretch.Fill;
                BackImage.Visibility = System.Windows.Visibility.Visible;
            }

            LayoutRect.Visibility = System.Windows.Visibility.Visible;
        }

        private void imgCapture_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The root visual is cast straight to MainPage, so this control has to run under that
            // page.
            MainPage _main = (MainPage)Application.Current.RootVisual;
            // Renders the player's current look into a bitmap, which ToImage turns into an
            // ExtendedImage that the ImageTools JPEG encoder accepts.
            WriteableBitmap bitmap = new WriteableBitmap(mediaEx, null);
            ExtendedImage vid = bitmap.ToImage();

            // The name has one-second resolution. FileMode.CreateNew throws IOException if that
            // file already exists, for example after two captures in the same second. The date is
            // written as yyyy-MM-dd, with no path characters in any culture.
            string filename = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\ContentsLibrary\사용자테마\Temp\"+(DateTime.Now.ToString("yyyy-MM-dd") + "-" + DateTime.Now.Hour + "-" + DateTime.Now.Minute + "-" + DateTime.Now.Second + ".jpg");

            // The Temp folder must already exist, since FileStream creates the file but not its
            // folders. Hour, minute and second are not zero-padded, so 9:05:07 ends the name in
            // -9-5-7.
            FileStream sstream = new FileStream(filename, FileMode.CreateNew);

            var encoder = new JpegEncoder();
            using (Stream streamInset = sstream)
            {
                encoder.Encode(vid, streamInset);
                streamInset.Close();
            }
            FileInfo file = new FileInfo(filename);
            // The saved frame is handed to the root page as a FileInfo for the same path.
            _main.PictureTimerSetting(file);
        }
    }
}
