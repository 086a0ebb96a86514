/*
 * Code-behind for a XAML user control with no behavior beyond loading its markup-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace ValdeFen
{
	public partial class MyButton : UserControl
	{
		public MyButton()
		{
			// Required to initialize variables
			InitializeComponent();
		}
	}
}
