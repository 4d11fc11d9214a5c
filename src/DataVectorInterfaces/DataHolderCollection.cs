using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DataVectorInterfaces
{
    /// <summary>
    /// A read-only list of data holders.
    /// </summary>
    public class DataHolderCollection : ReadOnlyCollection<IDataHolder>
    {
        public DataHolderCollection(List<IDataHolder> DataHolders)
            : base(DataHolders)
        {
        }
    }
}
