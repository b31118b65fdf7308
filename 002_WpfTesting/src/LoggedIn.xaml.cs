/*
 * Code-behind for the LoggedIn WPF page; its constructor calls InitializeComponent to build the
 * controls declared in the page's XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WpfTesting
{
    /// <summary>
    /// Interaktionslogik für LoggedIn.xaml
    /// </summary>
    public partial class LoggedIn : Page
    {
        public LoggedIn()
        {
            InitializeComponent();
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
