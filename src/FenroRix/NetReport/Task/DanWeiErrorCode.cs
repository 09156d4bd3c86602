/*
 * Declares a class with no fields or methods and an empty constructor.
 */
namespace FenroRix.NetReport.Task
{
    public class DanWeiErrorCode
    {
        public DanWeiErrorCode()
        {

        }
    }
}
