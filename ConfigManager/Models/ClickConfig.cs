/*
 * Click settings whose JSON keys carry a click_ prefix, so they can share one flat config file
 * with the PayMe and plugin keys.
 */
using Newtonsoft.Json;

namespace ConfigManager.Models
{
    public class ClickConfig
    {
        [JsonProperty("click_server")]
        public string Server { get; set; }

        [JsonProperty("click_service_id")]
        public int ServiceId { get; set; }

        [JsonProperty("click_merchant_id")]
        public int MerchantId { get; set; }

        [JsonProperty("click_secret_key")]
        public string SecretKey { get; set; }

        [JsonProperty("click_merchant_user_id")]
        public int MerchantUserId { get; set; }
    }
}
