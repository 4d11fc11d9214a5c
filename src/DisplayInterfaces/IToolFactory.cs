namespace DisplayInterfaces
{
    /// <summary>
    /// Hands out the drawing tools found among the plug-ins.
    /// </summary>
    public interface IToolFactory
    {
        IDrawingToolInterface GetToolObject(DisplayToolTypes ToolType);
        int NumberOfTools { get; }
        bool StartEnumToolIDs();
        bool NextEnumToolIDs(out DisplayToolTypes ToolID);
    }
}
