/*
 * A window for typing article numbers and amounts row by row, listing the valid rows in a grid,
 * and printing labels for them. Each row is a pair of text boxes, one in GridInputArticle and one
 * in GridInputAmount, sharing an index suffix in their names. Filling both boxes of the last row
 * appends a new row, and every text change rebuilds DgOutput from DataCollection. Printing turns
 * the collected rows into order positions. It asks LabelEmptySlotSelection for a slot and hands
 * the order, that slot offset plus one and a language flag to Label2WordProcessor.
 */
using BelteLor.Classes;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;

namespace BelteLor.Forms
{
    public partial class LabelPrinterManuell : MetroWindow
    {
        public LabelPrinterManuell()
        {
            InitializeComponent();
            // Clear Children
            GridInputAmount.Children.Clear();
            // Both grids must start empty because AddTextBoxRow numbers a new row by the article
            // grid's child count, so the first row has to get suffix 0.
            GridInputArticle.Children.Clear();
            // Initialize ArticleAmountCache - Dictionary
            articleAmountCache = new Dictionary<string, ArticleAmount>();
            // Add the start setup for input
            AddTextBoxRow();

        }


        /// <summary>
        /// Maps article text to the first ArticleAmount built for it and lives as long as the
        /// window, so each distinct article text gets one Article object across all rebuilds.
        /// </summary>
        private Dictionary<string, ArticleAmount> articleAmountCache;

        /// <summary>
        /// Pairs the article and amount boxes by their index suffix and keeps only rows whose
        /// article has 5 characters and whose amount is a positive number; a blank or non-numeric
        /// amount leaves out only that row. Any other failure returns an empty list.
        /// </summary>
        private List<ArticleAmount> DataCollection
        {
            get
            {
                try
                {
                    var data = new List<ArticleAmount>();
                    List<Control> controls = new List<Control>();
                    Dictionary<string, string> input = new Dictionary<string, string>();

                    // The exact type check means only plain TextBox children are collected from
                    // either grid.
                    foreach (var control in GridInputArticle.Children)
                        if (control.GetType() == typeof(TextBox))
                            controls.Add((Control)control);
                    foreach (var control in GridInputAmount.Children)
                        if (control.GetType() == typeof(TextBox))
                            controls.Add((Control)control);

                    // The article grid's child count is used as the row count, which holds while
                    // every row adds one box to each grid.
                    int childrenCount = GridInputArticle.Children.Count;

                    // input.Add throws on a duplicate box name, and the catch then turns the whole
                    // result into an empty list.
                    for (int i = 0; i < childrenCount; i++)
                    {
                        foreach (Control control in controls)
                        {
                            TextBox textBox = (TextBox)control;
                            if (textBox.Name == ("tbx_input_article_" + i.ToString()) || textBox.Name == ("tbx_input_amount_" + i.ToString()))
                            {
                                input.Add(textBox.Name, textBox.Text);
                            }
                        }
                    }



                    for (int i = 0; i < GridInputArticle.Children.Count; i++)
                    {
                        // A missing box for row i makes the indexer throw, which also yields an
                        // empty list. With MaxLength 5 the length test means exactly five
                        // characters: article "12345" with amount "3" is kept, while amount "0" or
                        // "abc" drops only this row.
                        if (input["tbx_input_article_" + i.ToString()].Length >= 5 && int.TryParse(input["tbx_input_amount_" + i.ToString()], out int amount) && amount > 0)
                        {
                            string article = input["tbx_input_article_" + i.ToString()];

                            ArticleAmount currentArticleAmount = new ArticleAmount();
                            currentArticleAmount.amount = amount;

                            if (articleAmountCache.ContainsKey(article))
                            {
                                // Only the cached article is shared; each row keeps its own
                                // amount.
                                currentArticleAmount.article = articleAmountCache[article].article;
                            } else
                            {
                                // If building the Article throws, the catch returns an empty list
                                // for every row, not just this one.
                                currentArticleAmount.article = new Classes.Article(article);
                                articleAmountCache.Add(article, currentArticleAmount);
                            }

                            data.Add(
                                currentArticleAmount
                            );
                        }
                    }

                    return data;
                }
                catch (Exception)
                {
                    return new List<ArticleAmount>();
                }
            }
        }

        /// <summary>
        /// Incremented for every box created, so tab order follows creation: row 0 gets 0 and 1,
        /// row 1 gets 2 and 3.
        /// </summary>
        private int _tabCount = 0;
        private void AddTextBoxRow()
        {
            // The row index is the article grid's child count before adding, and both new boxes
            // share it.
            int btnCount = GridInputArticle.Children.Count;
            GridInputArticle.Children.Add(CreateTextBox(btnCount, GridInputArticle));
            GridInputAmount.Children.Add( CreateTextBox(btnCount, GridInputAmount) );
        }

        private TextBox CreateTextBox(int yOffset, Grid parent)
        {
            TextBox textBox = new TextBox();
            if (parent == GridInputArticle)
            {
                textBox.Name = ("tbx_input_article_" + yOffset.ToString());
                textBox.MaxLength = 5;
            }
            if (parent == GridInputAmount)
                textBox.Name = ("tbx_input_amount_" + yOffset.ToString());
            textBox.Height = 20;
            textBox.VerticalAlignment = VerticalAlignment.Top;
            // Rows are 31 units apart: row 0 starts at 5, row 1 at 36, row 2 at 67, leaving 11
            // units between boxes of height 20.
            textBox.Margin = new Thickness(5,5 + yOffset * 31,5,0);
            textBox.TextChanged += Tbx_TextChanged;
            textBox.TabIndex = _tabCount;
            _tabCount++;
            return textBox;
        }

        /// <summary>
        /// Only the last row is checked, so filling an earlier row adds nothing. The new row's
        /// boxes start empty, so another row appears only after both of them are filled.
        /// </summary>
        private void Tbx_TextChanged(object sender, TextChangedEventArgs e)
        {
            bool filledTbx1 = false;
            bool filledTbx2 = false;
            int childrenCount = GridInputArticle.Children.Count;
            foreach (Control control in GridInputArticle.Children)
            {
                if (control.Name == "tbx_input_article_" + (childrenCount - 1).ToString())
                {
                    if (((TextBox)control).Text.Length > 0)
                        filledTbx1 = true;
                }
            }
            foreach (Control control in GridInputAmount.Children)
            {
                if (control.Name == "tbx_input_amount_" + (childrenCount - 1).ToString())
                {
                    if (((TextBox)control).Text.Length > 0)
                        filledTbx2 = true;
                }
            }
            if (filledTbx1 && filledTbx2)
            {
                AddTextBoxRow();
            }
            // The list is rebuilt on every keystroke in any box.
            DgOutput.ItemsSource = DataCollection;
        }

        private void Btn_print_Click(object sender, RoutedEventArgs e)
        {
            Order orders = new Order();
            orders.positions = new List<Position>();
            orders.customer = new Classes.Customer();

            // Language defaults to German. An English tick is tested last, so it wins when both
            // boxes are checked.
            orders.customer.Language = "de";

            if (CbxLanuuageDe.IsChecked.HasValue && CbxLanuuageDe.IsChecked.Value == true)
                orders.customer.Language = "de";

            if (CbxLanuuageEn.IsChecked.HasValue && CbxLanuuageEn.IsChecked.Value == true)
                orders.customer.Language = "en";

            // DataCollection builds a fresh list here, so only rows valid at the moment of
            // printing become positions.
            foreach (ArticleAmount articleAmount in DataCollection)
                orders.positions.Add(articleAmount.ConverToPosition());

            LabelEmptySlotSelection selectionForm = new LabelEmptySlotSelection();
            bool? result = selectionForm.ShowDialog();
            // Nothing is printed unless the slot dialog returns true.
            if (result == true)
            {
                // HashValue as True ---> ENGLISH
                bool hashValue = true;
                if (orders.customer.Language == "de")
                    hashValue = false;
                // The processor is constructed for its effect alone; the instance is not used
                // afterwards. The flag is true only when Language is "en".
                Label2WordProcessor word = new Label2WordProcessor(orders, selectionForm.Offset + 1, hashValue);
            }
        }
    }
}
