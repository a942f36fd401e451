/*
 * Requests a new quality status for a set of inventory keys, with an optional reason.
 */
namespace WMSWebAPI.Parameters
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using Produmex.Sbo.Logex.Shared.DataObjects;

    public class ChangeQualityStatusParams
    {
        /// <summary>
        /// Required only rejects null here; an empty list still passes validation.
        /// </summary>
        [Required]
        public List<int> inventoryKeyCollection { get; set; }

        /// <summary>
        /// Required also rejects empty or whitespace strings by default.
        /// </summary>
        [Required]
        public string newQualityStatusCode { get; set; }

        public ReasonInfo reasonInfo { get; set; }
    }
}
