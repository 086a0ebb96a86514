using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using PenTouchCommon;

namespace ValdeFen
{
    /// <summary>
    /// The page navigator's core that its other pieces use and do not hold: its state, the page list
    /// (select, save, add, delete), the document dispatch of ImportDocFile and the events it raises.
    /// </summary>
    public partial class PageNavi2018
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
