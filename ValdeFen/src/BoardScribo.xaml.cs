using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using System.Windows.Interop;
using System.Windows.Media.Effects;

using Microsoft.Win32;


namespace ValdeFen
{
}
