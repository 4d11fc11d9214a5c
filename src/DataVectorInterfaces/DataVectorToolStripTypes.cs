namespace DataVectorInterfaces
{
    /// <summary>
    /// What a data tray holds.
    /// </summary>
    public enum DataVectorToolStripTypes
    {
        Data,
        ShortcutData
    }
}
