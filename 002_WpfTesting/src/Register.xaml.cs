/*
 * Code-behind for the Register WPF page; its constructor only builds the controls declared in
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace WpfTesting
{
    /// <summary>
    /// Interaktionslogik für Register.xaml
    /// </summary>
    public partial class Register : Page
    {
        public Register()
        {
            InitializeComponent();
        }
    }
}
