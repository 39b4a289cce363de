/*
 * Turns a boolean toggle state and a string key, given as the binding's ConverterParameter, into a
 * pack URI string that names an icon compiled into the application. The binding engine calls
 * Convert each time the bound boolean changes. The key picks a button and a visual state, and the
 * boolean picks one of that button's two image paths. Most buttons have three keys (base, Hover
 * and Press), so the normal, mouse-over and pressed images of one button all follow the same flag.
 * No state is kept between calls, and converting back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.ViewModel.Converter.TalkingViewToolbar
{
    #region boolToImageConverter class

    /// <summary>
    /// The class has no fields, so one instance can serve many bindings at once. It has no access
    /// modifier, so it is internal and only XAML and code in this assembly can reference it.
    /// </summary>
    class BoolToImageConverter : IValueConverter
    {

        #region IValueConverter Members

        /// <summary>
        /// This is an explicit interface implementation, so it can only be called through an
        /// IValueConverter reference, which is how a WPF binding calls it. It returns a path
        /// string, or null when the key matches no case or is "SendContent". The targetType and
        /// culture arguments are ignored.
        /// </summary>
        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The enter and exit debug lines bracket every call, so the log records each time a
            // bound image is re-evaluated.
            LogManager.Debug("TalkingViewToolbar::Convert enter");
            // value must be a boxed bool. Unboxing null throws NullReferenceException and unboxing
            // any other type throws InvalidCastException, so the source property must supply a
            // real bool; a nullable bool that is null fails too.
            bool conditionResult = (bool)value;
            // It starts as null so that any key which assigns nothing falls through to the return
            // and hands null to the binding.
            string imageResult = null;
            
            // The as cast turns a missing or non-string parameter into null, which matches no case
            // label and falls into default. Matching is exact and case-sensitive, so "micmute"
            // does not select the "MicMute" case.
            switch (parameter as string)
            {
                // This key has no Hover or Press variants. true selects the encrypted icon and
                // false the unencrypted one.
                case "AESImage":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/encrypted_61x35.png"//On
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/unencrypted_61x35.png"; //Off
                    // The log records a readable state word instead of the path, so the encryption
                    // state can be read from the log directly.
                    LogManager.Debug("BoolToImageConverter::Convert - AESImage - {0}", conditionResult ? "Encrypted" : "Unencrypted");
                    break;

                // In the ShowVideo group, true selects the plain "close window" image and false
                // selects the "clicked" one. That is the opposite of the mute groups below, where
                // true selects the "clicked" file.
                case "ShowVideo":
                    imageResult = conditionResult 
                                    ? @"pack://application:,,,/Resources/Icons/AppTopbar/close window_180x80.png" 
                                    : @"pack://application:,,,/Resources/Icons/AppTopbar/close window_clicked_180x80.png";
                    LogManager.Debug("BoolToImageConverter::Convert - ShowVideo - {0}", conditionResult ? "Show Video" : "Hide Video");
                    break;
                // The Hover and Press keys keep the same true/false orientation as their base key,
                // so all three images of one button switch together when the flag changes.
                case "ShowVideoHover":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/AppTopbar/close window_hover_180x80.png"
                                    : @"pack://application:,,,/Resources/Icons/AppTopbar/close window_clickedhover_180x80.png";
                    break;
                case "ShowVideoPress":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/AppTopbar/close window_click_180x80.png"
                                    : @"pack://application:,,,/Resources/Icons/AppTopbar/close window_clickedclick_180x80.png";
                    break;

                // In the top-bar microphone keys, true selects files with "clicked" in the name.
                // For example, "AppTopbarMicMutePress" with true gives
                // ".../AppTopbar/mic_mute_clicked_click.png" and with false gives
                // ".../AppTopbar/mic_mute_click.png". These names join their parts with
                // underscores and carry no size suffix.
                case "AppTopbarMicMute":
                    imageResult = conditionResult 
                                    ? @"pack://application:,,,/Resources/Icons/AppTopbar/mic_mute_clicked.png" 
                                    : @"pack://application:,,,/Resources/Icons/AppTopbar/mic_mute.png";
                    break;
                case "AppTopbarMicMuteHover":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/AppTopbar/mic_mute_clicked_hover.png"
                                    : @"pack://application:,,,/Resources/Icons/AppTopbar/mic_mute_hover.png";
                    break;
                case "AppTopbarMicMutePress":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/AppTopbar/mic_mute_clicked_click.png"
                                    : @"pack://application:,,,/Resources/Icons/AppTopbar/mic_mute_click.png";
                    break;

                // This follows the same pattern as the top-bar microphone keys; only the
                // "video_mute" stem of the file names differs.
                case "AppTopbarVideoMute":
                    imageResult = conditionResult 
                                    ? @"pack://application:,,,/Resources/Icons/AppTopbar/video_mute_clicked.png" 
                                    : @"pack://application:,,,/Resources/Icons/AppTopbar/video_mute.png";
                    break;
                case "AppTopbarVideoMuteHover":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/AppTopbar/video_mute_clicked_hover.png"
                                    : @"pack://application:,,,/Resources/Icons/AppTopbar/video_mute_hover.png";
                    break;
                case "AppTopbarVideoMutePress":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/AppTopbar/video_mute_clicked_click.png"
                                    : @"pack://application:,,,/Resources/Icons/AppTopbar/video_mute_click.png";
                    break;

                // This case leaves imageResult null, so the key returns null whatever the flag is.
                case "SendContent":
                    //Nothing is being done here, since there is no change.
                    break;

                // These self-view keys and the ones below write a debug line on each conversion,
                // unlike the top-bar keys above, which write none.
                case "LocalViewHide":
                    imageResult = conditionResult 
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/selfview_mute_clicked.png" 
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/selfview_mute.png";
                    LogManager.Debug("BoolToImageConverter::Convert - LocalViewHide - {0}", conditionResult ? "LocalViewHide on" : "LocalViewHide off");
                    break;
                case "LocalViewHideHover":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/selfview_mute_clicked_hover.png"
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/selfview_mute_hover.png";
                    LogManager.Debug("BoolToImageConverter::Convert - LocalViewHide - {0}", conditionResult ? "LocalViewHide on" : "LocalViewHide off");
                    break;
                case "LocalViewHidePress":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/selfview_mute_clicked_click.png"
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/selfview_mute_clicked.png";
                    LogManager.Debug("BoolToImageConverter::Convert - LocalViewHide - {0}", conditionResult ? "VideoMute on" : "VideoMute off");
                    break;

                // The TalkingToolbar keys from here on use 70x60 files whose names contain a
                // space, and "clicked" joins its suffix with no underscore. For example,
                // "VideoMuteHover" with true gives ".../TalkingToolbar/video
                // mute_clickedhover_70x60.png" and with false gives ".../video
                // mute_hover_70x60.png".
                case "VideoMute":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/video mute_clicked_70x60.png"
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/video mute_70x60.png";//Off
                    LogManager.Debug("BoolToImageConverter::Convert - VideoMute - {0}", conditionResult ? "VideoMute on" : "VideoMute off");
                    break;
                case "VideoMuteHover":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/video mute_clickedhover_70x60.png"
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/video mute_hover_70x60.png";//Off
                    LogManager.Debug("BoolToImageConverter::Convert - VideoMute - {0}", conditionResult ? "VideoMute on" : "VideoMute off");
                    break;
                case "VideoMutePress":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/video mute_clickedclick_70x60.png"
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/video mute_click_70x60.png";//Off
                    LogManager.Debug("BoolToImageConverter::Convert - VideoMute - {0}", conditionResult ? "VideoMute on" : "VideoMute off");
                    break;

                // This group has the same three-key layout as VideoMute with the "mic mute" stem;
                // true again selects the "clicked" files.
                case "MicMute":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/mic mute_clicked_70x60.png"
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/mic mute_70x60.png";// Off
                    LogManager.Debug("BoolToImageConverter::Convert - MicMute - {0}", conditionResult ? "MicMute on" : "MicMute off");
                    break;
                case "MicMuteHover":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/mic mute_clickedhover_70x60.png"
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/mic mute_hover_70x60.png";// Off
                    LogManager.Debug("BoolToImageConverter::Convert - MicMute - {0}", conditionResult ? "MicMute on" : "MicMute off");
                    break;
                case "MicMutePress":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/mic mute_clickedclick_70x60.png"
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/mic mute_click_70x60.png";// Off
                    LogManager.Debug("BoolToImageConverter::Convert - MicMute - {0}", conditionResult ? "MicMute on" : "MicMute off");
                    break;

                // The speaker keys use the "audio mute" stem for their file names, not "speaker".
                case "SpeakerMute":
                    imageResult = conditionResult 
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/audio mute_clicked_70x60.png" 
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/audio mute_70x60.png";//Off
                    LogManager.Debug("BoolToImageConverter::Convert - SpeakerMute - {0}", conditionResult ? "Mute on Speaker" : "Mute off Speaker");
                    break;
                case "SpeakerMuteHover":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/audio mute_clickedhover_70x60.png"
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/audio mute_hover_70x60.png";//Off
                    LogManager.Debug("BoolToImageConverter::Convert - SpeakerMute - {0}", conditionResult ? "Mute on Speaker" : "Mute off Speaker");
                    break;
                case "SpeakerMutePress":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/audio mute_clickedclick_70x60.png"
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/audio mute_click_70x60.png";//Off
                    LogManager.Debug("BoolToImageConverter::Convert - SpeakerMute - {0}", conditionResult ? "Mute on Speaker" : "Mute off Speaker");
                    break;

                // The DTMF, FECC and Content groups keep the same naming: base "_70x60", "_hover",
                // "_click", and "_clicked..." when true.
                case "DTMF":
                    imageResult = conditionResult 
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/dtmf_clicked_70x60.png" 
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/dtmf_70x60.png";//Off
                    LogManager.Debug("BoolToImageConverter::Convert - SpeakerMute - {0}", conditionResult ? "Mute on Speaker" : "Mute off Speaker");
                    break;
                case "DTMFHover":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/dtmf_clickedhover_70x60.png"
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/dtmf_hover_70x60.png";//Off
                    LogManager.Debug("BoolToImageConverter::Convert - SpeakerMute - {0}", conditionResult ? "Mute on Speaker" : "Mute off Speaker");
                    break;
                case "DTMFPress":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/dtmf_clickedclick_70x60.png"
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/dtmf_click_70x60.png";//Off
                    LogManager.Debug("BoolToImageConverter::Convert - SpeakerMute - {0}", conditionResult ? "Mute on Speaker" : "Mute off Speaker");
                    break;

                case "FECC":
                    imageResult = conditionResult 
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/FECC_clicked_70x60.png" 
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/FECC_70x60.png";//Off
                    LogManager.Debug("BoolToImageConverter::Convert - SpeakerMute - {0}", conditionResult ? "Mute on Speaker" : "Mute off Speaker");
                    break;
                case "FECCHover":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/FECC_clickedhover_70x60.png"
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/FECC_hover_70x60.png";//Off
                    LogManager.Debug("BoolToImageConverter::Convert - SpeakerMute - {0}", conditionResult ? "Mute on Speaker" : "Mute off Speaker");
                    break;
                case "FECCPress":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/FECC_clickedclick_70x60.png"
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/FECC_click_70x60.png";//Off
                    LogManager.Debug("BoolToImageConverter::Convert - SpeakerMute - {0}", conditionResult ? "Mute on Speaker" : "Mute off Speaker");
                    break;

                // For example, "ContentPress" with false gives
                // ".../TalkingToolbar/content_click_70x60.png".
                case "Content":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/content_clicked_70x60.png"
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/content_70x60.png";//Off
                    LogManager.Debug("BoolToImageConverter::Convert - SpeakerMute - {0}", conditionResult ? "Mute on Speaker" : "Mute off Speaker");
                    break;
                case "ContentHover":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/content_clickedhover_70x60.png"
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/content_hover_70x60.png";//Off
                    LogManager.Debug("BoolToImageConverter::Convert - SpeakerMute - {0}", conditionResult ? "Mute on Speaker" : "Mute off Speaker");
                    break;
                case "ContentPress":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/content_clickedclick_70x60.png"
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/content_click_70x60.png";//Off
                    LogManager.Debug("BoolToImageConverter::Convert - SpeakerMute - {0}", conditionResult ? "Mute on Speaker" : "Mute off Speaker");
                    break;

                // The settings files follow the underscore style with no size suffix, like the
                // top-bar names: "settings_in_call_clicked_hover.png" rather than "clickedhover".
                case "SettingInCall":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/settings_in_call_clicked.png"
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/settings_in_call.png";
                    LogManager.Debug("BoolToImageConverter::Convert - SpeakerMute - {0}", conditionResult ? "Mute on Speaker" : "Mute off Speaker");
                    break;
                case "SettingInCallHover":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/settings_in_call_clicked_hover.png"
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/settings_in_call_hover.png";
                    LogManager.Debug("BoolToImageConverter::Convert - SpeakerMute - {0}", conditionResult ? "Mute on Speaker" : "Mute off Speaker");
                    break;
                case "SettingInCallPress":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/settings_in_call_clicked_click.png"
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/settings_in_call_click.png";
                    LogManager.Debug("BoolToImageConverter::Convert - SpeakerMute - {0}", conditionResult ? "Mute on Speaker" : "Mute off Speaker");
                    break;

                // The full-screen files also contain a space ("full screen_...") and follow the
                // 70x60 naming of the other TalkingToolbar keys.
                case "FullScreen":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/full screen_clicked_70x60.png"
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/full screen_70x60.png";//Off
                    LogManager.Debug("BoolToImageConverter::Convert - SpeakerMute - {0}", conditionResult ? "Mute on Speaker" : "Mute off Speaker");
                    break;
                case "FullScreenHover":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/full screen_clickedhover_70x60.png"
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/full screen_hover_70x60.png";//Off
                    LogManager.Debug("BoolToImageConverter::Convert - SpeakerMute - {0}", conditionResult ? "Mute on Speaker" : "Mute off Speaker");
                    break;
                case "FullScreenPress":
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/TalkingToolbar/full screen_clickedclick_70x60.png"
                                    : @"pack://application:,,,/Resources/Icons/TalkingToolbar/full screen_click_70x60.png";//Off
                    LogManager.Debug("BoolToImageConverter::Convert - SpeakerMute - {0}", conditionResult ? "Mute on Speaker" : "Mute off Speaker");
                    break;
                // In the dial-pad keys, true selects the plain file and false selects the "_off"
                // file, so true marks the active button. These files sit directly under
                // Resources/Icons, not in a toolbar subfolder.
                case "DialButton": // the default real button state
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/dialpadview_dial_60x60.png"
                                    : @"pack://application:,,,/Resources/Icons/dialpadview_dial_off_60x60.png"; //off
                    LogManager.Debug("BoolToImageConverter::Convert - DialButton - {0}", conditionResult ? "Mute on Speaker" : "Mute off Speaker");
                    break;
                case "RecentButton": // the default real button state
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/dialpadview_recent_60x60.png"
                                    : @"pack://application:,,,/Resources/Icons/dialpadview_recent_off_60x60.png"; //off
                    LogManager.Debug("BoolToImageConverter::Convert - RecentButton - {0}", conditionResult ? "Mute on Speaker" : "Mute off Speaker");
                    break;
                // For example, "PPCIPButton" with false gives
                // ".../Icons/dialpadview_smartpairing_off_60x60.png".
                case "PPCIPButton": // the default real button state
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/dialpadview_smartpairing_60x60.png"
                                    : @"pack://application:,,,/Resources/Icons/dialpadview_smartpairing_off_60x60.png"; //off
                    LogManager.Debug("BoolToImageConverter::Convert - PPCIPButton - {0}", conditionResult ? "Mute on Speaker" : "Mute off Speaker");
                    break;
                case "ContactButton": // the default real button state
                    imageResult = conditionResult
                                    ? @"pack://application:,,,/Resources/Icons/dialpadview_contact_60x60.png"
                                    : @"pack://application:,,,/Resources/Icons/dialpadview_contact_off_60x60.png"; //off
                    LogManager.Debug("BoolToImageConverter::Convert - ContactButton - {0}", conditionResult ? "Mute on Speaker" : "Mute off Speaker");
                    break;

                // Any key not listed above, including the null produced by a non-string parameter,
                // keeps imageResult null.
                default:
                    break;
            }
            // This logs the chosen path after the switch, so every case, including the ones that
            // logged nothing of their own, leaves a trace of its result.
            LogManager.Debug("the new image source is {0}", imageResult);
            LogManager.Debug("TalkingViewToolbar::Convert exit");
            // The result is a path string, not an image object, so the target property that
            // receives it must accept a URI string.
            return imageResult;
        }

        /// <summary>
        /// Converting back always throws, so bindings that use this converter must be OneWay or
        /// OneTime. A TwoWay or OneWayToSource binding would fail as soon as it tried to push a
        /// value back to the source.
        /// </summary>
        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
    #endregion
}
