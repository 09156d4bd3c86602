/*
 * Parts of the fast adaptation run. FastImageHelper finds detailed grid cells in a screenshot and
 * picks random click points inside them. FastHelper turns those points, or fixed gestures, into
 * JMobileProxy JavaScript, and FastJsCmdHandler carries out the resulting touch and key commands
 * on the device shell. GetTouchJs marks points as clicked, so repeated calls on the same feature
 * list tap new points until they run out. IsContainImage compares feature layouts to tell whether
 * a screen was already seen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Threading;
using Valnotix.Business.DeviceController;
using Valnotix.Business.Entitys;
using Valnotix.Business.ScriptHelper.Entitys;
using Valnotix.Business.ScriptHelper.Runner.JsEngin;
using Point = Valnotix.Business.ScriptHelper.Entitys.Point;

namespace Valnotix.Business.ScriptHelper.Runner.Fast
{
    /// <summary>Carries out the JMobileProxy commands of the fast adaptation run on the device shell.</summary>
    public class FastJsCmdHandler : JsCmdHandler
    {
        readonly ScriptInfo si;
        /// <summary>
        /// The shell is read through the ScriptInfo on every call, so a shell replaced on
        /// DeviceInfo is used from then on.
        /// </summary>
        IDeviceShell Shell => si.DeviceInfo.DeviceShell;
        public FastJsCmdHandler(ScriptInfo scriptInfo) { si = scriptInfo; }
        /// <summary>
        /// The lifecycle hooks do nothing and return a new default ErrorInfo.
        /// </summary>
        public ErrorInfo start() => new ErrorInfo();
        public ErrorInfo stepStart(int stepId) => new ErrorInfo();
        public ErrorInfo stepEnd(int stepId) => new ErrorInfo();
        public ErrorInfo end() => new ErrorInfo();
        public ErrorInfo restartapp(string packageName, string startPath)
        {
            // The app is killed first, so the start is a fresh launch. The kill result is ignored
            // and the start result is returned.
            Shell.KillApp(packageName, startPath);
            return Shell.StartApp(packageName, startPath);
        }
        /// <summary>
        /// Blocks the calling thread for the whole delay.
        /// </summary>
        public ErrorInfo delay(int millis) { Thread.Sleep(millis); return new ErrorInfo(); }
        /// <summary>"TD x y", "TM x y", "TR x y" (touch down, move, up), "KD key", "KR key [holdMillis]".</summary>
        public ErrorInfo sendCommand(string command)
        {
            // Empty entries are dropped, so "TD  10 20" works. A missing argument throws
            // IndexOutOfRangeException, and non-numeric coordinates throw FormatException. "KR 4
            // 500" releases key "4" with 500 as the hold, and "KR 4" passes 0.
            string[] p = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            switch (p[0])
            {
                case JsCmd.TD: return Shell.Touch(TouchKeyAct.down, int.Parse(p[1]), int.Parse(p[2]));
                case JsCmd.TM: return Shell.Touch(TouchKeyAct.move, int.Parse(p[1]), int.Parse(p[2]));
                case JsCmd.TR: return Shell.Touch(TouchKeyAct.up, int.Parse(p[1]), int.Parse(p[2]));
                case JsCmd.KD: return Shell.InputKey(TouchKeyAct.down, p[1], 0);
                case JsCmd.KR: return Shell.InputKey(TouchKeyAct.up, p[1], p.Length > 2 ? int.Parse(p[2]) : 0);
            }
            // Any other first word is reported as an ErrorInfo rather than thrown.
            return new ErrorInfo(ErrorInfo.UNOWN, "unknown command " + command, "");
        }
    }

    /// <summary>Screen features: the grid cells of a screenshot that hold detail (grey-level spread), with click points in them.</summary>
    public static class FastImageHelper
    {
        /// <summary>
        /// The grid has 4 × 8 = 32 cells, and a cell counts as detailed when its sampled grey
        /// levels span at least 24 of 255.
        /// </summary>
        const int Cols = 4, Rows = 8, MinSpread = 24;

        public static List<ImageFeature> GetImageFeatures(string imei, Image image, Random random)
        {
            var list = new List<ImageFeature>();
            // A copy is scanned and disposed, so the caller's image is not changed.
            using (var bmp = new Bitmap(image))
            {
                // Integer division leaves edge pixels unscanned: a height of 1925 gives cells 240
                // high, and the last 5 rows are skipped.
                int cw = bmp.Width / Cols, ch = bmp.Height / Rows;
                for (int r = 0; r < Rows; r++)
                    for (int c = 0; c < Cols; c++)
                    {
                        int min = 255, max = 0;
                        // About 8 samples per axis: with ch 240 the step is 30. Cells smaller than
                        // 8 pixels step by 1, and a zero-sized cell takes no samples and keeps min
                        // 255, max 0, so it is never added.
                        for (int y = r * ch; y < (r + 1) * ch; y += Math.Max(1, ch / 8))
                            for (int x = c * cw; x < (c + 1) * cw; x += Math.Max(1, cw / 8))
                            {
                                Color px = bmp.GetPixel(x, y);
                                // Integer luma with 30/59/11 percent weights: pure white gives 255
                                // and pure black 0.
                                int g = (px.R * 30 + px.G * 59 + px.B * 11) / 100;
                                min = Math.Min(min, g); max = Math.Max(max, g);
                            }
                        // Cells are added in row-major order, and IsContainImage relies on that
                        // order.
                        if (max - min >= MinSpread) list.Add(Feature(c * cw, r * ch, cw, ch, random));
                    }
            }
            return list;
        }

        /// <summary>True when a screen with the same feature cells was seen before.</summary>
        public static bool IsContainImage(List<ImageFeature> features, List<List<ImageFeature>> seen)
        {
            foreach (List<ImageFeature> s in seen)
            {
                // Only counts and top-left corners are compared, in order, not sizes or points.
                // For equally sized screenshots, matching corners mean the same detailed cells.
                if (s.Count != features.Count) continue;
                bool same = true;
                for (int i = 0; i < s.Count && same; i++)
                    same = s[i].LeftX == features[i].LeftX && s[i].LeftY == features[i].LeftY;
                // An empty feature list matches any empty list already seen.
                if (same) return true;
            }
            return false;
        }

        /// <summary>The top bar of an iOS screen (where back and menu buttons sit), split in three.</summary>
        public static List<ImageFeature> GetIosTopImageFeatures(int width, int height, Random random)
        {
            var list = new List<ImageFeature>();
            // For a 1080 × 1920 screen this yields three cells 360 wide and 192 high, at x 0, 360
            // and 720.
            for (int i = 0; i < 3; i++) list.Add(Feature(i * width / 3, 0, width / 3, height / 10, random));
            return list;
        }

        static ImageFeature Feature(int x, int y, int w, int h, Random random)
        {
            var f = new ImageFeature { LeftX = x, LeftY = y, Width = w, Height = h, Points = new List<Point>() };
            // Random.Next excludes its upper bound, so points fall in the middle half of the cell:
            // for w 270, x lies at the cell's left plus 67 to 203.
            for (int i = 0; i < 2; i++) f.Points.Add(new Point { X = x + random.Next(w / 4, w * 3 / 4 + 1), Y = y + random.Next(h / 4, h * 3 / 4 + 1) });
            return f;
        }
    }

    /// <summary>JMobileProxy JS for taps and swipes.</summary>
    public static class FastHelper
    {
        /// <summary>
        /// A tap is a down, a 100 ms delay and an up at the same point.
        /// </summary>
        static string Tap(int x, int y) => $"JMobileProxy.sendCommand('TD {x} {y}');\nJMobileProxy.delay(100);\nJMobileProxy.sendCommand('TR {x} {y}');\n";

        public static string GetTouchScript(int w, int h) => Tap(w / 2, h / 2);

        public static string GetMoveScript(int w, int h, MoveEnum move)
        {
            // The gesture starts and ends at the centre unless a case below moves it. An enum
            // value not listed produces a zero-length swipe at the centre.
            int x0 = w / 2, x1 = w / 2, y0 = h / 2, y1 = h / 2;
            switch (move)
            {
                // With h 1920 this swipes from y 1440 through 960 to 480, bottom to top.
                case MoveEnum.Hight: case MoveEnum.Low2Hight: y0 = h * 3 / 4; y1 = h / 4; break;
                case MoveEnum.Low: case MoveEnum.Hight2Log: y0 = h / 4; y1 = h * 3 / 4; break;
                case MoveEnum.Left2Right: x0 = w / 4; x1 = w * 3 / 4; break;
                case MoveEnum.Right2Left: x0 = w * 3 / 4; x1 = w / 4; break;
            }
            // No delays are emitted between the three touch commands.
            return $"JMobileProxy.sendCommand('TD {x0} {y0}');\nJMobileProxy.sendCommand('TM {(x0 + x1) / 2} {(y0 + y1) / 2}');\nJMobileProxy.sendCommand('TR {x1} {y1}');\n";
        }

        /// <summary>Taps up to maxClicks points not clicked before, scaled from the screenshot to the device screen.</summary>
        public static string GetTouchJs(List<ImageFeature> features, int maxClicks, ShotImgInfo shot, ScriptInfo si)
        {
            var sb = new StringBuilder();
            int dw = si.DeviceInfo.SummaryDevice.DpiWidth, dh = si.DeviceInfo.SummaryDevice.DpiHeight;
            // Without a screenshot its size falls back to the device size, so points are not
            // scaled.
            int iw = shot?.ImageData?.Width ?? dw, ih = shot?.ImageData?.Height ?? dh;
            int n = 0;
            foreach (ImageFeature f in features)
                foreach (Point p in f.Points)
                {
                    // continue rather than break: once maxClicks is reached, the remaining points
                    // are visited but left unmarked.
                    if (n >= maxClicks || p.IsClicked) continue;
                    // The caller's features are changed, so a later call skips this point.
                    p.IsClicked = true;
                    // With a 540-wide screenshot on a 1080-wide device, x 100 becomes 200. A zero
                    // size on either side leaves the coordinate unscaled instead of dividing by
                    // zero.
                    sb.Append(Tap(iw > 0 && dw > 0 ? p.X * dw / iw : p.X, ih > 0 && dh > 0 ? p.Y * dh / ih : p.Y));
                    n++;
                }
            return sb.ToString();
        }
    }
}
