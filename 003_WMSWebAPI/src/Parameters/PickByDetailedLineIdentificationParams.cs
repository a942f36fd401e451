/*
 * Pairs a pick-list line found by its detailed attributes with the data for picking it, as public
 * fields for JSON.
 */
namespace WMSWebAPI.Parameters
{
    using Newtonsoft.Json;
    using Produmex.Sbo.Logex.Shared.DataObjects;

    [JsonObject]
    public class PickByDetailedLineIdentificationParams
    {
        public PickListLineIdentificationByDetails DetailedLineIdentification;
        public PickingData                         PickingData;
    }
}
