using Avalonia.Controls;
using Avalonia.Themes.Fluent;
using Daldevel.RemoteDesktopManager.AvaloniaUI.Interfaces;

namespace Daldevel.RemoteDesktopManager.AvaloniaUI
{
    /// <summary>
    /// The Avalonia application inside the GTK process; the Fluent theme reads the accent
    /// resources that AvaloniaProgram sets.
    /// </summary>
    public class AvaloniaApp : Avalonia.Application
    {
        public override void Initialize()
        {
            Styles.Add(new FluentTheme());
        }
    }

    public class AvaloniaViewPresenter : IViewPresenter
    {
        public void Present(Control view)
        {
            new Window { Content = view }.Show();
        }
    }
}
