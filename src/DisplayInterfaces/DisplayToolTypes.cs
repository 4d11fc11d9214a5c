namespace DisplayInterfaces
{
    /// <summary>
    /// The kinds of tool; tool bar image i stands for (DisplayToolTypes)i.
    /// </summary>
    public enum DisplayToolTypes
    {
        SelectTool,
        LINE_SELECT,
        DrawLine,
        DragDropOnly,
        DrawingTool,
        AreaTool,
        RegionTool,
        MultiRegion,
        ToolTypePeakHeight,
        PeakSelection,
        CrossHair,
        ScrollControl,
        ToolRollZoom
    }
}
