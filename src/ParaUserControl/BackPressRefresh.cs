/*
 * Callbacks for refreshing lock state and parameters, or closing windows.
 */
namespace PRILEREN.ParaUserControl
{
    public interface BackPressRefresh
    {
        void RefreshLockfun();

        void RefreshParafun();

        //关闭窗口
        void CloseWindows();
    }
}
