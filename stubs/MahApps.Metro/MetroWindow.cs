// Stand-in for MahApps.Metro: only the window type that MainWindow derives from and the XAML
// namespace that MainWindow.xaml maps to it. The window is a plain WPF window.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
    }
}
