/*
 * Heartbeat response whose data holds a list of tasks, each naming a device imei, a task id, a
 * customLogic flag, a charge value and the task and app URLs.
 */
using System.Collections.Generic;
using Valnotix.Business.JSONHelper.FastJson;

namespace Valnotix.Business.JSONHelper.Entitys
{
    public class HeratbeatRes : HeadRes
    {
        public HeratbeatResData data { get; set; }
        public HeratbeatRes()
        {
            // data exists before population, but tasks inside it stays null until filled.
            this.data = new HeratbeatResData();
        }
    }

    public class HeratbeatResData : JsonObjectData
    {
        public List<HeratbeatData> tasks { get; set; } 
    }

    public class HeratbeatData : JsonObjectData
    {
        public string imei { get; set; }
        public string taskId { get; set; }
        public int customLogic { get; set; }
        public string taskUrl { get; set; }
        public string appUrl { get; set; }
        public int charge { get; set; }
    }
}
