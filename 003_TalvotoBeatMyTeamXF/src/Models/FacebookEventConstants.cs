/*
 * Holds string constants for analytics events: members starting with EventName are event names,
 * members starting with EventParam are parameter keys, and EventParamValueYes and
 * EventParamValueNo are parameter values. The types fit ITelemetryService.TrackFacebookEvent,
 * whose eventName takes a name and whose Dictionary<string, string> maps parameter keys to string
 * values. Members are not grouped by kind, so names and keys are interleaved and must be told
 * apart by their prefix. Every member is const, so its value is compiled into each assembly that
 * reads it, and changing a value means rebuilding those callers too.
 */
namespace Talvoto.BeatMyTeam.XF.Models
{
    public static class FacebookEventConstants
    {
        /// <summary>
        /// Most event-name values start with fb_mobile_ or fb_sdk_, but some are bare words, such
        /// as FindLocation, Donate or StartTrial, so no single string prefix identifies every event
        /// name.
        /// </summary>
        public const string EventNameAchievedLevel = "fb_mobile_level_achieved";
        /// <summary>
        /// Product applink keys come in one set per platform: iPhone and iPad each have url,
        /// app_name and app_store_id keys, and iOS has the same three. Android uses a package key
        /// instead of a store id, and Windows Phone uses an app_id key.
        /// </summary>
        public const string EventParamProductApplinkIpadAppStoreId = "fb_product_applink_ipad_app_store_id";
        public const string EventParamProductApplinkIpadAppName = "fb_product_applink_ipad_app_name";
        public const string EventParamProductApplinkIosUrl = "fb_product_applink_ios_url";
        public const string EventParamProductApplinkIosAppStoreId = "fb_product_applink_ios_app_store_id";
        public const string EventParamProductApplinkIosAppName = "fb_product_applink_ios_app_name";
        public const string EventParamProductApplinkAndroidUrl = "fb_product_applink_android_url";
        public const string EventParamProductApplinkAndroidPackage = "fb_product_applink_android_package";
        public const string EventParamProductApplinkIpadUrl = "fb_product_applink_ipad_url";
        public const string EventParamProductApplinkAndroidAppName = "fb_product_applink_android_app_name";
        /// <summary>
        /// Abbreviates its key as pckg, unlike the full words in the other keys.
        /// </summary>
        public const string EventParamPackageFp = "fb_mobile_pckg_fp";
        public const string EventParamOrderId = "fb_order_id";
        public const string EventParamNumItems = "fb_num_items";
        public const string EventParamMaxRatingValue = "fb_max_rating_value";
        /// <summary>
        /// These three live-streaming keys, like ad_type in EventParamAdType, lack the fb_ prefix
        /// that most other parameter keys carry.
        /// </summary>
        public const string EventParamLiveStreamingStatus = "live_streaming_status";
        public const string EventParamLiveStreamingPrevStatus = "live_streaming_prev_status";
        public const string EventParamLiveStreamingError = "live_streaming_error";
        public const string EventParamPaymentInfoAvailable = "fb_payment_info_available";
        public const string EventParamLevel = "fb_level";
        public const string EventParamProductApplinkIphoneAppName = "fb_product_applink_iphone_app_name";
        public const string EventParamProductApplinkIphoneUrl = "fb_product_applink_iphone_url";
        /// <summary>
        /// A value rather than a key: "1" for yes, paired with "0" for no below. Both are strings
        /// because the parameters dictionary holds only strings, so a flag such as
        /// EventParamSuccess is set to one of them.
        /// </summary>
        public const string EventParamValueYes = "1";
        /// <summary>
        /// The only key that begins with an underscore, and it has no fb_ prefix.
        /// </summary>
        public const string EventParamValueToSum = "_valueToSum";
        public const string EventParamValueNo = "0";
        public const string EventParamSuccess = "fb_success";
        public const string EventParamSourceApplication = "fb_mobile_launch_source";
        public const string EventParamSearchString = "fb_search_string";
        public const string EventParamRegistrationMethod = "fb_registration_method";
        public const string EventParamProductApplinkIphoneAppStoreId = "fb_product_applink_iphone_app_store_id";
        /// <summary>
        /// Custom labels run from 0 to 4 but are declared out of order, with label 3 placed after
        /// the Windows Phone keys; all five indices are present.
        /// </summary>
        public const string EventParamProductCustomLabel4 = "fb_product_custom_label_4";
        public const string EventParamProductCustomLabel2 = "fb_product_custom_label_2";
        public const string EventParamProductCustomLabel1 = "fb_product_custom_label_1";
        public const string EventParamProductCustomLabel0 = "fb_product_custom_label_0";
        public const string EventParamProductCategory = "fb_product_category";
        public const string EventParamProductApplinkWindowsPhoneUrl = "fb_product_applink_windows_phone_url";
        public const string EventParamProductApplinkWindowsPhoneAppName = "fb_product_applink_windows_phone_app_name";
        public const string EventParamProductApplinkWindowsPhoneAppId = "fb_product_applink_windows_phone_app_id";
        public const string EventParamProductCustomLabel3 = "fb_product_custom_label_3";
        public const string EventParamCurrency = "fb_currency";
        public const string EventParamDescription = "fb_description";
        public const string EventParamContentId = "fb_content_id";
        /// <summary>
        /// Live-streaming event names use the fb_sdk_ prefix, unlike the fb_mobile_ names.
        /// </summary>
        public const string EventNameLiveStreamingResume = "fb_sdk_live_streaming_resume";
        public const string EventNameLiveStreamingPause = "fb_sdk_live_streaming_pause";
        public const string EventNameLiveStreamingError = "fb_sdk_live_streaming_error";
        public const string EventNameInitiatedCheckout = "fb_mobile_initiated_checkout";
        public const string EventNameFindLocation = "FindLocation";
        public const string EventNameDonate = "Donate";
        public const string EventNameDeactivatedApp = "fb_mobile_deactivate_app";
        public const string EventNameCustomizeProduct = "CustomizeProduct";
        public const string EventNameContact = "Contact";
        public const string EventNameCompletedTutorial = "fb_mobile_tutorial_completion";
        public const string EventNameCompletedRegistration = "fb_mobile_complete_registration";
        public const string EventNameAdImpression = "AdImpression";
        public const string EventNameAdClick = "AdClick";
        public const string EventNameAddedToWishlist = "fb_mobile_add_to_wishlist";
        public const string EventNameAddedToCart = "fb_mobile_add_to_cart";
        public const string EventNameAddedPaymentInfo = "fb_mobile_add_payment_info";
        public const string EventNameActivatedApp = "fb_mobile_activate_app";
        public const string EventParamContentType = "fb_content_type";
        public const string EventNameLiveStreamingStop = "fb_sdk_live_streaming_stop";
        public const string EventNameLiveStreamingStart = "fb_sdk_live_streaming_start";
        public const string EventNameProductCatalogUpdate = "fb_mobile_catalog_update";
        public const string EventParamContent = "fb_content";
        public const string EventParamAppCertHash = "fb_mobile_app_cert_hash";
        public const string EventParamAdType = "ad_type";
        public const string EventNameViewedContent = "fb_mobile_content_view";
        public const string EventNameUnlockedAchievement = "fb_mobile_achievement_unlocked";
        public const string EventNameLiveStreamingUpdateStatus = "fb_sdk_live_streaming_update_status";
        public const string EventNameSubscribe = "Subscribe";
        public const string EventNameSubmitApplication = "SubmitApplication";
        public const string EventNameTimeBetweenSessions = "fb_mobile_time_between_sessions";
        public const string EventNameSpentCredits = "fb_mobile_spent_credits";
        public const string EventNameSessionInterruptions = "fb_mobile_app_interruptions";
        public const string EventNameSearched = "fb_mobile_search";
        public const string EventNameSchedule = "Schedule";
        public const string EventNameRated = "fb_mobile_rate";
        public const string EventNamePushTokenObtained = "fb_mobile_obtain_push_token";
        public const string EventNamePurchased = "fb_mobile_purchase";
        public const string EventNameStartTrial = "StartTrial";
    }
}
