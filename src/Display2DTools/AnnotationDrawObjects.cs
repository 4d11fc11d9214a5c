using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Display2DTools
{
    /// <summary>
    /// This class performs all the chores associated with Annotations. It inherits the <c>UserControl</c> class
    /// from C# and implements the <c>IMetaDataControl</c> and <c>IAnnotationAdjust</c> interfaces. An instance of this
    /// object should be created for each object that needs to display Annotations. For aActiveX Control this should be
    /// done in the <c>ActiveXControl.cs</c> file. For windows form controls, this should be done in the InitializeComponent
    /// function of the Windows Form.
    /// </summary>
    public partial class AnnotationDrawObjects : UserControl, DisplayInterfaces.IMetaDataControl, DisplayInterfaces.IAnnotationAdjust
    {
        /// <summary>
        /// The <c>CurveDisplayInterface</c> that will use this class.
        /// </summary>
        private DisplayInterfaces.ICurveDisplayInterface m_Curve;
        /// <summary>
        /// The list of Annotations to display
        /// </summary>
        private List<DisplayInterfaces.IAnnotationDrawObject> m_AnnotationList = new List<DisplayInterfaces.IAnnotationDrawObject>();
        /// <summary>
        /// The Draw Color.
        /// </summary>
        private Color m_DrawColor = Color.Black;
        /// <summary>
        /// The BackGround Color.
        /// </summary>
        private Color m_BackgroundColor = Color.White;
        /// <summary>
        /// The m_DataVector interface.
        /// </summary>
        private DataVectorInterfaces.IDataVector m_DataVector;
        /// <summary>
        /// Flag to allow editing of Annotations.
        /// </summary>
        private bool m_AllowEdit;
        /// <summary>
        /// THe <c>ControlID</c> is used to generate the unique id numbers for each annotation
        /// </summary>
        private int m_ControlID = 6;
        /// <summary>
        /// The <c>UserControl</c> that will use this class.
        /// </summary>
        private UserControl m_HostControl;
        /// <summary>
        /// Annotation index.
        /// </summary>
        private int m_AnnotateIndex;
        /// <summary>
        /// Annotation draw state.
        /// </summary>
        private DisplayInterfaces.AnnotationDrawStates m_AnnotationState;

        /// <summary>
        /// Flag to show Annotations.
        /// </summary>
        private bool m_ShowAnnotation = true;
        /// <summary>
        /// Flag to enable Annotation.
        /// </summary>
        private bool m_EnableAnnotation = true;

        /// <summary>
        /// List of <c>AnnotationHideItems</c> for Filtering the display of Annotations.
        /// </summary>
        private List<DisplayBaseItems.AnnotationHideItem> m_AnnotationHideItems = new List<DisplayBaseItems.AnnotationHideItem>();
        /// <summary>
        /// List of <c>AnnotationDisableItems</c> for Filtering the enabling of Annotations.
        /// </summary>
        private List<DisplayBaseItems.AnnotationDisableItem> m_AnnotationDisableItems = new List<DisplayBaseItems.AnnotationDisableItem>();

        /// <summary>
        /// Create the <c>AnnotationDrawObject</c>.
        /// </summary>
        public AnnotationDrawObjects()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Search the list of Annotations to see if the coordinate is in an Annotation. Return the index in the list of Annotations to the Annotation
        /// that contains the coordinate.
        /// </summary>
        /// <param name="X">The x coordinate to search for.</param>
        /// <param name="Y">The y coordinate to search for.</param>
        /// <param name="AnnotateIndex">Index to the list of Annotation that contains the coordinate to search for.</param>
        /// <returns>Returns true if found.</returns>
        bool IsPointInMetaData(int X, int Y, out int AnnotateIndex)
        {
            // The first hit in list order wins, and AnnotateIndex stays -1 on a miss. Only the
            // disable items filter here, so a hidden but enabled annotation can still be hit.
            // Every disable item must agree, and an empty list allows all of them.
            bool rVal = false;
            bool ShowAnnotation = true;
            int I = 0;

            AnnotateIndex = -1;
            foreach (DisplayInterfaces.IAnnotationDrawObject Annot in m_AnnotationList)
            {
                if (m_EnableAnnotation)
                {
                    ShowAnnotation = true;
                    foreach (DisplayBaseItems.AnnotationDisableItem DisableItem in m_AnnotationDisableItems)
                    {
                        ShowAnnotation &= DisableItem.EditAnnotationItem(Annot);
                    }
                }
                else
                {
                    ShowAnnotation = false;
                }
                if (ShowAnnotation)
                {
                    if (Annot.IsPointInObject(X, Y))
                    {
                        AnnotateIndex = I;
                        rVal = true;
                        break;
                    }
                }
                // Counted for every entry, including filtered ones, so the index always matches
                // m_AnnotationList.
                I++;
            }
            return rVal;
        }

        /// <summary>
        /// Returns null when there is no curve or data vector, when the vector is not an
        /// IParamObjectList, or when the named entry is absent or not a holder. The lookup uses the
        /// curve's DataVector, not m_DataVector.
        /// </summary>
        DataVectorInterfaces.IAnnotationObjectsHolder GetAnnotationHolder()
        {
            DataVectorInterfaces.IAnnotationObjectsHolder rVal = null;
            if (m_Curve != null)
            {
                if (m_Curve.DataVector != null)
                {
                    DataVectorInterfaces.IParamObjectList VecInfo = m_Curve.DataVector as DataVectorInterfaces.IParamObjectList;
                    if (VecInfo != null)
                    {
                         rVal = VecInfo.GetParamObjectByName("DataVectorBaseItems.AnnotationObjectsHolder") as DataVectorInterfaces.IAnnotationObjectsHolder;
                    }
                }
            }
            return rVal;
        }
        /// <summary>
        /// Clone a new <c>AnnotationDrawObjects</c>.
        /// </summary>
        /// <param name="Obj">The <c>IMetaDataControl</c> to be cloned.</param>
        /// <returns>True if sucessful.</returns>
        public bool CloneTo(out DisplayInterfaces.IMetaDataControl Obj)
        {
            // The result of CopyTo is ignored, and true is always returned.
            Obj = new AnnotationDrawObjects();
            CopyTo(Obj);
            return true;
        }

        /// <summary>
        /// Copy this instance.
        /// </summary>
        /// <param name="Obj">The IMetaDataControl to be copied to..</param>
        /// <returns>Flase of not sucessful.</returns>
        public bool CopyTo(DisplayInterfaces.IMetaDataControl Obj)
        {
            // Obj must be an AnnotationDrawObjects. Any other type leaves RealObj null and the
            // next line throws.
            AnnotationDrawObjects RealObj = Obj as AnnotationDrawObjects;
            // Curve, data vector and host control are shared by reference. The hide and disable
            // lists and the show and enable flags are not copied, so the copy starts with its
            // defaults.
            RealObj.m_Curve = m_Curve;
            RealObj.m_DataVector = m_DataVector;
            RealObj.DrawColor = DrawColor;
            RealObj.BackgroundColor = BackgroundColor;
            RealObj.AllowEdit = m_AllowEdit;
            RealObj.ControlID = m_ControlID;
            RealObj.HostControl = m_HostControl;
            RealObj.Width = this.Width;
            RealObj.Height = this.Height;
            RealObj.Location = new Point(this.Location.X, this.Location.Y);
            //Clear out old vals and add new ones
            RealObj.m_AnnotationList.Clear();
            //copy over the contents of the draw object list
            DisplayInterfaces.IAnnotationDrawObject NewAnnotation = null;
            foreach (DisplayInterfaces.IAnnotationDrawObject AnnotationObj in this.m_AnnotationList)
            {
                // Clones are added directly instead of through AddAnnotationObject. Their remove,
                // front and back events are therefore not wired to the copy's handlers.
                AnnotationObj.CloneTo(out NewAnnotation);
                RealObj.m_AnnotationList.Add(NewAnnotation);
            }
            return true;
        }

        /// <summary>
        /// Draw all the Annotations for our <c>CurveDisplayInterface</c>.
        /// </summary>
        /// <param name="dc">The graphics surface to draw the Annotations onto.</param>
        /// <returns>True if sucessful.</returns>
        public bool Draw(System.Drawing.Graphics dc)
        {
            // Nothing is drawn until a curve is set, though true is still returned.
            if (m_Curve != null)
            {
                bool ShowAnnotation = true;
                foreach (DisplayInterfaces.IAnnotationDrawObject Annot in m_AnnotationList)
                {
                    // Reset for each annotation. Every hide item must allow it, and turning
                    // m_ShowAnnotation off hides all of them regardless of the items.
                    ShowAnnotation = true;
                    if (m_ShowAnnotation)
                    {
                        foreach (DisplayBaseItems.AnnotationHideItem HideItem in m_AnnotationHideItems)
                        {
                            ShowAnnotation &= HideItem.ShowAnnotationItem(Annot);
                        }
                    }
                    else
                    {
                        ShowAnnotation = false;
                    }

                    if (ShowAnnotation)
                    {
                        // Size and curve are pushed before each draw so annotations track the
                        // current control size.
                        Annot.Width = this.Width;
                        Annot.Height = this.Height;
                        Annot.Curve = m_Curve;
                        //each type of draw object must be passed the containing UserControl
                        //in case it needs to produce child UserControls that need to be displayed
                        if (Annot as UserControl != null)
                        {
                           (Annot as UserControl).Top = this.Top;
                        }
                        // Drawn in list order, so later entries paint over earlier ones.
                        Annot.DrawObject(dc);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// See if a point is in the Annotation(s).
        /// </summary>
        /// <param name="X">The x coordinate to search for.</param>
        /// <param name="Y">The y coordinate to search for.</param>
        /// <returns>Returns true if found.</returns>
        public bool IsPointInMetaData(int X, int Y)
        {
            int i = 0;
            return IsPointInMetaData(X, Y, out i);
        }

        /// <summary>
        /// The double click event for the Annotation
        /// </summary>
        /// <param name="e">The mouse event args.</param>
        /// <param name="dc">The graphics surface to be drawn on.</param>
        /// <returns>Flag, if false do not redraw.</returns>
        public bool DoubleClickEvent(MouseEventArgs e, Graphics dc)
        {
            // Writing straight into m_AnnotateIndex means a miss sets it to -1. The move and up
            // handlers later index the list with this field.
            if (IsPointInMetaData(e.X, e.Y, out m_AnnotateIndex))
            {
                DisplayInterfaces.IAnnotationDrawObject Annot = m_AnnotationList[m_AnnotateIndex];
                if (Annot != null)
                {
                    Annot.DoubleClickEvent(e, dc);
                }
            }
            return true;
        }
        /// <summary>
        /// The mouse down event for Annotation.
        /// </summary>
        /// <param name="e">The mouse event args.</param>
        /// <param name="dc">The graphics surface to be drawn on.</param>
        /// <returns>Flag, if false do not redraw.</returns>
        public bool MouseDownEvent(MouseEventArgs e, Graphics dc)
        {
            if (IsPointInMetaData(e.X, e.Y, out m_AnnotateIndex))
            {
                DisplayInterfaces.IAnnotationDrawObject Annot = m_AnnotationList[m_AnnotateIndex];
                if (Annot != null)
                {
                    Annot.Width = this.Width;
                    Annot.Height = this.Height;
                    Annot.Curve = m_Curve;
                    //i have to do this cuz you cant pass props by ref
                    DisplayInterfaces.AnnotationDrawStates ADS = m_AnnotationState;
                    // The annotation may change the state, for example to MouseDown.
                    // MouseMoveEvent relies on that to start a drag.
                    Annot.MouseDownEvent(e, dc, ref ADS);
                    m_AnnotationState = ADS;
                }
            }
            return true;
        }

        /// <summary>
        /// The Mouse Move event for Annotations.
        /// </summary>
        /// <param name="e">The mouse event args.</param>
        /// <param name="dc">The graphics surface to be drawn on.</param>
        /// <returns>Flag, if false do not redraw.</returns>
        public bool MouseMoveEvent(MouseEventArgs e, Graphics dc)
        {
            // The first move after a MouseDown state switches to Moving. Dragging starts only if
            // the annotation's MouseDownEvent set MouseDown.
            if (m_AnnotationState == DisplayInterfaces.AnnotationDrawStates.MouseDown)
            {//if the last event received was a mouse drag then we are moving a text object around
                m_AnnotationState = DisplayInterfaces.AnnotationDrawStates.Moving;
            }
            if (m_AnnotationState == DisplayInterfaces.AnnotationDrawStates.Moving)
            {//if the user has click and held the mouse button down over a text object then we are in move mode
                //so send the MouseMove event to the text object with all the info
                DisplayInterfaces.IAnnotationDrawObject Annot = m_AnnotationList[m_AnnotateIndex];
                if (Annot != null)
                {
                    DisplayInterfaces.AnnotationDrawStates ADS = m_AnnotationState;
                    Annot.MouseMoveEvent(e, dc, ref ADS);
                    m_AnnotationState = ADS;
                }
            }
            else //this is a normal Mouse Move, check to see if its over one of our objects
            {
                // When hovering, the first enabled hit gets the move event and its context menu.
                // With no hit the menu is cleared and the arrow cursor set, which needs
                // m_HostControl to be non-null.
                bool ObjectClicked = false;
                foreach (DisplayInterfaces.IAnnotationDrawObject Annot in m_AnnotationList)
                {
                    bool ShowAnnotation = true;
                    if (m_EnableAnnotation)
                    {
                        foreach (DisplayBaseItems.AnnotationDisableItem DisableItem in m_AnnotationDisableItems)
                        {
                            ShowAnnotation &= DisableItem.EditAnnotationItem(Annot);
                        }
                    }
                    else
                    {
                        ShowAnnotation = false;
                    }
                    if (ShowAnnotation)
                    {
                        if (Annot.IsPointInObject(e.X, e.Y))
                        {//the user did click on this item let it know 
                            DisplayInterfaces.AnnotationDrawStates ADS = m_AnnotationState;
                            Annot.MouseMoveEvent(e, dc, ref ADS);
                            m_AnnotationState = ADS;
                            ObjectClicked = true;
                            if (OnChangeContextMenuHandler != null)
                            {
                                OnChangeContextMenuHandler(Annot.AnnotationContextMenu, true);
                            }
                            break;
                        }
                    }
                }
                if (!ObjectClicked)
                {
                    if (OnChangeContextMenuHandler != null)
                    {
                        OnChangeContextMenuHandler(null, false);
                    }
                    m_HostControl.Cursor = Cursors.Arrow;
                }
            }

            return true;
        }

        /// <summary>
        /// The mouse up event for Annotations.
        /// </summary>
        /// <param name="e">The mouse event args.</param>
        /// <param name="dc">The graphics surface to be drawn on.</param>
        /// <returns>Flag, if false do not redraw.</returns>
        public bool MouseUpEvent(MouseEventArgs e, Graphics dc)
        {//the mouse button was raised over a text object so send the MouseUp event to the text object with all the info
            // Only a drag in progress forwards the up event. The state is then always reset to
            // None, whatever the annotation left in it.
            if (m_AnnotationState == DisplayInterfaces.AnnotationDrawStates.Moving)
            {//if we were in move mode during a MouseMove subsequent event then pass the event to the Annotation that was
                //interacted with by the user and let it know that the Mouse button has been raised
                DisplayInterfaces.IAnnotationDrawObject Annot = m_AnnotationList[m_AnnotateIndex];
                if (Annot != null)
                {
                    DisplayInterfaces.AnnotationDrawStates ADS = m_AnnotationState;
                    Annot.MouseUpEvent(e, dc, ref ADS);
                    m_AnnotationState = ADS;
                }
            }
            m_AnnotationState = DisplayInterfaces.AnnotationDrawStates.None;
            return true;
        }

        /// <summary>
        /// Show the specified Annotations for this instance.
        /// </summary>
        /// <returns>True if sucessful.</returns>
        public bool UpdateMetaData()
        {
            bool rVal = true;
            UpdateAnnotationObjects();
            return rVal;
        }

        /// <summary>
        /// Gets or sets the draw color.
        /// </summary>
        /// <value>The draw color.</value>
        public Color DrawColor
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
        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        /// <value>The background color.</value>
        public Color BackgroundColor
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
        /// <summary>
        /// Sets the data for this instance.
        /// </summary>
        /// <param name="Curve">The Curve visual.</param>
        /// <param name="DataVector">The data vector holding the Annotations.</param>
        /// <returns>True if sucessful.</returns>
        public bool SetData(DisplayInterfaces.ICurveDisplayInterface Curve, DataVectorInterfaces.IDataVector DataVector)
        {
            // The stored data vector is not what GetAnnotationHolder reads; that uses the curve's
            // DataVector. The list is rebuilt from the holder straight away.
            m_Curve = Curve;
            m_DataVector = DataVector;
            UpdateAnnotationObjects();
            return true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [allow edit].
        /// </summary>
        /// <value><c>true</c> if [allow edit]; otherwise, <c>false</c>.</value>
        public bool AllowEdit
        {
            get
            {
                return m_AllowEdit;
            }
            set
            {
                m_AllowEdit = value;
            }
        }

        /// <summary>
        /// Gets or sets the control ID.
        /// </summary>
        /// <value>The control ID.</value>
        public int ControlID
        {
            get
            {
                return m_ControlID;
            }
            set
            {
                m_ControlID = value;
            }
        }

        /// <summary>
        /// Gets or sets reference to the Host control.
        /// </summary>
        /// <value>The host control.</value>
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

        /// <summary>
        /// The IMetaDataControl.OnChangeContextMenuHandler. This event allows our MetaDataControl to ask for Character or other units you
        /// defined to be displayed when the mouse is over the MetaData object.
        /// </summary>
        public event DisplayInterfaces.ChangeContextMenuHandler OnChangeContextMenuHandler;

        /// <summary>
        /// Gets the <c>Metalimits</c> witch is the collection of all the Annotation limits.
        /// </summary>
        /// <param name="Left">The left most x coord.</param>
        /// <param name="Right">The right most coordinate.</param>
        /// <param name="Top">The top most coordinate.</param>
        /// <param name="Bottom">The bottom most coordinate.</param>
        /// <returns>True if sucessful.</returns>
        public bool MetaLimits(out double Left, out double Right, out double Top, out double Bottom)
        {
            // The outs are zeroed. False comes back when annotations are hidden or none reports
            // limits. Hide items are not consulted, only the global flag.
            Left = 0;
            Right = 0;
            Top = 0;
            Bottom = 0;

            if (!m_ShowAnnotation)
            {
                return false;
            }

            bool rVal = false;

            double L = 0d;
            double R = 0d;
            double T = 0d;
            double B = 0d;

            foreach (DisplayInterfaces.IAnnotationDrawObject Annot in m_AnnotationList)
            {
                if (Annot.AnnotationLimits(out  L, out  R, out  T, out  B))
                {
                    // The first success seeds the box and later ones widen it. Top takes the
                    // maximum and Bottom the minimum. For (0,10,5,1) and (-2,8,7,3) the result is
                    // Left -2, Right 10, Top 7, Bottom 1.
                    if (rVal)
                    {
                        if (L < Left) Left = L;
                        if (R > Right) Right = R;
                        if (T > Top) Top = T;
                        if (B < Bottom) Bottom = B;
                    }
                    else
                    {
                        Left = L;
                        Right = R;
                        Top = T;
                        Bottom = B;
                        rVal = true;
                    }
                }
            }
            return rVal;
        }

        /// <summary>
        /// Gets the <c>Metalimits</c> witch is the collection of all the Annotation limits.
        /// </summary>
        /// <param name="Left">The left most x coord.</param>
        /// <param name="Right">The right most coordinate.</param>
        /// <param name="Top">The top most coordinate.</param>
        /// <param name="Bottom">The bottom most coordinate.</param>
        /// <returns>True if sucessful.</returns>
        public bool MetaLimitsInRange(double Left, double Right, out double Top, out double Bottom)
        {
            Top = 0;
            Bottom = 0;

            if (!m_ShowAnnotation)
            {
                return false;
            }

            bool rVal = false;

            double T = 0d;
            double B = 0d;

            foreach (DisplayInterfaces.IAnnotationDrawObject Annot in m_AnnotationList)
            {
                if (Annot.AnnotationLimitsInRange(Left, Right, out  T, out  B))
                {
                    if (rVal)
                    {
                        // Same widening as MetaLimits. Top keeps the largest value and Bottom the
                        // smallest.
                        if (T > Top) Top = T;
                        if (B < Bottom) Bottom = B;
                    }
                    else
                    {
                        Top = T;
                        Bottom = B;
                        rVal = true;
                    }
                }
            }
            return rVal;
        }

        /// <summary>
        /// Show or hide all the Annotations.
        /// </summary>
        /// <param name="ShowAnnotation">True to show or False to hide the Annotations.</param>
        public void ShowOrHideAnnotation(bool ShowAnnotation)
        {
            m_ShowAnnotation = ShowAnnotation;
        }

        /// <summary>
        /// Show or hide just one Annotation type.
        /// </summary>
        /// <param name="AnnotationType">The <c>AnnotationTypes</c> to show or hide.</param>
        /// <param name="ShowAnnotation">True to show or False to hide the Annotations.</param>
        public void ShowOrHideAnnotation(DataVectorInterfaces.AnnotationTypes AnnotationType, bool ShowAnnotation)
        {
            DisplayBaseItems.AnnotationHideItem HideToClear = null;
            // Any per-type call turns the global show flag back on, even when hiding. StyleClass
            // -1 marks the item for the whole type.
            m_ShowAnnotation = true;
            //find the hide item
            foreach (DisplayBaseItems.AnnotationHideItem HideItem in m_AnnotationHideItems)
            {
                if (HideItem.AnnotationType == AnnotationType && HideItem.StyleClass == -1)
                {
                    HideToClear = HideItem;
                    break;
                }
            }
            // At most one item exists per type and style, so hiding twice adds nothing. Showing
            // removes only the exact match, so items for a specific style stay.
            if (ShowAnnotation)
            {//to show remove the hide item
                if (HideToClear != null)
                {
                    m_AnnotationHideItems.Remove(HideToClear);
                }
            }
            else if (HideToClear == null)
            {//if asked to hide then add another AnnotationHideItem
                DisplayBaseItems.AnnotationHideItem NewItem = new DisplayBaseItems.AnnotationHideItem(AnnotationType, -1);
                m_AnnotationHideItems.Add(NewItem);
            }
        }

        /// <summary>
        /// Show or hide just one Annotation of a specific type and style.
        /// </summary>
        /// <param name="AnnotationType">The <c>AnnotationTypes</c> to show or hide.</param>
        /// <param name="StyleClass">The style class of the Annotation to show or hide.</param>
        /// <param name="ShowAnnotation">True to show or False to hide the Annotations.</param>
        public void ShowOrHideAnnotation(DataVectorInterfaces.AnnotationTypes AnnotationType, int StyleClass, bool ShowAnnotation)
        {
            // This also turns the global show flag back on. The item is matched on both type and
            // StyleClass.
            m_ShowAnnotation = true;
            DisplayBaseItems.AnnotationHideItem HideToClear = null;
            //find the hide item
            foreach (DisplayBaseItems.AnnotationHideItem HideItem in m_AnnotationHideItems)
            {
                if (HideItem.AnnotationType == AnnotationType && HideItem.StyleClass == StyleClass)
                {
                    HideToClear = HideItem;
                    break;
                }
            }
            if (ShowAnnotation)
            {//to show remove the hide item
                if (HideToClear != null)
                {
                    m_AnnotationHideItems.Remove(HideToClear);
                }
            }
            else if (HideToClear == null)
            {//if asked to hide then add another AnnotationHideItem
                DisplayBaseItems.AnnotationHideItem NewItem = new DisplayBaseItems.AnnotationHideItem(AnnotationType, StyleClass);
                m_AnnotationHideItems.Add(NewItem);
            }
        }

        /// <summary>
        /// Enable or disable all the Annotations.
        /// </summary>
        /// <param name="EnableAnnotation">True to show or False to hide the Annotations.</param>
        public void EnableOrDisableAnnotation(bool EnableAnnotation)
        {
            m_EnableAnnotation = EnableAnnotation;
        }

        /// <summary>
        /// Show or hide just one Annotation type.
        /// </summary>
        /// <param name="AnnotationType">The <c>AnnotationTypes</c> to show or hide.</param>
        /// <param name="EnableAnnotation">True to show or False to hide the Annotations.</param>
        public void EnableOrDisableAnnotation(DataVectorInterfaces.AnnotationTypes AnnotationType, bool EnableAnnotation)
        {
            DisplayBaseItems.AnnotationDisableItem DisableToClear = null;
            // Any per-type call turns the global enable flag back on. StyleClass -1 marks the item
            // for the whole type, and at most one item exists per key.
            m_EnableAnnotation = true;
            //find the disable item
            foreach (DisplayBaseItems.AnnotationDisableItem DisableItem in m_AnnotationDisableItems)
            {
                if (DisableItem.AnnotationType == AnnotationType && DisableItem.StyleClass == -1)
                {
                    DisableToClear = DisableItem;
                    break;
                }
            }
            if (EnableAnnotation)
            {//to enable remove the disable item
                if (DisableToClear != null)
                {
                    m_AnnotationDisableItems.Remove(DisableToClear);
                }
            }
            else if (DisableToClear == null)
            {//if asked to disable then add another AnnotationDisableItem
                DisplayBaseItems.AnnotationDisableItem NewItem = new DisplayBaseItems.AnnotationDisableItem(AnnotationType, -1);
                m_AnnotationDisableItems.Add(NewItem);
            }
        }

        /// <summary>
        /// Show or hide just one Annotation of a specific type and style.
        /// </summary>
        /// <param name="AnnotationType">The <c>AnnotationTypes</c> to show or hide.</param>
        /// <param name="StyleClass">The style class of the Annotation to show or hide.</param>
        /// <param name="EnableAnnotation">True to show or False to hide the Annotations.</param>
        public void EnableOrDisableAnnotation(DataVectorInterfaces.AnnotationTypes AnnotationType, int StyleClass, bool EnableAnnotation)
        {
            DisplayBaseItems.AnnotationDisableItem DisableToClear = null;
            // This also turns the global enable flag back on. The item is matched on both type and
            // StyleClass.
            m_EnableAnnotation = true;
            //find the disable item
            foreach (DisplayBaseItems.AnnotationDisableItem DisableItem in m_AnnotationDisableItems)
            {
                if (DisableItem.AnnotationType == AnnotationType && DisableItem.StyleClass == StyleClass)
                {
                    DisableToClear = DisableItem;
                    break;
                }
            }
            if (EnableAnnotation)
            {//to enable remove the disable item
                if (DisableToClear != null)
                {
                    m_AnnotationDisableItems.Remove(DisableToClear);
                }
            }
            else if (DisableToClear == null)
            {//if asked to disable then add another AnnotationDisableItem
                DisplayBaseItems.AnnotationDisableItem NewItem = new DisplayBaseItems.AnnotationDisableItem(AnnotationType, StyleClass);
                m_AnnotationDisableItems.Add(NewItem);
            }
        }

        /// <summary>
        /// Add an Annotations object to the list of Annotations.
        /// </summary>
        /// <param name="AnnotData">The Annotation to add.</param>
        /// <param name="UpdateDisplay">True to update the display.</param>
        /// <returns>True if sucessful.</returns>
        public bool AddAnnotationObject(DisplayInterfaces.IAnnotationDrawObject AnnotData, bool UpdateDisplay)
        {
            bool rVal = true;
            // Control state is copied onto the annotation before it is listed. Handlers are
            // subscribed on every call, so adding the same object twice lists it twice and
            // subscribes twice.
            AnnotData.BackgroundColor = m_BackgroundColor;
            AnnotData.Width = this.Width;
            AnnotData.Height = this.Height;
            AnnotData.Curve = m_Curve;
            AnnotData.HostControl = m_HostControl;
            AnnotData.OnRemoveAnnotationHandler += new DisplayInterfaces.RemoveAnnotationHandler(AnnotData_OnRemoveAnnotationHandler);
            AnnotData.OnSendObjectToBackHandler += new DisplayInterfaces.SendObjectToBackHandler(AnnotData_OnSendObjectToBackHandler);
            AnnotData.OnSendObjectToFrontHandler += new DisplayInterfaces.SendObjectToFrontHandler(AnnotData_OnSendObjectToFrontHandler);

            // Appended at the end, so it is drawn last and hit-tested last.
            m_AnnotationList.Add(AnnotData);
            if (UpdateDisplay)
            {
                if (m_HostControl != null)
                {
                    m_HostControl.Invalidate();          
                }
            }
            return rVal;
        }

        //the annot is sending back OnRemoveAnnotationHandler event call so since the holder implements the events we know the
        //the annot is detached from the data holder. we need to cast the data holder from the curve obj and call RemoveAnnotation
        private void AnnotData_OnRemoveAnnotationHandler(DisplayInterfaces.IAnnotationDrawObject AnnotationDrawObject)
        {
            // The annotation is removed from the holder, then the whole list is rebuilt from
            // storage. The sending draw object is no longer in the list afterwards.
            DataVectorInterfaces.IAnnotationObjectsHolder AnnotHolder = GetAnnotationHolder();
            if (AnnotHolder != null)
            {
                AnnotHolder.RemoveAnnotation(AnnotationDrawObject.AnnotationData, true);
            }
            UpdateAnnotationObjects();
        }

        void AnnotData_OnSendObjectToFrontHandler(DisplayInterfaces.IAnnotationDrawObject AnnotationDrawObject)
        {
            DataVectorInterfaces.IAnnotationObjectsHolder AnnotHolder = GetAnnotationHolder();
            if (AnnotHolder != null)
            {
                // Unlike removal, the list is not rebuilt here, so the displayed order changes
                // only on a later update.
                NorleriaDefines.ChangeEventArgs Args = new NorleriaDefines.ChangeEventArgs("SendToFront");
                AnnotHolder.SendObjectToFront(AnnotationDrawObject.AnnotationData, Args);
            }
        }

        void AnnotData_OnSendObjectToBackHandler(DisplayInterfaces.IAnnotationDrawObject AnnotationDrawObject)
        {
            DataVectorInterfaces.IAnnotationObjectsHolder AnnotHolder = GetAnnotationHolder();
            if (AnnotHolder != null)
            {
                NorleriaDefines.ChangeEventArgs Args = new NorleriaDefines.ChangeEventArgs("SendToBack");
                AnnotHolder.SendObjectToBack(AnnotationDrawObject.AnnotationData, Args);
            }
        }

        /// <summary>
        /// Updates the annotation objects. We need to query the <c>IAnnotationObjectsHolder</c> to get the Annotation coordinates and convert them as needed.
        /// </summary>
        /// <returns>True if sucessful.</returns>
        public bool UpdateAnnotationObjects()
        {
            bool rVal = true;
            // Cleared first and rebuilt from the holder, which replaces every draw object. With no
            // holder, or when StartGetAnnotationObjects fails, the list stays empty.
            m_AnnotationList.Clear();

            DataVectorInterfaces.IAnnotationObjectsHolder AnnotHolder = GetAnnotationHolder();
            if (AnnotHolder != null)
            {
                AnnotFactory Factory = new AnnotFactory();
                DisplayInterfaces.IAnnotationDrawObject AnnotDrawObj = null;
                if (AnnotHolder.StartGetAnnotationObjects())
                {
                    DataVectorInterfaces.IAnnotationObject AnnotObj = AnnotHolder.NextAnnotationObject();
                    while (AnnotObj != null)
                    {
                        // Types with no factory object are skipped and never displayed.
                        AnnotDrawObj = Factory.GetAnnotObject(AnnotObj.AnnotationType);
                        if (AnnotDrawObj != null)
                        {
                            // The data is assigned before AddAnnotationObject, so the object
                            // already has its text and size when it is listed.
                            AnnotDrawObj.AnnotationData = AnnotObj;
                            AddAnnotationObject(AnnotDrawObj, true);
                        }
                        AnnotObj = AnnotHolder.NextAnnotationObject();
                    }
                }
            }
            if (m_HostControl != null)
            {
                m_HostControl.Invalidate();
            }
            return rVal;
        }

        /// <summary>
        /// Clears all the Annotation objects.
        /// </summary>
        /// <returns>True if sucessful.</returns>
        public bool ClearAnnotationObjects()
        {
            // The holder is changed first, then the list is rebuilt. With no holder, the rebuild
            // simply empties the list.
            DataVectorInterfaces.IAnnotationObjectsHolder AnnotHolder = GetAnnotationHolder();
            if (AnnotHolder != null)
            {
                AnnotHolder.ClearAnnotations();
            }
            UpdateAnnotationObjects();
            return true;
        }

        /// <summary>
        /// Clears all the Annotation objects of the passed type.
        /// </summary>
        /// <param name="AnnotationType">The <c>AnnotationTypes</c> to delete.</param>
        /// <returns>True if sucessful.</returns>
        public bool ClearAnnotationObjects(DataVectorInterfaces.AnnotationTypes AnnotationType)
        {
            DataVectorInterfaces.IAnnotationObjectsHolder AnnotHolder = GetAnnotationHolder();
            if (AnnotHolder != null)
            {
                AnnotHolder.ClearAnnotations(AnnotationType);
            }
            UpdateAnnotationObjects();
            return true;
        }

        /// <summary>
        /// Clears all the Annotation objects of the passed type and style.
        /// </summary>
        /// <param name="AnnotationType">The <c>AnnotationTypes</c> to delete.</param>
        /// <param name="StyleClass">Style class of the Annotation to delete.</param>
        /// <returns>True if sucessful.</returns>
        public bool ClearAnnotationObjects(DataVectorInterfaces.AnnotationTypes AnnotationType, int StyleClass)
        {
            DataVectorInterfaces.IAnnotationObjectsHolder AnnotHolder = GetAnnotationHolder();
            if (AnnotHolder != null)
            {
                AnnotHolder.ClearAnnotations(AnnotationType, StyleClass);
            }
            UpdateAnnotationObjects();
            return true;
        }

        /// <summary>
        /// Clears all the Annotation objects of the passed type and style.
        /// </summary>
        /// <param name="AnnotationDrawObject">The Annotation to delete</param>
        /// <returns>True if sucessful.</returns>
        public bool ClearAnnotationObjects(DisplayInterfaces.IAnnotationDrawObject AnnotationDrawObject)
        {
            DataVectorInterfaces.IAnnotationObjectsHolder AnnotHolder = GetAnnotationHolder();
            if (AnnotHolder != null)
            {
                // Uses the single-argument RemoveAnnotation, unlike the remove event handler,
                // which passes true as well.
                AnnotHolder.RemoveAnnotation(AnnotationDrawObject.AnnotationData);
            }
            UpdateAnnotationObjects();
            return true;
        }

        /// <summary>
        /// Adjusts the size of the Text Annotation to fit in the text. Currently limited to straigth text so limits for user entered text.
        /// </summary>
        public void AdjustTextAnnotation()
        {//use the class that knows how to do this.
            // The Graphics comes from this control and is disposed after the adjustment. The
            // adjustment runs only when a curve is set.
            Graphics dc = this.CreateGraphics();
            AnnotationAdjust Adjuster = new AnnotationAdjust();
            if (dc != null && m_Curve != null)
            {
                Adjuster.DoAllSteps(dc, m_Curve);
            }
            dc.Dispose();
        }
        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>The width.</value>
        int DisplayInterfaces.IMetaDataControl.Width
        {
            // Explicit interface members forward to the Control size and location, so the
            // interface and the control never disagree.
            get
            {
                return this.Width;
            }
            set
            {
                this.Width = value;
            }
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>The height.</value>
        int DisplayInterfaces.IMetaDataControl.Height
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

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>The location.</value>
        Point DisplayInterfaces.IMetaDataControl.Location
        {
            get
            {
                return this.Location;
            }
            set
            {
                this.Location = value;
            }
        }


    }
}
