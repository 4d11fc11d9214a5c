/*
 * A component that loads display plugins from the application startup folder when it is built and
 * serves drawing tools from them. GetToolObject, NumberOfTools and the enumeration pair all query
 * the same "IDrawingToolInterface" list. Enumeration uses a single shared index, so
 * StartEnumToolIDs must come before the NextEnumToolIDs calls, and only one enumeration can run at
 * a time.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DisplayInterfaces;
using DisplayBaseItems;

namespace Display2DTools
{
	public class ToolFactory : System.ComponentModel.Component, IToolFactory
	{
        DisplayPluginManager m_DisplayPlugins = new DisplayPluginManager();

        /// <summary>
        /// Position of the next entry for NextEnumToolIDs; StartEnumToolIDs resets it to zero.
        /// </summary>
        private int m_CurrentToolIndex;
        
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		public ToolFactory()
		{
			InitializeComponent();
            // Both constructors load the plugins, so every instance has its tools ready right
            // after construction.
            m_DisplayPlugins.LoadPlugins(Application.StartupPath);
		}

		public ToolFactory(IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();
            m_DisplayPlugins.LoadPlugins(Application.StartupPath);
        }
        /// <summary>
        /// Hands out the result of CloneTo on the first plugin whose ToolType matches, not the
        /// plugin itself; returns null when none matches.
        /// </summary>
        public IDrawingToolInterface GetToolObject(DisplayToolTypes ToolType)
        {
            IDrawingToolInterface DT = null;
            foreach (IDrawingToolInterface dt in m_DisplayPlugins.InterfaceList("IDrawingToolInterface"))
            {
                if (dt.ToolType == ToolType)
                {
                    dt.CloneTo(out DT);
                    break;
                }
            }
            return DT;
        }

        public int NumberOfTools
        {
            get
            {
                return m_DisplayPlugins.InterfaceList("IDrawingToolInterface").Count;
            }
        }

        public bool StartEnumToolIDs()
        {
            // Returns false when no drawing-tool plugins were loaded.
            ReadOnlyPluginsDisp ROPD = m_DisplayPlugins.InterfaceList("IDrawingToolInterface");
            m_CurrentToolIndex = 0;
            if (ROPD.Count > 0)
                return true;
            return false;
        }

        public bool NextEnumToolIDs(out DisplayToolTypes ToolID)
        {
            bool bRetval = false;
            ReadOnlyPluginsDisp ROPD = m_DisplayPlugins.InterfaceList("IDrawingToolInterface");
            // LINE_SELECT is only the fallback value that goes with a false result.
            ToolID = DisplayToolTypes.LINE_SELECT;
            if (m_CurrentToolIndex < ROPD.Count)
            {
                IDrawingToolInterface dt = ROPD[m_CurrentToolIndex] as IDrawingToolInterface;
                if (dt != null)
                {
                    ToolID = dt.ToolType;
                    bRetval = true;
                }
            }
            // The index advances even when the entry is not a drawing tool, so a false result can
            // mean an unusable entry as well as the end of the list.
            m_CurrentToolIndex++;
            return bRetval;
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
