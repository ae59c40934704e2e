/*
 * Dialog that lets the user pick one slot on a grid of 16 rows by five values and then confirm or
 * cancel. Each selection change stores a column and a row. The caller reads them after closing,
 * through GetSelectedCell or Offset.
 */
using System.Windows;
using System.Windows.Controls;


namespace BelteLor
{
    /// <summary>
    /// Interaction logic for label_emptyslotselection.xaml
    /// </summary>
    public partial class LabelEmptySlotSelection : Window
    {
        int _selectedColumn;
        int _selectedRow;

        public LabelEmptySlotSelection()
        {
            InitializeComponent();

            for(int i = 0; i < 16; i++)
            {
                DataGrid.Items.Add(new Dummy{  a = 0, b = 1, c = 2, d = 3, e = 4 });
            }
        }

        public void GetSelectedCell(out int row, out int column)
        {
            row = _selectedRow;
            column = _selectedColumn;
        }

        public int Offset
        {
            // Row-major slot number minus one: row 1, column 2 gives 2 + 5 - 1 = 6, and the top
            // left cell gives -1.
            get => (_selectedColumn) + _selectedRow * 5 - 1;
        }

        private void btn_yes_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void btn_no_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void dataGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // A deselected cell leaves the selection empty; the last picked cell stays.
            if (DataGrid.SelectedCells.Count == 0)
                return;
            var cell = DataGrid.SelectedCells[0];
                      
            _selectedColumn = cell.Column.DisplayIndex;                     
            // The row comes from the grid's current item, not the selected cell, and the column
            // from its display position, so reordered columns change it.
            _selectedRow = DataGrid.Items.IndexOf(DataGrid.CurrentItem);
        }
    }
    public class Dummy
    {
        public int a;
        public int b;
        public int c;
        public int d;
        public int e;
    }
}
