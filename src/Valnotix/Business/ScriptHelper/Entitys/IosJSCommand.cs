/*
 * Describes one step of a scripted command sequence, with its kind, input type, value, X/Y
 * position and delay.
 */
namespace Valnotix.Business.ScriptHelper.Entitys
{
    public class IosJSCommand
    {
        public CommandTypes CommandType { get; set; }
        public TouchOrKey TouchKey { get; set; }
        public int CommandValue { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public int Delay { get; set; }
        /// <summary>
        /// Values run 0 to 5 in this order, so CommandType defaults to Start.
        /// </summary>
        public enum CommandTypes{
            Start, StepStart, Delay, StepEnd,SendCommand, End
        }
        public enum TouchOrKey{
            /// <summary>
            /// None is 0, so a new command defaults to neither touch nor key.
            /// </summary>
            None, Touch, Key
        }
    }
}
