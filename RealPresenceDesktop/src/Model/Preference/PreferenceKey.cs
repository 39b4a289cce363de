/*
 * Names each preference setting, grouped as CMA login, H.323, SIP, then media devices, port ranges
 * and call options, then general application options. These keys are what ISettingRetriever looks
 * up and what IPreferenceStoreManager.RemovePreferenceItem takes. Values are implicit ordinals
 * starting at 0, so inserting a key in the middle renumbers every key after it wherever a key's
 * number is kept.
 */
namespace RealPresenceDesktop.Model.Preference
{
    public enum PreferenceKey
    {
        /// <summary>
        /// ENABLE_CMA is 0, and each later key is one more than the one before it.
        /// </summary>
        ENABLE_CMA,
        ENABLE_AUTO_CMA,
        CMA_SERVER_ADDRESS,
        CMA_EMAIL,
        CMA_USER_NAME,
        CMA_PASSWORD,
        IS_SAVING_CMA_PASSWORD,

        ENABLE_H323,
        GK_SERVER_REGISTRATION,
        GK_ADDRESS,
        H323_DISPLAYNAME,
        H323_ALIAS,
        H323_E164_NUMBER,
        H323_INBOUND_RATE,
        H323_OUTBOUND_RATE,
        H323_ENABLE_H460,

        ENABLE_SIP,
        SIP_SERVER_REGISTRATION,
        SIP_PROXY_SERVER,
        SIP_REGISTAR_SERVER,
        SIP_TRANSPORT,
        SIP_INBOUND_RATE,
        SIP_OUTBOUND_RATE,
        SIP_USERNAME,
        SIP_DOMAIN,
        SIP_AUTHORIZATION_NAME,
        SIP_PASSWORD,
        SIP_CLIENT_LISTENING_PORT,
        SIP_CLIENT_LISTENING_TLS_PORT,
        SIP_VERIFY_CERT,
        VIDEO_MUTE,
        VIDEO_INPUT,
        AUDIO_INPUT,
        AUDIO_OUTPUT,
        ALERT_AUDIO_OUTPUT,
        /// <summary>
        /// The four port keys form TCP and UDP start and end pairs, each pair bounding one range.
        /// </summary>
        CALL_TCP_START_PORT,
        CALL_TCP_END_PORT,
        CALL_UDP_START_PORT,
        CALL_UDP_END_PORT,
        USE_FIXED_PORTS,
        DEFAULT_CALL_RATE,
        CALL_AES_ENCRYTPTION,

        ENABLE_PPCIP,
        ENABLE_PPCIP_AUTO_DETECT,
        CONTENT_IN_SECOND_MONITOR,
        LAST_USED_CALL_TYPE,
        AUTO_START_PROGRAM,
        AUTO_CHECK_CALLTO_LINK,
        AUTO_CHECK_H323_LINK,
        AUTO_CHECK_SIP_LINK,
        APPTOOLBAR_TOGGLE_VIDEO,
        CLOUD_ACCOUNT_NAME, // Cloud Server User Account Name
        CLOUD_ACCOUNT_PASSWORD, //Cloud Server User password
        AUTOANSWER,
        AUTO_ANSWER_AUDIO_MUTE,
        AUTO_ANSWER_VIDEO_MUTE,
        NETWORK_INTERFACE_PHYSICAL_ADDRESS_FOR_SN,
        /// <summary>
        /// The semicolon after the enum's closing brace is allowed in C# and changes nothing.
        /// </summary>
        CMA_SOFTWARE_UPDATE_INTERVAL
    };
}
