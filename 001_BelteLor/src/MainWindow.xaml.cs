using BelteLor.Classes;
using BelteLor.Classes.FileServices;
using BelteLor.Forms;
using Microsoft.Win32;
using MySql.Data.MySqlClient;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace BelteLor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml: each control calls the matching method of the data and
    /// file classes.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            // Both boxes list every OrderStatus and start on its first value.
            CbxStatus.ItemsSource = Enum.GetValues<OrderStatus>();
            CbxStatus.SelectedIndex = 0;
            CbxNewStatus.ItemsSource = Enum.GetValues<OrderStatus>();
            CbxNewStatus.SelectedIndex = 0;
        }

        /// <summary>
        /// Null when no row is selected.
        /// </summary>
        private Order SelectedOrder => (Order)DgOrders.SelectedItem;

        /// <summary>
        /// Loads on a worker thread; the controls are changed through ThreadManager.
        /// </summary>
        private void BtnLoadOrders_Click(object sender, RoutedEventArgs e)
        {
            // The status is read here on the UI thread, because WPF controls may not be touched
            // from the worker thread below.
            int status = (int)(OrderStatus)CbxStatus.SelectedItem;
            new Thread(() =>
            {
                // The button stays disabled while loading, so a second click cannot start a
                // parallel load.
                ThreadManager.Set_Button_Enabled(BtnLoadOrders, false);
                var mySql = new Classes.MySql();
                // This runs before the list is read: sent orders without a queue time get their
                // creation time, and the list is ordered by queue time.
                mySql.Fix_QueueTimeNotSet();
                List<Order> orders = mySql.GetOrdersByStatus(status);
                ThreadManager.Set_Datagrid_ItemSource(DgOrders, orders);
                ThreadManager.Set_Label_Text(LblOrderCount, orders.Count.ToString());
                ThreadManager.Set_Button_Enabled(BtnLoadOrders, true);
            }).Start();
        }

        private void BtnPrintLabels_Click(object sender, RoutedEventArgs e)
        {
            Order order = SelectedOrder;
            LabelEmptySlotSelection selectionForm = new LabelEmptySlotSelection();
            bool? result = selectionForm.ShowDialog();
            if (result == true)
            {
                // Must match "en" exactly. "EN" or null prints the non-English labels.
                bool isEnglish = order.customer.Language == "en";
                // The processor is given one more than the dialog's offset, e.g. an offset of 2
                // passes 3. The constructor fills and saves the document, so the instance is not
                // kept.
                Label2WordProcessor word = new Label2WordProcessor(order, selectionForm.Offset + 1, isEnglish);
            }
        }

        private void BtnSetStatus_Click(object sender, RoutedEventArgs e)
        {
            // Choosing New changes only the in-memory status and writes nothing to the database.
            SelectedOrder.UpdateStatus((OrderStatus)CbxNewStatus.SelectedItem);
        }

        private void BtnResetMailTimes_Click(object sender, RoutedEventArgs e)
        {
            // Clears the queue and mail times only. labelPrint and the status are kept.
            new Classes.MySql().ResetMailTimes("orders", SelectedOrder.Get_ID());
        }

        private void BtnOrderDetails_Click(object sender, RoutedEventArgs e)
        {
            // The details cart sums lines per article and leaves out articles whose amounts net to
            // zero.
            OrderDetails details = new Classes.MySql().Get_OrderDetailsByOrderID(SelectedOrder.Get_ID());
            DgOrderDetails.ItemsSource = details.cart;
            // The total comes from the order's own positions, not from the details cart. It is
            // formatted in the current culture, e.g. 32.5 shows as "32.50" or "32,50".
            LblOrderTotal.Content = SelectedOrder.CalculateTotalPrice().ToString("0.00");
        }

        private void BtnLoadCustomerWorks_Click(object sender, RoutedEventArgs e)
        {
            LbxCustomerWorks.ItemsSource = new Classes.MySql().Get_CusomterWorkIDs();
        }

        private void BtnAddCustomerWork_Click(object sender, RoutedEventArgs e)
        {
            var form = new CustomerWorksAddCustomer { Owner = this };
            if (form.ShowDialog() == true)
            {
                // The insert runs first because the image folder is named after the new id.
                long id = new Classes.MySql().Insert_CustomerWork(form.Name, form.Url, form.TextDe, form.TextEn);
                new SftpHandler().CreateCustomerImageFolder(id);
                BtnLoadCustomerWorks_Click(sender, e);
            }
        }

        private void BtnEditCustomerWork_Click(object sender, RoutedEventArgs e)
        {
            // The list holds boxed ints, so this unboxing cast needs an int item.
            int id = (int)LbxCustomerWorks.SelectedItem;
            Dictionary<string, object> row = new Classes.MySql().Get_Data(
                "SELECT * FROM customerworks WHERE idcustomerworks = @idcustomerworks",
                new MySqlParameter("@idcustomerworks", id));
            var form = new CustomerWorksAddCustomer(row["name"].ToString(), row["url"].ToString(),
                row["text_de"].ToString(), row["text_en"].ToString()) { Owner = this };
            if (form.ShowDialog() == true)
            {
                // Ids do not change on update, so the list is not reloaded.
                new Classes.MySql().Update_CustomerWork(id, form.Name, form.Url, form.TextDe, form.TextEn);
            }
        }

        private void BtnDeleteCustomerWork_Click(object sender, RoutedEventArgs e)
        {
            new Classes.MySql().Delete_CustomerWork((int)LbxCustomerWorks.SelectedItem);
            BtnLoadCustomerWorks_Click(sender, e);
        }

        private void LbxCustomerWorks_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Replacing ItemsSource clears the selection and raises this event with nothing
            // selected.
            if (LbxCustomerWorks.SelectedItem != null)
                LbxCustomerImages.ItemsSource = new SftpHandler().GetFiles_Web_customer_Images((int)LbxCustomerWorks.SelectedItem);
        }

        /// <summary>
        /// Uploads a file the user picks into the remote folder; false when none was picked.
        /// </summary>
        private static bool UploadPickedFile(string remoteFolder)
        {
            var dialog = new OpenFileDialog();
            if (dialog.ShowDialog() != true)
                return false;
            // The remote name is folder plus file name, so the folder must end with "/".
            new SftpHandler().UploadFile(dialog.FileName, remoteFolder + Path.GetFileName(dialog.FileName));
            return true;
        }

        private void BtnUploadCustomerImage_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same folder layout as CreateCustomerImageFolder: customer image root, then
            // work id, then "/". The handler ignores its event args, so null is passed.
            if (UploadPickedFile(SftpHandler.Get_FilePath(SftpFileType.ImageCustomer) + LbxCustomerWorks.SelectedItem + "/"))
                LbxCustomerWorks_SelectionChanged(sender, null);
        }

        private void BtnDeleteCustomerImage_Click(object sender, RoutedEventArgs e)
        {
            new SftpHandler().DeleteFile(((WebCusomterImage)LbxCustomerImages.SelectedItem).SftpFile.FullName);
            LbxCustomerWorks_SelectionChanged(sender, null);
        }

        private void BtnLoadSpecialOffers_Click(object sender, RoutedEventArgs e)
        {
            DgSpecialOffers.ItemsSource = new Classes.MySql().Get_SpecialOffers();
        }

        private void DgSpecialOffers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The type check also skips the null selection that follows a reload.
            if (DgSpecialOffers.SelectedItem is SpecialOffer offer)
            {
                TbxOfferArticle.Text = offer.ArticleNumber;
                TbxOfferNameDe.Text = offer.name_de;
                TbxOfferNameEn.Text = offer.name_en;
                TbxOfferPrice.Text = offer.price.ToString();
                TbxOfferImage.Text = offer.imagePath;
            }
        }

        /// <summary>
        /// The offer as typed into the input fields.
        /// </summary>
        private SpecialOffer InputSpecialOffer => new SpecialOffer(new Dictionary<string, object>
        {
            { "articlenumber", TbxOfferArticle.Text },
            { "name_de", TbxOfferNameDe.Text },
            { "name_en", TbxOfferNameEn.Text },
            { "price", TbxOfferPrice.Text },
            { "image", TbxOfferImage.Text },
        });

        private void BtnAddSpecialOffer_Click(object sender, RoutedEventArgs e)
        {
            new Classes.MySql().Insert_SpecialOffer(InputSpecialOffer);
            BtnLoadSpecialOffers_Click(sender, e);
        }

        private void BtnUpdateSpecialOffer_Click(object sender, RoutedEventArgs e)
        {
            new Classes.MySql().Update_SpecialOffer(InputSpecialOffer);
            BtnLoadSpecialOffers_Click(sender, e);
        }

        private void BtnDeleteSpecialOffer_Click(object sender, RoutedEventArgs e)
        {
            new Classes.MySql().Delete_SpecialOffer((SpecialOffer)DgSpecialOffers.SelectedItem);
            BtnLoadSpecialOffers_Click(sender, e);
        }

        private void BtnLoadWebImages_Click(object sender, RoutedEventArgs e)
        {
            var sftp = new SftpHandler();
            LbxIndexImages.ItemsSource = sftp.GetFiles_Web_Index_Images();
            LbxWaregroups.ItemsSource = sftp.GetFiles_Artilces_Waregroups();
        }

        private void LbxWaregroups_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Waregroup folders are listed as plain names, so the item is a string.
            if (LbxWaregroups.SelectedItem != null)
                LbxWaregroupImages.ItemsSource = new SftpHandler().GetFiles_Artilces_Waregroups_Images((string)LbxWaregroups.SelectedItem);
        }

        private void BtnUploadIndexImage_Click(object sender, RoutedEventArgs e)
        {
            if (UploadPickedFile(SftpHandler.Get_FilePath(SftpFileType.ImageIndex)))
                BtnLoadWebImages_Click(sender, e);
        }

        private void BtnDeleteIndexImage_Click(object sender, RoutedEventArgs e)
        {
            new SftpHandler().DeleteFile(((WebIndexPreviewImage)LbxIndexImages.SelectedItem).SftpFile.FullName);
            BtnLoadWebImages_Click(sender, e);
        }

        private void BtnUploadWaregroupImage_Click(object sender, RoutedEventArgs e)
        {
            if (UploadPickedFile(SftpHandler.Get_FilePath(SftpFileType.ArticleGroups) + LbxWaregroups.SelectedItem + "/"))
                LbxWaregroups_SelectionChanged(sender, null);
        }

        private void BtnDeleteWaregroupImage_Click(object sender, RoutedEventArgs e)
        {
            // Waregroup images are listed as bare file names, so the full path is built here.
            // Index and customer images carry their SftpFile instead.
            new SftpHandler().DeleteFile(SftpHandler.Get_FilePath(SftpFileType.ArticleGroups) +
                LbxWaregroups.SelectedItem + "/" + LbxWaregroupImages.SelectedItem);
            LbxWaregroups_SelectionChanged(sender, null);
        }

        private void BtnManualLabels_Click(object sender, RoutedEventArgs e)
        {
            new LabelPrinterManuell { Owner = this }.ShowDialog();
        }
    }
}
