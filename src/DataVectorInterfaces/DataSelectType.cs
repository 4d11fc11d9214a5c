namespace DataVectorInterfaces
{
    /// <summary>
    /// The selection state of an item shown on a data button.
    /// </summary>
    public enum DataSelectType
    {
        Deselected,
        Selected,
        Hidden
    }
}
