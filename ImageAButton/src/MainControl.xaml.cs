/*
 * Shows one picked file as either a still image or a video, with overlay buttons that appear while
 * the mouse is over the control. SetImage stores the file, hides every element, then uses the
 * lowercased extension to choose a display path and set eSelected. The mouse enter and leave
 * handlers read eSelected to choose which buttons to toggle: max/min for images, play/pause for
 * video, and delete in both cases. The play, pause and media-ended handlers drive the media
 * element directly. SetImage should run before hovering, since until then eSelected keeps its
 * default MK_IMAGE.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.IO;
using System.Windows.Media.Imaging;
using ImageTools;
using ImageTools.IO.Gif;
using ImageTools.IO.Bmp;
using System.Windows.Media.Effects;


namespace ImageAButton
{
    /// <summary>
    /// Kind of content currently loaded, read by the mouse enter and leave handlers to pick which
    /// button pair to toggle.
    /// </summary>
    enum eSelectElement
    {
        MK_IMAGE = 0,       //画像選択
        MK_MEDIA,           //ビデオ選択
    }

	public partial class MainControl : UserControl
	{
        /// <summary>
        /// Starts as MK_IMAGE (value 0); an unsupported extension passed to SetImage leaves the
        /// previous value unchanged.
        /// </summary>
        eSelectElement eSelected;           //選択されたデータ

        public double MonitorWidth = 800;
        public double MonitorHeight = 600;

        /// <summary>
        /// Null until SetImage runs, and assigned before the extension is checked, so it also holds
        /// files that no branch displays.
        /// </summary>
        public FileInfo fpFileInfo = null;        //格納先

		public MainControl()
		{
			// この呼び出しは、Visual Studio のユーザー コントロール デザイナーで必要です。
			this.InitializeComponent();
            

		}


        /// <summary>
        /// 格納先のファイル情報を渡す。
        /// </summary>
        /// <returns></returns>
        public FileInfo GetImageFileInfo()
        {
            // Returns null if SetImage has not been called yet.
            return fpFileInfo;
        }


        /// <summary>
        /// 画像設定
        /// </summary>
        /// <param name="file">ファイル</param>
        public void SetImage(FileInfo file)
        {
            //拡張子
            string ext = file.Extension.ToLowerInvariant();
            // The extension is lowercased, so Photo.PNG gives ".png" and matches the first branch,
            // while ".jpeg" matches none.
            fpFileInfo = file;

            //非表示化
            BackImage.Visibility = Visibility.Collapsed;
            // Everything is hidden first so that only the branch matching the extension turns its
            // element back on; an unsupported extension leaves the control blank.
            mediaEx.Visibility = Visibility.Collapsed;
            imgMax.Visibility = Visibility.Collapsed;
            imgMin.Visibility = Visibility.Collapsed;
            imgDel.Visibility = Visibility.Collapsed;
            imgPause.Visibility = Visibility.Collapsed;
            imgPlay.Visibility = Visibility.Collapsed;

            //JPGとPNG
            if (ext == ".jpg" || ext == ".png")
            {
                eSelected = eSelectElement.MK_IMAGE;
                BackImage.Visibility = Visibility.Visible;
                BitmapImage image = new BitmapImage();
                // The file stream is closed as soon as the using block ends, right after
                // SetSource.
                using (Stream st = file.OpenRead())
                {
                    image.SetSource(st);
                    
                }
                BackImage.Source = image;
                //横スタイルと縦スタイルにフィットさせる
                BackImage.Stretch = Stretch.Fill;
                return;
            }

            //GIF
            if (ext == ".gif")
            {
                eSelected = eSelectElement.MK_IMAGE;
                BackImage.Visibility = Visibility.Visible;
                BitmapImage image = new BitmapImage();

                // GIF data is decoded into an ExtendedImage and then exported again as a stream,
                // and the BitmapImage loads that stream rather than the file.
                GifDecoder gifdecoder = new GifDecoder();
                ExtendedImage eximage = new ExtendedImage();
                using (Stream st = file.OpenRead())
                {
                    gifdecoder.Decode(eximage, st);
                    image.SetSource(eximage.ToStream());
                }

                BackImage.Source = image;
                //横スタイルと縦スタイルにフィットさせる
                BackImage.Stretch = Stretch.Fill;
                return;
            }

            //BMP
            if (ext == ".bmp")
            {
                eSelected = eSelectElement.MK_IMAGE;
                BackImage.Visibility = Visibility.Visible;
                BitmapImage image = new BitmapImage();

                // Same decode-and-export path as GIF, here with a BmpDecoder held in a variable
                // named gifdecoder.
                BmpDecoder gifdecoder = new BmpDecoder();
                ExtendedImage eximage = new ExtendedImage();
                using (Stream st = file.OpenRead())
                {
                    gifdecoder.Decode(eximage, st);
                    image.SetSource(eximage.ToStream());
                }

                BackImage.Source = image;
                //横スタイルと縦スタイルにフィットさせる
                BackImage.Stretch = Stretch.Fill;
                return;
            }

        //mp4
            //wmv
            if (ext == ".wmv" || ext == ".mp4")
            {
                eSelected = eSelectElement.MK_MEDIA;
                mediaEx.Visibility = Visibility.Visible;
                // Unlike the image branches, this stream is not wrapped in using and stays open
                // after SetImage returns; no Play call is made here.
                mediaEx.SetSource(file.OpenRead());
                mediaEx.Stretch = Stretch.Fill;
            }
             
            
        
        }

        /// <summary>
        /// マウスが上に入った時、
        /// 現在どれが選択されているか判定させて、
        /// 渡してマウスボタンを現在にあうように表示させる。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            // Only the pair for the current content kind is shown, so a video never shows max/min
            // and an image never shows play/pause.
            switch (eSelected)
            {
                case eSelectElement.MK_IMAGE:
                    imgMax.Visibility = Visibility.Visible;
                    imgMin.Visibility = Visibility.Visible;
                    break;

                case eSelectElement.MK_MEDIA:
                    imgPause.Visibility = Visibility.Visible;
                    imgPlay.Visibility = Visibility.Visible;
                    break;
            }
            // Delete appears for both content kinds.
            imgDel.Visibility = Visibility.Visible;
            
        }

        
        /// <summary>
        /// マウスが外れた時、
        /// 現在どれが選択されているか判定させて、
        /// 渡してマウスボタンを現在にあうように非表示させる。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            switch (eSelected)
            {
                case eSelectElement.MK_IMAGE:
                    imgMax.Visibility = Visibility.Collapsed;
                    imgMin.Visibility = Visibility.Collapsed;
                    break;

                case eSelectElement.MK_MEDIA:
                    imgPause.Visibility = Visibility.Collapsed;
                    imgPlay.Visibility = Visibility.Collapsed;
                    break;
            }
            // Mirrors MouseEnter so that leaving hides exactly what entering showed.
            imgDel.Visibility = Visibility.Collapsed;
        }


        /// <summary>
        /// メディア（動画）の再生ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgPlay_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            // Reachable only while the play button is visible, which MouseEnter allows only for
            // MK_MEDIA.
            mediaEx.Play();
        }

        /// <summary>
        /// メディア（動画）の一時停止ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgPause_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            mediaEx.Pause();
        }

        /// <summary>
        /// メディア（動画）の再生終了時に停止させる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mediaEx_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Stop rather than Pause returns the video to its start, so the next Play begins from
            // the beginning.
            mediaEx.Stop();
        }


        


	}
}
