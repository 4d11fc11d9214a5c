using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DisplayBaseItems
{
    /// <summary>
    /// The plug-in instances that implement one interface.
    /// </summary>
    public class ReadOnlyPluginsDisp : ReadOnlyCollection<object>
    {
        public ReadOnlyPluginsDisp(IList<object> Plugins)
            : base(Plugins)
        {
        }
    }
}
