#pragma warning disable 1591

namespace Zenvafen.Ralvolor.Droid
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues()
		{
			global::Zenvafen.Ralvolor.Bluetooth.Droid.Resource.String.ApplicationName = global::Zenvafen.Ralvolor.Droid.Resource.String.ApplicationName;
			global::Zenvafen.Ralvolor.Bluetooth.Droid.Resource.String.Hello = global::Zenvafen.Ralvolor.Droid.Resource.String.Hello;
			// Left out of the build: HockeyApp, PCLStorage and the Android iTextSharp libraries' own Resource classes are not part of this build (see README).
			// global::HockeyApp.Resource.Color.hockeyapp_background_header = global::Zenvafen.Ralvolor.Droid.Resource.Color.hockeyapp_background_header;
			// global::HockeyApp.Resource.Color.hockeyapp_background_light = global::Zenvafen.Ralvolor.Droid.Resource.Color.hockeyapp_background_light;
			// global::HockeyApp.Resource.Color.hockeyapp_background_white = global::Zenvafen.Ralvolor.Droid.Resource.Color.hockeyapp_background_white;
			// global::HockeyApp.Resource.Color.hockeyapp_button_background = global::Zenvafen.Ralvolor.Droid.Resource.Color.hockeyapp_button_background;
			// global::HockeyApp.Resource.Color.hockeyapp_button_background_pressed = global::Zenvafen.Ralvolor.Droid.Resource.Color.hockeyapp_button_background_pressed;
			// global::HockeyApp.Resource.Color.hockeyapp_button_background_selected = global::Zenvafen.Ralvolor.Droid.Resource.Color.hockeyapp_button_background_selected;
			// global::HockeyApp.Resource.Color.hockeyapp_text_black = global::Zenvafen.Ralvolor.Droid.Resource.Color.hockeyapp_text_black;
			// global::HockeyApp.Resource.Color.hockeyapp_text_light = global::Zenvafen.Ralvolor.Droid.Resource.Color.hockeyapp_text_light;
			// global::HockeyApp.Resource.Color.hockeyapp_text_normal = global::Zenvafen.Ralvolor.Droid.Resource.Color.hockeyapp_text_normal;
			// global::HockeyApp.Resource.Color.hockeyapp_text_white = global::Zenvafen.Ralvolor.Droid.Resource.Color.hockeyapp_text_white;
			// global::HockeyApp.Resource.Drawable.hockeyapp_btn_background = global::Zenvafen.Ralvolor.Droid.Resource.Drawable.hockeyapp_btn_background;
			// global::HockeyApp.Resource.Id.button_add_response = global::Zenvafen.Ralvolor.Droid.Resource.Id.button_add_response;
			// global::HockeyApp.Resource.Id.button_attachment = global::Zenvafen.Ralvolor.Droid.Resource.Id.button_attachment;
			// global::HockeyApp.Resource.Id.button_login = global::Zenvafen.Ralvolor.Droid.Resource.Id.button_login;
			// global::HockeyApp.Resource.Id.button_refresh = global::Zenvafen.Ralvolor.Droid.Resource.Id.button_refresh;
			// global::HockeyApp.Resource.Id.button_send = global::Zenvafen.Ralvolor.Droid.Resource.Id.button_send;
			// global::HockeyApp.Resource.Id.button_update = global::Zenvafen.Ralvolor.Droid.Resource.Id.button_update;
			// global::HockeyApp.Resource.Id.input_email = global::Zenvafen.Ralvolor.Droid.Resource.Id.input_email;
			// global::HockeyApp.Resource.Id.input_message = global::Zenvafen.Ralvolor.Droid.Resource.Id.input_message;
			// global::HockeyApp.Resource.Id.input_name = global::Zenvafen.Ralvolor.Droid.Resource.Id.input_name;
			// global::HockeyApp.Resource.Id.input_password = global::Zenvafen.Ralvolor.Droid.Resource.Id.input_password;
			// global::HockeyApp.Resource.Id.input_subject = global::Zenvafen.Ralvolor.Droid.Resource.Id.input_subject;
			// global::HockeyApp.Resource.Id.label_author = global::Zenvafen.Ralvolor.Droid.Resource.Id.label_author;
			// global::HockeyApp.Resource.Id.label_date = global::Zenvafen.Ralvolor.Droid.Resource.Id.label_date;
			// global::HockeyApp.Resource.Id.label_last_updated = global::Zenvafen.Ralvolor.Droid.Resource.Id.label_last_updated;
			// global::HockeyApp.Resource.Id.label_message = global::Zenvafen.Ralvolor.Droid.Resource.Id.label_message;
			// global::HockeyApp.Resource.Id.label_text = global::Zenvafen.Ralvolor.Droid.Resource.Id.label_text;
			// global::HockeyApp.Resource.Id.label_title = global::Zenvafen.Ralvolor.Droid.Resource.Id.label_title;
			// global::HockeyApp.Resource.Id.label_version = global::Zenvafen.Ralvolor.Droid.Resource.Id.label_version;
			// global::HockeyApp.Resource.Id.list_attachments = global::Zenvafen.Ralvolor.Droid.Resource.Id.list_attachments;
			// global::HockeyApp.Resource.Id.list_feedback_messages = global::Zenvafen.Ralvolor.Droid.Resource.Id.list_feedback_messages;
			// global::HockeyApp.Resource.Id.text_headline = global::Zenvafen.Ralvolor.Droid.Resource.Id.text_headline;
			// global::HockeyApp.Resource.Id.view_header = global::Zenvafen.Ralvolor.Droid.Resource.Id.view_header;
			// global::HockeyApp.Resource.Id.web_update_details = global::Zenvafen.Ralvolor.Droid.Resource.Id.web_update_details;
			// global::HockeyApp.Resource.Id.wrapper_attachments = global::Zenvafen.Ralvolor.Droid.Resource.Id.wrapper_attachments;
			// global::HockeyApp.Resource.Id.wrapper_feedback = global::Zenvafen.Ralvolor.Droid.Resource.Id.wrapper_feedback;
			// global::HockeyApp.Resource.Id.wrapper_feedback_scroll = global::Zenvafen.Ralvolor.Droid.Resource.Id.wrapper_feedback_scroll;
			// global::HockeyApp.Resource.Id.wrapper_messages = global::Zenvafen.Ralvolor.Droid.Resource.Id.wrapper_messages;
			// global::HockeyApp.Resource.Id.wrapper_messages_buttons = global::Zenvafen.Ralvolor.Droid.Resource.Id.wrapper_messages_buttons;
			// global::HockeyApp.Resource.Layout.hockeyapp_activity_expiry_info = global::Zenvafen.Ralvolor.Droid.Resource.Layout.hockeyapp_activity_expiry_info;
			// global::HockeyApp.Resource.Layout.hockeyapp_activity_feedback = global::Zenvafen.Ralvolor.Droid.Resource.Layout.hockeyapp_activity_feedback;
			// global::HockeyApp.Resource.Layout.hockeyapp_activity_login = global::Zenvafen.Ralvolor.Droid.Resource.Layout.hockeyapp_activity_login;
			// global::HockeyApp.Resource.Layout.hockeyapp_activity_update = global::Zenvafen.Ralvolor.Droid.Resource.Layout.hockeyapp_activity_update;
			// global::HockeyApp.Resource.Layout.hockeyapp_fragment_update = global::Zenvafen.Ralvolor.Droid.Resource.Layout.hockeyapp_fragment_update;
			// global::HockeyApp.Resource.Layout.hockeyapp_view_feedback_message = global::Zenvafen.Ralvolor.Droid.Resource.Layout.hockeyapp_view_feedback_message;
			// global::HockeyApp.Resource.String.hockeyapp_crash_dialog_app_name_fallback = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_crash_dialog_app_name_fallback;
			// global::HockeyApp.Resource.String.hockeyapp_crash_dialog_message = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_crash_dialog_message;
			// global::HockeyApp.Resource.String.hockeyapp_crash_dialog_negative_button = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_crash_dialog_negative_button;
			// global::HockeyApp.Resource.String.hockeyapp_crash_dialog_neutral_button = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_crash_dialog_neutral_button;
			// global::HockeyApp.Resource.String.hockeyapp_crash_dialog_positive_button = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_crash_dialog_positive_button;
			// global::HockeyApp.Resource.String.hockeyapp_crash_dialog_title = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_crash_dialog_title;
			// global::HockeyApp.Resource.String.hockeyapp_dialog_error_message = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_dialog_error_message;
			// global::HockeyApp.Resource.String.hockeyapp_dialog_error_title = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_dialog_error_title;
			// global::HockeyApp.Resource.String.hockeyapp_dialog_negative_button = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_dialog_negative_button;
			// global::HockeyApp.Resource.String.hockeyapp_dialog_positive_button = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_dialog_positive_button;
			// global::HockeyApp.Resource.String.hockeyapp_download_failed_dialog_message = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_download_failed_dialog_message;
			// global::HockeyApp.Resource.String.hockeyapp_download_failed_dialog_negative_button = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_download_failed_dialog_negative_button;
			// global::HockeyApp.Resource.String.hockeyapp_download_failed_dialog_positive_button = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_download_failed_dialog_positive_button;
			// global::HockeyApp.Resource.String.hockeyapp_download_failed_dialog_title = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_download_failed_dialog_title;
			// global::HockeyApp.Resource.String.hockeyapp_error_no_network_message = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_error_no_network_message;
			// global::HockeyApp.Resource.String.hockeyapp_expiry_info_text = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_expiry_info_text;
			// global::HockeyApp.Resource.String.hockeyapp_expiry_info_title = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_expiry_info_title;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_attach_file = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_attach_file;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_attach_picture = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_attach_picture;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_attachment_button_text = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_attachment_button_text;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_attachment_error = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_attachment_error;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_attachment_loading = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_attachment_loading;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_email_hint = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_email_hint;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_failed_text = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_failed_text;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_failed_title = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_failed_title;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_fetching_feedback_text = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_fetching_feedback_text;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_generic_error = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_generic_error;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_last_updated_text = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_last_updated_text;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_max_attachments_allowed = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_max_attachments_allowed;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_message_hint = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_message_hint;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_name_hint = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_name_hint;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_refresh_button_text = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_refresh_button_text;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_response_button_text = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_response_button_text;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_select_file = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_select_file;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_select_picture = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_select_picture;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_send_button_text = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_send_button_text;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_send_generic_error = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_send_generic_error;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_send_network_error = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_send_network_error;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_sending_feedback_text = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_sending_feedback_text;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_subject_hint = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_subject_hint;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_title = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_title;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_validate_email_empty = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_validate_email_empty;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_validate_email_error = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_validate_email_error;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_validate_name_error = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_validate_name_error;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_validate_subject_error = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_validate_subject_error;
			// global::HockeyApp.Resource.String.hockeyapp_feedback_validate_text_error = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_feedback_validate_text_error;
			// global::HockeyApp.Resource.String.hockeyapp_login_email_hint = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_login_email_hint;
			// global::HockeyApp.Resource.String.hockeyapp_login_headline_text = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_login_headline_text;
			// global::HockeyApp.Resource.String.hockeyapp_login_headline_text_email_only = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_login_headline_text_email_only;
			// global::HockeyApp.Resource.String.hockeyapp_login_login_button_text = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_login_login_button_text;
			// global::HockeyApp.Resource.String.hockeyapp_login_missing_credentials_toast = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_login_missing_credentials_toast;
			// global::HockeyApp.Resource.String.hockeyapp_login_password_hint = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_login_password_hint;
			// global::HockeyApp.Resource.String.hockeyapp_paint_dialog_message = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_paint_dialog_message;
			// global::HockeyApp.Resource.String.hockeyapp_paint_dialog_negative_button = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_paint_dialog_negative_button;
			// global::HockeyApp.Resource.String.hockeyapp_paint_dialog_neutral_button = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_paint_dialog_neutral_button;
			// global::HockeyApp.Resource.String.hockeyapp_paint_dialog_positive_button = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_paint_dialog_positive_button;
			// global::HockeyApp.Resource.String.hockeyapp_paint_indicator_toast = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_paint_indicator_toast;
			// global::HockeyApp.Resource.String.hockeyapp_paint_menu_clear = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_paint_menu_clear;
			// global::HockeyApp.Resource.String.hockeyapp_paint_menu_save = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_paint_menu_save;
			// global::HockeyApp.Resource.String.hockeyapp_paint_menu_undo = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_paint_menu_undo;
			// global::HockeyApp.Resource.String.hockeyapp_permission_dialog_negative_button = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_permission_dialog_negative_button;
			// global::HockeyApp.Resource.String.hockeyapp_permission_dialog_positive_button = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_permission_dialog_positive_button;
			// global::HockeyApp.Resource.String.hockeyapp_permission_update_message = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_permission_update_message;
			// global::HockeyApp.Resource.String.hockeyapp_permission_update_title = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_permission_update_title;
			// global::HockeyApp.Resource.String.hockeyapp_update_button = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_update_button;
			// global::HockeyApp.Resource.String.hockeyapp_update_dialog_message = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_update_dialog_message;
			// global::HockeyApp.Resource.String.hockeyapp_update_dialog_negative_button = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_update_dialog_negative_button;
			// global::HockeyApp.Resource.String.hockeyapp_update_dialog_positive_button = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_update_dialog_positive_button;
			// global::HockeyApp.Resource.String.hockeyapp_update_dialog_title = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_update_dialog_title;
			// global::HockeyApp.Resource.String.hockeyapp_update_mandatory_toast = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_update_mandatory_toast;
			// global::HockeyApp.Resource.String.hockeyapp_update_version_details_label = global::Zenvafen.Ralvolor.Droid.Resource.String.hockeyapp_update_version_details_label;
			// global::HockeyApp.Resource.String.library_name = global::Zenvafen.Ralvolor.Droid.Resource.String.library_name;
			// global::HockeyApp.Resource.Style.HockeyApp_ButtonStyle = global::Zenvafen.Ralvolor.Droid.Resource.Style.HockeyApp_ButtonStyle;
			// global::HockeyApp.Resource.Style.HockeyApp_EditTextStyle = global::Zenvafen.Ralvolor.Droid.Resource.Style.HockeyApp_EditTextStyle;
			// global::HockeyApp.Resource.Style.HockeyApp_SingleLineInputStyle = global::Zenvafen.Ralvolor.Droid.Resource.Style.HockeyApp_SingleLineInputStyle;
			// global::iTextSharpLGPLMonoForAndroid.Resource.String.library_name = global::Zenvafen.Ralvolor.Droid.Resource.String.library_name;
			// global::PCLStorage.Resource.String.ApplicationName = global::Zenvafen.Ralvolor.Droid.Resource.String.ApplicationName;
			// global::PCLStorage.Resource.String.Hello = global::Zenvafen.Ralvolor.Droid.Resource.String.Hello;
			// global::XamiTextSharpLGPL.Droid.Resource.String.library_name = global::Zenvafen.Ralvolor.Droid.Resource.String.library_name;
		}
		
		public class Animation
		{
			
			// aapt resource value: 0x7f040000
			public const int fade_out = 2130968576;
			
			static Animation()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation()
			{
			}
		}
		
		public class Attribute
		{
			
			// aapt resource value: 0x7f010005
			public const int MvxBind = 2130771973;
			
			// aapt resource value: 0x7f010009
			public const int MvxDropDownItemTemplate = 2130771977;
			
			// aapt resource value: 0x7f010008
			public const int MvxItemTemplate = 2130771976;
			
			// aapt resource value: 0x7f010006
			public const int MvxLang = 2130771974;
			
			// aapt resource value: 0x7f01000a
			public const int MvxSource = 2130771978;
			
			// aapt resource value: 0x7f010007
			public const int MvxTemplate = 2130771975;
			
			// aapt resource value: 0x7f01000f
			public const int centered = 2130771983;
			
			// aapt resource value: 0x7f010010
			public const int fillColor = 2130771984;
			
			// aapt resource value: 0x7f010004
			public const int isSelectedOnlyOne = 2130771972;
			
			// aapt resource value: 0x7f010000
			public const int layoutManager = 2130771968;
			
			// aapt resource value: 0x7f010012
			public const int orientation = 2130771986;
			
			// aapt resource value: 0x7f010011
			public const int pageColor = 2130771985;
			
			// aapt resource value: 0x7f010013
			public const int radius = 2130771987;
			
			// aapt resource value: 0x7f010002
			public const int reverseLayout = 2130771970;
			
			// aapt resource value: 0x7f010014
			public const int snap = 2130771988;
			
			// aapt resource value: 0x7f010001
			public const int spanCount = 2130771969;
			
			// aapt resource value: 0x7f010003
			public const int stackFromEnd = 2130771971;
			
			// aapt resource value: 0x7f010015
			public const int strokeColor = 2130771989;
			
			// aapt resource value: 0x7f010016
			public const int strokeWidth = 2130771990;
			
			// aapt resource value: 0x7f01000b
			public const int vpiCirclePageIndicatorStyle = 2130771979;
			
			// aapt resource value: 0x7f01000d
			public const int vpiTabPageIndicatorStyle = 2130771981;
			
			// aapt resource value: 0x7f01000e
			public const int vpiTabTextStyle = 2130771982;
			
			// aapt resource value: 0x7f01000c
			public const int vpiTitlePageIndicatorStyle = 2130771980;
			
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute()
			{
			}
		}
		
		public class Boolean
		{
			
			// aapt resource value: 0x7f0b0000
			public const int default_circle_indicator_centered = 2131427328;
			
			// aapt resource value: 0x7f0b0001
			public const int default_circle_indicator_snap = 2131427329;
			
			static Boolean()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Boolean()
			{
			}
		}
		
		public class Color
		{
			
			// aapt resource value: 0x7f0a001d
			public const int ActiveColor = 2131361821;
			
			// aapt resource value: 0x7f0a000a
			public const int BlueBackdroundColor = 2131361802;
			
			// aapt resource value: 0x7f0a001c
			public const int BothActiveColor = 2131361820;
			
			// aapt resource value: 0x7f0a0019
			public const int BrightBlueFontColor = 2131361817;
			
			// aapt resource value: 0x7f0a0010
			public const int ButtonBlueBackgroundColor = 2131361808;
			
			// aapt resource value: 0x7f0a0011
			public const int ButtonGreyBackgroundColor = 2131361809;
			
			// aapt resource value: 0x7f0a0036
			public const int CircleIndicatorBackgroundColor = 2131361846;
			
			// aapt resource value: 0x7f0a0035
			public const int CircleIndicatorFillColor = 2131361845;
			
			// aapt resource value: 0x7f0a0037
			public const int DarkFontColor = 2131361847;
			
			// aapt resource value: 0x7f0a000e
			public const int DarkGrayBackgroundColor = 2131361806;
			
			// aapt resource value: 0x7f0a0016
			public const int DarkGreyFontColor = 2131361814;
			
			// aapt resource value: 0x7f0a0030
			public const int DarkGreyFontColorForGraph = 2131361840;
			
			// aapt resource value: 0x7f0a0018
			public const int DarkPinkFontColor = 2131361816;
			
			// aapt resource value: 0x7f0a001f
			public const int DisableColor = 2131361823;
			
			// aapt resource value: 0x7f0a000c
			public const int GrayBackgroundColor = 2131361804;
			
			// aapt resource value: 0x7f0a0014
			public const int GreyFontColor = 2131361812;
			
			// aapt resource value: 0x7f0a0032
			public const int HandLeftTextColor = 2131361842;
			
			// aapt resource value: 0x7f0a0031
			public const int HandRightTextColor = 2131361841;
			
			// aapt resource value: 0x7f0a001e
			public const int InactiveColor = 2131361822;
			
			// aapt resource value: 0x7f0a0025
			public const int L1 = 2131361829;
			
			// aapt resource value: 0x7f0a0026
			public const int L2 = 2131361830;
			
			// aapt resource value: 0x7f0a0027
			public const int L3 = 2131361831;
			
			// aapt resource value: 0x7f0a0028
			public const int LAvg = 2131361832;
			
			// aapt resource value: 0x7f0a000d
			public const int LightGrayBackgroundColor = 2131361805;
			
			// aapt resource value: 0x7f0a0013
			public const int LightGreyFontColor = 2131361811;
			
			// aapt resource value: 0x7f0a001b
			public const int LowBatteryColor = 2131361819;
			
			// aapt resource value: 0x7f0a002d
			public const int NotTest1 = 2131361837;
			
			// aapt resource value: 0x7f0a002e
			public const int NotTest2 = 2131361838;
			
			// aapt resource value: 0x7f0a002f
			public const int NotTest3 = 2131361839;
			
			// aapt resource value: 0x7f0a0034
			public const int Overlay = 2131361844;
			
			// aapt resource value: 0x7f0a0033
			public const int PUTextColor = 2131361843;
			
			// aapt resource value: 0x7f0a0015
			public const int PaleGreyFontColor = 2131361813;
			
			// aapt resource value: 0x7f0a001a
			public const int ParameterTextColor = 2131361818;
			
			// aapt resource value: 0x7f0a0017
			public const int PinkFontColor = 2131361815;
			
			// aapt resource value: 0x7f0a0029
			public const int R1 = 2131361833;
			
			// aapt resource value: 0x7f0a002a
			public const int R2 = 2131361834;
			
			// aapt resource value: 0x7f0a002b
			public const int R3 = 2131361835;
			
			// aapt resource value: 0x7f0a002c
			public const int RAvg = 2131361836;
			
			// aapt resource value: 0x7f0a000f
			public const int SeparationLine = 2131361807;
			
			// aapt resource value: 0x7f0a0038
			public const int TPActiveColor = 2131361848;
			
			// aapt resource value: 0x7f0a0039
			public const int TPInactiveColor = 2131361849;
			
			// aapt resource value: 0x7f0a0022
			public const int TSBackgroundLine = 2131361826;
			
			// aapt resource value: 0x7f0a0024
			public const int TSMainLine = 2131361828;
			
			// aapt resource value: 0x7f0a0023
			public const int TSOldLine = 2131361827;
			
			// aapt resource value: 0x7f0a0021
			public const int TSSeparationLine = 2131361825;
			
			// aapt resource value: 0x7f0a0020
			public const int UnitTextColor = 2131361824;
			
			// aapt resource value: 0x7f0a003c
			public const int UploadFileNameText = 2131361852;
			
			// aapt resource value: 0x7f0a003b
			public const int UploadHintText = 2131361851;
			
			// aapt resource value: 0x7f0a003d
			public const int UploadInputText = 2131361853;
			
			// aapt resource value: 0x7f0a003a
			public const int UploadLableText = 2131361850;
			
			// aapt resource value: 0x7f0a000b
			public const int WhiteBackgroundColor = 2131361803;
			
			// aapt resource value: 0x7f0a0012
			public const int WhiteFontColor = 2131361810;
			
			// aapt resource value: 0x7f0a0000
			public const int hockeyapp_background_header = 2131361792;
			
			// aapt resource value: 0x7f0a0001
			public const int hockeyapp_background_light = 2131361793;
			
			// aapt resource value: 0x7f0a0002
			public const int hockeyapp_background_white = 2131361794;
			
			// aapt resource value: 0x7f0a0003
			public const int hockeyapp_button_background = 2131361795;
			
			// aapt resource value: 0x7f0a0004
			public const int hockeyapp_button_background_pressed = 2131361796;
			
			// aapt resource value: 0x7f0a0005
			public const int hockeyapp_button_background_selected = 2131361797;
			
			// aapt resource value: 0x7f0a0006
			public const int hockeyapp_text_black = 2131361798;
			
			// aapt resource value: 0x7f0a0007
			public const int hockeyapp_text_light = 2131361799;
			
			// aapt resource value: 0x7f0a0008
			public const int hockeyapp_text_normal = 2131361800;
			
			// aapt resource value: 0x7f0a0009
			public const int hockeyapp_text_white = 2131361801;
			
			// aapt resource value: 0x7f0a003e
			public const int vpi__background_holo_dark = 2131361854;
			
			// aapt resource value: 0x7f0a003f
			public const int vpi__background_holo_light = 2131361855;
			
			// aapt resource value: 0x7f0a0042
			public const int vpi__bright_foreground_disabled_holo_dark = 2131361858;
			
			// aapt resource value: 0x7f0a0043
			public const int vpi__bright_foreground_disabled_holo_light = 2131361859;
			
			// aapt resource value: 0x7f0a0040
			public const int vpi__bright_foreground_holo_dark = 2131361856;
			
			// aapt resource value: 0x7f0a0041
			public const int vpi__bright_foreground_holo_light = 2131361857;
			
			// aapt resource value: 0x7f0a0044
			public const int vpi__bright_foreground_inverse_holo_dark = 2131361860;
			
			// aapt resource value: 0x7f0a0045
			public const int vpi__bright_foreground_inverse_holo_light = 2131361861;
			
			// aapt resource value: 0x7f0a0046
			public const int default_circle_indicator_fill_color = 2131361862;
			
			// aapt resource value: 0x7f0a0047
			public const int default_circle_indicator_page_color = 2131361863;
			
			// aapt resource value: 0x7f0a0048
			public const int default_circle_indicator_stroke_color = 2131361864;
			
			// aapt resource value: 0x7f0a0049
			public const int active_color = 2131361865;
			
			// aapt resource value: 0x7f0a004a
			public const int both_active_color = 2131361866;
			
			// aapt resource value: 0x7f0a004b
			public const int bright_blue_font_color = 2131361867;
			
			// aapt resource value: 0x7f0a004c
			public const int button_blue_background_color = 2131361868;
			
			// aapt resource value: 0x7f0a004d
			public const int button_grey_background_color = 2131361869;
			
			// aapt resource value: 0x7f0a004e
			public const int dark_grey_font_color = 2131361870;
			
			// aapt resource value: 0x7f0a004f
			public const int dark_grey_font_color_for_graph = 2131361871;
			
			// aapt resource value: 0x7f0a0050
			public const int dark_pink_font_color = 2131361872;
			
			// aapt resource value: 0x7f0a0051
			public const int disable_color = 2131361873;
			
			// aapt resource value: 0x7f0a0052
			public const int firmness_left_color = 2131361874;
			
			// aapt resource value: 0x7f0a0053
			public const int firmness_right_color = 2131361875;
			
			// aapt resource value: 0x7f0a0054
			public const int grey_font_color = 2131361876;
			
			// aapt resource value: 0x7f0a0055
			public const int inactive_color = 2131361877;
			
			// aapt resource value: 0x7f0a0056
			public const int l1 = 2131361878;
			
			// aapt resource value: 0x7f0a0057
			public const int l2 = 2131361879;
			
			// aapt resource value: 0x7f0a0058
			public const int l3 = 2131361880;
			
			// aapt resource value: 0x7f0a0059
			public const int l_avg = 2131361881;
			
			// aapt resource value: 0x7f0a005a
			public const int light_grey_font_color = 2131361882;
			
			// aapt resource value: 0x7f0a005b
			public const int low_battery_color = 2131361883;
			
			// aapt resource value: 0x7f0a005c
			public const int not_test1 = 2131361884;
			
			// aapt resource value: 0x7f0a005d
			public const int not_test2 = 2131361885;
			
			// aapt resource value: 0x7f0a005e
			public const int not_test3 = 2131361886;
			
			// aapt resource value: 0x7f0a005f
			public const int r1 = 2131361887;
			
			// aapt resource value: 0x7f0a0060
			public const int r2 = 2131361888;
			
			// aapt resource value: 0x7f0a0061
			public const int r3 = 2131361889;
			
			// aapt resource value: 0x7f0a0062
			public const int r_avg = 2131361890;
			
			// aapt resource value: 0x7f0a0063
			public const int tp_active_color = 2131361891;
			
			// aapt resource value: 0x7f0a0064
			public const int tp_inactive_color = 2131361892;
			
			// aapt resource value: 0x7f0a0065
			public const int ts_background_line = 2131361893;
			
			// aapt resource value: 0x7f0a0066
			public const int ts_main_line = 2131361894;
			
			// aapt resource value: 0x7f0a0067
			public const int ts_old_line = 2131361895;
			
			// aapt resource value: 0x7f0a0068
			public const int warning_txt = 2131361896;
			
			// aapt resource value: 0x7f0a0069
			public const int white_background_color = 2131361897;
			
			// aapt resource value: 0x7f0a006a
			public const int white_font_color = 2131361898;
			
			static Color()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color()
			{
			}
		}
		
		public class Dimension
		{
			
			// aapt resource value: 0x7f06001e
			public const int AboutButtonWidth = 2131099678;
			
			// aapt resource value: 0x7f060028
			public const int AboutInfoMargin = 2131099688;
			
			// aapt resource value: 0x7f06000d
			public const int BatteryIcoHeight = 2131099661;
			
			// aapt resource value: 0x7f06000e
			public const int BatteryIconWidth = 2131099662;
			
			// aapt resource value: 0x7f060013
			public const int BigContentPadding = 2131099667;
			
			// aapt resource value: 0x7f060005
			public const int BigTextSize = 2131099653;
			
			// aapt resource value: 0x7f060006
			public const int BiggestTextSize = 2131099654;
			
			// aapt resource value: 0x7f060007
			public const int ButtonHeight = 2131099655;
			
			// aapt resource value: 0x7f06001d
			public const int ButtonMarginTopAndBottom = 2131099677;
			
			// aapt resource value: 0x7f060008
			public const int ContentPadding = 2131099656;
			
			// aapt resource value: 0x7f060019
			public const int DeviceListPadding = 2131099673;
			
			// aapt resource value: 0x7f06002c
			public const int DeviderLineHeight = 2131099692;
			
			// aapt resource value: 0x7f06001a
			public const int RalvolorDeviceItemHeight = 2131099674;
			
			// aapt resource value: 0x7f06001c
			public const int RalvolorNameMarginLeft = 2131099676;
			
			// aapt resource value: 0x7f06002e
			public const int FirstFramMargin = 2131099694;
			
			// aapt resource value: 0x7f060010
			public const int FooterPadding = 2131099664;
			
			// aapt resource value: 0x7f060012
			public const int HeaderHeight = 2131099666;
			
			// aapt resource value: 0x7f060016
			public const int HeaderMarginBottom = 2131099670;
			
			// aapt resource value: 0x7f060015
			public const int HeaderMarginLeft = 2131099669;
			
			// aapt resource value: 0x7f060014
			public const int HeaderMarginTop = 2131099668;
			
			// aapt resource value: 0x7f06000b
			public const int HeaderPadding = 2131099659;
			
			// aapt resource value: 0x7f06000f
			public const int HeaderPaddingBottom = 2131099663;
			
			// aapt resource value: 0x7f060011
			public const int HorizontalFooterPadding = 2131099665;
			
			// aapt resource value: 0x7f060025
			public const int IconHeight = 2131099685;
			
			// aapt resource value: 0x7f060004
			public const int LargeTextSize = 2131099652;
			
			// aapt resource value: 0x7f06000c
			public const int LogoHeight = 2131099660;
			
			// aapt resource value: 0x7f060003
			public const int MediumTextSize = 2131099651;
			
			// aapt resource value: 0x7f060017
			public const int NewHeaderHeight = 2131099671;
			
			// aapt resource value: 0x7f06002d
			public const int NotificationWidth = 2131099693;
			
			// aapt resource value: 0x7f060018
			public const int PaddingTopConnectionModeTitle = 2131099672;
			
			// aapt resource value: 0x7f060022
			public const int ParameterItemHeight = 2131099682;
			
			// aapt resource value: 0x7f06002a
			public const int PopupButtonMarginLeftRight = 2131099690;
			
			// aapt resource value: 0x7f060029
			public const int PopupPadding = 2131099689;
			
			// aapt resource value: 0x7f06002b
			public const int PopupSmallButtonMargin = 2131099691;
			
			// aapt resource value: 0x7f06001b
			public const int SelectorWidth = 2131099675;
			
			// aapt resource value: 0x7f060009
			public const int SmallContentPadding = 2131099657;
			
			// aapt resource value: 0x7f060002
			public const int SmallTextSize = 2131099650;
			
			// aapt resource value: 0x7f060001
			public const int SmallestTextSize = 2131099649;
			
			// aapt resource value: 0x7f06001f
			public const int TPFooterPadding = 2131099679;
			
			// aapt resource value: 0x7f060023
			public const int TPHeaderHeight = 2131099683;
			
			// aapt resource value: 0x7f060020
			public const int TPItemPaddingHorizontal = 2131099680;
			
			// aapt resource value: 0x7f060021
			public const int TPItemPaddingVertical = 2131099681;
			
			// aapt resource value: 0x7f06000a
			public const int TPPadding = 2131099658;
			
			// aapt resource value: 0x7f060024
			public const int TSGraphHeight = 2131099684;
			
			// aapt resource value: 0x7f060026
			public const int TSItemHeight = 2131099686;
			
			// aapt resource value: 0x7f060027
			public const int TSItemListHeight = 2131099687;
			
			// aapt resource value: 0x7f06002f
			public const int default_circle_indicator_radius = 2131099695;
			
			// aapt resource value: 0x7f060030
			public const int default_circle_indicator_stroke_width = 2131099696;
			
			// aapt resource value: 0x7f060000
			public const int item_touch_helper_max_drag_scroll_per_frame = 2131099648;
			
			// aapt resource value: 0x7f060031
			public const int size_padding_normal = 2131099697;
			
			// aapt resource value: 0x7f060032
			public const int size_text_normal = 2131099698;
			
			static Dimension()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension()
			{
			}
		}
		
		public class Drawable
		{
			
			// aapt resource value: 0x7f020000
			public const int alternative_actived = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int alternative_disable = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int bt0 = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int bt10 = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int bt100 = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int bt19 = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int bt20 = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int bt30 = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int bt40 = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int bt50 = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int bt60 = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int bt70 = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int bt80 = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int bt90 = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int button_all_test_one_hand = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int button_background_blue = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int button_background_gray = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int button_background_pink = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int button_background_white = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int button_border_background_blue = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int button_border_white = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int button_left_hand = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int button_one_other_each_other = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int button_right_hand = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int circle = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int consecutive_actived = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int consecutive_disable = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int dont = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int edittext_border_black = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int edittext_border_gray = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int empty_image = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int fob_logo = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int hockeyapp_btn_background = 2130837536;
			
			// aapt resource value: 0x7f020021
			public const int icon = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int icon_left_hand = 2130837538;
			
			// aapt resource value: 0x7f020023
			public const int icon_right_hand = 2130837539;
			
			// aapt resource value: 0x7f020024
			public const int instr1 = 2130837540;
			
			// aapt resource value: 0x7f020025
			public const int instr10 = 2130837541;
			
			// aapt resource value: 0x7f020026
			public const int instr2 = 2130837542;
			
			// aapt resource value: 0x7f020027
			public const int instr3 = 2130837543;
			
			// aapt resource value: 0x7f020028
			public const int instr4 = 2130837544;
			
			// aapt resource value: 0x7f020029
			public const int instr5 = 2130837545;
			
			// aapt resource value: 0x7f02002a
			public const int instr6 = 2130837546;
			
			// aapt resource value: 0x7f02002b
			public const int instr7 = 2130837547;
			
			// aapt resource value: 0x7f02002c
			public const int instr8 = 2130837548;
			
			// aapt resource value: 0x7f02002d
			public const int instr9 = 2130837549;
			
			// aapt resource value: 0x7f02002e
			public const int left_hand_actived = 2130837550;
			
			// aapt resource value: 0x7f02002f
			public const int left_hand_disable = 2130837551;
			
			// aapt resource value: 0x7f020030
			public const int lefthand_active = 2130837552;
			
			// aapt resource value: 0x7f020031
			public const int lefthand_actived = 2130837553;
			
			// aapt resource value: 0x7f020032
			public const int lefthand_unactived = 2130837554;
			
			// aapt resource value: 0x7f020033
			public const int logo = 2130837555;
			
			// aapt resource value: 0x7f020034
			public const int logo_about_screen = 2130837556;
			
			// aapt resource value: 0x7f020035
			public const int logo_black = 2130837557;
			
			// aapt resource value: 0x7f020036
			public const int progress = 2130837558;
			
			// aapt resource value: 0x7f020037
			public const int right_hand_active = 2130837559;
			
			// aapt resource value: 0x7f020038
			public const int right_hand_disable = 2130837560;
			
			// aapt resource value: 0x7f020039
			public const int righthand_actived = 2130837561;
			
			// aapt resource value: 0x7f02003a
			public const int righthand_unactived = 2130837562;
			
			// aapt resource value: 0x7f02003b
			public const int roundedEdittext = 2130837563;
			
			// aapt resource value: 0x7f02003c
			public const int shadow = 2130837564;
			
			// aapt resource value: 0x7f02003d
			public const int speaker = 2130837565;
			
			// aapt resource value: 0x7f02003e
			public const int splash = 2130837566;
			
			// aapt resource value: 0x7f02003f
			public const int switch_both_left_active = 2130837567;
			
			// aapt resource value: 0x7f020040
			public const int switch_both_right_active = 2130837568;
			
			// aapt resource value: 0x7f020041
			public const int switch_left_active = 2130837569;
			
			// aapt resource value: 0x7f020042
			public const int switch_left_disable = 2130837570;
			
			// aapt resource value: 0x7f020043
			public const int switch_left_inactive = 2130837571;
			
			// aapt resource value: 0x7f020044
			public const int switch_right_active = 2130837572;
			
			// aapt resource value: 0x7f020045
			public const int switch_right_disable = 2130837573;
			
			// aapt resource value: 0x7f020046
			public const int switch_right_inactive = 2130837574;
			
			// aapt resource value: 0x7f020047
			public const int XSplashImage = 2130837575;
			
			// aapt resource value: 0x7f020048
			public const int TargetValue = 2130837576;
			
			// aapt resource value: 0x7f020049
			public const int TargetValueNotEmpty = 2130837577;
			
			// aapt resource value: 0x7f02004a
			public const int ToggleSwitchLeftStateActive = 2130837578;
			
			// aapt resource value: 0x7f02004b
			public const int ToggleSwitchLeftStateDefault = 2130837579;
			
			// aapt resource value: 0x7f02004c
			public const int ToggleSwitchLeftStateDisabled = 2130837580;
			
			// aapt resource value: 0x7f02004d
			public const int ToggleSwitchLeftStateInactive = 2130837581;
			
			// aapt resource value: 0x7f02004e
			public const int ToggleSwitchRightStateActive = 2130837582;
			
			// aapt resource value: 0x7f02004f
			public const int ToggleSwitchRightStateDefault = 2130837583;
			
			// aapt resource value: 0x7f020050
			public const int ToggleSwitchRightStateDisabled = 2130837584;
			
			// aapt resource value: 0x7f020051
			public const int ToggleSwitchRightStateInactive = 2130837585;
			
			// aapt resource value: 0x7f020052
			public const int left_hand_left_normal = 2130837586;
			
			// aapt resource value: 0x7f020053
			public const int left_hand_left_selected = 2130837587;
			
			// aapt resource value: 0x7f020054
			public const int left_hand_sel = 2130837588;
			
			// aapt resource value: 0x7f020055
			public const int left_hand_smallsel = 2130837589;
			
			// aapt resource value: 0x7f020056
			public const int left_hand_smallunsel = 2130837590;
			
			// aapt resource value: 0x7f020057
			public const int left_hand_unsel = 2130837591;
			
			// aapt resource value: 0x7f020058
			public const int modal_popup_alert = 2130837592;
			
			// aapt resource value: 0x7f020059
			public const int nav_item_bg_color = 2130837593;
			
			// aapt resource value: 0x7f02005a
			public const int nav_item_bg_color_active = 2130837594;
			
			// aapt resource value: 0x7f02005b
			public const int right_hand_right_normal = 2130837595;
			
			// aapt resource value: 0x7f02005c
			public const int right_hand_right_selected = 2130837596;
			
			// aapt resource value: 0x7f02005d
			public const int right_hand_sel = 2130837597;
			
			// aapt resource value: 0x7f02005e
			public const int right_hand_smallsel = 2130837598;
			
			// aapt resource value: 0x7f02005f
			public const int right_hand_smallunsel = 2130837599;
			
			// aapt resource value: 0x7f020060
			public const int right_hand_unsel = 2130837600;
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
		
		public class Id
		{
			
			// aapt resource value: 0x7f070013
			public const int FOBStartUp = 2131165203;
			
			// aapt resource value: 0x7f070003
			public const int MvxBindingTagUnique = 2131165187;
			
			// aapt resource value: 0x7f07005f
			public const int aboutButton = 2131165279;
			
			// aapt resource value: 0x7f070008
			public const int aboutText = 2131165192;
			
			// aapt resource value: 0x7f07001a
			public const int availableDevicesHeader = 2131165210;
			
			// aapt resource value: 0x7f070092
			public const int averageHint = 2131165330;
			
			// aapt resource value: 0x7f070086
			public const int avgLineGraph = 2131165318;
			
			// aapt resource value: 0x7f070079
			public const int batteryLayout = 2131165305;
			
			// aapt resource value: 0x7f07004a
			public const int birthDatePicker = 2131165258;
			
			// aapt resource value: 0x7f07005d
			public const int btAgree = 2131165277;
			
			// aapt resource value: 0x7f070068
			public const int btAlternative = 2131165288;
			
			// aapt resource value: 0x7f070088
			public const int btAvg = 2131165320;
			
			// aapt resource value: 0x7f07003e
			public const int btClose = 2131165246;
			
			// aapt resource value: 0x7f07006c
			public const int btConsecutive = 2131165292;
			
			// aapt resource value: 0x7f070071
			public const int btLeftHand = 2131165297;
			
			// aapt resource value: 0x7f070072
			public const int btRightHand = 2131165298;
			
			// aapt resource value: 0x7f070087
			public const int btTests = 2131165319;
			
			// aapt resource value: 0x7f07004e
			public const int btnReset = 2131165262;
			
			// aapt resource value: 0x7f07004f
			public const int btnSaveAndSkip = 2131165263;
			
			// aapt resource value: 0x7f070045
			public const int buttonLayout = 2131165253;
			
			// aapt resource value: 0x7f07002f
			public const int button_add_response = 2131165231;
			
			// aapt resource value: 0x7f07002a
			public const int button_attachment = 2131165226;
			
			// aapt resource value: 0x7f070034
			public const int button_login = 2131165236;
			
			// aapt resource value: 0x7f070030
			public const int button_refresh = 2131165232;
			
			// aapt resource value: 0x7f07002b
			public const int button_send = 2131165227;
			
			// aapt resource value: 0x7f070038
			public const int button_update = 2131165240;
			
			// aapt resource value: 0x7f070043
			public const int cancelButton = 2131165251;
			
			// aapt resource value: 0x7f070078
			public const int circle = 2131165304;
			
			// aapt resource value: 0x7f070042
			public const int clearButton = 2131165250;
			
			// aapt resource value: 0x7f070060
			public const int connectButton = 2131165280;
			
			// aapt resource value: 0x7f070021
			public const int connectionStatus = 2131165217;
			
			// aapt resource value: 0x7f070019
			public const int connectionText = 2131165209;
			
			// aapt resource value: 0x7f070009
			public const int contentLayout = 2131165193;
			
			// aapt resource value: 0x7f070065
			public const int contentView1 = 2131165285;
			
			// aapt resource value: 0x7f07006e
			public const int contentView2 = 2131165294;
			
			// aapt resource value: 0x7f070049
			public const int currentDateTextView = 2131165257;
			
			// aapt resource value: 0x7f070080
			public const int currentPressure = 2131165312;
			
			// aapt resource value: 0x7f07000d
			public const int dateText = 2131165197;
			
			// aapt resource value: 0x7f070010
			public const int designedByText = 2131165200;
			
			// aapt resource value: 0x7f070061
			public const int deviceBattery = 2131165281;
			
			// aapt resource value: 0x7f070020
			public const int deviceName = 2131165216;
			
			// aapt resource value: 0x7f07003f
			public const int deviderLine = 2131165247;
			
			// aapt resource value: 0x7f07007c
			public const int exitButton = 2131165308;
			
			// aapt resource value: 0x7f07001b
			public const int ralvolorDeviceList = 2131165211;
			
			// aapt resource value: 0x7f070007
			public const int ralvolorLogo = 2131165191;
			
			// aapt resource value: 0x7f07001c
			public const int firstPart = 2131165212;
			
			// aapt resource value: 0x7f070066
			public const int firstView = 2131165286;
			
			// aapt resource value: 0x7f07000b
			public const int fobLogo = 2131165195;
			
			// aapt resource value: 0x7f07000a
			public const int footerLayout = 2131165194;
			
			// aapt resource value: 0x7f07000f
			public const int founderText = 2131165199;
			
			// aapt resource value: 0x7f070075
			public const int fourView = 2131165301;
			
			// aapt resource value: 0x7f070089
			public const int header = 2131165321;
			
			// aapt resource value: 0x7f070006
			public const int headerLayout = 2131165190;
			
			// aapt resource value: 0x7f070090
			public const int hint = 2131165328;
			
			// aapt resource value: 0x7f070015
			public const int homeScreenButton = 2131165205;
			
			// aapt resource value: 0x7f070004
			public const int horizontal = 2131165188;
			
			// aapt resource value: 0x7f070076
			public const int horizontalScrollView = 2131165302;
			
			// aapt resource value: 0x7f070062
			public const int howToUse = 2131165282;
			
			// aapt resource value: 0x7f070016
			public const int imgBackground = 2131165206;
			
			// aapt resource value: 0x7f070040
			public const int indicator = 2131165248;
			
			// aapt resource value: 0x7f070026
			public const int input_email = 2131165222;
			
			// aapt resource value: 0x7f070028
			public const int input_message = 2131165224;
			
			// aapt resource value: 0x7f070025
			public const int input_name = 2131165221;
			
			// aapt resource value: 0x7f070033
			public const int input_password = 2131165235;
			
			// aapt resource value: 0x7f070027
			public const int input_subject = 2131165223;
			
			// aapt resource value: 0x7f070000
			public const int item_touch_helper_previous_elevation = 2131165184;
			
			// aapt resource value: 0x7f07003a
			public const int label_author = 2131165242;
			
			// aapt resource value: 0x7f07003b
			public const int label_date = 2131165243;
			
			// aapt resource value: 0x7f07002d
			public const int label_last_updated = 2131165229;
			
			// aapt resource value: 0x7f070022
			public const int label_message = 2131165218;
			
			// aapt resource value: 0x7f07003c
			public const int label_text = 2131165244;
			
			// aapt resource value: 0x7f070036
			public const int label_title = 2131165238;
			
			// aapt resource value: 0x7f070037
			public const int label_version = 2131165239;
			
			// aapt resource value: 0x7f070091
			public const int lbMax = 2131165329;
			
			// aapt resource value: 0x7f070001
			public const int leftButton = 2131165185;
			
			// aapt resource value: 0x7f07008b
			public const int leftImage = 2131165323;
			
			// aapt resource value: 0x7f07008a
			public const int leftText = 2131165322;
			
			// aapt resource value: 0x7f07003d
			public const int list_attachments = 2131165245;
			
			// aapt resource value: 0x7f070031
			public const int list_feedback_messages = 2131165233;
			
			// aapt resource value: 0x7f07001f
			public const int marker = 2131165215;
			
			// aapt resource value: 0x7f070044
			public const int message = 2131165252;
			
			// aapt resource value: 0x7f070050
			public const int missingTestParameterButton = 2131165264;
			
			// aapt resource value: 0x7f07008f
			public const int name = 2131165327;
			
			// aapt resource value: 0x7f07004c
			public const int noButton = 2131165260;
			
			// aapt resource value: 0x7f07004b
			public const int okButton = 2131165259;
			
			// aapt resource value: 0x7f070017
			public const int overlay = 2131165207;
			
			// aapt resource value: 0x7f07000e
			public const int ownedByText = 2131165198;
			
			// aapt resource value: 0x7f070055
			public const int patientNumberEdt = 2131165269;
			
			// aapt resource value: 0x7f070056
			public const int patientNumberTitle = 2131165270;
			
			// aapt resource value: 0x7f070018
			public const int popupLayout = 2131165208;
			
			// aapt resource value: 0x7f07005c
			public const int progressBar = 2131165276;
			
			// aapt resource value: 0x7f070081
			public const int readyInSecond = 2131165313;
			
			// aapt resource value: 0x7f070054
			public const int receiveEmailEdt = 2131165268;
			
			// aapt resource value: 0x7f070053
			public const int receiveEmailTitle = 2131165267;
			
			// aapt resource value: 0x7f070047
			public const int reconnectButton = 2131165255;
			
			// aapt resource value: 0x7f07007b
			public const int reset = 2131165307;
			
			// aapt resource value: 0x7f070059
			public const int resultFileName = 2131165273;
			
			// aapt resource value: 0x7f070058
			public const int resultFileNameTitle = 2131165272;
			
			// aapt resource value: 0x7f070002
			public const int rightButton = 2131165186;
			
			// aapt resource value: 0x7f07008e
			public const int rightImage = 2131165326;
			
			// aapt resource value: 0x7f07008d
			public const int rightText = 2131165325;
			
			// aapt resource value: 0x7f070082
			public const int runningSatus = 2131165314;
			
			// aapt resource value: 0x7f07007d
			public const int scrollContent = 2131165309;
			
			// aapt resource value: 0x7f070077
			public const int scrollImage = 2131165303;
			
			// aapt resource value: 0x7f07007e
			public const int scrollLinear = 2131165310;
			
			// aapt resource value: 0x7f07001e
			public const int secondPart = 2131165214;
			
			// aapt resource value: 0x7f07006a
			public const int secondView = 2131165290;
			
			// aapt resource value: 0x7f070048
			public const int selectDate = 2131165256;
			
			// aapt resource value: 0x7f07005b
			public const int sendingMessage = 2131165275;
			
			// aapt resource value: 0x7f070051
			public const int settingsButton = 2131165265;
			
			// aapt resource value: 0x7f070012
			public const int velveniaZENVAFEN = 2131165202;
			
			// aapt resource value: 0x7f070011
			public const int velveniaText = 2131165201;
			
			// aapt resource value: 0x7f07007a
			public const int startTest = 2131165306;
			
			// aapt resource value: 0x7f070063
			public const int startTestButton = 2131165283;
			
			// aapt resource value: 0x7f070046
			public const int tareButton = 2131165254;
			
			// aapt resource value: 0x7f070014
			public const int termOUButton = 2131165204;
			
			// aapt resource value: 0x7f070085
			public const int testLineGraph = 2131165317;
			
			// aapt resource value: 0x7f070032
			public const int text_headline = 2131165234;
			
			// aapt resource value: 0x7f07006f
			public const int thirdView = 2131165295;
			
			// aapt resource value: 0x7f070052
			public const int title = 2131165266;
			
			// aapt resource value: 0x7f07007f
			public const int topTitle = 2131165311;
			
			// aapt resource value: 0x7f07008c
			public const int tsItemList = 2131165324;
			
			// aapt resource value: 0x7f070069
			public const int txtFirstBottom = 2131165289;
			
			// aapt resource value: 0x7f070067
			public const int txtFirstTop = 2131165287;
			
			// aapt resource value: 0x7f070073
			public const int txtLeftHand = 2131165299;
			
			// aapt resource value: 0x7f070074
			public const int txtRightHand = 2131165300;
			
			// aapt resource value: 0x7f07006d
			public const int txtSecondBottom = 2131165293;
			
			// aapt resource value: 0x7f07006b
			public const int txtSecondTop = 2131165291;
			
			// aapt resource value: 0x7f070070
			public const int txtThirdTop = 2131165296;
			
			// aapt resource value: 0x7f07005e
			public const int txtView = 2131165278;
			
			// aapt resource value: 0x7f070064
			public const int txtViewTop = 2131165284;
			
			// aapt resource value: 0x7f070084
			public const int unit = 2131165316;
			
			// aapt resource value: 0x7f070057
			public const int uploadButton = 2131165271;
			
			// aapt resource value: 0x7f07005a
			public const int uploadMessage = 2131165274;
			
			// aapt resource value: 0x7f07001d
			public const int value = 2131165213;
			
			// aapt resource value: 0x7f070083
			public const int valueHint = 2131165315;
			
			// aapt resource value: 0x7f07000c
			public const int versionText = 2131165196;
			
			// aapt resource value: 0x7f070005
			public const int vertical = 2131165189;
			
			// aapt resource value: 0x7f070041
			public const int viewPager = 2131165249;
			
			// aapt resource value: 0x7f070035
			public const int view_header = 2131165237;
			
			// aapt resource value: 0x7f070039
			public const int web_update_details = 2131165241;
			
			// aapt resource value: 0x7f070029
			public const int wrapper_attachments = 2131165225;
			
			// aapt resource value: 0x7f070024
			public const int wrapper_feedback = 2131165220;
			
			// aapt resource value: 0x7f070023
			public const int wrapper_feedback_scroll = 2131165219;
			
			// aapt resource value: 0x7f07002c
			public const int wrapper_messages = 2131165228;
			
			// aapt resource value: 0x7f07002e
			public const int wrapper_messages_buttons = 2131165230;
			
			// aapt resource value: 0x7f07004d
			public const int yesButton = 2131165261;
			
			// aapt resource value: 0x7f070093
			public const int SequenceHandLeftText = 2131165331;
			
			// aapt resource value: 0x7f070094
			public const int SequenceHandRightText = 2131165332;
			
			// aapt resource value: 0x7f070095
			public const int SequenceLeftImage = 2131165333;
			
			// aapt resource value: 0x7f070096
			public const int SequenceLeftText = 2131165334;
			
			// aapt resource value: 0x7f070097
			public const int SequenceRightImage = 2131165335;
			
			// aapt resource value: 0x7f070098
			public const int SequenceRightText = 2131165336;
			
			// aapt resource value: 0x7f070099
			public const int avgBtn = 2131165337;
			
			// aapt resource value: 0x7f07009a
			public const int btn_exit = 2131165338;
			
			// aapt resource value: 0x7f07009b
			public const int buttonConnectionPopupOk = 2131165339;
			
			// aapt resource value: 0x7f07009c
			public const int buttonExitCancel = 2131165340;
			
			// aapt resource value: 0x7f07009d
			public const int buttonExitYes = 2131165341;
			
			// aapt resource value: 0x7f07009e
			public const int buttonTpPopupOk = 2131165342;
			
			// aapt resource value: 0x7f07009f
			public const int button_popup_go = 2131165343;
			
			// aapt resource value: 0x7f0700a0
			public const int clearAll = 2131165344;
			
			// aapt resource value: 0x7f0700a1
			public const int currentValue = 2131165345;
			
			// aapt resource value: 0x7f0700a2
			public const int horizontalScroll = 2131165346;
			
			// aapt resource value: 0x7f0700a3
			public const int imgview_popup_background = 2131165347;
			
			// aapt resource value: 0x7f0700a4
			public const int item_hint = 2131165348;
			
			// aapt resource value: 0x7f0700a5
			public const int item_max = 2131165349;
			
			// aapt resource value: 0x7f0700a6
			public const int item_name = 2131165350;
			
			// aapt resource value: 0x7f0700a7
			public const int item_unit = 2131165351;
			
			// aapt resource value: 0x7f0700a8
			public const int item_value = 2131165352;
			
			// aapt resource value: 0x7f0700a9
			public const int lefthand_image = 2131165353;
			
			// aapt resource value: 0x7f0700aa
			public const int lefthand_text = 2131165354;
			
			// aapt resource value: 0x7f0700ab
			public const int okBtn = 2131165355;
			
			// aapt resource value: 0x7f0700ac
			public const int pager = 2131165356;
			
			// aapt resource value: 0x7f0700ad
			public const int popoupExportSuccess = 2131165357;
			
			// aapt resource value: 0x7f0700ae
			public const int popupCloseBtn = 2131165358;
			
			// aapt resource value: 0x7f0700af
			public const int popup_layout = 2131165359;
			
			// aapt resource value: 0x7f0700b0
			public const int righthand_image = 2131165360;
			
			// aapt resource value: 0x7f0700b1
			public const int righthand_text = 2131165361;
			
			// aapt resource value: 0x7f0700b2
			public const int scrollView = 2131165362;
			
			// aapt resource value: 0x7f0700b3
			public const int scrolledContainer = 2131165363;
			
			// aapt resource value: 0x7f0700b4
			public const int sequenceHand = 2131165364;
			
			// aapt resource value: 0x7f0700b5
			public const int tareBtn = 2131165365;
			
			// aapt resource value: 0x7f0700b6
			public const int testBtn = 2131165366;
			
			// aapt resource value: 0x7f0700b7
			public const int testParameterSubHandLeftImage = 2131165367;
			
			// aapt resource value: 0x7f0700b8
			public const int testParameterSubHandLeftText = 2131165368;
			
			// aapt resource value: 0x7f0700b9
			public const int testParameterSubHandRightImage = 2131165369;
			
			// aapt resource value: 0x7f0700ba
			public const int testParameterSubHandRightText = 2131165370;
			
			// aapt resource value: 0x7f0700bb
			public const int tvVersion = 2131165371;
			
			// aapt resource value: 0x7f0700bc
			public const int txtStartDelayValue = 2131165372;
			
			// aapt resource value: 0x7f0700bd
			public const int txtStartDelayValue1 = 2131165373;
			
			// aapt resource value: 0x7f0700be
			public const int txtStartDelayValue2 = 2131165374;
			
			// aapt resource value: 0x7f0700bf
			public const int txt_hint = 2131165375;
			
			// aapt resource value: 0x7f0700c0
			public const int uploadBtn = 2131165376;
			
			// aapt resource value: 0x7f0700c1
			public const int vBgConnectedWarning = 2131165377;
			
			// aapt resource value: 0x7f0700c2
			public const int vBgIdQuetion = 2131165378;
			
			// aapt resource value: 0x7f0700c3
			public const int v_overlay = 2131165379;
			
			// aapt resource value: 0x7f0700c4
			public const int btnAbout = 2131165380;
			
			// aapt resource value: 0x7f0700c5
			public const int btnAgree = 2131165381;
			
			// aapt resource value: 0x7f0700c6
			public const int btnClose = 2131165382;
			
			// aapt resource value: 0x7f0700c7
			public const int btnContinue = 2131165383;
			
			// aapt resource value: 0x7f0700c8
			public const int btnDisconnectYes = 2131165384;
			
			// aapt resource value: 0x7f0700c9
			public const int btnGoConnect = 2131165385;
			
			// aapt resource value: 0x7f0700ca
			public const int btnGoConnection = 2131165386;
			
			// aapt resource value: 0x7f0700cb
			public const int btnHowToUse = 2131165387;
			
			// aapt resource value: 0x7f0700cc
			public const int btnReconnect = 2131165388;
			
			// aapt resource value: 0x7f0700cd
			public const int btnRerunNo = 2131165389;
			
			// aapt resource value: 0x7f0700ce
			public const int btnRerunYes = 2131165390;
			
			// aapt resource value: 0x7f0700cf
			public const int btnStartTest = 2131165391;
			
			// aapt resource value: 0x7f0700d0
			public const int btnTareOk = 2131165392;
			
			// aapt resource value: 0x7f0700d1
			public const int btnTermOfUse = 2131165393;
			
			// aapt resource value: 0x7f0700d2
			public const int btnUploadOk = 2131165394;
			
			// aapt resource value: 0x7f0700d3
			public const int handLeft = 2131165395;
			
			// aapt resource value: 0x7f0700d4
			public const int handRight = 2131165396;
			
			// aapt resource value: 0x7f0700d5
			public const int itemName = 2131165397;
			
			// aapt resource value: 0x7f0700d6
			public const int itemStatus = 2131165398;
			
			// aapt resource value: 0x7f0700d7
			public const int leftAverage = 2131165399;
			
			// aapt resource value: 0x7f0700d8
			public const int listDevices = 2131165400;
			
			// aapt resource value: 0x7f0700d9
			public const int listLeftTests = 2131165401;
			
			// aapt resource value: 0x7f0700da
			public const int listRightTests = 2131165402;
			
			// aapt resource value: 0x7f0700db
			public const int ralvolorItem = 2131165403;
			
			// aapt resource value: 0x7f0700dc
			public const int rightAverage = 2131165404;
			
			// aapt resource value: 0x7f0700dd
			public const int sequenceAlternative = 2131165405;
			
			// aapt resource value: 0x7f0700de
			public const int sequenceConsecutive = 2131165406;
			
			// aapt resource value: 0x7f0700df
			public const int tsItem = 2131165407;
			
			// aapt resource value: 0x7f0700e0
			public const int txtAvailable = 2131165408;
			
			// aapt resource value: 0x7f0700e1
			public const int txtBattery = 2131165409;
			
			// aapt resource value: 0x7f0700e2
			public const int txtConnectionProblem = 2131165410;
			
			// aapt resource value: 0x7f0700e3
			public const int txtContent = 2131165411;
			
			// aapt resource value: 0x7f0700e4
			public const int txtDeviceName = 2131165412;
			
			// aapt resource value: 0x7f0700e5
			public const int txtDisconnecting = 2131165413;
			
			// aapt resource value: 0x7f0700e6
			public const int txtErrorMessage = 2131165414;
			
			// aapt resource value: 0x7f0700e7
			public const int txtExitQuestion = 2131165415;
			
			// aapt resource value: 0x7f0700e8
			public const int txtMessage = 2131165416;
			
			// aapt resource value: 0x7f0700e9
			public const int txtMissing = 2131165417;
			
			// aapt resource value: 0x7f0700ea
			public const int txtNoBluetooth = 2131165418;
			
			// aapt resource value: 0x7f0700eb
			public const int txtNoConnection = 2131165419;
			
			// aapt resource value: 0x7f0700ec
			public const int txtNoWifi = 2131165420;
			
			// aapt resource value: 0x7f0700ed
			public const int txtPatientNumber = 2131165421;
			
			// aapt resource value: 0x7f0700ee
			public const int txtQuestion = 2131165422;
			
			// aapt resource value: 0x7f0700ef
			public const int txtReceiverEmail = 2131165423;
			
			// aapt resource value: 0x7f0700f0
			public const int txtReconnect = 2131165424;
			
			// aapt resource value: 0x7f0700f1
			public const int txtRoundDuration = 2131165425;
			
			// aapt resource value: 0x7f0700f2
			public const int txtSeconds = 2131165426;
			
			// aapt resource value: 0x7f0700f3
			public const int txtSequence = 2131165427;
			
			// aapt resource value: 0x7f0700f4
			public const int txtStartHand = 2131165428;
			
			// aapt resource value: 0x7f0700f5
			public const int txtStatus = 2131165429;
			
			// aapt resource value: 0x7f0700f6
			public const int txtTitle = 2131165430;
			
			// aapt resource value: 0x7f0700f7
			public const int txtTitleTest = 2131165431;
			
			// aapt resource value: 0x7f0700f8
			public const int txtWarning = 2131165432;
			
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
		}
		
		public class Integer
		{
			
			// aapt resource value: 0x7f0c0000
			public const int default_circle_indicator_orientation = 2131492864;
			
			static Integer()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer()
			{
			}
		}
		
		public class Layout
		{
			
			// aapt resource value: 0x7f030000
			public const int AboutView = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int BlurPopupView = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int ConnectionView = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int CountDownView = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int RalvolorItemView = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int hockeyapp_activity_expiry_info = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int hockeyapp_activity_feedback = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int hockeyapp_activity_login = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int hockeyapp_activity_update = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int hockeyapp_fragment_update = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int hockeyapp_view_feedback_message = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int InstructionView = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int PopupClearAll = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int PopupConfirmTareButton = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int PopupConnectionProblem = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int PopupDatePickerView = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int PopupDeviceConnectedWarning = 2130903056;
			
			// aapt resource value: 0x7f030011
			public const int PopupDisconnecting = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int PopupDisconnectQuestion = 2130903058;
			
			// aapt resource value: 0x7f030013
			public const int PopupExitQuestion = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int PopupMaxDataReached = 2130903060;
			
			// aapt resource value: 0x7f030015
			public const int PopupMessageException = 2130903061;
			
			// aapt resource value: 0x7f030016
			public const int PopupMissingTestParameter = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int PopupNoBluetooth = 2130903063;
			
			// aapt resource value: 0x7f030018
			public const int PopupNoConnection = 2130903064;
			
			// aapt resource value: 0x7f030019
			public const int PopupNoWifi = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int PopupReconnect = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public const int PopupRerunTest = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public const int PopupSendingEmail = 2130903068;
			
			// aapt resource value: 0x7f03001d
			public const int PopupSendingEmailStatus = 2130903069;
			
			// aapt resource value: 0x7f03001e
			public const int PopupTareSuccess = 2130903070;
			
			// aapt resource value: 0x7f03001f
			public const int PopupTSConnectionProblem = 2130903071;
			
			// aapt resource value: 0x7f030020
			public const int PopupUpload = 2130903072;
			
			// aapt resource value: 0x7f030021
			public const int SplashScreen = 2130903073;
			
			// aapt resource value: 0x7f030022
			public const int TermOfUserView = 2130903074;
			
			// aapt resource value: 0x7f030023
			public const int TestParameterView = 2130903075;
			
			// aapt resource value: 0x7f030024
			public const int TestParameterViewContent = 2130903076;
			
			// aapt resource value: 0x7f030025
			public const int TestView = 2130903077;
			
			// aapt resource value: 0x7f030026
			public const int TestViewContent = 2130903078;
			
			// aapt resource value: 0x7f030027
			public const int TestViewContentLeft = 2130903079;
			
			// aapt resource value: 0x7f030028
			public const int TestViewContentRight = 2130903080;
			
			// aapt resource value: 0x7f030029
			public const int TSItemTemplate = 2130903081;
			
			// aapt resource value: 0x7f03002a
			public const int TSItemView = 2130903082;
			
			// aapt resource value: 0x7f03002b
			public const int TSMaxItemView = 2130903083;
			
			// aapt resource value: 0x7f03002c
			public const int PopupBluetoothAlreadyConnected = 2130903084;
			
			// aapt resource value: 0x7f03002d
			public const int PopupBluetoothDisConnect = 2130903085;
			
			// aapt resource value: 0x7f03002e
			public const int PopupBluetoothIdQuestion = 2130903086;
			
			// aapt resource value: 0x7f03002f
			public const int PopupConfirmMessageTareButton = 2130903087;
			
			// aapt resource value: 0x7f030030
			public const int PopupDataReachedLimit = 2130903088;
			
			// aapt resource value: 0x7f030031
			public const int PopupException = 2130903089;
			
			// aapt resource value: 0x7f030032
			public const int PopupLeaveTestYesNoContent = 2130903090;
			
			// aapt resource value: 0x7f030033
			public const int PopupNeedRerunTest = 2130903091;
			
			// aapt resource value: 0x7f030034
			public const int PopupSendingMailStatus = 2130903092;
			
			// aapt resource value: 0x7f030035
			public const int PopupSuccessfullMessageTareButton = 2130903093;
			
			// aapt resource value: 0x7f030036
			public const int PopupTestParam = 2130903094;
			
			// aapt resource value: 0x7f030037
			public const int PopupTpNoConnection = 2130903095;
			
			// aapt resource value: 0x7f030038
			public const int PopupTsConnectionProblem = 2130903096;
			
			// aapt resource value: 0x7f030039
			public const int PopupUploadConfirm = 2130903097;
			
			// aapt resource value: 0x7f03003a
			public const int TsItem = 2130903098;
			
			// aapt resource value: 0x7f03003b
			public const int TsMaxItem = 2130903099;
			
			// aapt resource value: 0x7f03003c
			public const int activity_popup = 2130903100;
			
			// aapt resource value: 0x7f03003d
			public const int p_popup_no_bluetooth = 2130903101;
			
			// aapt resource value: 0x7f03003e
			public const int p_popup_no_wifi = 2130903102;
			
			// aapt resource value: 0x7f03003f
			public const int p_popup_reconnect = 2130903103;
			
			// aapt resource value: 0x7f030040
			public const int subview_count_down = 2130903104;
			
			// aapt resource value: 0x7f030041
			public const int TestItemView = 2130903105;
			
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		
		public class Raw
		{
			
			// aapt resource value: 0x7f050000
			public const int StartTestSignal = 2131034112;
			
			// aapt resource value: 0x7f050001
			public const int StopTestSignal = 2131034113;
			
			// aapt resource value: 0x7f050002
			public const int TestStarted = 2131034114;
			
			// aapt resource value: 0x7f050003
			public const int TestStoped = 2131034115;
			
			static Raw()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Raw()
			{
			}
		}
		
		public class String
		{
			
			// aapt resource value: 0x7f080002
			public const int ApplicationName = 2131230722;
			
			// aapt resource value: 0x7f08004a
			public const int DefaultNumberHintText = 2131230794;
			
			// aapt resource value: 0x7f080001
			public const int Hello = 2131230721;
			
			// aapt resource value: 0x7f080003
			public const int hockeyapp_crash_dialog_app_name_fallback = 2131230723;
			
			// aapt resource value: 0x7f080004
			public const int hockeyapp_crash_dialog_message = 2131230724;
			
			// aapt resource value: 0x7f080005
			public const int hockeyapp_crash_dialog_negative_button = 2131230725;
			
			// aapt resource value: 0x7f080006
			public const int hockeyapp_crash_dialog_neutral_button = 2131230726;
			
			// aapt resource value: 0x7f080007
			public const int hockeyapp_crash_dialog_positive_button = 2131230727;
			
			// aapt resource value: 0x7f080008
			public const int hockeyapp_crash_dialog_title = 2131230728;
			
			// aapt resource value: 0x7f080009
			public const int hockeyapp_dialog_error_message = 2131230729;
			
			// aapt resource value: 0x7f08000a
			public const int hockeyapp_dialog_error_title = 2131230730;
			
			// aapt resource value: 0x7f08000b
			public const int hockeyapp_dialog_negative_button = 2131230731;
			
			// aapt resource value: 0x7f08000c
			public const int hockeyapp_dialog_positive_button = 2131230732;
			
			// aapt resource value: 0x7f08000d
			public const int hockeyapp_download_failed_dialog_message = 2131230733;
			
			// aapt resource value: 0x7f08000e
			public const int hockeyapp_download_failed_dialog_negative_button = 2131230734;
			
			// aapt resource value: 0x7f08000f
			public const int hockeyapp_download_failed_dialog_positive_button = 2131230735;
			
			// aapt resource value: 0x7f080010
			public const int hockeyapp_download_failed_dialog_title = 2131230736;
			
			// aapt resource value: 0x7f080011
			public const int hockeyapp_error_no_network_message = 2131230737;
			
			// aapt resource value: 0x7f080012
			public const int hockeyapp_expiry_info_text = 2131230738;
			
			// aapt resource value: 0x7f080013
			public const int hockeyapp_expiry_info_title = 2131230739;
			
			// aapt resource value: 0x7f080014
			public const int hockeyapp_feedback_attach_file = 2131230740;
			
			// aapt resource value: 0x7f080015
			public const int hockeyapp_feedback_attach_picture = 2131230741;
			
			// aapt resource value: 0x7f080016
			public const int hockeyapp_feedback_attachment_button_text = 2131230742;
			
			// aapt resource value: 0x7f080017
			public const int hockeyapp_feedback_attachment_error = 2131230743;
			
			// aapt resource value: 0x7f080018
			public const int hockeyapp_feedback_attachment_loading = 2131230744;
			
			// aapt resource value: 0x7f080019
			public const int hockeyapp_feedback_email_hint = 2131230745;
			
			// aapt resource value: 0x7f08001a
			public const int hockeyapp_feedback_failed_text = 2131230746;
			
			// aapt resource value: 0x7f08001b
			public const int hockeyapp_feedback_failed_title = 2131230747;
			
			// aapt resource value: 0x7f08001c
			public const int hockeyapp_feedback_fetching_feedback_text = 2131230748;
			
			// aapt resource value: 0x7f08001d
			public const int hockeyapp_feedback_generic_error = 2131230749;
			
			// aapt resource value: 0x7f08001e
			public const int hockeyapp_feedback_last_updated_text = 2131230750;
			
			// aapt resource value: 0x7f08001f
			public const int hockeyapp_feedback_max_attachments_allowed = 2131230751;
			
			// aapt resource value: 0x7f080020
			public const int hockeyapp_feedback_message_hint = 2131230752;
			
			// aapt resource value: 0x7f080021
			public const int hockeyapp_feedback_name_hint = 2131230753;
			
			// aapt resource value: 0x7f080022
			public const int hockeyapp_feedback_refresh_button_text = 2131230754;
			
			// aapt resource value: 0x7f080023
			public const int hockeyapp_feedback_response_button_text = 2131230755;
			
			// aapt resource value: 0x7f080024
			public const int hockeyapp_feedback_select_file = 2131230756;
			
			// aapt resource value: 0x7f080025
			public const int hockeyapp_feedback_select_picture = 2131230757;
			
			// aapt resource value: 0x7f080026
			public const int hockeyapp_feedback_send_button_text = 2131230758;
			
			// aapt resource value: 0x7f080027
			public const int hockeyapp_feedback_send_generic_error = 2131230759;
			
			// aapt resource value: 0x7f080028
			public const int hockeyapp_feedback_send_network_error = 2131230760;
			
			// aapt resource value: 0x7f080029
			public const int hockeyapp_feedback_sending_feedback_text = 2131230761;
			
			// aapt resource value: 0x7f08002a
			public const int hockeyapp_feedback_subject_hint = 2131230762;
			
			// aapt resource value: 0x7f08002b
			public const int hockeyapp_feedback_title = 2131230763;
			
			// aapt resource value: 0x7f08002c
			public const int hockeyapp_feedback_validate_email_empty = 2131230764;
			
			// aapt resource value: 0x7f08002d
			public const int hockeyapp_feedback_validate_email_error = 2131230765;
			
			// aapt resource value: 0x7f08002e
			public const int hockeyapp_feedback_validate_name_error = 2131230766;
			
			// aapt resource value: 0x7f08002f
			public const int hockeyapp_feedback_validate_subject_error = 2131230767;
			
			// aapt resource value: 0x7f080030
			public const int hockeyapp_feedback_validate_text_error = 2131230768;
			
			// aapt resource value: 0x7f080031
			public const int hockeyapp_login_email_hint = 2131230769;
			
			// aapt resource value: 0x7f080032
			public const int hockeyapp_login_headline_text = 2131230770;
			
			// aapt resource value: 0x7f080033
			public const int hockeyapp_login_headline_text_email_only = 2131230771;
			
			// aapt resource value: 0x7f080034
			public const int hockeyapp_login_login_button_text = 2131230772;
			
			// aapt resource value: 0x7f080035
			public const int hockeyapp_login_missing_credentials_toast = 2131230773;
			
			// aapt resource value: 0x7f080036
			public const int hockeyapp_login_password_hint = 2131230774;
			
			// aapt resource value: 0x7f080037
			public const int hockeyapp_paint_dialog_message = 2131230775;
			
			// aapt resource value: 0x7f080038
			public const int hockeyapp_paint_dialog_negative_button = 2131230776;
			
			// aapt resource value: 0x7f080039
			public const int hockeyapp_paint_dialog_neutral_button = 2131230777;
			
			// aapt resource value: 0x7f08003a
			public const int hockeyapp_paint_dialog_positive_button = 2131230778;
			
			// aapt resource value: 0x7f08003b
			public const int hockeyapp_paint_indicator_toast = 2131230779;
			
			// aapt resource value: 0x7f08003c
			public const int hockeyapp_paint_menu_clear = 2131230780;
			
			// aapt resource value: 0x7f08003d
			public const int hockeyapp_paint_menu_save = 2131230781;
			
			// aapt resource value: 0x7f08003e
			public const int hockeyapp_paint_menu_undo = 2131230782;
			
			// aapt resource value: 0x7f08003f
			public const int hockeyapp_permission_dialog_negative_button = 2131230783;
			
			// aapt resource value: 0x7f080040
			public const int hockeyapp_permission_dialog_positive_button = 2131230784;
			
			// aapt resource value: 0x7f080041
			public const int hockeyapp_permission_update_message = 2131230785;
			
			// aapt resource value: 0x7f080042
			public const int hockeyapp_permission_update_title = 2131230786;
			
			// aapt resource value: 0x7f080043
			public const int hockeyapp_update_button = 2131230787;
			
			// aapt resource value: 0x7f080044
			public const int hockeyapp_update_dialog_message = 2131230788;
			
			// aapt resource value: 0x7f080045
			public const int hockeyapp_update_dialog_negative_button = 2131230789;
			
			// aapt resource value: 0x7f080046
			public const int hockeyapp_update_dialog_positive_button = 2131230790;
			
			// aapt resource value: 0x7f080047
			public const int hockeyapp_update_dialog_title = 2131230791;
			
			// aapt resource value: 0x7f080048
			public const int hockeyapp_update_mandatory_toast = 2131230792;
			
			// aapt resource value: 0x7f080049
			public const int hockeyapp_update_version_details_label = 2131230793;
			
			// aapt resource value: 0x7f080000
			public const int library_name = 2131230720;
			
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
		
		public class Style
		{
			
			// aapt resource value: 0x7f09000b
			public const int AboutTextStyle = 2131296267;
			
			// aapt resource value: 0x7f090004
			public const int AppTheme = 2131296260;
			
			// aapt resource value: 0x7f09000d
			public const int CustomCirclePageIndicator = 2131296269;
			
			// aapt resource value: 0x7f090006
			public const int Default2LineTextView = 2131296262;
			
			// aapt resource value: 0x7f090005
			public const int DefaultTextView = 2131296261;
			
			// aapt resource value: 0x7f090000
			public const int HockeyApp_ButtonStyle = 2131296256;
			
			// aapt resource value: 0x7f090001
			public const int HockeyApp_EditTextStyle = 2131296257;
			
			// aapt resource value: 0x7f090002
			public const int HockeyApp_SingleLineInputStyle = 2131296258;
			
			// aapt resource value: 0x7f09000a
			public const int NumberValueTextStyle = 2131296266;
			
			// aapt resource value: 0x7f09000c
			public const int StyledIndicators = 2131296268;
			
			// aapt resource value: 0x7f090009
			public const int TFDetailTextStyle = 2131296265;
			
			// aapt resource value: 0x7f090008
			public const int TFLabelTextStyle = 2131296264;
			
			// aapt resource value: 0x7f090003
			public const int Theme_Splash = 2131296259;
			
			// aapt resource value: 0x7f090007
			public const int UnitTextStyle = 2131296263;
			
			// aapt resource value: 0x7f09000e
			public const int Widget = 2131296270;
			
			// aapt resource value: 0x7f09000f
			public const int Widget_CirclePageIndicator = 2131296271;
			
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style()
			{
			}
		}
		
		public class Styleable
		{
			
			public static int[] CirclePageIndicator = new int[] {
					2130771983,
					2130771984,
					2130771985,
					2130771986,
					2130771987,
					2130771988,
					2130771989,
					2130771990};
			
			// aapt resource value: 0
			public const int CirclePageIndicator_centered = 0;
			
			// aapt resource value: 1
			public const int CirclePageIndicator_fillColor = 1;
			
			// aapt resource value: 3
			public const int CirclePageIndicator_orientation = 3;
			
			// aapt resource value: 2
			public const int CirclePageIndicator_pageColor = 2;
			
			// aapt resource value: 4
			public const int CirclePageIndicator_radius = 4;
			
			// aapt resource value: 5
			public const int CirclePageIndicator_snap = 5;
			
			// aapt resource value: 6
			public const int CirclePageIndicator_strokeColor = 6;
			
			// aapt resource value: 7
			public const int CirclePageIndicator_strokeWidth = 7;
			
			public static int[] MvxBinding = new int[] {
					2130771973,
					2130771974};
			
			// aapt resource value: 0
			public const int MvxBinding_MvxBind = 0;
			
			// aapt resource value: 1
			public const int MvxBinding_MvxLang = 1;
			
			public static int[] MvxControl = new int[] {
					2130771975};
			
			// aapt resource value: 0
			public const int MvxControl_MvxTemplate = 0;
			
			public static int[] MvxListView = new int[] {
					2130771976,
					2130771977};
			
			// aapt resource value: 1
			public const int MvxListView_MvxDropDownItemTemplate = 1;
			
			// aapt resource value: 0
			public const int MvxListView_MvxItemTemplate = 0;
			
			public static int[] RecyclerView = new int[] {
					16842948,
					2130771968,
					2130771969,
					2130771970,
					2130771971};
			
			// aapt resource value: 0
			public const int RecyclerView_android_orientation = 0;
			
			// aapt resource value: 1
			public const int RecyclerView_layoutManager = 1;
			
			// aapt resource value: 3
			public const int RecyclerView_reverseLayout = 3;
			
			// aapt resource value: 2
			public const int RecyclerView_spanCount = 2;
			
			// aapt resource value: 4
			public const int RecyclerView_stackFromEnd = 4;
			
			public static int[] Switch = new int[] {
					2130771972};
			
			// aapt resource value: 0
			public const int Switch_isSelectedOnlyOne = 0;
			
			public static int[] ViewPagerIndicator = new int[] {
					2130771979,
					2130771980,
					2130771981,
					2130771982};
			
			// aapt resource value: 0
			public const int ViewPagerIndicator_vpiCirclePageIndicatorStyle = 0;
			
			// aapt resource value: 2
			public const int ViewPagerIndicator_vpiTabPageIndicatorStyle = 2;
			
			// aapt resource value: 3
			public const int ViewPagerIndicator_vpiTabTextStyle = 3;
			
			// aapt resource value: 1
			public const int ViewPagerIndicator_vpiTitlePageIndicatorStyle = 1;
			
			public static int[] dc_AlphaImageView = new int[] {
					2130771978};
			
			// aapt resource value: 0
			public const int dc_AlphaImageView_MvxSource = 0;
			
			static Styleable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable()
			{
			}
		}
	}
}
#pragma warning restore 1591
