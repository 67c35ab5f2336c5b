using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;
using Gtk;

namespace Client.Windows
{
    public class MainWindow : Window
    {
        private readonly Notebook pages = new();

        public MainWindow(bool firstLaunch) : base(ApplicationManager.Descriptor.ApplicationName)
        {
            SetDefaultSize(800, 600);
            var box = new Box(Orientation.Vertical, 0);
            if (firstLaunch)
            {
                box.PackStart(new Label(MsgResources.WelcomeFirstLaunch), false, false, 6);
            }

            box.PackStart(pages, true, true, 0);
            Add(box);
            DeleteEvent += (_, _) => Daldevel.RemoteDesktopManager.Services.Application.Shutdown();
            ShowAll();
            Current = this;
            TrayNotifierManager.NotifyTrial();
        }

        /// <summary>
        /// The window once shown; null before.
        /// </summary>
        public static MainWindow Current { get; private set; }

        /// <summary>
        /// A page for a host. The session itself is shown by the RDP or SSH viewer, another
        /// program; the page stands in for it.
        /// </summary>
        public void OpenPage(string host)
        {
            pages.AppendPage(new Label(host), new Label(host));
            pages.ShowAll();
        }
    }
}
