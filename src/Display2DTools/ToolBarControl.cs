using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

using DisplayInterfaces;
using NorleriaUtilities;

using DisplayBaseItems;
using DataVectorInterfaces;

namespace Display2DTools
{
  /// <summary>
  /// This class provides a set of tools that can be displayed in a XY graph.
  /// </summary>
  [Designer(typeof(ToolBarControlDesigner))]
  public partial class ToolBarControl : UserControl
  {
    /// <summary>
    /// Subscribers receive the selected tool as the integer value of its DisplayToolTypes entry.
    /// </summary>
    public delegate void ToolBarChangeHandler(int ToolType);

    public event ToolBarChangeHandler OnToolBarChangeHandler;

    /// <summary>
    /// Kept parallel to toolBar.Buttons, so entry i is the tool of button i. Every add, remove and
    /// clear must change both lists together, or clicks and ActiveTool map to the wrong tool.
    /// </summary>
    private List<DisplayInterfaces.DisplayToolTypes> m_ToolIDList = new List<DisplayInterfaces.DisplayToolTypes>();
    /// <summary>
    /// This starts as SelectTool even while no button exists, so the getter can report a tool that
    /// is not on the toolbar.
    /// </summary>
    private DisplayInterfaces.DisplayToolTypes m_ActiveTool = DisplayInterfaces.DisplayToolTypes.SelectTool;

     /// <summary>
    /// This is a class that allows enumeration of the tool types on the toolbar.
    /// </summary>
    private class ToolTypeEnumerator : System.Collections.IEnumerator
    {
      /// <summary>
      /// The enumerator holds the control's own list, not a copy, so tools added or removed while
      /// enumerating change what it yields.
      /// </summary>
      private List<DisplayInterfaces.DisplayToolTypes> m_ToolTypeList;

      private int m_Location;

      public ToolTypeEnumerator(List<DisplayInterfaces.DisplayToolTypes> ToolTypeList)
      {
        m_ToolTypeList = ToolTypeList; m_Location = -1;
      } //End of Constructor ToolTypeEnumerator

      public object Current
      {
        get
        {
          // Reading Current before the first MoveNext, or after MoveNext has returned false,
          // throws.
          if (m_Location < 0 || m_Location >= m_ToolTypeList.Count)
          {
            throw (new System.InvalidOperationException("Illegal enumerator"));
          }
          return (m_ToolTypeList[m_Location]);
        }
      } //End of property Current 

      public bool MoveNext()
      {
        bool HasNext = false;
        // The position keeps advancing past the end, so Current stays invalid until Reset.
        m_Location++;
        if (m_Location < m_ToolTypeList.Count)
        {
          HasNext = true;
        }
        return HasNext;
      } //End of method MoveNext

      public void Reset()
      {
        m_Location = -1;
      }
    } //End of class ToolTypeEnumerator

    public ToolBarControl() : base()
    {
      InitializeComponent();
    } //End of constructor ToolBarControl

    /// <summary>
    /// This procedure will make sure that the control is the proper size.
    /// </summary>
    /// <param name="e">Not Used</param>
    protected override void OnSizeChanged(EventArgs e)
    {
      base.OnSizeChanged(e);
      // The control's size follows its buttons, so a size set from outside is replaced at once.
      // Setting Width and Height raises SizeChanged again, but the nested call computes the same
      // size and the framework raises no event for an unchanged size.
      ResizeToolbar();
    } //End of method OnSizeChanged

    /// <summary>
    /// This routine will resize the toolbar if the control has changed size
    /// or if the number of tools has changed.
    /// 
    /// </summary>
    private void ResizeToolbar()
    {
      int width;
      int height;
      this.GetMinimumSize(out width, out height);
      this.Width = width;
      this.Height = height;
    } //End of method ResizeToolbar

    /// <summary>
    /// This event handler is called when the toolbar has changed.
    /// </summary>
    /// <param name="sender">The control that is calling this handler.</param>
    /// <param name="e">The details of the toolbar event.</param>
    private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
    {
      int nPos = -1;
      // Every button is released first, so only the clicked one stays pushed and the toggle
      // buttons act as a single choice.
      foreach (ToolBarButton Button in toolBar.Buttons)
      {
        Button.Pushed = false;
        if (Button == e.Button)
        {
          nPos = toolBar.Buttons.IndexOf(Button);
          // Relies on the button index matching the position in m_ToolIDList.
          m_ActiveTool =m_ToolIDList[nPos];
        }
      }

      e.Button.Pushed = true;
      if (OnToolBarChangeHandler != null)
      {
        OnToolBarChangeHandler(((int)m_ActiveTool));
      }

      this.Invalidate();
    } //End of method toolBar_ButtonClick

    /// <summary>
    ///  This method determines the current size of the components on the toolbar.
    /// </summary>
    /// <param name="ToolWidth">OUTGOING The width of the toolbar.</param>
    /// <param name="ToolHeight">OUTGOING The height of the toolbar.</param>
    public void GetMinimumSize(out int ToolWidth, out int ToolHeight)
    {
      // Each button takes its image width plus 8 pixels. For example, 5 buttons with 16-pixel
      // images give 5 * (16 + 8) = 120 pixels. The height is taken from the inner toolbar as is.
      int Pad = 8;
      int ImageWidth;
      if (toolBar.Buttons.Count > 0)
      {
        ImageWidth = toolBar.ImageSize.Width + Pad;
        ToolWidth = toolBar.Buttons.Count * ImageWidth ;
        ToolHeight = toolBar.Height;
      }
      else
      {
        // With no buttons the control keeps a fixed placeholder size of 40 by 44.
        ToolHeight = 44;
        ToolWidth = 40;
      }
    } //End of method GetMinimumSize

    /// <summary>
    /// This method removes all tools from the toolbar
    /// </summary>
    /// <returns>Returns True if all the tools were successfully removed.</returns>
    public bool ClearToolBar()
    {
      // Both lists are cleared together, and the control shrinks to its empty placeholder size.
      toolBar.Buttons.Clear();
      m_ToolIDList.Clear();
      ResizeToolbar();
      return true;
    } //End of method ClearToolBar

    public System.Collections.IEnumerator GetToolTypeEnumerator()
    {
      return new ToolTypeEnumerator(m_ToolIDList);
    }

    /// <summary>
    /// This method will add tools to the tool bar.
    /// </summary>
    /// <param name="NewToolType">The tool to be added.</param>
    /// <param name="ImageIndex">The index in the image list.</param>
    /// <returns>Returns True if successful.</returns>
    public bool AddToolToToolBar(DisplayInterfaces.DisplayToolTypes NewToolType, int ImageIndex)
    {
      return this.AddToolToToolBar(NewToolType, ImageIndex, "");
    }

    /// <summary>
    /// This method will add tools to the tool bar.
    /// </summary>
    /// <param name="NewToolType">The tool to be added.</param>
    /// <param name="ImageIndex">The index in the image list.</param>
    /// <param name="ToolTip">The text for the tool tip for this button.</param>
    /// <returns>Returns True if successful.</returns>
    public bool AddToolToToolBar(DisplayInterfaces.DisplayToolTypes NewToolType, int ImageIndex, string ToolTip)
    {
      bool OK = true;
      ToolBarButton button = new ToolBarButton();

      button.ImageIndex = ImageIndex;
      // A toggle style lets Pushed show which tool is active.
      button.Style = ToolBarButtonStyle.ToggleButton;
      button.ToolTipText = ToolTip;
      toolBar.Buttons.Add(button);
      m_ToolIDList.Add(NewToolType);

      // The control grows by one button width to fit the new tool.
      ResizeToolbar();
      return OK;
    } //End of method AddToolToToolBar

    /// <summary>
    /// This method will remove a tool from the Toolbar
    /// </summary>
    /// <param name="RemoveToolType">The tool descriptor to remove.</param>
    /// <returns>Always true.</returns>
    public bool RemoveToolFromToolbar(DisplayInterfaces.DisplayToolTypes RemoveToolType)
    {
      int Pos = -1;
      // Only the first matching tool is removed and later duplicates stay. With no match nothing
      // changes, and the method still returns true.
      foreach (DisplayInterfaces.DisplayToolTypes ToolType in m_ToolIDList)
      {
        if (ToolType == RemoveToolType)
        {
          Pos = m_ToolIDList.IndexOf(ToolType);
          break;
        }
      }
      if (Pos >= 0)
      {
        // The same index is removed from both lists to keep them parallel.
        toolBar.Buttons.RemoveAt(Pos);
        m_ToolIDList.RemoveAt(Pos);
        ResizeToolbar();
      }
 
      return true;
    } //End of method RemoveToolFromToolbar

   /// <summary>This method is used to get and set the active tool.</summary>
    [System.ComponentModel.Category("Toolbar Items")]
    public DisplayInterfaces.DisplayToolTypes ActiveTool
    {
      get {return m_ActiveTool;}
      set 
      {
        // A value that is not on the toolbar is ignored, and the active tool and pushed state stay
        // as they were. With duplicate tools the first match is pushed. Unlike a click, this
        // raises no change event.
        int nPos = -1;
        foreach (DisplayInterfaces.DisplayToolTypes ToolType in m_ToolIDList)
        {
          if (ToolType == value)
          {
            nPos = m_ToolIDList.IndexOf(ToolType);
            break;
          }
        }
        if (nPos != -1)
        {
          m_ActiveTool = value;
          foreach (ToolBarButton button in toolBar.Buttons)
          {
            if (button.Pushed)
            {
              button.Pushed = false;
            }
          }

          toolBar.Buttons[nPos].Pushed = true;
        }
      }
    } //End of property ActiveTool

    [System.ComponentModel.Category("Toolbar Items")]
    public int ToolCount
    {
      get { return toolBar.Buttons.Count; }
    } //End of property ToolCount

    /// <summary>
    /// This property is used to bring images in from an existing image list.
    /// </summary>
    [System.ComponentModel.Category("Toolbar Items")]
    public virtual ImageList ToolBarImageList
    {

      get { return imageListToolbar; }
      set 
      { 
        imageListToolbar = value;
        // Assigning a list rebuilds the toolbar with one button per image. Each tool type is the
        // image index cast to DisplayToolTypes, so the images must follow the order of the enum
        // values. Tools and tooltips added earlier are lost, and null leaves the toolbar empty.
        toolBar.ImageList = imageListToolbar;
        ClearToolBar();
        if (imageListToolbar != null)
        {
          for (int ImageIndex = 0; ImageIndex < imageListToolbar.Images.Count; ImageIndex++)
          {
            AddToolToToolBar((DisplayInterfaces.DisplayToolTypes)ImageIndex, ImageIndex);
          }
        }
        ResizeToolbar();
      } //end of set
    }


  } //End of class ToolBarControl

  /// <summary>
  /// Design time support for the ToolBarControl.
  /// </summary>
  public class ToolBarControlDesigner : ControlDesigner
  {
    private ToolBarControl m_ToolBarControl;
    DesignerVerbCollection verbs;

    //------------------------------------------------------------------------------------
    // Constructor
    //--------------------------------------------------

    public ToolBarControlDesigner() : base() { }

    //------------------------------------------------------------------------------------
    // DoDefaultAction() method
    //------------------------------------------------------------------------------------
    // When double clicking on a control in design mode,
    // the action this method performs is called.
    //--------------------------------------------------

    public override void DoDefaultAction()
    {
    }

    //------------------------------------------------------------------------------------
    // Initialize(...) method
    //------------------------------------------------------------------------------------
    // This method initializes the ToolBarControlDesigner
    //-----------------------------------------------------------------------------------
    // Arguments:
    //
    // IComponent
    //  + component: The widget we are designing for.
    //--------------------------------------------------

    public override void Initialize(IComponent component)
    {
      // A component of any other type is reported and left without base initialization.
      this.m_ToolBarControl = component as ToolBarControl;
      if (m_ToolBarControl == null)
      {
        base.DisplayError(new ArgumentException(
                  "Tried to use the ToolBarControlDesigner with a class that does not inherit from ToolBarControl.",
                  "component"));
        return;
      }
      base.Initialize(component);

      // See ComponentRemoved(...) below
      IComponentChangeService serv = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
      // This subscription lets the designer detach the image list from the control when it is
      // deleted from the design surface.
      if (serv != null)
        serv.ComponentRemoved += new ComponentEventHandler(this.ComponentRemoved);
    }//End of method Initialize

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        IComponentChangeService serv = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
        if (serv != null)
          serv.ComponentRemoved -= new ComponentEventHandler(this.ComponentRemoved);
      }
      base.Dispose(disposing);
    }

    //------------------------------------------------------------------------------------
    // Verbs property
    //------------------------------------------------------------------------------------
    // Sets the context-menu for the designer, which appears when mouse right-clicking
    // on the control in design mode.
    //--------------------------------------------------

    public override DesignerVerbCollection Verbs
    {
      get
      {

        // The collection is created on first use and left empty, so the design-time context menu
        // gets no extra entries.
        if (verbs == null)
        {
          verbs = new DesignerVerbCollection();
        }
        return verbs;

      }
    }

    //------------------------------------------------------------------------------------
    // ComponentRemoved(...) method
    //------------------------------------------------------------------------------------
    // This method checks to see if the image list used by the control has been removed.
    // If this is the case, the image list is detached from the control as well.
    //-----------------------------------------------------------------------------------
    // Arguments:
    //
    // object
    //  + sender: The object sending the event.
    //
    // ComponentEventArgs
    //  + cea: ComponentEventArgs containing information
    //      about which component is being removed.
    //--------------------------------------------------

    private void ComponentRemoved(object sender, ComponentEventArgs cea)
    {
      if (cea.Component == this.m_ToolBarControl.ToolBarImageList)
      {
        // Remove the ImageList from the widget.
        this.m_ToolBarControl.ToolBarImageList = null;

        // The changing and changed notifications tell the designer host the property went from the
        // removed list to null, so the change is serialized and can be undone.
        PropertyDescriptor prop;
        prop = TypeDescriptor.GetProperties(this.Control)["ToolBarImageList"];
        this.RaiseComponentChanging(prop);

        prop = TypeDescriptor.GetProperties(this.Control)["ToolBarImageList"];
        this.RaiseComponentChanged(prop, cea.Component, null);
      }
    }

  }//End of class ToolBarControlDesigner


} //End of namespace Display2DTools
