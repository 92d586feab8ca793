/*
 * Lets the user pick one listed device and remove it through the main window. The constructor
 * fills the ID list from the shared device table, keeping only rows marked visible. On
 * confirmation, the selected ID is passed to the main window's delete routine, followed by a ruler
 * refresh.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace PRILEREN.ParaWindows
{
    /// <summary>
    /// PRILEREN_MainTools_DeleteDevice_Window.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_MainTools_DeleteDevice_Window : Window
    {
        #region 对象定义

        /// <summary>
        /// Main window that owns the delete and refresh routines this window calls.
        /// </summary>
        private PRILEREN_Main_Window mainWindow;

        #endregion

        public PRILEREN_MainTools_DeleteDevice_Window(PRILEREN_Main_Window main)
        {
            this.InitializeComponent();

            this.mainWindow = main;
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
            {
               
                // The Collapsed cell is compared with the string "Visible", so only devices whose
                // row holds that value can be chosen.
                if (PRILEREN_Main_Window.dtDevicesList.Rows[i]["Collapsed"].Equals("Visible"))
                {

                    PRILEREN_ComboBoxMAin_NewDeviceID.Items.Add(PRILEREN_Main_Window.dtDevicesList.Rows[i]["ID"].ToString());
                }
            }

            // A first item is selected only when the list is non-empty; otherwise SelectedValue
            // stays null and the delete button does nothing.
            if (PRILEREN_ComboBoxMAin_NewDeviceID.Items.Count > 0)
            {
                PRILEREN_ComboBoxMAin_NewDeviceID.SelectedIndex = 0;
            }
           
        }


        #region 按键事件处理

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void Windows_State_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion

        #region 功能实现

        /// <summary>
        /// 删除指定设备
        /// </summary>
        public void DeleteNewDevice(byte addr)
        {
            // Deletion runs only when PRILEREN_Main_Windows_ToolsDemo is explicitly unchecked; a
            // checked or indeterminate (null) state skips it.
            if (this.mainWindow.PRILEREN_Main_Windows_ToolsDemo.IsChecked == false)
            {
                // The 1-based device ID becomes a 0-based index, so ID 1 is passed as 0.
                this.mainWindow.DeleteOneDeviceButtonFun(addr - 1);

                this.mainWindow.RulerDeviceButtonFun(false);
            }
        }


        #endregion

       

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (PRILEREN_ComboBoxMAin_NewDeviceID.SelectedValue != null)
            {
                // The selected ID text is converted to a byte.
                DeleteNewDevice(Convert.ToByte(PRILEREN_ComboBoxMAin_NewDeviceID.SelectedValue));

            
            }

        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
