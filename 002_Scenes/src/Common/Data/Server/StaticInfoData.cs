/*
 * Holds static server settings: a review switch flag, base and page URL strings, and an emergency
 * block of byte flags for purchase, gzip, resource and debug switches.
 */
namespace Common.Data.Server
{
    public class StaticInfoData
    {
        public byte apple_review_change_flag;
        public string base_url_apple_review;
        public string base_url_resource;
        public string url_store;
        public string url_mainte;
        public string url_top;
        public string url_rules;
        public string url_credit;
        public string url_help;
        public string url_faq;
        public string url_news;
        public string url_serial;

        public StaticInfoEmergencyData emergency_flag;
    }

    public class StaticInfoEmergencyData
    {
        public byte purchase_integrate_flag;
        public byte info_basic_gzip_flag;
        public byte info_low_gzip_flag;
        public byte monitoranimation_resource_flag;
        public byte particle_resource_flag;
        /// <summary>
        /// Each flag is a plain byte, so any value from 0 to 255 fits, and readers decide which
        /// values count as set.
        /// </summary>
        public byte custom_debug_flag;
    }
}
