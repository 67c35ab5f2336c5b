/*
 * Checks that Avalonia startup takes its theme variant, accent colours and default font from GTK,
 * and that the font size follows a later DPI change. The option and GTK setup must come before
 * OnStartup reads them.
 */
using Avalonia.Media;
using Avalonia.Styling;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Managers;
using Xunit;

namespace RemoteDesktopManager.Tests
{
    public class AvaloniaProgramTests
    {
        [Fact]
        public void AccentFontAndVariantFollowGtk()
        {
            OptionManager.Options.Theme = Theme.Dark;
            AvaloniaProgram.Initialize();
            Gtk.Application.Init();
            var settings = Gtk.Settings.Default;
            // XftDpi counts in 1024ths of a dot per inch, so this is 96 dpi, a scale of 1.
            settings.XftDpi = 96 * 1024;
            AvaloniaProgram.OnStartup();

            var application = Avalonia.Application.Current;
            var resources = application.Resources;
            Assert.Equal(ThemeVariant.Dark, application.RequestedThemeVariant);
            new Gtk.StyleContext().LookupColor("theme_selected_bg_color", out var rgba);
            var accent = (Color)resources["SystemAccentColor"];
            Assert.Equal(Color.FromRgb((byte)(rgba.Red * 255), (byte)(rgba.Green * 255), (byte)(rgba.Blue * 255)), accent);
            // The shades come from shifting HSL lightness: Dark3 is 0.225 darker, Light2 is 0.10
            // lighter.
            Assert.Equal(accent.ToHsl().L - 0.225, ((Color)resources["SystemAccentColorDark3"]).ToHsl().L, 2);
            Assert.Equal(accent.ToHsl().L + 0.10, ((Color)resources["SystemAccentColorLight2"]).ToHsl().L, 2);

            var font = new Gtk.Style().FontDesc;
            Assert.Contains(font.Family + ", avares://", resources["DefaultFontFamily"].ToString());
            // The Pango size is in 1024ths of a point, and 4/3 turns points into pixels at 96 dpi,
            // so a 10 pt font gives about 13.33.
            var size = font.Size / 1024.0 * 1.333333333;
            Assert.Equal(size, (double)resources["DefaultFontSize"], 3);
            settings.XftDpi = 144 * 1024;
            // Without another startup, 144 dpi must scale the resource by 1.5.
            Assert.Equal(size * 1.5, (double)resources["DefaultFontSize"], 3);
        }
    }
}
