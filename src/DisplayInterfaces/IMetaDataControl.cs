using System.Drawing;

namespace DisplayInterfaces
{
    /// <summary>
    /// A layer drawn over a curve, with its own size and place.
    /// </summary>
    public interface IMetaDataControl
    {
        int Width { get; set; }
        int Height { get; set; }
        Point Location { get; set; }
    }
}
