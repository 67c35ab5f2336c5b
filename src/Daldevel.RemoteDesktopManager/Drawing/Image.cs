/*
 * Wraps a GDK Pixbuf with its size and a free Tag. ToPixbuf and the explicit cast both return the
 * same wrapped instance.
 */
using Gdk;

namespace Daldevel.Drawing
{
    public class Image
    {
        private readonly Pixbuf pixbuf;

        public Image(Pixbuf pixbuf)
        {
            this.pixbuf = pixbuf;
        }

        public int Width => pixbuf.Width;
        public int Height => pixbuf.Height;
        public object Tag { get; set; }

        public Pixbuf ToPixbuf()
        {
            return pixbuf;
        }

        public static explicit operator Pixbuf(Image image) => image.pixbuf;
    }
}
