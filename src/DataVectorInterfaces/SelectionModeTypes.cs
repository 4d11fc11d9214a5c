namespace DataVectorInterfaces
{
    /// <summary>
    /// How a data container selects its items.
    /// </summary>
    public enum SelectionModeTypes
    {
        NoSelection,
        LocalSelect
    }
}
