namespace Display2DTools
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    /// <summary>
    /// Gives a Form or Button a region that follows the non-Fuchsia pixels of a bitmap, so only
    /// those pixels are drawn and hit-tested.
    /// </summary>
    public class BitmapRegion
    {
        public BitmapRegion()
        {
        }

        // Set a control's region (generally for a form
        // or a button.  This function creates a rectangle
        // region from every 2 color pixels.
        // Color of FF00FF (Fuschia) is treated as the transparent color.
        public static void CreateControlRegion(Control control, Bitmap bitmap)
        {
            // Check for null parameters.
            if ((control == null) || (bitmap == null))
            {
                // A null control or bitmap leaves the control unchanged, including its size.
                return;
            }

            // Make form same size as picture.
            control.Width = bitmap.Width;
            control.Height = bitmap.Height;
            // Every control is resized above, but only a Form or a Button also gets the bitmap and
            // a region. Any other control is only resized.
            if (control is Form)
            {
                Form form = (Form)control;

                // Account for borders and title bar.
                form.Width = form.Width + 15;
                form.Height = form.Height + 35;

                // Make form borderless.
                form.FormBorderStyle = FormBorderStyle.None;

                // Set the form's background image.
                form.BackgroundImage = bitmap;

                // Make region.
                GraphicsPath path = CalculateControlGraphicsPath(bitmap);
                // The previous region is kept until the new one is assigned, and is disposed only
                // after that.
                Region OldRegion = form.Region;
                form.Region = new System.Drawing.Region(path);
                // The region is built from the path when it is constructed, so the path is no
                // longer needed.
                path.Dispose();
                if (OldRegion != null)
                {
                    OldRegion.Dispose();
                }
            }
            else
            {
                if (control is Button)
                {
                    Button button = (Button)control;

                    // Make button.
                    button.Text = "";
                    button.Cursor = Cursors.Hand;
                    button.BackgroundImage = bitmap;

                    // Make region.
                    GraphicsPath path = CalculateControlGraphicsPath(bitmap);
                    Region OldRegion = button.Region;
                    button.Region = new Region(path);
                    path.Dispose();
                    if (OldRegion != null)
                    {
                        OldRegion.Dispose();
                    }
                }
            }
        }

        // Calculate the graphics path that represents the figure in the bitmap excluding the transparent color which is Fuschia.
        private static GraphicsPath CalculateControlGraphicsPath(Bitmap bitmap)
        {
            // Create GraphicsPath for our bitmap calculation.
            GraphicsPath path = new GraphicsPath();

            // Scan each pixel of the bitmap and create the region.
            Color TransparentColor = Color.FromArgb(255, 0xff, 0, 0xff);
            // Each row is scanned for runs of non-transparent pixels. Each run becomes a rectangle
            // one pixel high. For example, row 3 with opaque pixels at x=2..4 and Fuchsia at x=5
            // adds the rectangle (2, 3, 3, 1).
            int StartTransparentX = 0;

            for (int j = 0; j < bitmap.Height; j++)
            {
                StartTransparentX = 0;
                for (int i = 0; i < bitmap.Width; i++)
                {
                    // The comparison is on the full ARGB value, so only Fuchsia with alpha 255
                    // counts as transparent.
                    if (bitmap.GetPixel(i, j) != TransparentColor)
                    {
                        StartTransparentX = i;
                        int k = StartTransparentX;
                        while (k < bitmap.Width)
                        {
                            if (bitmap.GetPixel(k, j) == TransparentColor)
                            {
                                break;
                            }
                            k++;
                        }
                        path.AddRectangle(new Rectangle(StartTransparentX, j, k - StartTransparentX, 1));
                        // This jumps to the pixel that ended the run, and the loop's increment
                        // then steps past it. That pixel is either transparent or past the end of
                        // the row, so no opaque pixel is skipped.
                        i = k;
                    }
                }
            }

            // Return calculated graphics path.
            return path;
        }
    }
}
