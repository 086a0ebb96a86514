/*
 * Code-behind for a XAML user control whose constructor does nothing but load the content declared
 * in its markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace ValdeFen
{
	public partial class imgIntroIconControl : UserControl
	{
		public imgIntroIconControl()
		{
			// Required to initialize variables
			InitializeComponent();
		}
	}
}
