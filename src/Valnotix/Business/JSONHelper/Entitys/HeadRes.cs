using System;

namespace Valnotix.Business.JSONHelper.Entitys
{
    /// <summary>
    /// Head of a rest server response
    /// </summary>
    public class HeadRes
    {
        public String op { get; set; }
        public int code { get; set; }
        public String msg { get; set; }

        /// <summary>
        /// Starts every field at empty or zero, so a header missing fields never reads as null.
        /// </summary>
        public HeadRes()
        {
            op = String.Empty;
            code = 0;
            msg = String.Empty;
        }
    }
}
