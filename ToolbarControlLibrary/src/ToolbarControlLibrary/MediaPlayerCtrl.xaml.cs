/*
 * Wraps a templated MediaElement and slider into a media player that previews, plays, pauses,
 * loops and seeks. Both parts are looked up from the control template in OnApplyTemplate, so
 * anything that touches them needs the template applied first. Loaded forces that lookup and wires
 * the toggle button, slider and media events. Once media opens, a one-second timer copies the
 * playback position into the slider and into Position, while slider moves made by the user seek
 * the element. Position and TmpPlayTime are the state shared by the sync timer, the preview
 * routine PlayTmp and the end-of-media loop.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading ;
using System.Windows.Controls.Primitives;

namespace ToolbarControlLibrary
{
    /// <summary>
    /// Interaction logic for MediaPlayerCtrl.xaml
    /// </summary>
    public partial class MediaPlayerCtrl : UserControl
    {
        /// <summary>
        /// Kept apart from the element's Source so that a file set before the template is applied
        /// can still be opened later by UserControl_Loaded.
        /// </summary>
        string mMediaFile = null;
        public string MediaFile {
            get { return mMediaFile; }
            set {
                mMediaFile = value;
                // Before the template is applied the element is null and only the string is
                // stored. A non-null value must form an absolute URI, or the Uri constructor
                // throws.
                if (mediaElement != null) {
                    mediaElement.Source = (null != value) ? new Uri(mMediaFile) : null;
                    mediaElement.LoadedBehavior = MediaState.Manual;
                    mediaElement.Pause();
                    this.PlayTmp();
                }
            }
        }
        /// <summary>
        /// Last sampled playback position, written by positionTimer_Tick and used by PlayTmp as its
        /// seek point.
        /// </summary>
        TimeSpan mMediaPosition = TimeSpan.FromMilliseconds(0);
        /// <summary>
        /// Length of the preview run in PlayTmp. A value of zero also makes MediaEnded restart
        /// playback from the start, and a positive value turns that loop off.
        /// </summary>
        TimeSpan mTmpPlayTime = new TimeSpan();
        public TimeSpan TmpPlayTime{
            get { return mTmpPlayTime; }
            set { mTmpPlayTime = value; }
        }
        DispatcherTimer timer = null;

        /// <summary>
        /// Plays briefly, then pauses. A one-shot timer fires after TmpPlayTime, or after 200 ms
        /// when that is not positive, and timer_Tick pauses. The seek lands addPos before Position,
        /// so Position 5000 ms starts at 4800 ms, and Position zero requests -200 ms.
        /// </summary>
        private void PlayTmp()
        {
            timer = new DispatcherTimer();
            timer.Tick += new EventHandler(timer_Tick);
            double addPos = 200;
            if (mTmpPlayTime.TotalMilliseconds > 0)
            {
                timer.Interval = mTmpPlayTime;
            }
            else
            {
                timer.Interval = TimeSpan.FromMilliseconds(addPos);
            }
            timer.Start();
            mediaElement.LoadedBehavior = MediaState.Manual;
            mediaElement.Play();
            mediaElement.Position = TimeSpan.FromMilliseconds(this.Position.TotalMilliseconds - addPos);
        }

        /// <summary>
        /// Stopping the timer first means it pauses only once per PlayTmp call instead of on every
        /// interval.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            ((DispatcherTimer)sender).Stop();
            mediaElement.Pause();
        }

        public MediaPlayerCtrl()
        {
            InitializeComponent();
        }

        MediaElement mediaElement;
        Slider sliderPosition;
        /// <summary>
        /// FindName returns null for a missing part. A part of another type makes the cast throw.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            mediaElement = (MediaElement)this.Template.FindName("mediaElement", this);
            sliderPosition = (Slider)this.Template.FindName("sliderPosition", this);
        }

        // This handle the paused/unpaused state of the controls
        void tbtn_Unchecked(object sender, RoutedEventArgs e)
        {
            // Both toggle handlers mark the routed event handled, so it does not bubble further.
            mediaElement.LoadedBehavior = MediaState.Manual;
            mediaElement.Pause();
            e.Handled = true;
        }

        void tbtn_Checked(object sender, RoutedEventArgs e)
        {

            mediaElement.LoadedBehavior = MediaState.Manual;
            mediaElement.Play();
            e.Handled = true;
        }

        public void Play()
        {
            mediaElement.LoadedBehavior = MediaState.Manual;
            mediaElement.Play();
        }

        public void Pause()
        {
            mediaElement.LoadedBehavior = MediaState.Manual;
            mediaElement.Pause();
        }

        /// <summary>
        /// Changes only while the sync timer runs, so it holds the last sampled position, not the
        /// live one.
        /// </summary>
        public TimeSpan Position
        {
            get { return mMediaPosition; }
            set { mMediaPosition = value; }
        }

        bool IsLoadOneTime = false;
        /// <summary>
        /// The guard makes the handlers get wired only on the first Loaded, because Loaded can fire
        /// again after the control is re-parented. The slider handler and sync timer released at
        /// Unloaded are restored on later loads.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if(!IsLoadOneTime){
                IsLoadOneTime = true;
            // Loaded can come before the template parts were looked up, so the lookup is forced
            // here.
            if (sliderPosition == null){
                this.OnApplyTemplate();
            }

            sliderPosition.ValueChanged += new RoutedPropertyChangedEventHandler<double>(sliderPosition_ValueChanged);
            ToggleButton toggleButton = (ToggleButton)this.Template.FindName("toggleButton", this);
            toggleButton.Checked += new RoutedEventHandler(tbtn_Checked);
            toggleButton.Unchecked += new RoutedEventHandler(tbtn_Unchecked);

            mediaElement.MediaOpened += new RoutedEventHandler(mediaElement_MediaOpened);
            mediaElement.MediaEnded += new RoutedEventHandler(mediaElement_MediaEnded);

            // A file set before load is opened paused and then previewed. PlayTmp seeks relative
            // to Position, not to the zero set here.
            if (!string.IsNullOrEmpty(mMediaFile))
            {
                mediaElement.Source = new Uri(mMediaFile);
                mediaElement.LoadedBehavior = MediaState.Manual;
                mediaElement.Pause ();
                mediaElement.Position = TimeSpan.FromMilliseconds(0);
                this.PlayTmp();
            }
            }
            else
            {
                sliderPosition.ValueChanged += new RoutedPropertyChangedEventHandler<double>(sliderPosition_ValueChanged);
                // After Unloaded the sync timer is null. Calling the MediaOpened handler again
                // rebuilds the slider range and a new timer without reopening the media.
                if (positionTimer == null && mediaElement.Source != null)
                {
                    mediaElement_MediaOpened(mediaElement, e);
                }
            }
        }

       
  


        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clearing the field also tells a tick already queued on the old timer to stop itself.
            if (positionTimer != null)
            {
                if (positionTimer.IsEnabled)
                {
                    positionTimer.Stop();
                }

                positionTimer = null;
            }
            // A new delegate instance still removes the existing subscription, because delegates
            // compare equal by target and method.
            sliderPosition.ValueChanged -= new RoutedPropertyChangedEventHandler<double>(sliderPosition_ValueChanged);
        }

        void mediaElement_MediaOpened(object sender, RoutedEventArgs e)
        {
            sliderPosition.Minimum = 0;
           // When NaturalDuration has no TimeSpan, the slider keeps its previous Maximum.
           Duration duration = mediaElement.NaturalDuration;
            if (duration.HasTimeSpan){
                sliderPosition.Maximum = mediaElement.NaturalDuration.TimeSpan.TotalMilliseconds;
            }
            
            if (positionTimer != null)
            {
                positionTimer.Stop();
            }
            positionTimer = new DispatcherTimer();
            positionTimer.Tick += new EventHandler(positionTimer_Tick);
            positionTimer.Interval = TimeSpan.FromSeconds(1);
            positionTimer.Start();
        }

        void mediaElement_MediaEnded(object sender, RoutedEventArgs e)
        {
            sliderPosition.Value = 0;
            if (mTmpPlayTime.TotalMilliseconds == 0)
            {
                mediaElement.Position = TimeSpan.FromSeconds(0);
                mediaElement.Play();
            }
        }

        
        public MediaElement  Player{get{return mediaElement;}}
           
        
        DispatcherTimer positionTimer;

        public DispatcherTimer PositionTimer {
            get { return positionTimer; }
        }
       
        /// <summary>
        /// The timer is stopped before sliderPosition.Value is written. sliderPosition_ValueChanged
        /// seeks only while the timer is enabled, so this update does not feed back into the media
        /// position. The timer restarts only while the control is loaded.
        /// </summary>
        void positionTimer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer dispatcherTimer =  sender as DispatcherTimer;
            if (positionTimer == null) {
                dispatcherTimer.Stop();
                return;
            }
            dispatcherTimer.Stop();
            if (!this.IsLoaded)
                return;
            
            if (mediaElement.NaturalDuration.HasTimeSpan)
            {
                sliderPosition.Value = mediaElement.Position.TotalMilliseconds;
                this.Position = mediaElement.Position;
            }
            if (!this.IsLoaded)
                return;
            dispatcherTimer.Start();
        }

        /// <summary>
        /// A slider value of 90000 seeks to 1:30. Changes that arrive while the sync timer is
        /// stopped or absent are ignored.
        /// </summary>
        void sliderPosition_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {  
            e.Handled = true;
            if (positionTimer == null || !positionTimer.IsEnabled)
                return;
            mediaElement.Position = TimeSpan.FromMilliseconds(sliderPosition.Value);

        }

       
    }
}
