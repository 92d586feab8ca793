/*
 * Dialog for adding a device to the main window. It lists the first 32 device IDs from
 * PRILEREN_Main_Window.dtDevicesList. On Ok it passes the chosen ID and tag text to AddNewDevice,
 * which asks the main window to add a device button and redraw its device buttons.
 */
using System;

namespace PRILEREN.ParaWindows
{
    /// <summary>
    /// PRILEREN_MainTools_NewDevice_Window.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_MainTools_NewDevice_Window : System.Windows.Window
    {
        /// <summary>
        /// Main window passed in by the caller; AddNewDevice calls into it and reads its ToolsDemo
        /// toggle.
        /// </summary>
        PRILEREN_Main_Window mainWindow;
        public PRILEREN_MainTools_NewDevice_Window(PRILEREN_Main_Window main)
        {
            InitializeComponent();

            mainWindow = main;

            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            // Reads rows 0 to 31, so dtDevicesList must already hold at least 32 rows when the
            // dialog is built.
            for (int i = 0; i < 32; i++)
            {
               PRILEREN_ComboBoxMAin_NewDeviceID.Items.Add(PRILEREN_Main_Window.dtDevicesList.Rows[i]["ID"].ToString());
            }

            PRILEREN_TextBoxMAin_NewDevType.SelectedIndex = 0;
            PRILEREN_ComboBoxMAin_NewDeviceID.SelectedIndex = 0;
        }

        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void Windows_State_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }

        //添加一个新的设备 在demo模式下
        public void AddNewDevice(byte addr, string tag)
        {
            //demo模式下
            if (mainWindow.PRILEREN_Main_Windows_ToolsDemo.IsChecked == false)
            {
                // addr is one-based, so addr - 1 is passed; e.g. ID 1 goes in as 0. Only an
                // IsChecked of false passes the test above, so nothing happens when ToolsDemo is
                // checked or null.
                mainWindow.AddDemoOneDeviceButtonFun(addr-1, tag,false);
                mainWindow.RulerDeviceButtonFun(false);
            }

        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.Button paraentButton = sender as System.Windows.Controls.Button;
            // Ok and Cancel share this handler and are told apart by their Tag text; a Tag with
            // any other text does nothing.
            switch (paraentButton.Tag.ToString())
            {
                case "Ok":
                    if(PRILEREN_ComboBoxMAin_NewDeviceID.SelectedValue !=null && PRILEREN_TextBoxMAin_NewDevTag.Text !=null)
                    {
                        // The dialog stays open after Ok, so several devices can be added one
                        // after another.
                        AddNewDevice(Convert.ToByte(PRILEREN_ComboBoxMAin_NewDeviceID.SelectedValue), PRILEREN_TextBoxMAin_NewDevTag.Text);
                    }
                    break;

                case "Cancel":
                    this.Close();
                    break;
            }
        }

    }
}
