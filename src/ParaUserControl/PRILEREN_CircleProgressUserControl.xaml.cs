/*
 * Code-behind for a WPF user control whose only logic is loading its XAML-defined layout when
 * constructed.
 */
namespace PRILEREN.ParaUserControl
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class PRILEREN_CircleProgressUserControl : System.Windows.Controls.UserControl
    {
        public PRILEREN_CircleProgressUserControl()
        {
            this.InitializeComponent();
        }
    }
}
