/*
 * Declares an empty authorization error class with only a parameterless constructor.
 */
namespace Business.Authorization
{
    public class AuthorError
    {
        public AuthorError()
        {
        }
    }
}
