using System;
using System.Collections.Generic;

namespace Valnotix.Business.JSONHelper.FastJson
{
    /// <summary>
    /// Used to create a schema for a dataset or datatable so extra information can be saved
    /// </summary>
    public class DatasetSchema
    {
        /// <summary>
        /// Both fields start null; Info has no list until one is assigned.
        /// </summary>
        List<String> _Info;
        String _Name;

        public List<String> Info { get { return _Info; } set { _Info = value; } }
        public String Name { get { return _Name; } set { _Name = value; } }
    }
}
