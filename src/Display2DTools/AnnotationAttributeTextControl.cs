using System;
using System.Drawing;
using System.Windows.Forms;

using DisplayInterfaces;
using DataVectorInterfaces;

using DataVectorBaseItems;
using DisplayBaseItems;

namespace Display2DTools
{
	// This user control is really a place holder. The special case where a user
	// control class derives from the IAnnotationDrawObject interface is such that
	// the actual display of the annotation is done through the OnPaint and associated 
	// events of the display control. Effectively this class controls the display and
	// passes the display events back to the control
	//
	[DisplayPlugin]
	public partial class AnnotationAttributeTextControl : UserControl, IAnnotationDrawObject
	{
        /// <summary>
        /// Stays null until AnnotationData is given an AnnotationAttributeText. The text, type,
        /// style, z-order and colour accessors and DrawObject all read through it, so
        /// AnnotationData must be set first.
        /// </summary>
        AnnotationAttributeText m_AnnotData = null;

        /// <summary>
        /// Text box kept for hit checking. Width and height come from MeasureString in the
        /// AnnotationText and AnnotationData setters, and left and top are written by DrawObject.
        /// </summary>
        int m_TextLeft = 0;
        int m_TextWidth = 0;
        int m_TextTop = 0;
        int m_TextHeight = 0;
        DrawTextRotated m_DrawText = new DrawTextRotated();

        ICurveDisplayInterface m_Curve;
        UserControl m_HostControl;
        ContextMenuStrip m_ContextMenu;


        // For determining colors for drawing
        Color m_BackgroundColor = Color.White;
        Pen m_Pen = new Pen(Color.Black);
        Pen m_ErasePen = new Pen(Color.White);
        Brush m_EraseBrush = new SolidBrush(Color.White);

		public AnnotationAttributeTextControl()
		{
			InitializeComponent();

            // The erase pen and brush always follow m_BackgroundColor. The BackgroundColor setter
            // rebuilds them whenever the colour changes.
            m_ErasePen = new Pen(m_BackgroundColor);
            m_EraseBrush = new SolidBrush(m_BackgroundColor);

		}


        [System.ComponentModel.Localizable(true)]
        public string AnnotationText
        {
            get
            {
                return m_AnnotData.Text;
            }
            set
            {
                // Writes through to the shared data object, then mirrors the text into m_DrawText
                // so the next draw uses it.
                m_AnnotData.Text = value;

                // update BitMap data
                m_DrawText.Text = m_AnnotData.Text;

                // Set text size for display hit checking
                Graphics g = this.CreateGraphics();
                // The cast truncates fractional pixels, so a measured 57.9 by 15.6 is stored as 57
                // by 15.
                SizeF sizeF = g.MeasureString(m_DrawText.Text, m_AnnotData.AnnotationFont);
                m_TextWidth = (int)sizeF.Width;
                m_TextHeight = (int)sizeF.Height;

                // Graphics from CreateGraphics holds a device context, so it is released as soon
                // as the measurement is done.
                g.Dispose();
            }
        }


		//====================================================
		// Events from IAnnotation interface - BEGIN
		//====================================================
		public event RemoveAnnotationHandler OnRemoveAnnotationHandler;
		public event SendObjectToFrontHandler OnSendObjectToFrontHandler;
		public event SendObjectToBackHandler OnSendObjectToBackHandler;
		//====================================================
		// Events from IAnnotation interface - END
		//====================================================




        //
        // Determine if a particular AnnotationType is supported by this class
        //
        public bool IsAnnotationTypeSupported(AnnotationTypes AnnotationType)
        {
            // TEXT is the only type handled here. Every other type returns false.
            if (AnnotationType == AnnotationTypes.TEXT)
            {
                return true;
            }

            return false;
        }






        public Color BackgroundColor
        {
            get
            {
                return m_BackgroundColor;
            }
            set
            {
                m_BackgroundColor = value;
                // The old GDI objects are disposed before being replaced, so repeated colour
                // changes do not keep stale handles.
                m_ErasePen.Dispose();
                m_EraseBrush.Dispose();
                m_ErasePen = new Pen(m_BackgroundColor);
                m_EraseBrush = new SolidBrush(m_BackgroundColor);
            }
        }







        // From IAnnotationInterface
        //
        // Annotation Type
        //
        public AnnotationTypes AnnotationType
        {
            get
            {
                return m_AnnotData.AnnotationType;
            }
            set
            {
                m_AnnotData.AnnotationType = value;
            }
        }

        // From IAnnotationInterface
        //
        // Get and Set each annotation's style class
        //
        public int StyleClass
        {
            get 
            {
                return m_AnnotData.StyleClass;
            }
            set 
            {
                m_AnnotData.StyleClass = value;
            }

        }

        // From IAnnotationInterface
        //
        // Z order for drawing
        //
        public int ZOrder
        {
            get
            {
                return m_AnnotData.ZOrder;
            }
            set
            {
                m_AnnotData.ZOrder = value;
            }
        }


        // Underlying storage data structure
        public IAnnotationObject AnnotationData
        {
            get
            {
                return m_AnnotData;
            }
            set
            {
                // The `as` cast gives null for any other IAnnotationObject type. The block below
                // is then skipped and the getter returns null afterwards.
                m_AnnotData = value as AnnotationAttributeText;

                if (m_AnnotData != null)
                {
                    m_DrawText.Text = m_AnnotData.Text;
                    m_DrawText.TextColor = m_AnnotData.DrawColor;

                    // The pen is rebuilt from the data colour only here. The DrawColor setter
                    // updates only the text colour.
                    m_Pen.Dispose();
                    m_Pen = new Pen(m_AnnotData.DrawColor);

                    // Set text size for display hit checking
                    Graphics g = this.CreateGraphics();
                    // Remeasured because the text and font may both differ from the previous data
                    // object.
                    SizeF sizeF = g.MeasureString(m_DrawText.Text, m_AnnotData.AnnotationFont);
                    m_TextWidth = (int)sizeF.Width;
                    m_TextHeight = (int)sizeF.Height;

                    m_DrawText.ResetBitmap();
                    g.Dispose();
                }
            }
        }

        public Color DrawColor
        {
            get
            {
                return m_AnnotData.DrawColor;
            }
            set
            {
                m_AnnotData.DrawColor = value;
                m_DrawText.TextColor = value;
            }
        }







        public ICurveDisplayInterface Curve
        {
            get
            {
                return m_Curve;
            }
            set
            {
                m_Curve = value;
            }
        }

        public UserControl HostControl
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

        public ContextMenuStrip AnnotationContextMenu
        {
            get
            {
                return m_ContextMenu;
            }
            set
            {
                m_ContextMenu = value;
            }
        }





        //
        // Provide explicit rather than implicit way of thinking about the interface members. Thus
        // added Width and Height as explicit.
        //
        int IAnnotationDrawObject.Width
        {
            // Explicit interface members forward to Control.Width and Height, so resizing through
            // the interface resizes the control.
            get 
            {
                return this.Width;
            }
            set 
            {
                this.Width = value;
            }
        }

        int IAnnotationDrawObject.Height
        {
            get 
            {
                return this.Height;
            }
            set 
            {
                this.Height = value;
            }
        }


        //
        // Clone an objects into another - for copy and paste
        //
        public bool CloneTo(out IAnnotationDrawObject NewAnnotData)
        {
            // A fresh control is created, and the result of CopyTo is what gets reported.
            NewAnnotData = new AnnotationAttributeTextControl();
            return CopyTo(NewAnnotData);
        }

        //
        // Copy all the object elements into another for replication - for copy and paste, etc.
        //
        public bool CopyTo(IAnnotationDrawObject AnnotData)
        {
            // Fields are copied only when the target is this same class. For any other target
            // nothing is copied, but true is still returned.
            AnnotationAttributeTextControl TempObj = AnnotData as AnnotationAttributeTextControl;

            if (TempObj != null)
            {
                TempObj.m_DrawText.Text = m_DrawText.Text;
                TempObj.m_DrawText.RotateText = m_DrawText.RotateText;
                TempObj.m_TextLeft = m_TextLeft;
                TempObj.m_TextWidth = m_TextWidth;
                TempObj.m_TextTop = m_TextTop;
                TempObj.m_TextHeight = m_TextHeight;

                TempObj.Width = this.Width;
                TempObj.Height = this.Height;
                TempObj.m_BackgroundColor = m_BackgroundColor;
                // The curve is shared by reference. The data object is taken from Clone() rather
                // than having the same reference assigned.
                TempObj.m_Curve = m_Curve;
                TempObj.m_AnnotData = m_AnnotData == null ? null : m_AnnotData.Clone();
            }

            return true;
        }

        //
        // Edit the specific properties of the specific annotation
        //
        public bool EditObject(ref AnnotationDrawStates AnnotationState, out bool RemoveObject)
        {
            // There are no editable properties here, and removal is never requested.
            RemoveObject = false;
            return true;
        }




        /// <summary>
        /// Always false, so the hit-test loops in AnnotationDrawObjects never select this
        /// annotation or route mouse events to it.
        /// </summary>
        public bool IsPointInObject(int X, int Y)
        {
            // let the display control handle the hit check
            return false;
        }

        /// <summary>
        /// Drawn only while the curve is selected. m_Curve and m_AnnotData must both be non-null
        /// here.
        /// </summary>
        public bool DrawObject(Graphics dc)
        {
            if (m_Curve.Selected)
            {
                int left = 0;
                int top = 0;

                Region SaveRegion = ClipTheDrawRegion(dc);
                // Width - Width / 2 uses integer division, giving the larger half. For Width 101
                // that is 101 - 50 = 51.
                m_DrawText.Draw(dc, m_AnnotData.AnnotationFont, (this.Width - this.Width / 2), top);

                m_TextLeft = left;
                // The stored top sits half a text height above the draw row. For height 15 it is 0
                // - 7 = -7.
                m_TextTop = top - (m_TextHeight / 2);

                // The clip is restored after drawing so later annotations are not limited to the
                // curve rectangle.
                UndoClipTheDrawRegion(dc, SaveRegion);
            }
            return true;
        }


        public bool DoubleClickEvent(MouseEventArgs e, Graphics dc)
        {
            return true;
        }

        public bool MouseDownEvent(MouseEventArgs e, Graphics dc, ref AnnotationDrawStates AnnotationState)
        {
            return true;
        }

        public bool MouseMoveEvent(MouseEventArgs e, Graphics dc, ref AnnotationDrawStates AnnotationState)
        {
            return true;
        }

        public bool MouseUpEvent(MouseEventArgs e, Graphics dc, ref AnnotationDrawStates AnnotationState)
        {
            return true;
        }

        public bool AnnotationLimits(out double Left, out double Right, out double Top, out double Bottom)
        {
            // The outs are zeroed because C# requires them assigned before being passed by ref.
            // The curve's result decides the return value.
            Left = Right = Top = Bottom = 0.0;
            return m_Curve.GetLimits(ref Left, ref Right, ref Top, ref Bottom);
        }

        public bool AnnotationLimitsInRange(double Left, double Right, out double Top, out double Bottom)
        {
            Top = Bottom = 0.0;
            // Left and Right are local copies here, so any change GetLimits makes to them never
            // reaches the caller.
            return m_Curve.GetLimits(ref Left, ref Right, ref Top, ref Bottom);
        }






        //
        // Calculate the current curve file draw region and set the draw clip for that file
        //
        private Region ClipTheDrawRegion(Graphics dc)
        {
            // Stays null when there is no curve. Nothing is clipped then, and
            // UndoClipTheDrawRegion does nothing.
            Region OriginalRegionClip = null;

            if (m_Curve != null)
            {
                Rectangle rect = new Rectangle(m_Curve.Location.X, m_Curve.Location.Y, m_Curve.Width, m_Curve.Height);

                // The Clip getter returns a copy, so this Region belongs to the caller and is
                // disposed in UndoClipTheDrawRegion.
                OriginalRegionClip = dc.Clip;
                dc.SetClip(rect);
            }

            return OriginalRegionClip;
        }

        // clip the curve draw region back to original size if it changed
        // for each sub window
        private void UndoClipTheDrawRegion(Graphics dc, Region OldRegion)
        {
            if (OldRegion != null)
            {
                // The clip is assigned before disposing. The Graphics keeps its own copy, so
                // disposing the saved Region afterwards is allowed.
                dc.Clip = OldRegion;
                OldRegion.Dispose();
            }
        }

    }
}
