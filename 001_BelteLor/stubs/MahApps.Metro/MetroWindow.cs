// A stand-in for MahApps.Metro (not served by any registry here): the app's forms use only the
// MetroWindow base class and its XAML namespace, so this is a plain WPF window under those names.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// This class adds no members, so any MetroWindow-only property set in XAML would not resolve.
    /// </summary>
    public class MetroWindow : Window
    {
    }
}
