namespace evlaVo.Messenger.Utility
{
    using System.Drawing;
    using System.Drawing.Drawing2D;

    public static class BitmapUtil
    {
        // A high quality copy of the image scaled to width x height.
        public static Image ResizeImage(Image image, int width, int height)
        {
            Bitmap result = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(result))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                graphics.DrawImage(image, 0, 0, width, height);
            }

            return result;
        }
    }
}
