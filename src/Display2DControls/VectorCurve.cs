using System;
using System.Drawing;
using DataVectorInterfaces;
using DataVectorOperations;
using DisplayInterfaces;

namespace Display2DControls
{
    /// <summary>
    /// Draws one data vector as a line into its rectangle (Location, Width, Height) between its limits:
    /// Left at the rectangle's left edge, Right at its right edge, Top at its top, Bottom at its bottom.
    /// X positions are in the host's coordinates; Y values are read from positions measured from the rectangle's top.
    /// </summary>
    public class VectorCurve : ICurveDisplayInterface
    {
        private IDataVector m_DataVector;

        private IDataHolder m_DataHolder;

        private Point m_Location;

        private int m_Width = 100;

        private int m_Height = 100;

        private Color m_CurveColor = Color.Black;

        private bool m_DrawFaded;

        private bool m_Selected;

        private double m_Left, m_Right, m_Top, m_Bottom;

        private Bitmap m_Image;

        public VectorCurve(IDataVector DataVector)
        {
            this.DataVector = DataVector;
        }

        /// <summary>
        /// The vector drawn; setting it sets the limits to the data's extent.
        /// </summary>
        public IDataVector DataVector
        {
            get { return m_DataVector; }
            set
            {
                m_DataVector = value;
                GetFullLimits(ref m_Left, ref m_Right, ref m_Top, ref m_Bottom);
            }
        }

        public IDataHolder DataHolder
        {
            get { return m_DataHolder; }
            set { m_DataHolder = value; }
        }

        public Point Location
        {
            get { return m_Location; }
            set { m_Location = value; }
        }

        public int Width
        {
            get { return m_Width; }
            set { m_Width = Math.Max(1, value); }
        }

        public int Height
        {
            get { return m_Height; }
            set { m_Height = Math.Max(1, value); }
        }

        public Color CurveColor
        {
            get { return m_CurveColor; }
            set { m_CurveColor = value; }
        }

        public bool DrawFaded
        {
            get { return m_DrawFaded; }
            set { m_DrawFaded = value; }
        }

        public bool Selected
        {
            get { return m_Selected; }
            set { m_Selected = value; }
        }

        public bool GetLimits(ref double Left, ref double Right, ref double Top, ref double Bottom)
        {
            Left = m_Left;
            Right = m_Right;
            Top = m_Top;
            Bottom = m_Bottom;
            return true;
        }

        /// <summary>
        /// The extent of the data: its first and last x, its largest and smallest y.
        /// </summary>
        public bool GetFullLimits(ref double Left, ref double Right, ref double Top, ref double Bottom)
        {
            if (m_DataVector == null || m_DataVector.XValues == null || m_DataVector.XValues.Length == 0)
                return false;
            double[] X = m_DataVector.XValues;
            Left = X[0];
            Right = X[X.Length - 1];
            Top = double.MinValue;
            Bottom = double.MaxValue;
            foreach (double Y in m_DataVector.YValues)
            {
                Top = Math.Max(Top, Y);
                Bottom = Math.Min(Bottom, Y);
            }
            return true;
        }

        public bool SetLimits(double Left, double Right, double Top, double Bottom)
        {
            m_Left = Left;
            m_Right = Right;
            m_Top = Top;
            m_Bottom = Bottom;
            return true;
        }

        /// <summary>
        /// Sets the X limits; Left greater than Right draws the curve mirrored.
        /// </summary>
        public bool SetXLimits(double Left, double Right)
        {
            m_Left = Left;
            m_Right = Right;
            return true;
        }

        public bool GetXValueAtXPos(int XPos, ref double XValue)
        {
            XValue = m_Left + (XPos - m_Location.X) * (m_Right - m_Left) / m_Width;
            return m_Right != m_Left;
        }

        public bool GetXPosAtXValue(double XValue, ref int XPos)
        {
            if (m_Right == m_Left)
                return false;
            XPos = m_Location.X + (int)Math.Round((XValue - m_Left) * m_Width / (m_Right - m_Left));
            return true;
        }

        /// <summary>
        /// The Y value at a position measured from the curve's top.
        /// </summary>
        public bool GetYValueAtYPos(int YPos, ref double YValue)
        {
            YValue = m_Top - YPos * (m_Top - m_Bottom) / m_Height;
            return m_Top != m_Bottom;
        }

        /// <summary>
        /// The position, in the host's coordinates, of a Y value.
        /// </summary>
        public bool GetYPosAtYValue(double YValue, ref int YPos)
        {
            if (m_Top == m_Bottom || double.IsNaN(YValue))
                return false;
            YPos = m_Location.Y + (int)Math.Round((m_Top - YValue) * m_Height / (m_Top - m_Bottom));
            return true;
        }

        /// <summary>
        /// The position, in the host's coordinates, of the curve's line at a host X position.
        /// </summary>
        public bool GetYPosAtXPos(int XPos, ref int YPos)
        {
            double XValue = 0.0;
            double YValue = double.NaN;
            GetXValueAtXPos(XPos, ref XValue);
            VectorTools.ExtractElement(m_DataVector, XValue, ref YValue);
            return GetYPosAtYValue(YValue, ref YPos);
        }

        /// <summary>
        /// Renders the vector at the current size and limits.
        /// </summary>
        public bool MakeNewImage()
        {
            if (m_Image != null)
                m_Image.Dispose();
            m_Image = new Bitmap(m_Width, m_Height);
            if (m_DataVector == null || m_DataVector.XValues == null || m_DataVector.XValues.Length < 2
                || m_Right == m_Left || m_Top == m_Bottom)
                return false;
            double[] X = m_DataVector.XValues;
            double[] Y = m_DataVector.YValues;
            PointF[] Points = new PointF[X.Length];
            for (int i = 0; i < X.Length; i++)
            {
                Points[i] = new PointF((float)((X[i] - m_Left) * m_Width / (m_Right - m_Left)),
                                       (float)((m_Top - Y[i]) * m_Height / (m_Top - m_Bottom)));
            }
            Color LineColor = m_DrawFaded ? Color.FromArgb(80, m_CurveColor) : m_CurveColor;
            using (Graphics g = Graphics.FromImage(m_Image))
            using (Pen LinePen = new Pen(LineColor, m_Selected ? 2f : 1f))
            {
                g.DrawLines(LinePen, Points);
            }
            return true;
        }

        /// <summary>
        /// Paints the last rendered image at Location.
        /// </summary>
        public bool Draw(Graphics dc)
        {
            if (m_Image == null)
                return false;
            dc.DrawImage(m_Image, m_Location.X, m_Location.Y, m_Image.Width, m_Image.Height);
            return true;
        }
    }
}
