/*
 * Two plain property bags: Warranty holds one warranty record of a machine, and Alert holds one
 * dashboard alert. Both are filled by reflection, which works on the property names, so renaming a
 * property changes the data it receives.
 */
using System;

namespace Entity
{
    /// <summary>One warranty record of the machine, as the warranty service answers it (read by reflection).</summary>
    public class Warranty
    {
        /// <summary>
        /// The dates are nullable, so a record can leave any of them unset instead of holding
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? buildDate { get; set; }
        public DateTime? shipDate { get; set; }
        public DateTime? warStart { get; set; }
        public DateTime? wed { get; set; }
        public DateTime? msdfDate { get; set; }
        public string model { get; set; }
        public string product { get; set; }
        public string serial { get; set; }
        public string status { get; set; }
        public string type { get; set; }
        public string channelId { get; set; }
        public string countryCode { get; set; }
        public string countryDesc { get; set; }
        public string geo { get; set; }
        public string sdf { get; set; }
        public string sdfDesc { get; set; }
        public string msdfDesc { get; set; }
        public string error { get; set; }
    }

    /// <summary>One dashboard alert, as alerts.xml keeps it (read by reflection).</summary>
    public class Alert
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Category { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
        public string Module { get; set; }
        public string Menu { get; set; }
        public string Img { get; set; }
        public string TargetPipe { get; set; }
        /// <summary>
        /// Ignored and Visible are plain bools, so they stay false when the source leaves them
        /// unset.
        /// </summary>
        public bool Ignored { get; set; }
        public bool Visible { get; set; }
        /// <summary>
        /// An alert without a reminder keeps null here.
        /// </summary>
        public DateTime? RemindDate { get; set; }
    }
}
