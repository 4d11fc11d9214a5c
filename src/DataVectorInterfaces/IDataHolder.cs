using System;

namespace DataVectorInterfaces
{
    /// <summary>
    /// Holds one item of data (a data vector, an image, or a folder) with its file name and tool tip.
    /// </summary>
    public interface IDataHolder
    {
        bool FileFolder { get; }
        string ToolTip { get; }
        object Data { get; }
        string Filename { get; }
        DateTime DateTime { get; }
    }
}
