/*
 * Code-behind for the selected-export window; it only loads its XAML layout.
 */
using Avalonia.Controls;

namespace MelveRix.Views
{
    public partial class SelectedExportWindow : Window
    {
        public SelectedExportWindow()
        {
            InitializeComponent();
        }
    }
}
