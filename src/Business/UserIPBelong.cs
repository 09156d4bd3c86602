/*
 * Declares an empty class with only a parameterless constructor.
 */
namespace Business
{
	public class UserIPBelong
	{
		public UserIPBelong()
		{
		}
	}
}
