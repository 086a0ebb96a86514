using System.Reflection;
using System.Windows;

[assembly: AssemblyTitle("ValdeFen")]
[assembly: AssemblyVersion("1.0.0.0")]
// Default styles of the program's own controls (ResizeRotateChrome) are in Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
