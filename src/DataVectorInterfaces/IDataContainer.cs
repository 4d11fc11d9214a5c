namespace DataVectorInterfaces
{
    /// <summary>
    /// A container of data holders.
    /// </summary>
    public interface IDataContainer
    {
    }
}
