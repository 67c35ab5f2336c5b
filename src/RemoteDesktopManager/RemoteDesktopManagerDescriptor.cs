/*
 * Describes this application to the shared code and registers the GTK UI service. ApplicationLarge
 * renders the embedded SVG again on every read, so ImageResources.SvgConverterService must be set
 * before it is read.
 */
using Daldevel.Drawing;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager
{
    public class RemoteDesktopManagerDescriptor : ApplicationDescriptor
    {
        public override string ApplicationName => "Remote Desktop Manager";
        public override string WebSiteBuy => "https://daldevel.com/buy";
        public override Image ApplicationLarge => ImageResources.GetSvgImage("RemoteDesktopManager");
    }

    /// <summary>
    /// Registers the services of the GTK client.
    /// </summary>
    public static class ServiceInitializer
    {
        public static void Initialize()
        {
            Kernel.UIService = new Services.GtkUIService();
        }
    }
}
