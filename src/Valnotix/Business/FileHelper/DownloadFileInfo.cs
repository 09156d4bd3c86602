/*
 * Carries an integer status code, an HttpStatusCode value and a local path; nothing keeps the two
 * status properties in step.
 */
using System.Net;

namespace Valnotix.Business.FileHelper
{
    public class DownloadFileInfo
    {
        public int StatusCode { get; set; }

        public HttpStatusCode HttpStatusCode { get; set; }

        public string LocalPath { get; set; }
    }
}
