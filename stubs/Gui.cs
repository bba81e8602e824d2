// Stand-in for the CAD host: the docking interface that the host asks of a docked window.
namespace Bentley.MstnPlatformNET.GUI
{
    public enum GuiDockPosition { DockPositionFloating, DockPositionTop, DockPositionBottom }

    public enum GuiDockExtent { FixedExtent, FitVertical }

    public enum WindowMovingCorner { WindowCornerTopLeft }

    public interface IGuiDockable
    {
        bool GetDockedExtent(GuiDockPosition dockPosition, ref GuiDockExtent extentFlag, ref System.Drawing.Size dockExtent);

        bool WindowMoving(WindowMovingCorner corners, ref System.Drawing.Size newSize);
    }
}

namespace Bentley.Windowing
{
    public class ContentCloseEventArgs : System.ComponentModel.CancelEventArgs { }
}
