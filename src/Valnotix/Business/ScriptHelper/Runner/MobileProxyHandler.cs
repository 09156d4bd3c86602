/*
 * Declares only abstract hooks, so each concrete subclass must supply all behaviour: bracketing a
 * run and its numbered steps, waiting, sending text commands and restarting an app.
 */
namespace Valnotix.Business.ScriptHelper.Runner
{
    public abstract class MobileProxyHandler
    {
        public abstract void start();

        public abstract void end();

        public abstract void stepStart(int stepId);

        public abstract void stepEnd(int stepId);

        public abstract void delay(long millis);

        public abstract void sendCommand(string command);

        public abstract void restartapp(string appurl);
    }
}
