/*
 * Builds the main window, creates both pages, and shows the Login page in ContentFrame at startup.
 */
using System.Windows;
using System.Windows.Controls;

namespace WpfTesting
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        Login login;
        Register register;
            
        public MainWindow()
        {
            InitializeComponent();

            register = new Register();
            // Register is created first because Login takes it, along with this window and the
            // frame.
            login = new Login(this, ContentFrame, register);

            ContentFrame.Navigate(login);
        }
    }
}
