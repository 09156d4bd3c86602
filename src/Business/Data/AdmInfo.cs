/*
 * Holds one admInfo row as public fields, which Adm reads and fills.
 */
using System;

namespace Data
{
    /// <summary>An administrator account (table admInfo).</summary>
    public class AdmInfo
    {
        public int AdmId;
        public string AdmName;
        public string AdmPassword;
        public string AdmWorke;
        public string admPhone;
        public DateTime admDate;
    }
}
