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

            login = new Login(this, ContentFrame, register);
            register = new Register();

            ContentFrame.Navigate(login);
        }
    }
}
