/*
 * Dialog that shows a device table supplied by the caller. The DataTable passed to the constructor
 * replaces the empty one in onlineDevicesList and becomes the list box's DataContext. Its buttons
 * only close the window, and a left-button press drags it.
 */
using System.Windows;

using System.Data;
using PRILEREN.ParaUserControl;

namespace PRILEREN.ParaWindows
{
    /// <summary>
    /// PRILEREN_MainTools_OpenDevice_Window.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_MainTools_OpenDevice_Window : Window
    {
        /// <summary>
        /// The constructor replaces this empty table with a reference to the caller's own table
        /// object.
        /// </summary>
        public DataTable onlineDevicesList = new DataTable();
        public PRILEREN_MainTools_OpenDevice_Window(DataTable dt_device)
        {
            InitializeComponent();

            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            onlineDevicesList = dt_device;
            PRILEREN_MainTools_OpenDevice_OnlineListBox.DataContext = onlineDevicesList;
        }
        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void Windows_State_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

    }
}
