/*
 * Reads SVG text embedded in the assembly and turns it into an Image through a Pixbuf built from
 * the SVG bytes. Each image is tagged with the name and palette it came from. SvgConverterService
 * starts null and must be assigned before GetSvgImage is called.
 */
using System.IO;
using System.Text;
using Daldevel.Drawing;
using Gdk;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public enum ImagePaletteType
    {
        Default,
    }

    public class SvgImageSource
    {
        public string SvgName { get; set; }
        public ImagePaletteType ImagePaletteType { get; set; }
    }

    /// <summary>
    /// The SVG images embedded in this assembly, by name.
    /// </summary>
    public static class ImageResources
    {
        public static ImageManager.SvgConverterService SvgConverterService { get; set; }

        public static string GetSvgRaw(string name, ImagePaletteType paletteType)
        {
            // The resource is looked up as the given name plus ".svg", used as the full manifest
            // name; the palette argument does not change what is read.
            using var reader = new StreamReader(typeof(ImageResources).Assembly.GetManifestResourceStream(name + ".svg"));
            return reader.ReadToEnd();
        }

        public static Image GetSvgImage(string name)
        {
            var image = SvgConverterService.Convert(GetSvgRaw(name, ImagePaletteType.Default));
            // The source lets a caller render the SVG again at another size.
            image.Tag = new SvgImageSource { SvgName = name, ImagePaletteType = ImagePaletteType.Default };
            return image;
        }
    }

    public static class ImageManager
    {
        public class SvgConverterService
        {
            public Image Convert(string svg)
            {
                // Decodes the UTF-8 bytes of the SVG text as image data.
                return new Image(new Pixbuf(Encoding.UTF8.GetBytes(svg)));
            }
        }
    }
}
