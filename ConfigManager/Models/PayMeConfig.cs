/*
 * PayMe cash-register settings stored under unprefixed keys in the shared flat config file.
 * WaitingForPaymentInMinutes stays 7 when its key is absent.
 */
using Newtonsoft.Json;

namespace ConfigManager.Models
{
    public class PayMeConfig
    {
        [JsonProperty("server")]
        public string Server { get; set; }

        [JsonProperty("cash_register_id")]
        public string CashRegisterId { get; set; }

        [JsonProperty("cash_register_password")]
        public string CashRegisterPassword { get; set; }

        [JsonProperty("waiting_for_payment_in_minutes")]
        public int WaitingForPaymentInMinutes { get; set; } = 7;
    }
}
