using Avalonia.Controls;

namespace Daldevel.RemoteDesktopManager.AvaloniaUI.Interfaces
{
    /// <summary>
    /// Shows an Avalonia view to the user.
    /// </summary>
    public interface IViewPresenter
    {
        void Present(Control view);
    }
}
