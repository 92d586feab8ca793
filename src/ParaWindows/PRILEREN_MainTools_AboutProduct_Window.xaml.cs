/*
 * Shows a fixed about-product window centered on the screen, which the user can drag with the left
 * mouse button and close with its button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PRILEREN.ParaWindows
{
    /// <summary>
    /// PRILEREN_MainTools_AboutProduct_Window.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_MainTools_AboutProduct_Window : Window
    {
        public PRILEREN_MainTools_AboutProduct_Window()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        /// <summary>
        /// 拖动窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove may only be called while the left button is held down, which is why the
            // button state is checked first.
            if (e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Windows_State_Click(object sender, RoutedEventArgs e)
        {
           // Every button wired to this handler closes the window.
           this.Close();
        }
    }
}
