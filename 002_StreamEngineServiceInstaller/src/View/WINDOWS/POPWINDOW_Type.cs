/*
 * Chooses the icon that PopUpWindow.ShowWindow shows: ERROR, otherwise the warning one.
 */
namespace StreamEngineService_Installer.View.WINDOWS
{
    public enum POPWINDOW_Type
    {
        ERROR,
        WARNING,
    }
}
