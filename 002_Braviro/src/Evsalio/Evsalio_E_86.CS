using System.Collections.Generic;

using FenviNia;

namespace Evsalio
{
    class ZoneRestStore : RecordFileBase
    {
        internal const string ZoneRestObjectTag = "ZONE_REST_OBJECT";

        internal const string ZoneRestXTag = "ZONE_REST_X";


        internal InfoSynchronizer ZoneRestBinding;

        internal ZoneRestStore()
            : base(ZoneRestStore.ZoneRestObjectTag)
        {

            this.ZoneRestBinding = new InfoSynchronizer(this, "ZoneRest");

        }

        internal void Reload()
        {

            this.ZoneRestBinding.SaveDownloadInfo();

        }

    }//FIN CLASS

    class RestStore : RecordFileBase
    {
        internal const string RestObjectTag = "REST_OBJECT";

        internal const string RestTypeKey = "REST_TYPE";

        internal const string RestXKey = "REST_X";
        internal const string RestYKey = "REST_Y";

        internal const string RestCommentKey = "REST_COMMENT";

        internal const string RestIndexKey = "REST_INDEX";
        internal const string RestImgIndexKey = "REST_IMGINDEX";
        internal const string RestSubmapKey = "REST_SUBMAP";
        internal const string RestArrowMapKey = "REST_ARROWMAP";

        internal ZoneRestStore ZoneStore;
        internal InfoSynchronizer RestBinding;



        internal RestStore()
            : base(RestStore.RestObjectTag)
        {

            this.RestBinding = new InfoSynchronizer(this, "Rest");
            ZoneStore = new ZoneRestStore();

        }

        internal void SaveRests(Dictionary<string, int> zones)
        {
            this.RestBinding.SaveDownloadInfo();

            this.ZoneStore.Clear();

            foreach (KeyValuePair<string, int> kvp in zones)
            {
                this.ZoneStore.Add(ZoneRestStore.ZoneRestXTag, kvp.Key, "" + kvp.Value);
            }

            this.ZoneStore.Reload();

        }

    }//FIN CLASS



}//FIN CLASS
