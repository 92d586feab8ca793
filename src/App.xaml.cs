using System.Windows;
using System.Windows.Controls;


namespace PRILEREN
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// No start-up work is done here. The main window comes from StartupUri in App.xaml.
        /// </summary>
        public App()
        {
        }
    }
}
