/*
 * Delegate type that turns a string of data into an object.
 */
namespace Valnotix.Business.JSONHelper.FastJson
{
    public delegate object Deserialize(string data);
}
