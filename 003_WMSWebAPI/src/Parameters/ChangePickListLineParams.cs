/*
 * Bundles a pick-list line reference, by document entry and line number, with the change to apply;
 * Newtonsoft.Json binds the public fields.
 */
namespace WMSWebAPI.Parameters
{
    using Newtonsoft.Json;
    using Produmex.Sbo.Logex.Shared.DataObjects;

    [JsonObject]
    public class ChangePickListLineParams
    {
        public PickListLineIdentificationByLineNum DocEntryAndLineNum;
        public ChangePickListLineData              ChangePickListLineInfo;
    }
}
