/*
 * Response shape carrying a url inside data; the constructor creates data so it is non-null after
 * construction.
 */
namespace Valnotix.Business.JSONHelper.Entitys {

    public class GetAppByCMd5Res : HeadRes {

        public GetAppByCMd5ResData data { get; set; }

        public GetAppByCMd5Res() {
            this.data = new GetAppByCMd5ResData();
        }
    }

    public class GetAppByCMd5ResData : JsonObjectData {

        public string url { get; set; }

    }
}
