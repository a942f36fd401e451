/*
 * Identifies a pick-list line by document entry and line number together with the reason for
 * skipping its picking.
 */
namespace WMSWebAPI.Parameters
{
    using Newtonsoft.Json;
    using Produmex.Sbo.Logex.Shared.DataObjects;

    [JsonObject]
    public class SkipPickingByPickListLineParams
    {
        public PickListLineIdentificationByLineNum DocEntryAndLineNum;
        public ReasonInfo ReasonInfo;
    }
}
