/*
 * Describes an ad hoc move of one or more logistic units to a destination location, with optional
 * base document, master unit, reason and item details.
 */
namespace WMSWebAPI.Parameters
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Produmex.Sbo.Logex.Shared.DataObjects;

    public class MakeAdHocMoveForLUIDsParams
    {
        public IList<int> Luids { get; set; } 

        public string DestinationLocationCode { get; set; }
        
        public string                            BaseType { get; set; }
        /// <summary>
        /// Nullable, so a move can be sent without a base document entry.
        /// </summary>
        public int?                              BaseEntry { get; set; }
        /// <summary>
        /// Keyed by an integer; each entry holds its own collection of move item details.
        /// </summary>
        public Dictionary<int, Collection<MoveItemInfo>> ListOfMoveItemInfos { get; set; }
        public int?                                      MasterLuid { get; set; }
        public string                                    Information1 { get; set; }
        public ReasonInfo                                ReasonInfo { get; set; }
       
    }
}
