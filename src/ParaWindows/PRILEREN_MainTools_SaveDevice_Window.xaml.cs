/*
 * Builds a checklist of devices from the given DataTable. Each row becomes a read-only ID label
 * plus a toggle in a horizontal StackPanel, and these panels are placed four to a row in the
 * PRILEREN_MainTools_SaveDevice_DeviceList grid. The table is kept in dt_device. Apart from
 * building the list, the window only handles dragging and closing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PRILEREN.ParaWindows
{
    /// <summary>
    /// PRILEREN_MainTools_SaveDevice_Window.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_MainTools_SaveDevice_Window : Window
    {
        /// <summary>
        /// Holds the table passed to the constructor, not a copy of its rows.
        /// </summary>
        public System.Data.DataTable dt_device;
        public PRILEREN_MainTools_SaveDevice_Window(System.Data.DataTable dt)
        {
            InitializeComponent();

            this.dt_device = dt;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            for (int i = 0; i < dt_device.Rows.Count; i++)
            {
                // Fills four columns per grid row. For example, i = 5 goes to row 1, column 1.
                int row = i / 4;
                int col = i % 4;

                StackPanel stk_device_list = new StackPanel();
                stk_device_list.Orientation = Orientation.Horizontal;
                stk_device_list.HorizontalAlignment = HorizontalAlignment.Center;
                TextBox txt_deviceaddr = new TextBox();
                txt_deviceaddr.Width = 58;
                txt_deviceaddr.Height = 30;
                txt_deviceaddr.SetResourceReference(StyleProperty, "PRILEREN_DeviceFlow_Style_TextBox");
                txt_deviceaddr.HorizontalAlignment = HorizontalAlignment.Left;
                // Uses the zero-based index i, so the first entry shows "ID:0".
                txt_deviceaddr.Text = "ID:" + i.ToString();
                txt_deviceaddr.IsReadOnly = true;

                System.Windows.Controls.Primitives.ToggleButton Tog_device_chosed = new System.Windows.Controls.Primitives.ToggleButton();
                Tog_device_chosed.SetResourceReference(StyleProperty, "PRILEREN_Public_Style_CheckBoxToggleBotton");
                Tog_device_chosed.Width = 33;
                Tog_device_chosed.Height = 33;
                Tog_device_chosed.HorizontalAlignment = HorizontalAlignment.Right;
                // The toggle's content is the same index i, which is its only link back to the
                // table row.
                Tog_device_chosed.Content = i.ToString();
                stk_device_list.Children.Add(txt_deviceaddr);
                stk_device_list.Children.Add(Tog_device_chosed);
                this.PRILEREN_MainTools_SaveDevice_DeviceList.Children.Add(stk_device_list);
                // The attached Grid.Row and Grid.Column properties place the panel in its cell. No
                // row or column definitions are created here.
                stk_device_list.SetValue(Grid.RowProperty, row);
                stk_device_list.SetValue(Grid.ColumnProperty, col);

            }

        }
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
        private void Windows_State_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

    }
}
