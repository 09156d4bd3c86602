/*
 * Holds a nested enum of five status values; no code in this file reads or sets them.
 */
namespace Valnotix.Business.ScriptHelper
{
    public class RecordError
    {
        public enum ERROR_TYPE
        {
            NO_ERROR,
            NO_TOUCH,
            TOUCH_ERROR,
            KEY_ERROR,
            NO_TOUCH_KEY
        }
    }
}
