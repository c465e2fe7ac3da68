/*
 * Code-behind for the server login window; it only loads its XAML layout.
 */
using Avalonia.Controls;

namespace MelveRix.Views
{
    public partial class ServerLoginWindow : Window
    {
        public ServerLoginWindow()
        {
            InitializeComponent();
        }
    }
}
