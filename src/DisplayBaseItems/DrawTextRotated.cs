/*
 * Renders a string once into an off-screen bitmap and reuses that bitmap on later draws, so
 * repeated paints only blit an image instead of laying out text each time. Setting Text, TextColor
 * or RotateText drops the cached bitmap, and so does passing a different Font object to Draw. The
 * bitmap is built on the first Draw after that, rotated after the text is drawn into it.
 */
using System.Drawing;

namespace DisplayBaseItems
{
    /// <summary>
    /// Draws a text in a colour, turned 90 degrees when <c>RotateText</c>; the rendered text is kept until it changes.
    /// </summary>
    public class DrawTextRotated
    {
        private string m_Text = "";

        private Color m_TextColor = Color.Black;

        private bool m_RotateText;

        private Bitmap m_Bitmap;

        private Font m_BitmapFont;

        public string Text
        {
            get { return m_Text; }
            // A null text is stored as an empty string, so Draw's length check can run without a
            // null test.
            set { m_Text = value ?? ""; ResetBitmap(); }
        }

        public Color TextColor
        {
            get { return m_TextColor; }
            set { m_TextColor = value; ResetBitmap(); }
        }

        public bool RotateText
        {
            get { return m_RotateText; }
            set { m_RotateText = value; ResetBitmap(); }
        }

        public void ResetBitmap()
        {
            if (m_Bitmap != null)
                m_Bitmap.Dispose();
            m_Bitmap = null;
        }

        /// <summary>
        /// Draws the text centred on X, its top at Y.
        /// </summary>
        public bool Draw(Graphics dc, Font TextFont, int X, int Y)
        {
            if (m_Text.Length == 0)
                return false;
            // Fonts are compared by reference, so a separate Font object with the same name and
            // size still causes a re-render.
            if (m_Bitmap == null || m_BitmapFont != TextFont)
            {
                // Disposes the old bitmap before a new one replaces it.
                ResetBitmap();
                Size TextSize = Size.Ceiling(dc.MeasureString(m_Text, TextFont));
                m_Bitmap = new Bitmap(TextSize.Width, TextSize.Height);
                using (Graphics g = Graphics.FromImage(m_Bitmap))
                using (Brush TextBrush = new SolidBrush(m_TextColor))
                {
                    g.DrawString(m_Text, TextFont, TextBrush, 0, 0);
                }
                // Rotate270 swaps width and height, so the text then reads bottom to top.
                if (m_RotateText)
                    m_Bitmap.RotateFlip(RotateFlipType.Rotate270FlipNone);
                m_BitmapFont = TextFont;
            }
            // Centred on the bitmap's current width: a 50x14 text starts at X-25 upright, but at
            // X-7 when rotated.
            dc.DrawImage(m_Bitmap, X - m_Bitmap.Width / 2, Y, m_Bitmap.Width, m_Bitmap.Height);
            return true;
        }
    }
}
