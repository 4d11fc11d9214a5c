/*
 * Declares a delegate taking a sender and a NorleriaDefines.ChangeEventArgs.
 */
namespace DataVectorInterfaces
{
    public delegate void ContainerEventHandler(object sender, NorleriaDefines.ChangeEventArgs e);
}
