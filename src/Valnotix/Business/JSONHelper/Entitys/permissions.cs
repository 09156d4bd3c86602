/*
 * Response listing permission entries, each pairing a leafage key with an op and a uri.
 */
using System.Collections.Generic;
using Valnotix.Business.JSONHelper.FastJson;

namespace Valnotix.Business.JSONHelper.Entitys
{
    public class PermissionsRes : HeadRes 
    {
        public PermissionsResData data { get; set; }

        public PermissionsRes()
        {
            // data exists on every new instance, but its list stays null until filled.
            this.data = new PermissionsResData();  
        }
    }

    public class PermissionsResData : JsonObjectData 
    {
       public List<PermissionsData> list { get; set; }
    }

    public class PermissionsData: JsonObjectData 
    {
        /// <summary>
        /// 权限关键字
        /// </summary>
        public string leafage { get; set; }
        public string op { get; set; }
        public string uri { get; set; }
    }
}
