/*
 * A dialog for entering a name, a URL and German and English texts, prefilled by the four-argument
 * constructor. Save sets DialogResult to true and Cancel to false, and the caller reads the values
 * back through the read-only properties. These properties read the text boxes live, so they return
 * the typed text whichever button closed the window.
 */
using MahApps.Metro.Controls;
using System.Windows;

namespace BelteLor.Forms
{
    /// <summary>
    /// Interaktionslogik für CustomerWorks_AddCustomer.xaml
    /// </summary>
    public partial class CustomerWorksAddCustomer : MetroWindow
    {
        public CustomerWorksAddCustomer()
        {
            InitializeComponent();
        }

        public CustomerWorksAddCustomer(string name, string url, string textDe, string textEn)
        {
            InitializeComponent();
            TbxName.Text = name;
            TbxUrl.Text = url;
            TbxTextDe.Text = textDe;
            TbxTextEn.Text = textEn;
        }

        private void btn_cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        public string Name
        {
            get => TbxName.Text;
        }
        public string Url
        {
            get => TbxUrl.Text;
        }
        public string TextDe
        {
            get => TbxTextDe.Text;
        }
        public string TextEn
        {
            get => TbxTextEn.Text;
        }
    }
}
