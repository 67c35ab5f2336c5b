using Daldevel.RemoteDesktopManager.AvaloniaUI.Interfaces;

namespace Daldevel.AvaloniaUI
{
    public static class ViewLocatorInitializer
    {
        /// <summary>
        /// Where views are shown, set once before Avalonia is set up.
        /// </summary>
        public static IViewPresenter Presenter { get; private set; }

        public static void Initialize(IViewPresenter presenter)
        {
            Presenter = presenter;
        }
    }
}
