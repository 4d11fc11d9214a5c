// The namespace of the parameter objects; MultiCursorTool.cs names it with a using, and uses none of its types.
namespace ParameterObjects
{
}
