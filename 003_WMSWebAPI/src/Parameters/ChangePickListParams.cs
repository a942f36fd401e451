/*
 * Pairs a pick-list identifier with the change data for that pick list, bound by Newtonsoft.Json
 * through public fields.
 */
namespace WMSWebAPI.Parameters
{
    using Newtonsoft.Json;
    using Produmex.Sbo.Logex.Shared.DataObjects;

    [JsonObject]
    public class ChangePickListParams
    {
        public PickListIdentification PickListIdentification;
        public ChangePickListData ChangePickListData;
    }
}
