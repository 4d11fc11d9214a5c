/*
 * A drawing tool that paints nothing and is used to start drag-and-drop of curve data. When it is
 * active and the left button goes down near a curve inside the host's draw area, it packages the
 * selected curve's data and lets OnBeforeDragDropHandler cancel. Otherwise it starts a
 * copy-or-move drag from the host. It claims the whole surface and every point, so the host can
 * route all mouse input to it. Its other interface members return fixed values.
 */
namespace Display2DTools
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using DisplayBaseItems;
    using DisplayInterfaces;

    [DisplayPlugin]
    public class DragDropOnlyTool : IDrawingToolInterface
    {
        /// <summary>
        /// Return false to cancel the drag. The argument is the package that is about to be
        /// dragged.
        /// </summary>
        public delegate bool BeforeDragDropHandler(DataObjectDelivery DataDelivery);

        /// <summary>
        /// With no subscriber, the drag always goes ahead.
        /// </summary>
        public event BeforeDragDropHandler OnBeforeDragDropHandler;

        private System.Windows.Forms.UserControl m_HostControl;
        /// <summary>
        /// Mouse-down does nothing unless this is true. The host sets it through ControlActive.
        /// </summary>
        private bool m_ControlActive;
        private Color m_DrawColor = System.Drawing.Color.Black;
        private Color m_BackgroundColor = System.Drawing.Color.White;
        private Color m_FillColor = System.Drawing.Color.Red;
        private Point m_Location = new Point(0, 0);
        private int m_Width;
        private int m_Height;

        public DragDropOnlyTool()
        {
        }

        public bool ControlActive
        {
            get
            {
                return m_ControlActive;
            }

            set
            {
                m_ControlActive = value;
            }
        }

        /// <summary>
        /// let the tool know assess activity regardless of where the mouse is
        /// used for tools like drag drop
        /// </summary>
        public bool ToolUsesWholeSurface
        {

            get
            {
                return true;
            }

        }

        /// <summary>
        /// CopyTo copies nothing, so the clone starts with default colours, no host and inactive.
        /// CopyTo returns true, so this always reports success.
        /// </summary>
        public bool CloneTo(out IDrawingToolInterface ToolObject)
        {
            ToolObject = new DragDropOnlyTool();

            return this.CopyTo(ToolObject);
        }

        public bool CopyTo(IDrawingToolInterface ToolObject)
        {
            return true;
        }

        public bool Draw(System.Drawing.Graphics dc)
        {
            return true;
        }

        public bool Erase(System.Drawing.Graphics dc)
        {
            return true;
        }

        public System.Windows.Forms.UserControl HostControl
        {
            get
            {
                return m_HostControl;
            }

            set
            {
                m_HostControl = value;
            }
        }

        public int Width
        {
            get
            {
                return m_Width;
            }

            set
            {
                m_Width = value;
            }
        }

        public int Height
        {
            get
            {
                return m_Height;
            }

            set
            {
                m_Height = value;
            }
        }

        public System.Drawing.Point Location
        {
            get
            {
                return m_Location;
            }

            set
            {
                m_Location = value;
            }
        }

        public System.Drawing.Color DrawColor
        {
            get
            {
                return m_DrawColor;
            }

            set
            {
                m_DrawColor = value;
            }
        }

        public System.Drawing.Color BackgroundColor
        {
            get
            {
                return m_BackgroundColor;
            }

            set
            {
                m_BackgroundColor = value;
            }
        }

        public System.Drawing.Color FillColor
        {
            get
            {
                return m_FillColor;
            }

            set
            {
                m_FillColor = value;
            }
        }

        public bool IsPointInTool(int X, int Y)
        {
            // note, all mouse events go to the tool
            return true;
        }

        /// <summary>
        /// Keys are never consumed and never cause a redraw.
        /// </summary>
        public bool KeyDownEvent(KeyEventArgs e, out bool DoInvalidate, out bool EventUsed)
        {
            DoInvalidate = false;
            EventUsed = false;
            return true;
        }

        public bool KeyUpEvent(KeyEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Every check must pass, in this order: the tool is active, the left button is pressed,
        /// the host implements ICurveControl, the point is inside the draw area, the point is near
        /// a curve, and the selected curve is an ICurveDisplayInterface with a non-null DataVector.
        /// If any check fails, nothing happens. The result is true in every case.
        /// </summary>
        public bool MouseDownEvent(MouseEventArgs e)
        {
            bool RetVal = true;
            if ((m_ControlActive == true) && (e.Button == MouseButtons.Left))
            {
                var H = m_HostControl as ICurveControl;
                if ((H != null) && H.IsPointInDrawArea(e.X, e.Y))
                {
                    if (H.IsPointNearCurve(e.X, e.Y))
                    {
                        var Cr = H.SelectedCurve as ICurveDisplayInterface;
                        if ((Cr != null) && (Cr.DataVector != null))
                        {
                            // yes, commence drap and drop
                            DataObjectDelivery D = new DataObjectDelivery();
                            // Exactly one object goes into the package: the curve's DataHolder
                            // when it has one, otherwise its DataVector. DataVector must still be
                            // non-null for the drag to start.
                            if (Cr.DataHolder != null)
                            {
                                D.DataObjects.Add(Cr.DataHolder);
                            }
                            else
                            {
                                D.DataObjects.Add(Cr.DataVector);
                            }

                            // give the user the opertunity to cancel
                            bool GoAhead = true;
                            if (OnBeforeDragDropHandler != null )
                            {
                                GoAhead = this.OnBeforeDragDropHandler(D);
                            }

                            if (GoAhead == true)
                            {
                                // The drag starts from the host control. Control.DoDragDrop
                                // returns only after the drop completes or is cancelled, so this
                                // mouse-down call blocks until then.
                                var Uc = H as UserControl;
                                if (Uc != null)
                                {
                                    Uc.DoDragDrop(D, DragDropEffects.Copy | DragDropEffects.Move);
                                }
                            }
                        }
                    }
                }
            }

            return RetVal;
        }

        public bool MouseMoveEvent(MouseEventArgs e)
        {
            return true;
        }

        public bool MouseUpEvent(MouseEventArgs e)
        {
            return true;
        }

        public DisplayToolTypes ToolType
        {
            get
            {
                return DisplayToolTypes.DragDropOnly;
            }
        }

        public bool IsInputKey(Keys keyData)
        {
            return false;
        }

        public void SelectionChanged()
        {
            // nothing to do
        }

        /// <summary>
        /// Mouse-down is handled completely at once, so nothing is ever reported as pending.
        /// </summary>
        public bool HasPendingMouseDown
        {
            // nothing to do
            get { return false; }
        }

        /// <summary>
        /// Adds nothing to the vertical scale range, and the ref values stay as they were passed.
        /// </summary>
        public void GetToolRangeForScale(double LeftValue, double RightValue, ref double TopValue, ref double BottomValue)
        {
            // no update neeeded
        }
    }
}
