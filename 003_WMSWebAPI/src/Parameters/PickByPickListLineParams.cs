/*
 * Pairs a pick-list line found by document entry and line number with the picking data to record.
 */
namespace WMSWebAPI.Parameters
{
    using Newtonsoft.Json;
    using Produmex.Sbo.Logex.Shared.DataObjects;

    [JsonObject]
    public class PickByPickListLineParams
    {
        public PickListLineIdentificationByLineNum DocEntryAndLineNum;
        public PickingData                         PickingData;
    }
}
