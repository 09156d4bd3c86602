/*
 * Upload response whose constructor pre-creates a typed data object carrying fileUrl; the new
 * property hides the base class's data member.
 */
using System.Runtime.Serialization.Json;

namespace Valnotix.Business.JSONHelper.Entitys
{
    public class FileUploadRes : HeadRes
    {
        public FileUploadRes()
        {
            this.data = new FileUploadResData();
        }
        public new FileUploadResData data { get; set; }
    }

    public class FileUploadResData : JsonObjectData
    {
        public string fileUrl { get; set; }
    }
}
