/*
 * Delegate type that turns an object into its string form.
 */
namespace Valnotix.Business.JSONHelper.FastJson {
	public delegate string Serialize(object data);
}
