/*
 * Lets background threads set a label's text, a data grid's items or a button's enabled state by
 * running the assignment synchronously on the application's dispatcher, returning only after the
 * control has changed.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelteLor
{
    internal static class ThreadManager
    {
        public static void Set_Label_Text(Label lbl, string text)
        {
            Application.Current.Dispatcher.Invoke(delegate { lbl.Content = text; });
        }

        public static void Set_Datagrid_ItemSource(DataGrid dg, System.Collections.IEnumerable itemSource)
        {
            Application.Current.Dispatcher.Invoke(delegate { dg.ItemsSource = itemSource; });
        }

        public static void Set_Button_Enabled(Button btn, bool enabled)
        {
            Application.Current.Dispatcher.Invoke(delegate { btn.IsEnabled = enabled; });
        }
    }
}
