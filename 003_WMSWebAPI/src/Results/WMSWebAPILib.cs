/*
 * Defines the JSON response envelope; null members are omitted from the output instead of being
 * written as null.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WMSWebAPI.Results
{
    public class TypedResult<T> : ResultBase
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public T Result { get; set; }
    }

    public class ResultBase
    {
        /// <summary>
        /// Written as the enum name, such as "Success", not its number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public ResultTypeEnum ResultType { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ErrorMessage { get; set; }
    }

    public enum ResultTypeEnum
    {
        Success,
        Error
    }
}
