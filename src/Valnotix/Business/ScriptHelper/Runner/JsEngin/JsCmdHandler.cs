/*
 * Handler contract for script commands: start and end, step boundaries by id, app restart, delays
 * in milliseconds and raw commands, each returning an ErrorInfo.
 */
using System;
using Valnotix.Business.Entitys;

namespace Valnotix.Business.ScriptHelper.Runner.JsEngin {
	public interface JsCmdHandler {
		ErrorInfo start();
		ErrorInfo stepStart(int stepId);
		ErrorInfo restartapp(String packageName, string startPath);
		ErrorInfo delay(int millis);
		ErrorInfo sendCommand(String command);
		ErrorInfo stepEnd(int stepId);
		ErrorInfo end();
	}
}
