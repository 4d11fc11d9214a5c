namespace DataVectorInterfaces
{
    /// <summary>
    /// An object that carries named parameter objects.
    /// </summary>
    public interface IParamObjectList
    {
        object GetParamObjectByName(string Name);
    }
}
