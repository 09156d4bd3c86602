/*
 * Contract for a command recorder that starts recording, adds delay commands and gathers script
 * info. It exposes JS and Monkey script text, screen direction, the image list, a shot count and
 * flags for touch and key commands.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Valnotix.Business.Entitys;

namespace Valnotix.Business.ScriptHelper
{
    public interface IRecordCommand
    {
        bool IsStopRecord { get; set; }
        string JsScript { get; set; }
        string MonkeyScript { get; set; }
        ScreenDirection ScreenDirection { get; set; }
        List<ScriptImageInfo> imageList { get; set; }
        bool HasTouchCommand { get; set; }
        bool HasKeyCommand { get; set; }
        void StartRecord();
        void AddDelayCmd();
        void GetScriptInfo();
        int ShotImageCount { get; set; }
    }
}
