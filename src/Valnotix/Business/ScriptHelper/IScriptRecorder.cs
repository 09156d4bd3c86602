/*
 * Contract for a script recorder that holds a record command, a screen direction and an image
 * list, and supplies logs and an image.
 */
using System.Collections.Generic;
using System.Text;
using Valnotix.Business.Entitys;
using System.Drawing;

namespace Valnotix.Business.ScriptHelper
{
    public interface IScriptRecorder
    {
        bool IsStopRecord { get; set; }
        IRecordCommand RecordCmd { get; set; }
        ScreenDirection screenDirection { get; set; }
        List<ScriptImageInfo> ImageList { get; set; }

        /// <summary>
        /// imageRotated is passed by ref, so an implementation can return a rotation value along
        /// with the image.
        /// </summary>
        Image GetImage(ref int imageRotated);
        StringBuilder GetLogs();
    }
}
