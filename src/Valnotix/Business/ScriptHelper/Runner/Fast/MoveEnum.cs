/*
 * Enumeration of move kinds numbered 0 to 6, where None is 6.
 */
namespace Valnotix.Business.ScriptHelper.Runner.Fast
{
    public enum MoveEnum
    {
        Hight = 0,
        Low = 1,
        Left2Right = 2,
        Right2Left = 3,
        Low2Hight = 4,
        Hight2Log = 5,
        None = 6
    }
}
