/*
 * Screen orientations stored as uint values, with Unknow as 0.
 */
namespace Valnotix.Business.ScriptHelper
{
    public enum ScreenDirection : uint
    {
        Unknow = 0,
        Portrait0 = 1,
        Landscape270 = 2,
        Portrait180 = 3,
        Landscape90 = 4
    }
}
