/*
 * RawEvent turns one text line of input-event output into a typed event: a timestamp in
 * milliseconds, the event type, the scan code, the value and, for key input, a key code with a
 * press or release action. The constructor picks a layout from where "." and "[" appear, splits
 * off the device path and the hex payload, then finds that path's entry in the events list and
 * applies the conversion rule chosen by its DeviceType. Absolute coordinates are scaled into the
 * dpiW by dpiH range using the axis min and max. GetVirualKey relies on the _devicePath that the
 * constructor stored. Any parse failure is logged and leaves the fields partly filled.
 */
#region

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Valnotix.Business.DeviceController;
using Valnotix.Core;

#endregion

namespace Valnotix.Business.Entitys
{
    public class RawEvent
    {
        /// <summary>
        /// Starts as the device's DeviceType and becomes 2 once the event resolves to a key.
        /// </summary>
        public int Flag;
        public int Type;
        public string ScanCode;
        public int Value;
        public int Value2aX;
        public int Value2aY;
        public long Ticks;
        public int KeyCode;
        private string _devicePath;
        /// <summary>
        /// Defaults to 0, so an event whose value is neither 0 nor 1 still reads as a press.
        /// </summary>
        public int Action; // 0按下，1弹起，-1其他

        #region 构造转换
        /// <summary>
        /// 根据msg构造rawevent
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RawEvent(string msg, SortedList<string, DeviceEvents> events, int dpiW, int dpiH)
        {
            try
            {
                int pos;
                string t = "";
                string value = "";
                // A "." in a line that does not start with "[" selects the "seconds.micro [device] payload"
                // layout; otherwise the line must start with "[" and hold the timestamp inside brackets.
                if (msg.IndexOf(".") > 0 && msg.IndexOf("[") > 0)
                {
                    #region device path中包含"."时，timestamp用“.”分割
                    pos = msg.IndexOf("[");
                    t = msg.Substring(0, pos);
                    int lpos = msg.LastIndexOf("[");
                    _devicePath = msg.Substring(pos + 1, lpos - pos - 1).Trim();
                    // The time is the text before the first "[", the device path lies between the
                    // first and last "[", and the payload is everything after the last "[".
                    value = msg.Substring(lpos + 1, msg.Length - lpos - 1);
                    pos = t.IndexOf(".");
                    // Seconds and microseconds become milliseconds, e.g. "123.456789" gives
                    // (123*1000000+456789)/1000 = 123456.
                    Ticks = (Int64.Parse(t.Substring(0, pos)) * 1000 * 1000 + Int64.Parse(t.Substring(pos + 1, t.Length - pos - 1))) / 1000;
                    #endregion
                }
                else if (msg.IndexOf("[") == 0 && msg.IndexOf("]") > 0)
                {
                    #region device path中不包含"." timestamp不用分割
                    pos = msg.IndexOf("]");
                    t = msg.Substring(1, pos - 1).Trim();
                    int lpos = msg.LastIndexOf("[");
                    _devicePath = msg.Substring(pos + 1, lpos - pos - 1).Trim();
                    value = msg.Substring(lpos + 1, msg.Length - lpos - 1);
                    // The bracketed time is in seconds, e.g. "12.5" gives 12500 ms; float parsing
                    // can round long timestamps.
                    Ticks = (long)(float.Parse(t) * 1000);
                    #endregion
                }
                // The payload tokens are the type, the scan code and the value, all in hex; fewer
                // than three tokens throws, and the catch below handles it.
                string[] lines = value.Split(new char[] { ' ' },
                                     StringSplitOptions.RemoveEmptyEntries);
                Type = Convert.ToInt32(lines[0], 16);
                ScanCode = lines[1];
                if (ScanCode != "9c0004")
                    Value = Convert.ToInt32(lines[2], 16);
                else //9c0004 00010019 00000000
                    Value = Convert.ToInt32(lines[2].Substring(1, 7), 16);
                if (Type == 1 && ScanCode == "014a")
                {
                    // Reclassified as absolute; under DeviceType 1 no scan-code case matches 014a,
                    // so its value stays raw.
                    Type = 3;
                }
                // An unknown device path throws KeyNotFoundException, which is caught and logged.
                Flag = events[_devicePath].DeviceType;
                if (Flag == 1)
                {
                    #region 阿拉丁精灵 inputEvent规则
                    if (Type == 3) //ABS_MT_POSITION_X 0350 ，ABS_X 0000
                    {
                        if (ScanCode == "0350" || ScanCode == "0000")
                        {
                            int absUnitValue =
                                events[_devicePath].AbsValueses[ScanCode].Max - events[_devicePath].AbsValueses[ScanCode].Min;
                            // Multiplying before dividing keeps integer precision, e.g. min 0, max
                            // 4095, dpiW 1080, raw 2048 gives 540; equal min and max divides by
                            // zero and is caught.
                            Value = dpiW * (Value - events[_devicePath].AbsValueses[ScanCode].Min) / absUnitValue;
                        }
                        else if (ScanCode == "0351" || ScanCode == "0001")
                        {
                            int absUnitValue =
                                events[_devicePath].AbsValueses[ScanCode].Max - events[_devicePath].AbsValueses[ScanCode].Min;
                            Value = dpiH * (Value - events[_devicePath].AbsValueses[ScanCode].Min) / absUnitValue;
                        }
                        else if (ScanCode == "3200")
                        {
                            // A 3200 value packs X in hex characters 1-3 and Y in 5-7, and both
                            // are scaled with the 0350 and 0351 ranges.
                            Value2aX = Convert.ToInt32(lines[2].Substring(1, 3), 16);
                            Value2aY = Convert.ToInt32(lines[2].Substring(5, 3), 16);

                            Value2aX = dpiW * (Value2aX - events[_devicePath].AbsValueses["0350"].Min) / (events[_devicePath].AbsValueses["0350"].Max - events[_devicePath].AbsValueses["0350"].Min);
                            Value2aY = dpiH * (Value2aY - events[_devicePath].AbsValueses["0351"].Min) / (events[_devicePath].AbsValueses["0351"].Max - events[_devicePath].AbsValueses["0351"].Min);
                        }
                    }
                    else if (Type == 1)
                    {
                        Flag = 2;
                        // The hex scan code becomes a decimal string key for FileKeys, which gives
                        // a key name that STAND_KEY_LIST maps to a standard code.
                        int t1 = Convert.ToInt32(ScanCode, 16);
                        string androidKeyValue = events[_devicePath].FileKeys[t1.ToString()];
                        t1 = Valnotix.Business.DeviceController.ReadDeviceEvents.STAND_KEY_LIST[androidKeyValue];
                        // Only a positive code sets KeyCode and Action; value 1 is a press (0) and
                        // value 0 a release (1).
                        if (t1 > 0)
                        {
                            KeyCode = t1;
                            if (Value == 1)
                                Action = 0;
                            else if (Value == 0)
                                Action = 1;
                        }
                    }
                    #endregion
                }
                else if (Flag == 2)
                {
                    #region 阿拉丁2 inputEvent规则
                    // These devices map the raw scan code string straight through KeyValues.
                    int keyvalue = events[_devicePath].KeyValues[ScanCode];
                    if (keyvalue > 0)
                    {
                        KeyCode = keyvalue;
                        if (Value == 1)
                            Action = 0;
                        else if (Value == 0)
                            Action = 1;
                    }

                    #endregion
                }
            }
            catch (Exception ex)
            {
                Log4.LogError(this, ex);
            }
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetVirualKey(SortedList<string, DeviceEvents> events, int x, int y, int dpiW, int dpiH)
        {
            bool flag = false;
            // Only points beyond the display width or height are tested against virtual keys.
            if (x > dpiW || y > dpiH)
            {
                //这里是虚拟按键的计算
                Dictionary<string, VirtualKey> variry = events[_devicePath].VirtualKeys;
                foreach (KeyValuePair<string, VirtualKey> keyValuePair in variry)
                {
                    // Each key is a rectangle centred on x,y with inclusive bounds and half sizes
                    // rounded down; the first match in dictionary order wins.
                    if (x >= (keyValuePair.Value.x - keyValuePair.Value.w / 2) && x <= (keyValuePair.Value.x + keyValuePair.Value.w / 2) && (y >= (keyValuePair.Value.y - keyValuePair.Value.h / 2)) && (y <= (keyValuePair.Value.y + keyValuePair.Value.h / 2)))
                    {
                        KeyCode = keyValuePair.Value.standValue;
                        Flag = 2;
                        flag = true;
                        break;
                    }
                }
            }
            // False leaves KeyCode and Flag unchanged.
            return flag;
        }
    }
}
