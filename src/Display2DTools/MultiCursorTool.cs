using System;
using DisplayInterfaces;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using ParameterObjects;
using DataVectorOperations;
using BasicMathOperations;
using NorleriaUtilities;

namespace Display2DTools
{   /// <summary>
    /// Class: MultiCursorTool
    /// Remarks: This class provides the functions for a set of vertical and
    /// horizontal cursors that can be placed on a display surface.
    /// </summary>
    [DisplayPlugin]
    public class MultiCursorTool : IDrawingToolInterface
    {
        private bool m_ControlActive = false;
        private bool m_ValidPoints = false;
        private Graphics m_Grafx;
        /// <summary>
        /// The m_Active fields cache the draw area from GetDrawArea and are refreshed before each
        /// conversion or paint. m_Location, m_Width and m_Height come in through the interface and
        /// are only used to clamp mouse and key positions.
        /// </summary>
        private int m_ActiveXPos;
        private int m_ActiveYPos;
        private int m_ActiveWidth;
        private int m_ActiveHeight;
        private UserControl m_HostControl;
        private int m_Width;
        private int m_Height;
        /// <summary>
        /// All seven cursor lists are parallel and indexed by cursor number. Every add and remove
        /// must touch each of them, in any order, or later index reads will pick up another
        /// cursor's data or go out of range.
        /// </summary>
        private List<int> m_CursorPosition = new List<int>();
        private List<double> m_CursorValue = new List<double>();
        private List<Color> m_CursorColor = new List<Color>();
        private List<float> m_CursorLineThickness = new List<float>();
        private List<string> m_CursorName = new List<string>();
        private List<bool> m_CursorVertical = new List<bool>();
        private List<bool> m_LockedHorizontal = new List<bool>();
        private string m_PrimaryCursorName = "";
        private Color m_DrawColor = Color.Black;
        private Color m_BackgroundColor = Color.White;
        private Color m_FillColor = Color.Red;
        private Color m_SelectedColor = Color.Red;
        private string m_SelectedItem = "";
        private Point m_Location = new Point(0, 0);
        /// <summary>
        /// This is the cursor moved by the keyboard or a drag. After a missed mouse down it holds
        /// -1, but nothing reads it until a hit or a key or click sets it again.
        /// </summary>
        private int m_CurrentIndex = 0;
        private bool m_MouseDown;
        private bool m_MouseDownOutsideControl;
        private bool m_DrawCursorWhenNoData = true;
        private Point m_MouseDownLocation = new Point(0, 0);
        /// <summary>
        /// This times how long an arrow key is held to size the step. KeyUpEvent resets it.
        /// </summary>
        private System.Diagnostics.Stopwatch m_Stopwatch = new System.Diagnostics.Stopwatch();
        private bool m_InterpolateYValue = false;

        /// <summary>
        /// Delegate: MultiCursorChangeHandler
        /// Remarks: This delegate defines the calling format
        /// for the client update function. It is called when
        /// the tool is in use and the vertical cursor stick
        /// position changes as a result of direct manipulation
        /// of the stick by the user or keyboard input.
        /// </summary>
        public delegate void MultiCursorChangeHandler(string Name, int CursorIndex, double X);
        /// <summary>
        /// Event: OnMultiCursorChangeHandler
        /// Remarks: This event sets the processing on when
        /// client update function calls are made.
        /// </summary>
        public event MultiCursorChangeHandler OnMultiCursorChangeHandler;

        /// <summary>
        /// Delegate: MultiCursorYChangeHandler
        /// Remarks: This delegate defines the calling format
        /// for the client update function. It is called when
        /// the tool is in use and the vertical cursor stick
        /// position changes as a result of direct manipulation
        /// of the stick by the user or keyboard input.
        /// </summary>
        public delegate void MultiCursorYChangeHandler(string Name, int CursorIndex, double X, double Y);
        /// <summary>
        /// Event: OnMultiCursorYChangeHandler
        /// Remarks: This event sets the processing on when
        /// client update function calls are made.
        /// </summary>
        public event MultiCursorYChangeHandler OnMultiCursorYChangeHandler;

        /// <summary>
        /// Function: MultiCursorTool
        /// Inputs: None
        /// Outputs: None
        /// Remarks: This is the constructor for the MultiCursorTool
        /// Class.
        /// </summary>
        public MultiCursorTool()
        {
            m_MouseDown = false;
        }

        /// <summary>
        /// Function: ClearCursorTool
        /// Inputs: None.
        /// Outputs: None
        /// Remarks: This function removes all cursors from
        /// the control surface.
        /// </summary>
        public void ClearCursorTool()
        {
            m_CursorValue.Clear();
            m_CursorPosition.Clear();
            m_CursorColor.Clear();
            m_CursorLineThickness.Clear();
            m_CursorName.Clear();
            m_CursorVertical.Clear();
            m_LockedHorizontal.Clear();

            m_ValidPoints = false;

            if (m_HostControl != null)
            {
                m_HostControl.Refresh();
            }
        }

        public void ClearCursorTool(string CursorName)
        {
            if (m_CursorName.Contains(CursorName))
            {
                // Names are not checked for uniqueness when a cursor is added. With duplicate
                // names, only the first match is removed.
                int   Index = m_CursorName.IndexOf(CursorName);

                m_CursorValue.RemoveAt(Index);
                m_CursorPosition.RemoveAt(Index);

                m_CursorColor.RemoveAt(Index);
                m_CursorLineThickness.RemoveAt(Index);
                m_CursorName.RemoveAt(Index);
                m_CursorVertical.RemoveAt(Index);
                m_LockedHorizontal.RemoveAt(Index);

                // m_ValidPoints is cleared only once the last cursor is gone, so Draw keeps
                // painting the remaining ones.
                if (m_CursorVertical.Count == 0)
                {
                    m_ValidPoints = false;
                }

                if (m_HostControl != null)
                {
                    m_HostControl.Refresh();
                }
            }
        }

        /// <summary>
        /// Function: AddCursorTool
        /// Inputs: 
        /// CursorValue (double) - This parameter defines the value of the
        /// vertical cursor.
        /// Outputs: None
        /// Remarks: This function sets up the internal settings for defining
        /// the vertical cursor position.
        /// </summary>
        public void AddCursorTool(string Name, double CursorValue, Color CursorColor, float CursorLineThickness)
        {
            AddCursorTool(Name, CursorValue, CursorColor, CursorLineThickness, true, false);
        }
        /// <summary>
        /// Function: AddCursorTool
        /// Inputs: 
        /// CursorValue (double) - This parameter defines the value of the
        /// cursor.
        /// Outputs: None
        /// Remarks: This function sets up the internal settings for defining
        /// the cursor position.
        /// </summary>
        public void AddCursorTool(string Name, double CursorValue, Color CursorColor, 
            float CursorLineThickness, bool VerticalCursor)
        {
            AddCursorTool(Name, CursorValue, CursorColor, CursorLineThickness, VerticalCursor, false);
        }
        public void AddCursorTool(string Name, double CursorValue, Color CursorColor, 
            float CursorLineThickness, bool VerticalCursor, bool LockedHorizontal)
        {
            // Set up the internal data for managing the points
            m_ValidPoints = true;

            m_CursorValue.Add(CursorValue);
            // This is a placeholder pixel position. It stays 0 until a curve host is attached, and
            // then UpdateCursorPositions derives it from the stored value.
            m_CursorPosition.Add(0);

            // Set the cursor attributes
            m_CursorColor.Add(CursorColor);
            m_CursorLineThickness.Add(CursorLineThickness);
            m_CursorName.Add(Name);
            m_CursorVertical.Add(VerticalCursor);
            m_LockedHorizontal.Add(LockedHorizontal);

            // Ensure it has a valid position
            // It may be run before the limits call is made and the tool is attached to the control.
            if (m_HostControl != null)
            {
                ICurveControl Control = m_HostControl as ICurveControl;

                if (Control != null)
                {
                    // The draw area is refreshed first because the fallback conversion reads the
                    // m_Active fields.
                    Control.GetDrawArea(ref m_ActiveXPos, ref m_ActiveYPos, ref m_ActiveWidth, ref m_ActiveHeight);

                    if (VerticalCursor)
                    {
                        int   XPos = 0;

                        // The host's own mapping is preferred. The linear mapping from the axis
                        // limits is used only when the host reports it cannot convert.
                        if (!Control.GetXPosAtXValue(CursorValue, ref XPos))
                        {
                            XPos = GetXPosAtXValue(Control, CursorValue);
                        }
                        // Count - 1 is the entry added just above.
                        m_CursorPosition[(m_CursorPosition.Count - 1)] = (XPos);
                    }
                    else
                    {
                        int YPos = 0;

                        if (!Control.GetYPosAtYValue(CursorValue, ref YPos))
                        {
                            YPos = GetYPosAtYValue(Control, CursorValue);
                        }
                        m_CursorPosition[m_CursorPosition.Count - 1] = (YPos);
                    }
                }
                
                // Force the tool to paint
                m_HostControl.Refresh();
            }
        }

        /// <summary>
        /// This returns a new snapshot list on each read. Pixel positions are left out, and editing
        /// the returned objects does not move any cursor.
        /// </summary>
        public List<MultiCursorAttributes> CursorAttributes
        {
            get 
            {
                List<MultiCursorAttributes> Attributes = new List<MultiCursorAttributes>();

                for (int Index = 0; Index < m_CursorName.Count; Index++)
                {
                    MultiCursorAttributes CursorAttributes = new MultiCursorAttributes();

                    CursorAttributes.CursorColor = m_CursorColor[Index];
                    CursorAttributes.CursorLineThickness = m_CursorLineThickness[Index];
                    CursorAttributes.CursorName = m_CursorName[Index];
                    CursorAttributes.CursorValue = m_CursorValue[Index];
                    CursorAttributes.CursorVertical = m_CursorVertical[Index];
                    CursorAttributes.LockedHorizontal = m_LockedHorizontal[Index];
                    Attributes.Add(CursorAttributes);
                }
                return Attributes; 
            }
        }

        public void SetCursorPosition(string Name, double CursorValue)
        {
            // An unknown name gives -1 and the call does nothing. Without a curve host only the
            // value is stored, and the pixel position catches up when UpdateCursorPositions runs.
            int Index = m_CursorName.IndexOf(Name);

            if ((Index >= 0) && (Index < m_CursorValue.Count))
            {
                m_CursorValue[Index] = CursorValue;

                // Ensure it has a valid position
                // It may be run before the limits call is made and the tool is attached to the control.
                if (m_HostControl != null)
                {
                    ICurveControl Control = m_HostControl as ICurveControl;

                    if (Control != null)
                    {
                        Control.GetDrawArea(ref m_ActiveXPos, ref m_ActiveYPos, ref m_ActiveWidth, ref m_ActiveHeight);

                        if (m_CursorVertical[Index])
                        {
                            int XPos = 0;

                            if (!Control.GetXPosAtXValue(CursorValue, ref XPos))
                            {
                                XPos = GetXPosAtXValue(Control, CursorValue);
                            }
                            m_CursorPosition[Index] = XPos;
                        }
                        else
                        {
                            int YPos = 0;

                            if (!Control.GetYPosAtYValue(CursorValue, ref YPos))
                            {
                                YPos = GetYPosAtYValue(Control, CursorValue);
                            }
                            m_CursorPosition[Index] = YPos;
                        }
                    }

                    // Force the tool to paint
                    m_HostControl.Refresh();
                }
            }
        }

        public bool InterpolateYValue
        {
            get { return m_InterpolateYValue;  }
            set { m_InterpolateYValue = value; }
        }

        public bool DrawCursorWhenNoData
        {
            get { return m_DrawCursorWhenNoData; }
            set { m_DrawCursorWhenNoData = value; }
        }

        public Color SelectedColor
        {
            get { return m_SelectedColor; }
            set { m_SelectedColor = value; }
        }
        public string SelectedItem
        {
            get { return m_SelectedItem;}
            set { m_SelectedItem = value; }
        }
        public string PrimaryCursorName
        {
            get { return m_PrimaryCursorName; }
            set { m_PrimaryCursorName = value; }
        }

        /// <summary>
        /// Function: UpdateClient
        /// Inputs:
        /// Index (int) - This parameter defines the index of the
        /// cursor whose value is to be passed to the client.
        /// Outputs: 
        /// Bool - This value lets the calling set know if the index is
        /// within the limits. If the index is not within the limits then
        /// a value false is returned.
        /// Remarks: This function performs the required processing to send
        /// the value back to the client. If the index is not valid then
        /// the value is not sent and a value false is returned.
        /// </summary>
        private bool UpdateClient(int Index)
        {
            // Index must not be negative because only the upper bound is checked. This returns
            // true when both events have been raised, even if either has no subscribers.
            bool InLimit = false;

            if (Index < m_CursorValue.Count)
            {
                if (OnMultiCursorYChangeHandler != null)
                {
                    double YValue = 0.0;

                    if (m_HostControl != null)
                    {
                        ICurveControl Control = m_HostControl as ICurveControl;

                        // Without interpolation, Y is read from the selected curve's data at the
                        // cursor's X value. With interpolation it comes from the host at the
                        // cursor's pixel X, so m_CursorPosition must already hold the new
                        // position.
                        if (!m_InterpolateYValue)
                        {
                            ICurveDisplayInterface Curve = Control.SelectedCurve as ICurveDisplayInterface;

                            if (Curve != null)
                            {
                                VectorTools.ExtractElement(Curve.DataVector, m_CursorValue[Index], ref YValue);
                            }
                            else
                            {
                                int YPos = 0;

                                // With no selected curve, MakeYValue provides a Y derived only
                                // from the X position.
                                YValue = MakeYValue(Control, m_CursorValue[Index], out YPos);
                            }
                        }
                        else
                        {
                            if (!Control.GetYValueAtXPos(m_CursorPosition[Index], ref YValue))
                            {
                                int YPos = 0;

                                YValue = MakeYValue(Control, m_CursorValue[Index], out YPos);
                            }
                        }

                        // A horizontal cursor reports its own value as Y, whatever was computed
                        // above.
                        if (!m_CursorVertical[Index])
                        {
                            YValue = m_CursorValue[Index];
                        }
                    }
                    // The X-and-Y event is raised before the X-only event.
                    OnMultiCursorYChangeHandler(m_CursorName[Index], Index, m_CursorValue[Index], YValue);
                }

                if (OnMultiCursorChangeHandler != null)
                {
                    OnMultiCursorChangeHandler(m_CursorName[Index], Index, m_CursorValue[Index]);
                }
                InLimit = true;
            }

            return InLimit;
        }

        /// <summary>
        /// Function: UpdateControl
        /// Inputs:
        /// Index (int) - This parameter defines the cursor to be updated.
        /// Position (int) - This parameter defines the position of the
        /// cursor that is to be passed to the control.
        /// Remarks: This function performs the required processing to set the 
        /// position of the cursor stick in the display. This function 
        /// checks the limits of the input to ensure that it is within the parameters of the
        /// control. If it is not then the value is not passed to the control.
        /// </summary>
        private bool UpdateControl(int Index, int Position)
        {
            // A position is stored only while the tool is active and the position lies between 0
            // and m_Location plus the tool size on that axis. Out-of-range positions leave the old
            // pixel position in place, even though callers have already changed the value.
            if (m_ControlActive)
            {
                if (m_CursorVertical[Index])
                {
                    if ((Position >= 0) && (Position <= m_Location.X + Width))
                    {
                        m_CursorPosition[Index] = Position;
                        m_ValidPoints = true;

                        m_HostControl.Refresh();
                    }
                }
                else
                {
                    if ((Position >= 0) && (Position <= m_Location.Y + Height))
                    {
                         m_CursorPosition[Index] = Position;
                        m_ValidPoints = true;

                        m_HostControl.Refresh();
                    }
                }
            }
            // This always returns true, so callers cannot tell whether the position was taken.
            return true;
        }

        /// <summary>
        /// Function: GetPointInTool
        /// Inputs:
        /// X (int) - This parameter defines the X coordinate
        /// of the position that is being queried.
        /// Y (int) - This parameter defines the Y coordinate
        /// of the position that is being queried.
        /// Outputs: 
        /// bool = This value lets the calling set know if the poit is
        /// within the limits of the tool surface. If the value is not within the limits then
        /// a value false is returned.
        /// Remarks: This function performs the processing to ascertain
        /// if the input selector position value is within the constraints
        /// of the sticks position. If it is then a value true is returned to the
        /// caller.
        /// </summary>
        private bool GetPointInTool(int X, int Y, out int Index)
        {
            // This returns the index of the first cursor whose line is under the point. Cursors
            // added earlier win where lines overlap.
            bool InLimit = false;
            int Selector = 0;
            float Offset = 0;
            Index = -1;

            ICurveControl Control = m_HostControl as ICurveControl;

            if (Control != null)
            {
                if (Control.AllCurves.Count == 0)
                {
                    // With no curves and DrawCursorWhenNoData off the cursors are not painted, so
                    // they cannot be grabbed either.
                    if (!m_DrawCursorWhenNoData)
                    {
                        return false;
                    }
                }
            }

            for (int i = 0; i < m_CursorPosition.Count; i++)
            {
                if (m_CursorVertical[i])
                {
                    // Determine whether the X coordinate is within the stick boundary
                    Selector = m_CursorPosition[i];
                    // The hit band is half the line thickness plus one pixel on each side, with
                    // strict bounds. For thickness 2 and a cursor at 100, the offset is 2 and X
                    // values 99, 100 and 101 hit.
                    Offset = (m_CursorLineThickness[i] / 2f) + 1;

                    if ((X > Selector - Offset) && (X < Selector + Offset))
                    {
                        Index = i;
                        InLimit = true;
                        break;
                    }
                }
                else
                {
                    // Determine whether the Y coordinate is within the stick boundary
                    Selector = m_CursorPosition[i];
                    Offset = (m_CursorLineThickness[i] / 2f) + 1;

                    if ((Y > Selector - Offset) && (Y < Selector + Offset))
                    {
                        Index = i;
                        InLimit = true;
                        break;
                    }
                }
            }

            return InLimit;
        }

        /// <summary>
        /// Function: GetXValuesAtXPos
        /// Inputs:
        /// XPos (int) - This parameter defines the X coordinate
        /// of the position that is being used to draw the tool
        /// Outputs: 
        /// XValue (double) - This parameter defines the X value
        /// that corresponds tp the specified X coordinate.
        /// Remarks: This function converts an X position to a 
        /// graph X value. To do this it queries the host control
        /// with the limits and calculates the input value from these.
        /// </summary>
        private double GetXValueAtXPos(ICurveControl Curve, int XPos)
        {
            double LeftValue = 0, RightValue = 0, TopValue = 0, BottomValue = 0;

            Curve.GetLimits(ref LeftValue, ref RightValue, ref TopValue, ref BottomValue);

            // The divisor reduces to m_ActiveWidth, so Scale is graph units per pixel. For
            // example, limits 0 to 100, draw area X 50 and width 200 give Scale 0.5 and Intersect
            // -25, so pixel 150 maps to 50. A zero width makes Scale non-finite.
            double Scale = (RightValue - LeftValue) / ((m_ActiveWidth + m_ActiveXPos) - m_ActiveXPos);

            double Intersect = LeftValue - (m_ActiveXPos * Scale);

            double XValue = (XPos * Scale) + Intersect;

            return XValue;
        }

        /// <summary>
        /// Function: GetYValueAtYPos
        /// Inputs:
        /// YPos (int) - This parameter defines the Y coordinate
        /// of the position that is being used to draw the tool
        /// Outputs: 
        /// YValue (double) - This parameter defines the Y value
        /// that corresponds tp the specified Y coordinate.
        /// Remarks: This function converts an Y position to a 
        /// graph Y value. To do this it queries the host control
        /// with the limits and calculates the input value from these.
        /// </summary>
        private double GetYValueAtYPos(ICurveControl Curve, int YPos)
        {
            double LeftValue = 0, RightValue = 0, TopValue = 0, BottomValue = 0;

            Curve.GetLimits(ref LeftValue, ref RightValue, ref TopValue, ref BottomValue);

            // The divisor is -m_ActiveHeight because screen Y grows downward. Top maps to
            // m_ActiveYPos and Bottom maps to m_ActiveYPos + m_ActiveHeight. For example, Top 10,
            // Bottom 0, Y 20 and height 100 give Scale -0.1 and Intersect 12, so pixel 20 maps to
            // 10 and pixel 120 maps to 0.
            double Scale = (TopValue - BottomValue) / (m_ActiveYPos - (m_ActiveHeight + m_ActiveYPos));

            double Intersect = TopValue - (m_ActiveYPos * Scale);

            double YValue = (YPos * Scale) + Intersect;

            return YValue;
        }

        /// <summary>
        /// Function: GetXPosAtXValue
        /// Inputs:
        /// XValue (double) - This parameter defines the X value
        /// of the position that is being used to draw the tool
        /// Outputs: 
        /// XPos (int) - This parameter defines the X coordinate
        /// that corresponds to the specified X value.
        /// Remarks: This function converts a graph X value to an 
        /// X position. To do this it queries the host control
        /// with the limits and calculates the position from these.
        /// </summary>
        private int GetXPosAtXValue(ICurveControl Curve, double XValue)
        {
            double LeftValue = 0, RightValue = 0, TopValue = 0, BottomValue = 0;

            Curve.GetLimits(ref LeftValue, ref RightValue, ref TopValue, ref BottomValue);

            double Scale = (RightValue - LeftValue) / ((m_ActiveWidth + m_ActiveXPos) - m_ActiveXPos);

            double Intersect = LeftValue - (m_ActiveXPos * Scale);

            // This is the inverse of GetXValueAtXPos, and the int cast truncates toward zero. With
            // the example numbers, value 50 maps back to pixel 150. Left and Right must differ, or
            // Scale is 0 and the quotient is not finite.
            int XPos = (int)((XValue - Intersect) / Scale);

            return XPos;
        }

        /// <summary>
        /// Function: GetYPosAtYValue
        /// Inputs:
        /// YValue (double) - This parameter defines the Y value
        /// that corresponds tp the specified Y coordinate.
        /// Outputs: 
        /// YPos (int) - This parameter defines the Y coordinate
        /// of the position that is being used to draw the tool
        /// Remarks: This function converts a graph Y value to a 
        /// Y position. To do this it queries the host control
        /// with the limits and calculates the position from these.
        /// </summary>
        private int GetYPosAtYValue(ICurveControl Curve,  double YValue)
        {
            double LeftValue = 0, RightValue = 0, TopValue = 0, BottomValue = 0;

            Curve.GetLimits(ref LeftValue, ref RightValue, ref TopValue, ref BottomValue);

            double Scale = (TopValue - BottomValue) / (m_ActiveYPos - (m_ActiveHeight + m_ActiveYPos));

            double Intersect = TopValue - (m_ActiveYPos * Scale);

            // This is the inverse of GetYValueAtYPos, truncated toward zero. With the example
            // numbers, value 5 maps to pixel 70. Top and Bottom must differ.
            int YPos = (int)((YValue - Intersect) / Scale);

            return YPos;
        }

        /// <summary>
        /// Function: MakeYValue
        /// Inputs:
        /// XValue (double) - This parameter defines the X value
        /// of the cursor.
        /// Outputs: 
        /// YPos (int) - This parameter receives the Y coordinate
        /// derived from the X position of the cursor.
        /// YValue (double) - This parameter defines the Y value
        /// that corresponds to the derived Y coordinate.
        /// Remarks: This function derives a Y position from the
        /// relative X position and converts it to a graph Y value.
        /// </summary>
        private double MakeYValue(ICurveControl Curve, double XValue, out int YPos)
        {
            // The pixel X, which includes the draw area offset, is taken as a fraction of the
            // width. The returned Y pixel is that fraction counted up from the bottom. For
            // example, width 200, pixel 50 and height 100 give 0.25 and YPos 75.
            double XPos = (double)GetXPosAtXValue(Curve, XValue) /  (double)m_ActiveWidth;
            
            YPos = (int)(m_ActiveHeight * (1 - XPos));

            return GetYValueAtYPos(Curve, YPos);
        }

        #region IDrawingToolInterface Members

        /// <summary>
        /// Function: ControlActive
        /// Inputs: None
        /// Outputs: None
        /// Remarks: This is a set and get accessor that is used to turn
        /// the tool on and off.
        /// On the get, a false value is returned if it is not active and
        /// a value is true is returned if it is.
        /// On the set, an input of false defines that the tool should not
        /// be active and an input value of true sets it to active.
        /// </summary>
        public bool ControlActive
        {
            get { return m_ControlActive; }
            set 
            {
                // Turning the tool off creates a new graphics object from the host, so HostControl
                // must be set before ControlActive is set to false.
                m_ControlActive = value;

                if (!m_ControlActive)
                {
                    if (m_Grafx != null)
                    {
                        m_Grafx.Dispose();
                    }
                    m_Grafx = m_HostControl.CreateGraphics();
                }
            }
        }

        public bool ToolUsesWholeSurface
        {
            get { return false; }
        }

        public bool CloneTo(out IDrawingToolInterface ToolObject)
        {
            bool Success = false;

            // Only the three colours are carried over by CopyTo. The clone starts with no cursors.
            ToolObject = new MultiCursorTool();

            if (ToolObject != null)
            {
                Success = CopyTo(ToolObject);
            }

            return Success;
        }
        public bool CopyTo(IDrawingToolInterface ToolObject)
        {
            ToolObject.BackgroundColor = BackgroundColor;
            ToolObject.DrawColor = DrawColor;
            ToolObject.FillColor = FillColor;
            return true;
        }

        /// <summary>
        /// Function: Draw
        /// Inputs: 
        /// Graphics (Graphics) = This value defined the graphical
        /// context that the painting calls are to be made on.
        /// Outputs: 
        /// Bool - This value is always true.
        /// Remarks: This function performs the required processing to
        /// draw the tool on the the display.
        /// </summary>
        public bool Draw(Graphics dc)
        {
            try
            {
                if (m_ControlActive)
                {
                    if (m_ValidPoints)
                    {
                        ICurveControl Control = m_HostControl as ICurveControl;

                        // The draw area is re-read on every paint so that lines follow host
                        // resizes, even before the pixel positions are recomputed.
                        Control.GetDrawArea(ref m_ActiveXPos, ref m_ActiveYPos, ref m_ActiveWidth, ref m_ActiveHeight);

                        if ((Control.AllCurves.Count > 0) || (m_DrawCursorWhenNoData))
                        {
                            Pen pen = null;

                            for (int i = 0; i < m_CursorPosition.Count; i++)
                            {
                                // Selection is matched by name, so every cursor sharing the
                                // selected name is drawn in SelectedColor.
                                if (m_CursorName[i].Equals(m_SelectedItem))
                                {
                                    pen = new Pen(m_SelectedColor, m_CursorLineThickness[i]);
                                }
                                else
                                {
                                    pen = new Pen(m_CursorColor[i], m_CursorLineThickness[i]);
                                }
                                // Now draw a line
                                if (m_CursorVertical[i])
                                {
                                    dc.DrawLine(pen, m_CursorPosition[i], m_ActiveYPos, m_CursorPosition[i], m_ActiveYPos + m_ActiveHeight);
                                   
                                    // A locked cursor also draws a horizontal line at the Y where
                                    // the selected curve meets the cursor's X. YPos stays 0 if the
                                    // selected curve does not expose its data vector.
                                    if (m_LockedHorizontal[i])
                                    {
                                        int YPos = 0;

                                        if (Control.SelectedCurve != null)
                                        {
                                            if (!m_InterpolateYValue)
                                            {
                                                ICurveDisplayInterface Curve = Control.SelectedCurve as ICurveDisplayInterface;

                                                if (Curve != null)
                                                {
                                                    double YValue = 0.0;

                                                    VectorTools.ExtractElement(Curve.DataVector, m_CursorValue[i], ref YValue);

                                                    if (!BasicMathTools.IsNaN(YValue))
                                                    {
                                                        if (!Control.GetYPosAtYValue(YValue, ref YPos))
                                                        {
                                                            YPos = GetYPosAtYValue(Control, YValue);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // When the curve has no value at this X, the line is
                                                        // drawn at the top of the tool area.
                                                        YPos = m_Location.Y;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                Control.GetYPosAtXPos(m_CursorPosition[i], ref YPos);
                                            }
                                        }
                                        else
                                        {
                                            // With no selected curve, only the derived Y pixel is
                                            // used and the returned value is discarded.
                                            MakeYValue(Control, m_CursorValue[i], out YPos);
                                        }
                                        dc.DrawLine(pen, m_ActiveXPos, YPos, m_ActiveXPos + m_ActiveWidth, YPos);
                                    }
                                }
                                else
                                {
                                    dc.DrawLine(pen, m_ActiveXPos, m_CursorPosition[i], m_ActiveXPos + m_ActiveWidth, m_CursorPosition[i]);
                                }
                                // Each cursor gets its own pen, which is disposed before the next
                                // cursor is drawn.
                                pen.Dispose();
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// Function: Erase
        /// Inputs: 
        /// Graphics (Graphics) = This value defined the graphical
        /// context that the painting calls are to be made on.
        /// Outputs: 
        /// Bool - This value is always true.
        /// Remarks: This tool does not need to erase anything.
        /// </summary>
        public bool Erase(Graphics dc)
        {
            return true;
        }

        /// <summary>
        /// Function: HostControl
        /// Inputs: None
        /// Outputs: UserControl
        /// Remarks: This is a set and get accessor that is used to provide
        /// the pointer to the control that is being managed by the tool. It
        /// is normally a Panel or a User Control.
        /// </summary>
        public UserControl HostControl
        {
            get { return m_HostControl; }
            set
            {
                m_HostControl = value;

                if (m_HostControl != null)
                {
                    // The old graphics object is disposed before it is replaced, so at most one is
                    // held at a time.
                    if (m_Grafx != null)
                    {
                        m_Grafx.Dispose();
                    }
                    m_Grafx = m_HostControl.CreateGraphics();
                }
            }
        }

        /// <summary>
        /// This recomputes every pixel position from the stored values, which are treated as
        /// authoritative. It does nothing while the tool is inactive or has no cursors.
        /// </summary>
        private void UpdateCursorPositions()
        {
            if (m_ControlActive)
            {
                if ((m_ValidPoints) && (m_HostControl != null))
                {
                    ICurveControl Curve = m_HostControl as ICurveControl;

                    if (Curve != null)
                    {
                        int Pos = 0;

                        Curve.GetDrawArea(ref m_ActiveXPos, ref m_ActiveYPos, ref m_ActiveWidth, ref m_ActiveHeight);

                        for (int i = 0; i < m_CursorValue.Count; i++)
                        {
                            if (m_CursorVertical[i])
                            {
                                // Pos is shared across iterations. Either the host call or the
                                // fallback assigns it before each store.
                                if (!Curve.GetXPosAtXValue(m_CursorValue[i], ref Pos))
                                {
                                    Pos = GetXPosAtXValue(Curve, m_CursorValue[i]);
                                }
                                m_CursorPosition[i] = Pos;
                            }
                            else
                            {
                                if (!Curve.GetYPosAtYValue(m_CursorValue[i], ref Pos))
                                {
                                    Pos = GetYPosAtYValue(Curve, m_CursorValue[i]);
                                }
                                m_CursorPosition[i] = Pos;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Function: Width
        /// Inputs: None
        /// Outputs: int
        /// Remarks: This is a set and get accessor that is used to provide
        /// the width of the drawing area that is be used by the tool.
        /// </summary>
        public int Width
        {
            get { return m_Width; }
            set 
            { 
                m_Width = value;
                // Resizing the tool moves each cursor's pixel position to keep its graph value.
                UpdateCursorPositions();
            }
        }
        /// <summary>
        /// Function: Height
        /// Inputs: None
        /// Outputs: int
        /// Remarks: This is a set and get accessor that is used to provide
        /// the height of the drawing area that is be used by the tool.
        /// </summary>
        public int Height
        {
            get { return m_Height; }
            set
            { 
                m_Height = value;
                UpdateCursorPositions();
            }
        }
        /// <summary>
        /// Function: Location
        /// Inputs: None
        /// Outputs: Point
        /// Remarks: This is a set and get accessor that is used to provide
        /// the location of the upper left hand corner of the drawing area that is be 
        /// used by the tool.
        /// </summary>
        public Point Location
        {
            get { return m_Location; }
            set { m_Location = value; }
        }
        /// <summary>
        /// Function: DrawColor
        /// Inputs: None
        /// Outputs: Color
        /// Remarks: This is a set and get accessor that is used to provide
        /// the drawing color to be used by the tool.
        /// </summary>
        public Color DrawColor
        {
            get { return m_DrawColor; }
            set
            {
                m_DrawColor = value;
            }
        }
        /// <summary>
        /// Function: BackgroundColor
        /// Inputs: None
        /// Outputs: Color
        /// Remarks: This is a set and get accessor that is used to provide
        /// the color to be used as the background of the tool.
        /// </summary>
        public Color BackgroundColor
        {
            get { return m_BackgroundColor; }
            set
            {
                m_BackgroundColor = value;
            }
        }
        /// <summary>
        /// Function: FillColor
        /// Inputs: None
        /// Outputs: Color
        /// Remarks: This is a set and get accessor that is used to provide
        /// the color to be used as the fill color of the tool.
        /// </summary>
        public Color FillColor
        {
            get { return m_FillColor; }
            set { m_FillColor = value; }
        }
        /// <summary>
        /// Function: IsPointInTool
        /// Inputs: 
        /// X (int) - This parameter defines the X coordinate
        /// of the position that is being queried.
        /// Y (int) - This parameter defines the Y coordinate
        /// of the position that is being queried.
        /// Outputs: 
        /// bool = This value lets the calling set know if the poit is
        /// within the limits of the tool surface. If the value is not within the limits then
        /// a value false is returned.
        /// Remarks: This function performs the processing to ascertain
        /// if the input position is within the constraints
        /// of a stick position. If it is then a value true is returned to the
        /// caller.
        /// </summary>
        public bool IsPointInTool(int X, int Y)
        {
            int Index = 0;

            // A miss has a side effect. It records the point and flags a mouse down away from all
            // cursors, which MouseUpEvent then treats as a possible click to place the cursor.
            bool InLimit = GetPointInTool(X, Y, out Index);

            if (!InLimit)
            {
                m_MouseDownOutsideControl = true;
                m_MouseDownLocation.X = X;
                m_MouseDownLocation.Y = Y;
            }

            return InLimit;
        }

        /// <summary>
        /// Function: KeyDwonEvent
        /// Inputs:
        /// KeyEvent (KeyEventArgs) - This value provides information of a
        /// key event that has occurred in the host control.
        /// Outputs:
        /// DoInvalidate (bool) - This value lets the caller know whether the
        /// action requires that the tool draw area must be repainted.
        /// EventUsed (bool) - This value lets the caller know whether the
        /// even has been handled bu this tool and does not need to be sent
        /// to the host.
        /// bool - This value is always true.
        /// Remarks: This function processes key events to move the tool in 
        /// the direction that the input key event specifies by a step that
        /// grows the longer the key is held down.
        /// </summary>
        public bool KeyDownEvent(KeyEventArgs e, out bool DoInvalidate, out bool EventUsed)
        {
            DoInvalidate = false;
            EventUsed = false;
            ICurveControl Control = m_HostControl as ICurveControl;

            if (Control != null)
            {
                if ((Control.AllCurves.Count > 0) || (m_DrawCursorWhenNoData))
                {
                    if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
                    {
                        // Keys move only a sole cursor, or the primary cursor when a primary name
                        // is set and at least one cursor exists.
                        if ((m_CursorValue.Count == 1) || (m_PrimaryCursorName.Length > 0 && m_CursorValue.Count > 0))
                        {
                            m_CurrentIndex = 0;
                            if (m_PrimaryCursorName.Length > 0)
                            {
                                m_CurrentIndex = m_CursorName.IndexOf(m_PrimaryCursorName);
                                // A primary name that matches no cursor falls back to the first
                                // cursor.
                                if (m_CurrentIndex < 0)
                                {
                                    m_CurrentIndex = 0;
                                }
                            }

                            // At this point we know the Cursor that it being controlled
                            // First work out how far we need to traverse
                            // Look at how long the stop watch has been running
                            int Increment = 1;
                            if (m_Stopwatch.IsRunning)
                            {
                                if (m_Stopwatch.ElapsedMilliseconds > 1000)
                                {
                                    // The step is 1 pixel for the first second of holding, then
                                    // grows by 1 every 500 ms. For example, 1500 ms gives 2 and
                                    // 2600 ms gives 4.
                                    Increment = (int)((m_Stopwatch.ElapsedMilliseconds - 1000) / 500) + 1;
                                }
                            }
                            else
                            {
                                // The first press starts timing and moves by 1.
                                m_Stopwatch.Start();
                            }

                            EventUsed = true;

                            if (m_Grafx != null)
                            {
                                m_Grafx.Dispose();
                            }
                            m_Grafx = m_HostControl.CreateGraphics();

                            //----- Determine the position of the cursor
                            int Position = m_CursorPosition[m_CurrentIndex];

                            if (e.KeyCode == Keys.Left) { Position = Position - Increment; }
                            if (e.KeyCode == Keys.Right) { Position = Position + Increment; }

                            // The new position is clamped to the tool's horizontal extent from
                            // m_Location and m_Width.
                            if (Position < m_Location.X) { Position = m_Location.X; }
                            if (Position > m_Location.X + m_Width) { Position = m_Location.X + m_Width; }

                            double Value = 0;

                            // The value is computed from the X pixel, so keys always move along X.
                            if (!Control.GetXValueAtXPos(Position, ref Value))
                            {
                                Value = GetXValueAtXPos(Control, Position);
                            }

                            // The value is stored first, then UpdateControl stores the pixel, then
                            // UpdateClient reports. UpdateClient reads both lists, so this order
                            // must be kept.
                            m_CursorValue[m_CurrentIndex] = Value;
                            UpdateControl(m_CurrentIndex, Position);
                            UpdateClient(m_CurrentIndex);
                        }

                    }
                }
            }
            return true;
        }

        public bool KeyUpEvent(KeyEventArgs e)
        {
            // Resetting here makes the next key press start again at a step of 1.
            m_Stopwatch.Stop();
            m_Stopwatch.Reset();
            // This always returns false.
            return false;
        }

        /// <summary>
        /// Function: MouseDownEvent
        /// Inputs:
        /// MouseEvent (MouseEventArgs) - This value provides information of a
        /// mouse event that has occurred in the host control.
        /// </summary>
        public bool MouseDownEvent(MouseEventArgs e)
        {
            // This is cleared first so a stale flag from an earlier miss cannot trigger click
            // placement. IsPointInTool sets it again on a miss.
            m_MouseDownOutsideControl = false;

            if (m_ControlActive)
            {
                if (e.Button == MouseButtons.Left)
                {
                    ICurveControl Control = m_HostControl as ICurveControl;

                    if (Control != null)
                    {
                        // m_CurrentIndex receives -1 on a miss. m_MouseDown is set only on a hit,
                        // so a drag always has a valid index.
                        if (GetPointInTool(e.X, e.Y, out m_CurrentIndex))
                        {
                            m_MouseDown = true;
                            if (m_Grafx != null)
                            {
                                m_Grafx.Dispose();
                            }
                            m_Grafx = m_HostControl.CreateGraphics();

                            double Value = 0;

                            // The draw area must be current before the fallback conversion below.
                            Control.GetDrawArea(ref m_ActiveXPos, ref m_ActiveYPos, ref m_ActiveWidth, ref m_ActiveHeight);

                            if (m_CursorVertical[m_CurrentIndex])
                            {
                                if (!Control.GetXValueAtXPos(e.X, ref Value))
                                {
                                    Value = GetXValueAtXPos(Control, e.X);
                                }
                                // The grabbed cursor snaps to the pointer's exact coordinate
                                // rather than keeping its offset within the hit band.
                                m_CursorValue[m_CurrentIndex] = Value;
                                UpdateControl(m_CurrentIndex, e.X);
                            }
                            else
                            {
                                if (!Control.GetYValueAtYPos(e.Y, ref Value))
                                {
                                    Value = GetYValueAtYPos(Control, e.Y);
                                }
                                m_CursorValue[m_CurrentIndex] = Value;
                                UpdateControl(m_CurrentIndex, e.Y);
                            }

                            UpdateClient(m_CurrentIndex);

                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Function: MouseMoveEvent
        /// Inputs:
        /// MouseEvent (MouseEventArgs) - This value provides information of a
        /// mouse event that has occurred in the host control.
        /// </summary>
        public bool MouseMoveEvent(MouseEventArgs e)
        {
            // Handle all the MouseDown Move Events
            if (m_MouseDown)
            {
                if (m_Grafx != null)
                {
                    m_Grafx.Dispose();
                }
                m_Grafx = m_HostControl.CreateGraphics();
                if (m_ControlActive)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        ICurveControl Control = m_HostControl as ICurveControl;

                        if (Control != null)
                        {
                            double Value = 0;

                            // A drag step happens only while the pointer's Y stays inside the
                            // tool's vertical extent and the pointer X differs from the cursor's
                            // pixel position.
                            if ((m_CursorPosition[m_CurrentIndex] != e.X) &&
                                ((e.Y >= m_Location.Y) && (e.Y <= m_Location.Y + m_Height)))
                            {
                                // X is clamped to the tool's horizontal extent, so dragging past
                                // an edge pins the cursor there.
                                int Position = e.X;

                                if (e.X < m_Location.X) 
                                {
                                    Position = m_Location.X;
                                }
                                if (e.X > m_Location.X + m_Width) 
                                { 
                                    Position = m_Location.X + m_Width; 
                                }
                                if (m_CursorVertical[m_CurrentIndex])
                                {
                                    if (!Control.GetXValueAtXPos(Position, ref Value))
                                    {
                                        Value = GetXValueAtXPos(Control, Position);
                                    }

                                    m_CursorValue[m_CurrentIndex] = Value;

                                    UpdateControl(m_CurrentIndex, Position);
                                    UpdateClient(m_CurrentIndex);
                                }
                                else
                                {
                                    // A horizontal cursor follows the unclamped pointer Y.
                                    // UpdateControl then refuses positions outside its range.
                                    if (!Control.GetYValueAtYPos(e.Y, ref Value))
                                    {
                                        Value = GetYValueAtYPos(Control, e.Y);
                                    }

                                    m_CursorValue[m_CurrentIndex] = Value;

                                    UpdateControl(m_CurrentIndex, e.Y);
                                    UpdateClient(m_CurrentIndex);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                int Index = 0;

                // Without a drag, hovering only changes the mouse pointer to a splitter over a
                // cursor line.
                if (GetPointInTool(e.X, e.Y, out Index))
                {
                    if (m_CursorVertical[Index])
                    {
                        m_HostControl.Cursor = Cursors.VSplit;
                    }
                    else
                    {
                        m_HostControl.Cursor = Cursors.HSplit;
                    }
                }
                else
                {
                    m_HostControl.Cursor = Cursors.Arrow;
                }
            }

            return true;
        }

        /// <summary>
        /// Function: MouseUpEvent
        /// Inputs:
        /// MouseEvent (MouseEventArgs) - This value provides information of a
        /// mouse event that has occurred in the host control.
        /// </summary>
        public bool MouseUpEvent(MouseEventArgs e)
        {
            // Any button release ends a drag.
            m_MouseDown = false;

            if (m_MouseDownOutsideControl)
            {
                ICurveControl Control = m_HostControl as ICurveControl;

                if (Control != null)
                {
                    // A click that the host used to change curve selection does not move the
                    // cursor.
                    if (!Control.MouseChangedSelection)
                    {
                        // A release within 3 pixels of the press, on both axes, counts as a click
                        // and not as a drag.
                        if ((m_MouseDownLocation.X <= e.X + 3) && (m_MouseDownLocation.X >= e.X - 3) &&
                            (m_MouseDownLocation.Y <= e.Y + 3) && (m_MouseDownLocation.Y >= e.Y - 3))
                        {
                            if (m_ControlActive)
                            {
                                // Unlike KeyDownEvent, this does not require a cursor to exist.
                                // The bounds check below skips the update when the list is empty.
                                if ((m_CursorValue.Count == 1) || (m_PrimaryCursorName.Length > 0))
                                {
                                    m_CurrentIndex = 0;
                                    if (m_PrimaryCursorName.Length > 0)
                                    {
                                        m_CurrentIndex = m_CursorName.IndexOf(m_PrimaryCursorName);
                                        if (m_CurrentIndex < 0)
                                        {
                                            m_CurrentIndex = 0;
                                        }
                                    }

                                    if (m_Grafx != null)
                                    {
                                        m_Grafx.Dispose();
                                    }
                                    m_Grafx = m_HostControl.CreateGraphics();

                                    double Value = 0;

                                    // A click places the sole or primary cursor at the click's X
                                    // value.
                                    if (!Control.GetXValueAtXPos(e.X, ref Value))
                                    {
                                        Value = GetXValueAtXPos(Control, e.X);
                                    }
                                    if (m_CurrentIndex < m_CursorValue.Count)
                                    {
                                        m_CursorValue[m_CurrentIndex] = Value;
                                        UpdateControl(m_CurrentIndex, e.X);
                                        UpdateClient(m_CurrentIndex);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The flag is cleared on every release so that only the next press can set it again.
            m_MouseDownOutsideControl = false;

            return true;
        }

        /// <summary>
        /// Function: ToolType
        /// Inputs: None
        /// Outputs: DisplayToolTypes
        /// Remarks: This is a get accessor that is used to provide
        /// and indication of the type of tool this class is.
        /// </summary>
        public DisplayToolTypes ToolType
        {
            get { return DisplayToolTypes.ScrollControl; }
        }

        /// <summary>
        /// Left and Right are claimed as input keys only when one of them can move a cursor, under
        /// the same rule as KeyDownEvent. Otherwise the host keeps its normal arrow key handling.
        /// </summary>
        public bool IsInputKey(Keys keyData)
        {
            bool IsInput = false;
            
            if ((m_CursorValue.Count == 1) || (m_PrimaryCursorName.Length > 0))
            {
                if ((keyData == Keys.Right) || (keyData == Keys.Left))
                {
                    IsInput = true;
                }
            }
            return IsInput;
        }

        /// <summary>
        /// The sole or primary cursor's values are reported again so that clients receive Y from
        /// the newly selected curve.
        /// </summary>
        public void SelectionChanged()
        {
            if ((m_CursorValue.Count == 1) || (m_PrimaryCursorName.Length > 0 && m_CursorValue.Count > 0))
            {
                int Index = 0;

                if (m_PrimaryCursorName.Length > 0)
                {
                    Index = m_CursorName.IndexOf(m_PrimaryCursorName);

                    if (Index < 0)
                    {
                        Index = 0;
                    }
                }

                UpdateClient(Index);
            }
        }

        #endregion

        public bool HasPendingMouseDown
        {
            get { return false; }
        }

        public void GetToolRangeForScale(double LeftValue, double RightValue, ref double TopValue, ref double BottomValue)
        {
        }
    }

    /// <summary>
    /// This holds one cursor's settings as returned by CursorAttributes. The defaults for vertical
    /// and locked match those used by the shorter AddCursorTool overloads.
    /// </summary>
    public class MultiCursorAttributes
    {
        public string CursorName = "";
        public double CursorValue = 0.0;
        public bool CursorVertical = true;
        public bool LockedHorizontal = false;
        public float CursorLineThickness = 1.0f;
        public Color CursorColor = Color.Black;
    }
}
