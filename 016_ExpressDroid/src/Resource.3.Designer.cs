#pragma warning disable 1591

namespace Express.Droid {
    
    
    /// <summary>
    ///  Represents all the application's resources. 
    /// </summary>
    public partial class Resource {

        public partial class Id {
            
            static Id() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Id() {
            }
        }
        
        public class Integer {
            
            // aapt resource value: 0x7f0b0000
            public const int abc_config_activityDefaultDur = 2131427328;
            
            // aapt resource value: 0x7f0b0001
            public const int abc_config_activityShortDur = 2131427329;
            
            // aapt resource value: 0x7f0b0002
            public const int anim_fade_in_out = 2131427330;
            
            // aapt resource value: 0x7f0b0003
            public const int anim_slide = 2131427331;
            
            // aapt resource value: 0x7f0b0004
            public const int app_bar_elevation_anim_duration = 2131427332;
            
            // aapt resource value: 0x7f0b0005
            public const int bottom_sheet_slide_duration = 2131427333;
            
            // aapt resource value: 0x7f0b0006
            public const int cancel_button_image_alpha = 2131427334;
            
            // aapt resource value: 0x7f0b0007
            public const int config_tooltipAnimTime = 2131427335;
            
            // aapt resource value: 0x7f0b0008
            public const int design_snackbar_text_max_lines = 2131427336;
            
            // aapt resource value: 0x7f0b0009
            public const int design_tab_indicator_anim_duration_ms = 2131427337;
            
            // aapt resource value: 0x7f0b000a
            public const int google_play_services_version = 2131427338;
            
            // aapt resource value: 0x7f0b000b
            public const int hide_password_duration = 2131427339;
            
            // aapt resource value: 0x7f0b000c
            public const int ib_anim_slide_duration = 2131427340;
            
            // aapt resource value: 0x7f0b000d
            public const int instabug_icon_lang_rotation = 2131427341;
            
            // aapt resource value: 0x7f0b000e
            public const int mtrl_btn_anim_delay_ms = 2131427342;
            
            // aapt resource value: 0x7f0b000f
            public const int mtrl_btn_anim_duration_ms = 2131427343;
            
            // aapt resource value: 0x7f0b0010
            public const int mtrl_chip_anim_duration = 2131427344;
            
            // aapt resource value: 0x7f0b0011
            public const int mtrl_tab_indicator_anim_duration_ms = 2131427345;
            
            // aapt resource value: 0x7f0b0012
            public const int show_password_duration = 2131427346;
            
            // aapt resource value: 0x7f0b0013
            public const int status_bar_notification_info_maxnum = 2131427347;
            
            static Integer() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Integer() {
            }
        }
        
        public class Interpolator {
            
            // aapt resource value: 0x7f0c0000
            public const int btn_checkbox_checked_mtrl_animation_interpolator_0 = 2131492864;
            
            // aapt resource value: 0x7f0c0001
            public const int btn_checkbox_checked_mtrl_animation_interpolator_1 = 2131492865;
            
            // aapt resource value: 0x7f0c0002
            public const int btn_checkbox_unchecked_mtrl_animation_interpolator_0 = 2131492866;
            
            // aapt resource value: 0x7f0c0003
            public const int btn_checkbox_unchecked_mtrl_animation_interpolator_1 = 2131492867;
            
            // aapt resource value: 0x7f0c0004
            public const int btn_radio_to_off_mtrl_animation_interpolator_0 = 2131492868;
            
            // aapt resource value: 0x7f0c0005
            public const int btn_radio_to_on_mtrl_animation_interpolator_0 = 2131492869;
            
            // aapt resource value: 0x7f0c0006
            public const int fast_out_slow_in = 2131492870;
            
            // aapt resource value: 0x7f0c0007
            public const int mtrl_fast_out_linear_in = 2131492871;
            
            // aapt resource value: 0x7f0c0008
            public const int mtrl_fast_out_slow_in = 2131492872;
            
            // aapt resource value: 0x7f0c0009
            public const int mtrl_linear = 2131492873;
            
            // aapt resource value: 0x7f0c000a
            public const int mtrl_linear_out_slow_in = 2131492874;
            
            static Interpolator() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Interpolator() {
            }
        }
        
        public class Layout {
            
            // aapt resource value: 0x7f0d0000
            public const int abc_action_bar_title_item = 2131558400;
            
            // aapt resource value: 0x7f0d0001
            public const int abc_action_bar_up_container = 2131558401;
            
            // aapt resource value: 0x7f0d0002
            public const int abc_action_menu_item_layout = 2131558402;
            
            // aapt resource value: 0x7f0d0003
            public const int abc_action_menu_layout = 2131558403;
            
            // aapt resource value: 0x7f0d0004
            public const int abc_action_mode_bar = 2131558404;
            
            // aapt resource value: 0x7f0d0005
            public const int abc_action_mode_close_item_material = 2131558405;
            
            // aapt resource value: 0x7f0d0006
            public const int abc_activity_chooser_view = 2131558406;
            
            // aapt resource value: 0x7f0d0007
            public const int abc_activity_chooser_view_list_item = 2131558407;
            
            // aapt resource value: 0x7f0d0008
            public const int abc_alert_dialog_button_bar_material = 2131558408;
            
            // aapt resource value: 0x7f0d0009
            public const int abc_alert_dialog_material = 2131558409;
            
            // aapt resource value: 0x7f0d000a
            public const int abc_alert_dialog_title_material = 2131558410;
            
            // aapt resource value: 0x7f0d000b
            public const int abc_cascading_menu_item_layout = 2131558411;
            
            // aapt resource value: 0x7f0d000c
            public const int abc_dialog_title_material = 2131558412;
            
            // aapt resource value: 0x7f0d000d
            public const int abc_expanded_menu_layout = 2131558413;
            
            // aapt resource value: 0x7f0d000e
            public const int abc_list_menu_item_checkbox = 2131558414;
            
            // aapt resource value: 0x7f0d000f
            public const int abc_list_menu_item_icon = 2131558415;
            
            // aapt resource value: 0x7f0d0010
            public const int abc_list_menu_item_layout = 2131558416;
            
            // aapt resource value: 0x7f0d0011
            public const int abc_list_menu_item_radio = 2131558417;
            
            // aapt resource value: 0x7f0d0012
            public const int abc_popup_menu_header_item_layout = 2131558418;
            
            // aapt resource value: 0x7f0d0013
            public const int abc_popup_menu_item_layout = 2131558419;
            
            // aapt resource value: 0x7f0d0014
            public const int abc_screen_content_include = 2131558420;
            
            // aapt resource value: 0x7f0d0015
            public const int abc_screen_simple = 2131558421;
            
            // aapt resource value: 0x7f0d0016
            public const int abc_screen_simple_overlay_action_mode = 2131558422;
            
            // aapt resource value: 0x7f0d0017
            public const int abc_screen_toolbar = 2131558423;
            
            // aapt resource value: 0x7f0d0018
            public const int abc_search_dropdown_item_icons_2line = 2131558424;
            
            // aapt resource value: 0x7f0d0019
            public const int abc_search_view = 2131558425;
            
            // aapt resource value: 0x7f0d001a
            public const int abc_select_dialog_material = 2131558426;
            
            // aapt resource value: 0x7f0d001b
            public const int abc_tooltip = 2131558427;
            
            // aapt resource value: 0x7f0d001c
            public const int account_view_layout = 2131558428;
            
            // aapt resource value: 0x7f0d001d
            public const int add_availability_view = 2131558429;
            
            // aapt resource value: 0x7f0d001e
            public const int add_past_job_view = 2131558430;
            
            // aapt resource value: 0x7f0d001f
            public const int add_reference_view = 2131558431;
            
            // aapt resource value: 0x7f0d0020
            public const int addskills_apply_view = 2131558432;
            
            // aapt resource value: 0x7f0d0021
            public const int addskills_profile_view = 2131558433;
            
            // aapt resource value: 0x7f0d0022
            public const int adduserskill_view_layout = 2131558434;
            
            // aapt resource value: 0x7f0d0023
            public const int amu_info_window = 2131558435;
            
            // aapt resource value: 0x7f0d0024
            public const int amu_text_bubble = 2131558436;
            
            // aapt resource value: 0x7f0d0025
            public const int amu_webview = 2131558437;
            
            // aapt resource value: 0x7f0d0026
            public const int application_agreement_view = 2131558438;
            
            // aapt resource value: 0x7f0d0027
            public const int availability_status_view = 2131558439;
            
            // aapt resource value: 0x7f0d0028
            public const int be_prepared_section = 2131558440;
            
            // aapt resource value: 0x7f0d0029
            public const int blue_topbar = 2131558441;
            
            // aapt resource value: 0x7f0d002a
            public const int bottom_action_view = 2131558442;
            
            // aapt resource value: 0x7f0d002b
            public const int browser_actions_context_menu_page = 2131558443;
            
            // aapt resource value: 0x7f0d002c
            public const int browser_actions_context_menu_row = 2131558444;
            
            // aapt resource value: 0x7f0d002d
            public const int calendar_list_chooser = 2131558445;
            
            // aapt resource value: 0x7f0d002e
            public const int calendar_week_view_item_template = 2131558446;
            
            // aapt resource value: 0x7f0d002f
            public const int change_distance_unit_setting_fragment = 2131558447;
            
            // aapt resource value: 0x7f0d0030
            public const int change_password_view = 2131558448;
            
            // aapt resource value: 0x7f0d0031
            public const int confirm_information_view = 2131558449;
            
            // aapt resource value: 0x7f0d0032
            public const int confirm_skill_item_template = 2131558450;
            
            // aapt resource value: 0x7f0d0033
            public const int confirm_timesheet_dialog_layout = 2131558451;
            
            // aapt resource value: 0x7f0d0034
            public const int confirmapplication_view_layout = 2131558452;
            
            // aapt resource value: 0x7f0d0035
            public const int confirmation_view = 2131558453;
            
            // aapt resource value: 0x7f0d0036
            public const int consultant_caption_view_layout = 2131558454;
            
            // aapt resource value: 0x7f0d0037
            public const int contact_info_layout = 2131558455;
            
            // aapt resource value: 0x7f0d0038
            public const int contact_settings = 2131558456;
            
            // aapt resource value: 0x7f0d0039
            public const int contact_us_layout = 2131558457;
            
            // aapt resource value: 0x7f0d003a
            public const int country_seeking_work_in_layout = 2131558458;
            
            // aapt resource value: 0x7f0d003b
            public const int custom_dialog = 2131558459;
            
            // aapt resource value: 0x7f0d003c
            public const int debug_environment_item = 2131558460;
            
            // aapt resource value: 0x7f0d003d
            public const int debug_environment_view_layout = 2131558461;
            
            // aapt resource value: 0x7f0d003e
            public const int debug_view = 2131558462;
            
            // aapt resource value: 0x7f0d003f
            public const int design_bottom_navigation_item = 2131558463;
            
            // aapt resource value: 0x7f0d0040
            public const int design_bottom_sheet_dialog = 2131558464;
            
            // aapt resource value: 0x7f0d0041
            public const int design_layout_snackbar = 2131558465;
            
            // aapt resource value: 0x7f0d0042
            public const int design_layout_snackbar_include = 2131558466;
            
            // aapt resource value: 0x7f0d0043
            public const int design_layout_tab_icon = 2131558467;
            
            // aapt resource value: 0x7f0d0044
            public const int design_layout_tab_text = 2131558468;
            
            // aapt resource value: 0x7f0d0045
            public const int design_menu_item_action_area = 2131558469;
            
            // aapt resource value: 0x7f0d0046
            public const int design_navigation_item = 2131558470;
            
            // aapt resource value: 0x7f0d0047
            public const int design_navigation_item_header = 2131558471;
            
            // aapt resource value: 0x7f0d0048
            public const int design_navigation_item_separator = 2131558472;
            
            // aapt resource value: 0x7f0d0049
            public const int design_navigation_item_subheader = 2131558473;
            
            // aapt resource value: 0x7f0d004a
            public const int design_navigation_menu = 2131558474;
            
            // aapt resource value: 0x7f0d004b
            public const int design_navigation_menu_item = 2131558475;
            
            // aapt resource value: 0x7f0d004c
            public const int design_text_input_password_icon = 2131558476;
            
            // aapt resource value: 0x7f0d004d
            public const int details_pager_layout = 2131558477;
            
            // aapt resource value: 0x7f0d004e
            public const int device_auth_layout = 2131558478;
            
            // aapt resource value: 0x7f0d004f
            public const int device_credential_handler_activity = 2131558479;
            
            // aapt resource value: 0x7f0d0050
            public const int droid_navigation_controller = 2131558480;
            
            // aapt resource value: 0x7f0d0051
            public const int education_add_button_item = 2131558481;
            
            // aapt resource value: 0x7f0d0052
            public const int education_high_school_item = 2131558482;
            
            // aapt resource value: 0x7f0d0053
            public const int education_highschool_view = 2131558483;
            
            // aapt resource value: 0x7f0d0054
            public const int education_section_item = 2131558484;
            
            // aapt resource value: 0x7f0d0055
            public const int education_training_buttons_item = 2131558485;
            
            // aapt resource value: 0x7f0d0056
            public const int education_training_graduate_view = 2131558486;
            
            // aapt resource value: 0x7f0d0057
            public const int education_training_view = 2131558487;
            
            // aapt resource value: 0x7f0d0058
            public const int employment_history_view = 2131558488;
            
            // aapt resource value: 0x7f0d0059
            public const int eula_modal_view = 2131558489;
            
            // aapt resource value: 0x7f0d005a
            public const int faq_item_collapsed_template = 2131558490;
            
            // aapt resource value: 0x7f0d005b
            public const int faq_item_expanded_template = 2131558491;
            
            // aapt resource value: 0x7f0d005c
            public const int faq_list_layout = 2131558492;
            
            // aapt resource value: 0x7f0d005d
            public const int feedback_view_layout = 2131558493;
            
            // aapt resource value: 0x7f0d005e
            public const int filterjobs_layout = 2131558494;
            
            // aapt resource value: 0x7f0d005f
            public const int fingerprint_dialog_layout = 2131558495;
            
            // aapt resource value: 0x7f0d0060
            public const int first_day_information_section = 2131558496;
            
            // aapt resource value: 0x7f0d0061
            public const int focus_controller_layout = 2131558497;
            
            // aapt resource value: 0x7f0d0062
            public const int help_view = 2131558498;
            
            // aapt resource value: 0x7f0d0063
            public const int html_view = 2131558499;
            
            // aapt resource value: 0x7f0d0064
            public const int hud_dialog_layout = 2131558500;
            
            // aapt resource value: 0x7f0d0065
            public const int ib_bug_activity_bug_reporting = 2131558501;
            
            // aapt resource value: 0x7f0d0066
            public const int ib_bug_attachments_action_bar = 2131558502;
            
            // aapt resource value: 0x7f0d0067
            public const int ib_bug_fragment_annotation = 2131558503;
            
            // aapt resource value: 0x7f0d0068
            public const int ib_bug_fragment_repro_step_preview = 2131558504;
            
            // aapt resource value: 0x7f0d0069
            public const int ib_bug_fragment_repro_steps_list = 2131558505;
            
            // aapt resource value: 0x7f0d006a
            public const int ib_bug_item_edittext = 2131558506;
            
            // aapt resource value: 0x7f0d006b
            public const int ib_bug_lyt_attachment_image = 2131558507;
            
            // aapt resource value: 0x7f0d006c
            public const int ib_bug_lyt_attachment_video = 2131558508;
            
            // aapt resource value: 0x7f0d006d
            public const int ib_bug_lyt_dialog_toolbar = 2131558509;
            
            // aapt resource value: 0x7f0d006e
            public const int ib_bug_lyt_extra_field = 2131558510;
            
            // aapt resource value: 0x7f0d006f
            public const int ib_bug_lyt_extra_fields = 2131558511;
            
            // aapt resource value: 0x7f0d0070
            public const int ib_bug_lyt_thanks = 2131558512;
            
            // aapt resource value: 0x7f0d0071
            public const int ib_bug_repro_steps_item = 2131558513;
            
            // aapt resource value: 0x7f0d0072
            public const int ib_bug_vertical_separator = 2131558514;
            
            // aapt resource value: 0x7f0d0073
            public const int ib_core_lyt_dialog_fragment = 2131558515;
            
            // aapt resource value: 0x7f0d0074
            public const int ib_core_lyt_onboarding_activity = 2131558516;
            
            // aapt resource value: 0x7f0d0075
            public const int ib_core_lyt_onboarding_pager_fragment = 2131558517;
            
            // aapt resource value: 0x7f0d0076
            public const int ib_dialog_list_item = 2131558518;
            
            // aapt resource value: 0x7f0d0077
            public const int ib_fr_add_comment_fragment = 2131558519;
            
            // aapt resource value: 0x7f0d0078
            public const int ib_fr_completed_features_layout = 2131558520;
            
            // aapt resource value: 0x7f0d0079
            public const int ib_fr_feature_request_details_header = 2131558521;
            
            // aapt resource value: 0x7f0d007a
            public const int ib_fr_feature_request_item = 2131558522;
            
            // aapt resource value: 0x7f0d007b
            public const int ib_fr_features_details_fragment = 2131558523;
            
            // aapt resource value: 0x7f0d007c
            public const int ib_fr_features_list_empty_layout = 2131558524;
            
            // aapt resource value: 0x7f0d007d
            public const int ib_fr_features_list_error_layout = 2131558525;
            
            // aapt resource value: 0x7f0d007e
            public const int ib_fr_features_list_fragment = 2131558526;
            
            // aapt resource value: 0x7f0d007f
            public const int ib_fr_features_main_fragment = 2131558527;
            
            // aapt resource value: 0x7f0d0080
            public const int ib_fr_features_request_list = 2131558528;
            
            // aapt resource value: 0x7f0d0081
            public const int ib_fr_insta_toast_include = 2131558529;
            
            // aapt resource value: 0x7f0d0082
            public const int ib_fr_insta_toast_layout = 2131558530;
            
            // aapt resource value: 0x7f0d0083
            public const int ib_fr_item_admin_comment = 2131558531;
            
            // aapt resource value: 0x7f0d0084
            public const int ib_fr_item_comment = 2131558532;
            
            // aapt resource value: 0x7f0d0085
            public const int ib_fr_item_status_change = 2131558533;
            
            // aapt resource value: 0x7f0d0086
            public const int ib_fr_layout_comment_count = 2131558534;
            
            // aapt resource value: 0x7f0d0087
            public const int ib_fr_layout_no_comments = 2131558535;
            
            // aapt resource value: 0x7f0d0088
            public const int ib_fr_new_feature_fragment = 2131558536;
            
            // aapt resource value: 0x7f0d0089
            public const int ib_fr_powered_by_instabug_layout = 2131558537;
            
            // aapt resource value: 0x7f0d008a
            public const int ib_fr_progress_dialog_layout = 2131558538;
            
            // aapt resource value: 0x7f0d008b
            public const int ib_fr_pull_to_refresh_footer_view = 2131558539;
            
            // aapt resource value: 0x7f0d008c
            public const int ib_fr_pull_to_refresh_header_view = 2131558540;
            
            // aapt resource value: 0x7f0d008d
            public const int ib_fr_sort_bar_layout = 2131558541;
            
            // aapt resource value: 0x7f0d008e
            public const int ib_fr_thanks_dialog = 2131558542;
            
            // aapt resource value: 0x7f0d008f
            public const int ib_fr_toolbar_action_icon_view = 2131558543;
            
            // aapt resource value: 0x7f0d0090
            public const int ib_fr_toolbar_action_text_view = 2131558544;
            
            // aapt resource value: 0x7f0d0091
            public const int ib_fr_toolbar_action_vote_button = 2131558545;
            
            // aapt resource value: 0x7f0d0092
            public const int ib_fr_toolbar_fragment = 2131558546;
            
            // aapt resource value: 0x7f0d0093
            public const int ib_fr_toolbar_layout = 2131558547;
            
            // aapt resource value: 0x7f0d0094
            public const int ib_fr_toolbar_search_layout = 2131558548;
            
            // aapt resource value: 0x7f0d0095
            public const int ib_fr_view_separator = 2131558549;
            
            // aapt resource value: 0x7f0d0096
            public const int ib_frgament_reporting_layout = 2131558550;
            
            // aapt resource value: 0x7f0d0097
            public const int ib_lyt_activity_dialog = 2131558551;
            
            // aapt resource value: 0x7f0d0098
            public const int ib_view_edittext_phonenumber = 2131558552;
            
            // aapt resource value: 0x7f0d0099
            public const int information_layout = 2131558553;
            
            // aapt resource value: 0x7f0d009a
            public const int instabug_activity = 2131558554;
            
            // aapt resource value: 0x7f0d009b
            public const int instabug_alert_dialog = 2131558555;
            
            // aapt resource value: 0x7f0d009c
            public const int instabug_annotation_view = 2131558556;
            
            // aapt resource value: 0x7f0d009d
            public const int instabug_announcement_new_feature_item = 2131558557;
            
            // aapt resource value: 0x7f0d009e
            public const int instabug_conversation_list_item = 2131558558;
            
            // aapt resource value: 0x7f0d009f
            public const int instabug_dialog_mcq_survey = 2131558559;
            
            // aapt resource value: 0x7f0d00a0
            public const int instabug_dialog_nps_survey = 2131558560;
            
            // aapt resource value: 0x7f0d00a1
            public const int instabug_dialog_popup_survey = 2131558561;
            
            // aapt resource value: 0x7f0d00a2
            public const int instabug_dialog_survey = 2131558562;
            
            // aapt resource value: 0x7f0d00a3
            public const int instabug_dialog_text_survey = 2131558563;
            
            // aapt resource value: 0x7f0d00a4
            public const int instabug_dialog_version_update_announce = 2131558564;
            
            // aapt resource value: 0x7f0d00a5
            public const int instabug_dialog_whats_new_announce = 2131558565;
            
            // aapt resource value: 0x7f0d00a6
            public const int instabug_fragment_annotation = 2131558566;
            
            // aapt resource value: 0x7f0d00a7
            public const int instabug_fragment_attachments_bottom_sheet = 2131558567;
            
            // aapt resource value: 0x7f0d00a8
            public const int instabug_fragment_chat = 2131558568;
            
            // aapt resource value: 0x7f0d00a9
            public const int instabug_fragment_chats = 2131558569;
            
            // aapt resource value: 0x7f0d00aa
            public const int instabug_fragment_image_attachment_viewer = 2131558570;
            
            // aapt resource value: 0x7f0d00ab
            public const int instabug_fragment_toolbar = 2131558571;
            
            // aapt resource value: 0x7f0d00ac
            public const int instabug_lyt_annotation = 2131558572;
            
            // aapt resource value: 0x7f0d00ad
            public const int instabug_lyt_disclaimer = 2131558573;
            
            // aapt resource value: 0x7f0d00ae
            public const int instabug_lyt_disclaimer_details = 2131558574;
            
            // aapt resource value: 0x7f0d00af
            public const int instabug_lyt_extra_field = 2131558575;
            
            // aapt resource value: 0x7f0d00b0
            public const int instabug_lyt_item_disclaimer = 2131558576;
            
            // aapt resource value: 0x7f0d00b1
            public const int instabug_lyt_notification = 2131558577;
            
            // aapt resource value: 0x7f0d00b2
            public const int instabug_lyt_pbi = 2131558578;
            
            // aapt resource value: 0x7f0d00b3
            public const int instabug_lyt_record_audio = 2131558579;
            
            // aapt resource value: 0x7f0d00b4
            public const int instabug_lyt_toolbar = 2131558580;
            
            // aapt resource value: 0x7f0d00b5
            public const int instabug_lyt_video_view = 2131558581;
            
            // aapt resource value: 0x7f0d00b6
            public const int instabug_message_list_item = 2131558582;
            
            // aapt resource value: 0x7f0d00b7
            public const int instabug_message_list_item_img = 2131558583;
            
            // aapt resource value: 0x7f0d00b8
            public const int instabug_message_list_item_img_me = 2131558584;
            
            // aapt resource value: 0x7f0d00b9
            public const int instabug_message_list_item_me = 2131558585;
            
            // aapt resource value: 0x7f0d00ba
            public const int instabug_message_list_item_video = 2131558586;
            
            // aapt resource value: 0x7f0d00bb
            public const int instabug_message_list_item_video_me = 2131558587;
            
            // aapt resource value: 0x7f0d00bc
            public const int instabug_message_list_item_voice = 2131558588;
            
            // aapt resource value: 0x7f0d00bd
            public const int instabug_message_list_item_voice_me = 2131558589;
            
            // aapt resource value: 0x7f0d00be
            public const int instabug_star_rating_question = 2131558590;
            
            // aapt resource value: 0x7f0d00bf
            public const int instabug_survey_activity = 2131558591;
            
            // aapt resource value: 0x7f0d00c0
            public const int instabug_survey_fragment_thanks_dialog = 2131558592;
            
            // aapt resource value: 0x7f0d00c1
            public const int instabug_survey_fragment_welcome_dialog = 2131558593;
            
            // aapt resource value: 0x7f0d00c2
            public const int instabug_survey_mcq_item = 2131558594;
            
            // aapt resource value: 0x7f0d00c3
            public const int instabug_toolbar_activity = 2131558595;
            
            // aapt resource value: 0x7f0d00c4
            public const int interview_details_view = 2131558596;
            
            // aapt resource value: 0x7f0d00c5
            public const int item_close_survey_button = 2131558597;
            
            // aapt resource value: 0x7f0d00c6
            public const int job_confirmation_item_template = 2131558598;
            
            // aapt resource value: 0x7f0d00c7
            public const int job_details = 2131558599;
            
            // aapt resource value: 0x7f0d00c8
            public const int job_details_wrapper = 2131558600;
            
            // aapt resource value: 0x7f0d00c9
            public const int job_pin_content = 2131558601;
            
            // aapt resource value: 0x7f0d00ca
            public const int job_posting_item = 2131558602;
            
            // aapt resource value: 0x7f0d00cb
            public const int job_search_filter = 2131558603;
            
            // aapt resource value: 0x7f0d00cc
            public const int job_search_table_view = 2131558604;
            
            // aapt resource value: 0x7f0d00cd
            public const int label_bar_layout = 2131558605;
            
            // aapt resource value: 0x7f0d00ce
            public const int label_edit_email_text_layout = 2131558606;
            
            // aapt resource value: 0x7f0d00cf
            public const int label_edit_text_availability_view_layout = 2131558607;
            
            // aapt resource value: 0x7f0d00d0
            public const int label_edit_text_cap_words_layout = 2131558608;
            
            // aapt resource value: 0x7f0d00d1
            public const int label_edit_text_layout = 2131558609;
            
            // aapt resource value: 0x7f0d00d2
            public const int label_footer_layout = 2131558610;
            
            // aapt resource value: 0x7f0d00d3
            public const int label_password_edit_text_layout = 2131558611;
            
            // aapt resource value: 0x7f0d00d4
            public const int label_phone_edit_text_layout = 2131558612;
            
            // aapt resource value: 0x7f0d00d5
            public const int layout_shadow = 2131558613;
            
            // aapt resource value: 0x7f0d00d6
            public const int licence_item_template = 2131558614;
            
            // aapt resource value: 0x7f0d00d7
            public const int licences_list_layout = 2131558615;
            
            // aapt resource value: 0x7f0d00d8
            public const int list_without_back_button_include = 2131558616;
            
            // aapt resource value: 0x7f0d00d9
            public const int list_without_prev_next_arrows = 2131558617;
            
            // aapt resource value: 0x7f0d00da
            public const int listings_view = 2131558618;
            
            // aapt resource value: 0x7f0d00db
            public const int listings_view_search_buttons_include = 2131558619;
            
            // aapt resource value: 0x7f0d00dc
            public const int loading = 2131558620;
            
            // aapt resource value: 0x7f0d00dd
            public const int loading_layout = 2131558621;
            
            // aapt resource value: 0x7f0d00de
            public const int loadingimage = 2131558622;
            
            // aapt resource value: 0x7f0d00df
            public const int loadingprogress = 2131558623;
            
            // aapt resource value: 0x7f0d00e0
            public const int maintenance_screen_layout = 2131558624;
            
            // aapt resource value: 0x7f0d00e1
            public const int message_details_view = 2131558625;
            
            // aapt resource value: 0x7f0d00e2
            public const int messages_view_layout = 2131558626;
            
            // aapt resource value: 0x7f0d00e3
            public const int month_year_date_picker_layout = 2131558627;
            
            // aapt resource value: 0x7f0d00e4
            public const int mtrl_layout_snackbar = 2131558628;
            
            // aapt resource value: 0x7f0d00e5
            public const int mtrl_layout_snackbar_include = 2131558629;
            
            // aapt resource value: 0x7f0d00e6
            public const int myjob_view_layout = 2131558630;
            
            // aapt resource value: 0x7f0d00e7
            public const int myjobs_details_fragment_layout = 2131558631;
            
            // aapt resource value: 0x7f0d00e8
            public const int myjobs_details_interview_fragment_layout = 2131558632;
            
            // aapt resource value: 0x7f0d00e9
            public const int myjobs_job_interview_template = 2131558633;
            
            // aapt resource value: 0x7f0d00ea
            public const int myjobs_job_item_template = 2131558634;
            
            // aapt resource value: 0x7f0d00eb
            public const int myjobs_job_next_shift_item_template = 2131558635;
            
            // aapt resource value: 0x7f0d00ec
            public const int myjobs_job_summary_item_template = 2131558636;
            
            // aapt resource value: 0x7f0d00ed
            public const int myjobs_job_unsubmitted_timecard_template = 2131558637;
            
            // aapt resource value: 0x7f0d00ee
            public const int myjobs_location_infowindow_template = 2131558638;
            
            // aapt resource value: 0x7f0d00ef
            public const int myjobs_mapitem_fragment_layout = 2131558639;
            
            // aapt resource value: 0x7f0d00f0
            public const int myjobs_schedule_edit_hours_addbreak_item_template = 2131558640;
            
            // aapt resource value: 0x7f0d00f1
            public const int myjobs_schedule_edit_hours_break_item_template = 2131558641;
            
            // aapt resource value: 0x7f0d00f2
            public const int myjobs_schedule_edit_hours_clockinout_item_template = 2131558642;
            
            // aapt resource value: 0x7f0d00f3
            public const int myjobs_schedule_edit_hours_fragment_layout = 2131558643;
            
            // aapt resource value: 0x7f0d00f4
            public const int myjobs_schedule_fragment_layout = 2131558644;
            
            // aapt resource value: 0x7f0d00f5
            public const int myjobs_schedule_page_fragment_layout = 2131558645;
            
            // aapt resource value: 0x7f0d00f6
            public const int myjobs_schedule_submit_hours_fragment_layout = 2131558646;
            
            // aapt resource value: 0x7f0d00f7
            public const int myjobs_schedule_submit_hours_table_item_template = 2131558647;
            
            // aapt resource value: 0x7f0d00f8
            public const int myjobs_view_layout = 2131558648;
            
            // aapt resource value: 0x7f0d00f9
            public const int nested_fragment_example_view = 2131558649;
            
            // aapt resource value: 0x7f0d00fa
            public const int notification_action = 2131558650;
            
            // aapt resource value: 0x7f0d00fb
            public const int notification_action_tombstone = 2131558651;
            
            // aapt resource value: 0x7f0d00fc
            public const int notification_item = 2131558652;
            
            // aapt resource value: 0x7f0d00fd
            public const int notification_media_action = 2131558653;
            
            // aapt resource value: 0x7f0d00fe
            public const int notification_media_cancel_action = 2131558654;
            
            // aapt resource value: 0x7f0d00ff
            public const int notification_template_big_media = 2131558655;
            
            // aapt resource value: 0x7f0d0100
            public const int notification_template_big_media_custom = 2131558656;
            
            // aapt resource value: 0x7f0d0101
            public const int notification_template_big_media_narrow = 2131558657;
            
            // aapt resource value: 0x7f0d0102
            public const int notification_template_big_media_narrow_custom = 2131558658;
            
            // aapt resource value: 0x7f0d0103
            public const int notification_template_custom_big = 2131558659;
            
            // aapt resource value: 0x7f0d0104
            public const int notification_template_icon_group = 2131558660;
            
            // aapt resource value: 0x7f0d0105
            public const int notification_template_lines_media = 2131558661;
            
            // aapt resource value: 0x7f0d0106
            public const int notification_template_media = 2131558662;
            
            // aapt resource value: 0x7f0d0107
            public const int notification_template_media_custom = 2131558663;
            
            // aapt resource value: 0x7f0d0108
            public const int notification_template_part_chronometer = 2131558664;
            
            // aapt resource value: 0x7f0d0109
            public const int notification_template_part_time = 2131558665;
            
            // aapt resource value: 0x7f0d010a
            public const int nps_fragment = 2131558666;
            
            // aapt resource value: 0x7f0d010b
            public const int office_details_view = 2131558667;
            
            // aapt resource value: 0x7f0d010c
            public const int office_posting_item = 2131558668;
            
            // aapt resource value: 0x7f0d010d
            public const int office_selection_template = 2131558669;
            
            // aapt resource value: 0x7f0d010e
            public const int options_dialog_layout = 2131558670;
            
            // aapt resource value: 0x7f0d010f
            public const int password_dialog_view = 2131558671;
            
            // aapt resource value: 0x7f0d0110
            public const int past_education_item = 2131558672;
            
            // aapt resource value: 0x7f0d0111
            public const int past_job_item = 2131558673;
            
            // aapt resource value: 0x7f0d0112
            public const int past_reference_item = 2131558674;
            
            // aapt resource value: 0x7f0d0113
            public const int paystatement_summary_for_year_view = 2131558675;
            
            // aapt resource value: 0x7f0d0114
            public const int paystatement_summary_template = 2131558676;
            
            // aapt resource value: 0x7f0d0115
            public const int paystatement_year_selection_view = 2131558677;
            
            // aapt resource value: 0x7f0d0116
            public const int paystatement_year_template = 2131558678;
            
            // aapt resource value: 0x7f0d0117
            public const int pdf_view = 2131558679;
            
            // aapt resource value: 0x7f0d0118
            public const int preferredcontactmethod_view_layout = 2131558680;
            
            // aapt resource value: 0x7f0d0119
            public const int profile_availability_template = 2131558681;
            
            // aapt resource value: 0x7f0d011a
            public const int profile_completion_template = 2131558682;
            
            // aapt resource value: 0x7f0d011b
            public const int profile_next_shift_item_template = 2131558683;
            
            // aapt resource value: 0x7f0d011c
            public const int profile_settings_button_item_template = 2131558684;
            
            // aapt resource value: 0x7f0d011d
            public const int profile_settings_list_item_template = 2131558685;
            
            // aapt resource value: 0x7f0d011e
            public const int profile_settings_section_template = 2131558686;
            
            // aapt resource value: 0x7f0d011f
            public const int profile_settings_switch_item_template = 2131558687;
            
            // aapt resource value: 0x7f0d0120
            public const int profile_settings_view = 2131558688;
            
            // aapt resource value: 0x7f0d0121
            public const int profile_sweepstake_template = 2131558689;
            
            // aapt resource value: 0x7f0d0122
            public const int profile_view = 2131558690;
            
            // aapt resource value: 0x7f0d0123
            public const int references_history_view = 2131558691;
            
            // aapt resource value: 0x7f0d0124
            public const int resources_list_item_template = 2131558692;
            
            // aapt resource value: 0x7f0d0125
            public const int resources_list_layout = 2131558693;
            
            // aapt resource value: 0x7f0d0126
            public const int sample_layout = 2131558694;
            
            // aapt resource value: 0x7f0d0127
            public const int saved_skill_item_template = 2131558695;
            
            // aapt resource value: 0x7f0d0128
            public const int screen_sweepstakes = 2131558696;
            
            // aapt resource value: 0x7f0d0129
            public const int section_title_layout = 2131558697;
            
            // aapt resource value: 0x7f0d012a
            public const int section_title_with_image_layout = 2131558698;
            
            // aapt resource value: 0x7f0d012b
            public const int select_dialog_item_material = 2131558699;
            
            // aapt resource value: 0x7f0d012c
            public const int select_dialog_multichoice_material = 2131558700;
            
            // aapt resource value: 0x7f0d012d
            public const int select_dialog_singlechoice_material = 2131558701;
            
            // aapt resource value: 0x7f0d012e
            public const int setting_edit_personal_view = 2131558702;
            
            // aapt resource value: 0x7f0d012f
            public const int setup_account_legacy_view_layout = 2131558703;
            
            // aapt resource value: 0x7f0d0130
            public const int setup_account_view_layout = 2131558704;
            
            // aapt resource value: 0x7f0d0131
            public const int shift_details_section = 2131558705;
            
            // aapt resource value: 0x7f0d0132
            public const int show_more_section = 2131558706;
            
            // aapt resource value: 0x7f0d0133
            public const int side_arrows_contextual_help_dialog = 2131558707;
            
            // aapt resource value: 0x7f0d0134
            public const int sign_in_and_up_view = 2131558708;
            
            // aapt resource value: 0x7f0d0135
            public const int simple_contextual_help_dialog = 2131558709;
            
            // aapt resource value: 0x7f0d0136
            public const int simple_section = 2131558710;
            
            // aapt resource value: 0x7f0d0137
            public const int skill_item_template = 2131558711;
            
            // aapt resource value: 0x7f0d0138
            public const int splash_screen_layout = 2131558712;
            
            // aapt resource value: 0x7f0d0139
            public const int string_template = 2131558713;
            
            // aapt resource value: 0x7f0d013a
            public const int suggestion = 2131558714;
            
            // aapt resource value: 0x7f0d013b
            public const int suggestion_group = 2131558715;
            
            // aapt resource value: 0x7f0d013c
            public const int supervisor_section = 2131558716;
            
            // aapt resource value: 0x7f0d013d
            public const int support_simple_spinner_dropdown_item = 2131558717;
            
            // aapt resource value: 0x7f0d013e
            public const int survey_question_textview = 2131558718;
            
            // aapt resource value: 0x7f0d013f
            public const int survey_rate_us_fragment = 2131558719;
            
            // aapt resource value: 0x7f0d0140
            public const int swipe_remove_icon = 2131558720;
            
            // aapt resource value: 0x7f0d0141
            public const int synchronization_bar_layout = 2131558721;
            
            // aapt resource value: 0x7f0d0142
            public const int tab_bar_view = 2131558722;
            
            // aapt resource value: 0x7f0d0143
            public const int tab_item = 2131558723;
            
            // aapt resource value: 0x7f0d0144
            public const int tell_us_more_legacy_view = 2131558724;
            
            // aapt resource value: 0x7f0d0145
            public const int tell_us_more_view = 2131558725;
            
            // aapt resource value: 0x7f0d0146
            public const int testing_layout = 2131558726;
            
            // aapt resource value: 0x7f0d0147
            public const int time_entry_instructions_list_item_template = 2131558727;
            
            // aapt resource value: 0x7f0d0148
            public const int time_entry_instructions_list_layout = 2131558728;
            
            // aapt resource value: 0x7f0d0149
            public const int time_picker_include = 2131558729;
            
            // aapt resource value: 0x7f0d014a
            public const int timeline_event_recycler_template = 2131558730;
            
            // aapt resource value: 0x7f0d014b
            public const int timeline_info_recycler_template = 2131558731;
            
            // aapt resource value: 0x7f0d014c
            public const int toolbar = 2131558732;
            
            // aapt resource value: 0x7f0d014d
            public const int tour_get_started_view = 2131558733;
            
            // aapt resource value: 0x7f0d014e
            public const int tour_page_layout = 2131558734;
            
            // aapt resource value: 0x7f0d014f
            public const int tour_view = 2131558735;
            
            // aapt resource value: 0x7f0d0150
            public const int track_view_layout = 2131558736;
            
            // aapt resource value: 0x7f0d0151
            public const int unfocusable_edit_text_view = 2131558737;
            
            // aapt resource value: 0x7f0d0152
            public const int upside_down_simple_contextual_help_dialog = 2131558738;
            
            // aapt resource value: 0x7f0d0153
            public const int watch_video = 2131558739;
            
            // aapt resource value: 0x7f0d0154
            public const int web_page_view = 2131558740;
            
            // aapt resource value: 0x7f0d0155
            public const int welcome_message_view = 2131558741;
            
            // aapt resource value: 0x7f0d0156
            public const int white_topbar = 2131558742;
            
            static Layout() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Layout() {
            }
        }
        
        public class Menu {
            
            // aapt resource value: 0x7f0e0000
            public const int ib_fr_sorting_actions_pop_up = 2131623936;
            
            // aapt resource value: 0x7f0e0001
            public const int ib_menu_extended_reporting = 2131623937;
            
            // aapt resource value: 0x7f0e0002
            public const int instabug_bug_annoataion = 2131623938;
            
            // aapt resource value: 0x7f0e0003
            public const int instabug_bug_reporting = 2131623939;
            
            static Menu() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Menu() {
            }
        }
        
        public class Mipmap {
            
            // aapt resource value: 0x7f0f0000
            public const int ic_launcher = 2131689472;
            
            // aapt resource value: 0x7f0f0001
            public const int ic_launcher_background = 2131689473;
            
            // aapt resource value: 0x7f0f0002
            public const int ic_launcher_foreground = 2131689474;
            
            // aapt resource value: 0x7f0f0003
            public const int ic_launcher_round = 2131689475;
            
            // aapt resource value: 0x7f0f0004
            public const int splashscreen_bg = 2131689476;
            
            static Mipmap() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Mipmap() {
            }
        }
        
        public class Raw {
            
            // aapt resource value: 0x7f110000
            public const int amu_ballon_gx_prefix = 2131820544;
            
            // aapt resource value: 0x7f110001
            public const int amu_basic_folder = 2131820545;
            
            // aapt resource value: 0x7f110002
            public const int amu_basic_placemark = 2131820546;
            
            // aapt resource value: 0x7f110003
            public const int amu_cdata = 2131820547;
            
            // aapt resource value: 0x7f110004
            public const int amu_default_balloon = 2131820548;
            
            // aapt resource value: 0x7f110005
            public const int amu_document_nest = 2131820549;
            
            // aapt resource value: 0x7f110006
            public const int amu_draw_order_ground_overlay = 2131820550;
            
            // aapt resource value: 0x7f110007
            public const int amu_extended_data = 2131820551;
            
            // aapt resource value: 0x7f110008
            public const int amu_ground_overlay = 2131820552;
            
            // aapt resource value: 0x7f110009
            public const int amu_ground_overlay_color = 2131820553;
            
            // aapt resource value: 0x7f11000a
            public const int amu_inline_style = 2131820554;
            
            // aapt resource value: 0x7f11000b
            public const int amu_multigeometry_placemarks = 2131820555;
            
            // aapt resource value: 0x7f11000c
            public const int amu_multiple_placemarks = 2131820556;
            
            // aapt resource value: 0x7f11000d
            public const int amu_nested_folders = 2131820557;
            
            // aapt resource value: 0x7f11000e
            public const int amu_nested_multigeometry = 2131820558;
            
            // aapt resource value: 0x7f11000f
            public const int amu_poly_style_boolean_alpha = 2131820559;
            
            // aapt resource value: 0x7f110010
            public const int amu_poly_style_boolean_numeric = 2131820560;
            
            // aapt resource value: 0x7f110011
            public const int amu_unknwown_folder = 2131820561;
            
            // aapt resource value: 0x7f110012
            public const int amu_unsupported = 2131820562;
            
            // aapt resource value: 0x7f110013
            public const int amu_visibility_ground_overlay = 2131820563;
            
            // aapt resource value: 0x7f110014
            public const int ib_core_sound_new_message = 2131820564;
            
            // aapt resource value: 0x7f110015
            public const int postings_gmaps_style = 2131820565;
            
            static Raw() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Raw() {
            }
        }
        
        public class Plurals {
            
            // aapt resource value: 0x7f100000
            public const int instabug_feature_rq_str_days_ago = 2131755008;
            
            // aapt resource value: 0x7f100001
            public const int instabug_feature_rq_str_hours_ago = 2131755009;
            
            // aapt resource value: 0x7f100002
            public const int instabug_feature_rq_str_minutes_ago = 2131755010;
            
            static Plurals() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Plurals() {
            }
        }
    }
}
#pragma warning restore 1591
