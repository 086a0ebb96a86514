using System;
using System.Windows.Controls;

namespace ContentsLibrary
{
    /// <summary>
    /// Shows the contents library's web page (the URL of config.txt) in a browser window.
    /// </summary>
    public class WebPageURL : ChildWindow
    {
        private readonly WebBrowser browser = new WebBrowser();

        public WebPageURL()
        {
            Width = 1024;
            Height = 768;
            Content = browser;
        }

        public void SetURL(Uri url)
        {
            Title = url.ToString();
            browser.Source = url;
        }
    }
}
