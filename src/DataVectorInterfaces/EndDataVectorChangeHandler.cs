/*
 * Signature of OnEndDataVectorChangeHandler; DataVector passes itself and a change note or null.
 */
namespace DataVectorInterfaces
{
    public delegate void EndDataVectorChangeHandler(IDataVector DataVector, object ChangeInfo);
}
