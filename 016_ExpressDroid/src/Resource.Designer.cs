#pragma warning disable 1591

namespace Express.Droid {
    public partial class Resource {
        
        public partial class Drawable {
            
            // aapt resource value: 0x7f0802a2
            public const int ApplicationIcon_ON = 2131231394;
            
            // aapt resource value: 0x7f0802a3
            public const int Schedule_ON = 2131231395;
            
            // aapt resource value: 0x7f0802a4
            public const int Search_ON = 2131231396;
            
            // aapt resource value: 0x7f0802a5
            public const int backgound_border_gray = 2131231397;
            
            // aapt resource value: 0x7f0802a6
            public const int backgound_form_field_error = 2131231398;
            
            // aapt resource value: 0x7f0802a7
            public const int button_background = 2131231399;
            
            // aapt resource value: 0x7f0802a8
            public const int button_background_notvalid = 2131231400;
            
            // aapt resource value: 0x7f0802a9
            public const int common_state_assistance = 2131231401;
            
            // aapt resource value: 0x7f0802aa
            public const int dot_mapspin = 2131231402;
            
            // aapt resource value: 0x7f0802ab
            public const int form_field_background_correct = 2131231403;
            
            // aapt resource value: 0x7f0802ac
            public const int form_field_background_error = 2131231404;
            
            // aapt resource value: 0x7f0802ad
            public const int form_field_status_left = 2131231405;
            
            // aapt resource value: 0x7f0802ae
            public const int form_field_status_right = 2131231406;
            
            // aapt resource value: 0x7f0802af
            public const int gradient = 2131231407;
            
            // aapt resource value: 0x7f0802b0
            public const int ic_billing = 2131231408;
            
            // aapt resource value: 0x7f0802b1
            public const int ic_business_purple = 2131231409;
            
            // aapt resource value: 0x7f0802b2
            public const int ic_details = 2131231410;
            
            // aapt resource value: 0x7f0802b3
            public const int ic_job = 2131231411;
            
            // aapt resource value: 0x7f0802b4
            public const int ic_job_apply = 2131231412;
            
            // aapt resource value: 0x7f0802b5
            public const int ic_location = 2131231413;
            
            // aapt resource value: 0x7f0802b6
            public const int ic_message = 2131231414;
            
            // aapt resource value: 0x7f0802b7
            public const int ic_notifications = 2131231415;
            
            // aapt resource value: 0x7f0802b8
            public const int ic_person = 2131231416;
            
            // aapt resource value: 0x7f0802b9
            public const int input_field_background = 2131231417;
            
            // aapt resource value: 0x7f0802ba
            public const int map_location_pin = 2131231418;
            
            // aapt resource value: 0x7f0802bb
            public const int map_pin_office_marker = 2131231419;
            
            // aapt resource value: 0x7f0802bc
            public const int map_pin_office_marker_orange = 2131231420;
            
            // aapt resource value: 0x7f0802bd
            public const int mapsPin = 2131231421;
            
            // aapt resource value: 0x7f0802be
            public const int office_background = 2131231422;
            
            // aapt resource value: 0x7f0802bf
            public const int office_city_placeholder = 2131231423;
            
            // aapt resource value: 0x7f0802c0
            public const int office_map_placeholder = 2131231424;
            
            // aapt resource value: 0x7f0802c1
            public const int pending_summary_hearder = 2131231425;
            
            // aapt resource value: 0x7f0802c2
            public const int pin_cluster = 2131231426;
            
            // aapt resource value: 0x7f0802c3
            public const int pin_cluster_selected = 2131231427;
            
            // aapt resource value: 0x7f0802c4
            public const int profile_bottom_button_background = 2131231428;
            
            // aapt resource value: 0x7f0802c5
            public const int profile_top_button_background = 2131231429;
            
            // aapt resource value: 0x7f0802c6
            public const int spinner_item = 2131231430;
            
            // aapt resource value: 0x7f0802c7
            public const int spinner_item_selected = 2131231431;
            
            // aapt resource value: 0x7f0802c8
            public const int timeline_background = 2131231432;
            
            // aapt resource value: 0x7f0802c9
            public const int timeline_background_purple = 2131231433;
            
            
            public const int abc_ab_share_pack_mtrl_alpha = 2131230837;
            
            public const int abc_action_bar_item_background_material = 2131230838;
            
            public const int abc_btn_borderless_material = 2131230839;
            
            public const int abc_btn_check_material = 2131230840;
            
            public const int abc_btn_check_material_anim = 2131230841;
            
            public const int abc_btn_check_to_on_mtrl_000 = 2131230842;
            
            public const int abc_btn_check_to_on_mtrl_015 = 2131230843;
            
            public const int abc_btn_colored_material = 2131230844;
            
            public const int abc_btn_default_mtrl_shape = 2131230845;
            
            public const int abc_btn_radio_material = 2131230846;
            
            public const int abc_btn_radio_material_anim = 2131230847;
            
            public const int abc_btn_radio_to_on_mtrl_000 = 2131230848;
            
            public const int abc_btn_radio_to_on_mtrl_015 = 2131230849;
            
            public const int abc_btn_switch_to_on_mtrl_00001 = 2131230850;
            
            public const int abc_btn_switch_to_on_mtrl_00012 = 2131230851;
            
            public const int abc_cab_background_internal_bg = 2131230852;
            
            public const int abc_cab_background_top_material = 2131230853;
            
            public const int abc_cab_background_top_mtrl_alpha = 2131230854;
            
            public const int abc_control_background_material = 2131230855;
            
            public const int abc_dialog_material_background = 2131230856;
            
            public const int abc_edit_text_material = 2131230857;
            
            public const int abc_ic_ab_back_material = 2131230858;
            
            public const int abc_ic_arrow_drop_right_black_24dp = 2131230859;
            
            public const int abc_ic_clear_material = 2131230860;
            
            public const int abc_ic_commit_search_api_mtrl_alpha = 2131230861;
            
            public const int abc_ic_go_search_api_material = 2131230862;
            
            public const int abc_ic_menu_copy_mtrl_am_alpha = 2131230863;
            
            public const int abc_ic_menu_cut_mtrl_alpha = 2131230864;
            
            public const int abc_ic_menu_overflow_material = 2131230865;
            
            public const int abc_ic_menu_paste_mtrl_am_alpha = 2131230866;
            
            public const int abc_ic_menu_selectall_mtrl_alpha = 2131230867;
            
            public const int abc_ic_menu_share_mtrl_alpha = 2131230868;
            
            public const int abc_ic_search_api_material = 2131230869;
            
            public const int abc_ic_star_black_16dp = 2131230870;
            
            public const int abc_ic_star_black_36dp = 2131230871;
            
            public const int abc_ic_star_black_48dp = 2131230872;
            
            public const int abc_ic_star_half_black_16dp = 2131230873;
            
            public const int abc_ic_star_half_black_36dp = 2131230874;
            
            public const int abc_ic_star_half_black_48dp = 2131230875;
            
            public const int abc_ic_voice_search_api_material = 2131230876;
            
            public const int abc_item_background_holo_dark = 2131230877;
            
            public const int abc_item_background_holo_light = 2131230878;
            
            public const int abc_list_divider_material = 2131230879;
            
            public const int abc_list_divider_mtrl_alpha = 2131230880;
            
            public const int abc_list_focused_holo = 2131230881;
            
            public const int abc_list_longpressed_holo = 2131230882;
            
            public const int abc_list_pressed_holo_dark = 2131230883;
            
            public const int abc_list_pressed_holo_light = 2131230884;
            
            public const int abc_list_selector_background_transition_holo_dark = 2131230885;
            
            public const int abc_list_selector_background_transition_holo_light = 2131230886;
            
            public const int abc_list_selector_disabled_holo_dark = 2131230887;
            
            public const int abc_list_selector_disabled_holo_light = 2131230888;
            
            public const int abc_list_selector_holo_dark = 2131230889;
            
            public const int abc_list_selector_holo_light = 2131230890;
            
            public const int abc_menu_hardkey_panel_mtrl_mult = 2131230891;
            
            public const int abc_popup_background_mtrl_mult = 2131230892;
            
            public const int abc_ratingbar_indicator_material = 2131230893;
            
            public const int abc_ratingbar_material = 2131230894;
            
            public const int abc_ratingbar_small_material = 2131230895;
            
            public const int abc_scrubber_control_off_mtrl_alpha = 2131230896;
            
            public const int abc_scrubber_control_to_pressed_mtrl_000 = 2131230897;
            
            public const int abc_scrubber_control_to_pressed_mtrl_005 = 2131230898;
            
            public const int abc_scrubber_primary_mtrl_alpha = 2131230899;
            
            public const int abc_scrubber_track_mtrl_alpha = 2131230900;
            
            public const int abc_seekbar_thumb_material = 2131230901;
            
            public const int abc_seekbar_tick_mark_material = 2131230902;
            
            public const int abc_seekbar_track_material = 2131230903;
            
            public const int abc_spinner_mtrl_am_alpha = 2131230904;
            
            public const int abc_spinner_textfield_background_material = 2131230905;
            
            public const int abc_switch_thumb_material = 2131230906;
            
            public const int abc_switch_track_mtrl_alpha = 2131230907;
            
            public const int abc_tab_indicator_material = 2131230908;
            
            public const int abc_tab_indicator_mtrl_alpha = 2131230909;
            
            public const int abc_textfield_activated_mtrl_alpha = 2131230917;
            
            public const int abc_textfield_default_mtrl_alpha = 2131230918;
            
            public const int abc_textfield_search_activated_mtrl_alpha = 2131230919;
            
            public const int abc_textfield_search_default_mtrl_alpha = 2131230920;
            
            public const int abc_textfield_search_material = 2131230921;
            
            public const int abc_text_cursor_material = 2131230910;
            
            public const int abc_text_select_handle_left_mtrl_dark = 2131230911;
            
            public const int abc_text_select_handle_left_mtrl_light = 2131230912;
            
            public const int abc_text_select_handle_middle_mtrl_dark = 2131230913;
            
            public const int abc_text_select_handle_middle_mtrl_light = 2131230914;
            
            public const int abc_text_select_handle_right_mtrl_dark = 2131230915;
            
            public const int abc_text_select_handle_right_mtrl_light = 2131230916;
            
            public const int abc_vector_test = 2131230922;
            
            public const int amu_bubble_mask = 2131230923;
            
            public const int amu_bubble_shadow = 2131230924;
            
            public const int animated_achevron = 2131230925;
            
            public const int arrow_collapsed = 2131230926;
            
            public const int arrow_expanded = 2131230927;
            
            public const int arrow_left = 2131230928;
            
            public const int arrow_right = 2131230929;
            
            public const int avd_hide_password = 2131230930;
            
            public const int avd_show_password = 2131230931;
            
            public const int bg_calendar_week_view_item = 2131230932;
            
            public const int bg_circle_gray = 2131230933;
            
            public const int bg_sweepstakes = 2131230934;
            
            public const int border = 2131230935;
            
            public const int border_disabled = 2131230936;
            
            public const int border_white = 2131230937;
            
            public const int btn_blue_bg = 2131230938;
            
            public const int btn_border = 2131230939;
            
            public const int btn_border_white = 2131230940;
            
            public const int btn_checkbox_checked_mtrl = 2131230941;
            
            public const int btn_checkbox_checked_to_unchecked_mtrl_animation = 2131230942;
            
            public const int btn_checkbox_unchecked_mtrl = 2131230943;
            
            public const int btn_checkbox_unchecked_to_checked_mtrl_animation = 2131230944;
            
            public const int btn_dark_gray_bg = 2131230945;
            
            public const int btn_gray_bg = 2131230946;
            
            public const int btn_green_bg = 2131230947;
            
            public const int btn_purple_bg = 2131230948;
            
            public const int btn_radio_off_mtrl = 2131230949;
            
            public const int btn_radio_off_to_on_mtrl_animation = 2131230950;
            
            public const int btn_radio_on_mtrl = 2131230951;
            
            public const int btn_radio_on_to_off_mtrl_animation = 2131230952;
            
            public const int btn_red_bg = 2131230953;
            
            public const int btn_social = 2131230954;
            
            public const int btn_transparent_whiteborder = 2131230955;
            
            public const int btn_violet_gray = 2131230956;
            
            public const int button_add_plus_image = 2131230957;
            
            public const int button_green_office_details = 2131230958;
            
            public const int calendar_week_view_marked_day_circle = 2131230959;
            
            public const int chat_bubble_received = 2131230960;
            
            public const int chat_bubble_sent = 2131230961;
            
            public const int clear_button = 2131230962;
            
            public const int common_full_open_on_phone = 2131230963;
            
            public const int common_google_signin_btn_icon_dark = 2131230964;
            
            public const int common_google_signin_btn_icon_dark_focused = 2131230965;
            
            public const int common_google_signin_btn_icon_dark_normal = 2131230966;
            
            public const int common_google_signin_btn_icon_dark_normal_background = 2131230967;
            
            public const int common_google_signin_btn_icon_disabled = 2131230968;
            
            public const int common_google_signin_btn_icon_light = 2131230969;
            
            public const int common_google_signin_btn_icon_light_focused = 2131230970;
            
            public const int common_google_signin_btn_icon_light_normal = 2131230971;
            
            public const int common_google_signin_btn_icon_light_normal_background = 2131230972;
            
            public const int common_google_signin_btn_text_dark = 2131230973;
            
            public const int common_google_signin_btn_text_dark_focused = 2131230974;
            
            public const int common_google_signin_btn_text_dark_normal = 2131230975;
            
            public const int common_google_signin_btn_text_dark_normal_background = 2131230976;
            
            public const int common_google_signin_btn_text_disabled = 2131230977;
            
            public const int common_google_signin_btn_text_light = 2131230978;
            
            public const int common_google_signin_btn_text_light_focused = 2131230979;
            
            public const int common_google_signin_btn_text_light_normal = 2131230980;
            
            public const int common_google_signin_btn_text_light_normal_background = 2131230981;
            
            public const int contextual_arrow_bottom = 2131230982;
            
            public const int contextual_arrow_left = 2131230983;
            
            public const int contextual_arrow_right = 2131230984;
            
            public const int contextual_arrow_top = 2131230985;
            
            public const int custom_thumb = 2131230986;
            
            public const int dark_pin_express = 2131230987;
            
            public const int dark_pin_express_selected = 2131230988;
            
            public const int day_status_indicator_warning = 2131230989;
            
            public const int design_bottom_navigation_item_background = 2131230990;
            
            public const int design_fab_background = 2131230991;
            
            public const int design_ic_visibility = 2131230992;
            
            public const int design_ic_visibility_off = 2131230993;
            
            public const int design_password_eye = 2131230994;
            
            public const int design_snackbar_background = 2131230995;
            
            public const int dropdown_arrow = 2131230996;
            
            public const int dropdown_arrow_disabled = 2131230997;
            
            public const int dropdown_arrow_enabled = 2131230998;
            
            public const int dropdown_arrow_invalid = 2131230999;
            
            public const int express_splash_logo = 2131231001;
            
            public const int ex_search = 2131231000;
            
            public const int feedback_thumbs_down = 2131231002;
            
            public const int feedback_thumbs_down_active = 2131231003;
            
            public const int feedback_thumbs_down_inactive = 2131231004;
            
            public const int feedback_thumbs_up = 2131231005;
            
            public const int feedback_thumbs_up_active = 2131231006;
            
            public const int feedback_thumbs_up_inactive = 2131231007;
            
            public const int fingerprint_dialog_error_to_fp = 2131231008;
            
            public const int fingerprint_dialog_fp_to_error = 2131231009;
            
            public const int googleg_disabled_color_18 = 2131231010;
            
            public const int googleg_standard_color_18 = 2131231011;
            
            public const int gray_border_rounded = 2131231012;
            
            public const int ib_bug_ic_arrow_down = 2131231013;
            
            public const int ib_bug_ic_attachment = 2131231020;
            
            public const int ib_bug_ic_attach_img = 2131231014;
            
            public const int ib_bug_ic_attach_img_2 = 2131231015;
            
            public const int ib_bug_ic_attach_screenshot = 2131231016;
            
            public const int ib_bug_ic_attach_screenshot_2 = 2131231017;
            
            public const int ib_bug_ic_attach_video = 2131231018;
            
            public const int ib_bug_ic_attach_video_2 = 2131231019;
            
            public const int ib_bug_ic_blur = 2131231021;
            
            public const int ib_bug_ic_done = 2131231022;
            
            public const int ib_bug_ic_edit = 2131231023;
            
            public const int ib_bug_ic_magnify = 2131231024;
            
            public const int ib_bug_ic_next = 2131231025;
            
            public const int ib_bug_ic_play = 2131231026;
            
            public const int ib_bug_ic_send = 2131231027;
            
            public const int ib_bug_shape_attachment_action_circle = 2131231028;
            
            public const int ib_bug_shape_attachment_border = 2131231029;
            
            public const int ib_bug_shape_circle = 2131231030;
            
            public const int ib_bug_shape_thanks_background = 2131231031;
            
            public const int ib_bug_shape_thanks_bg_dark = 2131231032;
            
            public const int ib_bug_shape_thanks_bg_light = 2131231033;
            
            public const int ib_bug_vus_empty_view_background_dark = 2131231034;
            
            public const int ib_bug_vus_empty_view_background_light = 2131231035;
            
            public const int ib_bug_vus_thumbnail_background = 2131231036;
            
            public const int ib_core_ic_question = 2131231037;
            
            public const int ib_core_ic_report_bug = 2131231038;
            
            public const int ib_core_ic_request_feature = 2131231039;
            
            public const int ib_core_ic_suggest_improvment = 2131231040;
            
            public const int ib_core_ic_talk_to_us = 2131231041;
            
            public const int ib_fr_bg_admin_comment = 2131231042;
            
            public const int ib_fr_bg_search_box = 2131231043;
            
            public const int ib_fr_bg_status = 2131231044;
            
            public const int ib_fr_bg_vote_ = 2131231045;
            
            public const int ib_fr_bg_vote_toolbar = 2131231046;
            
            public const int ib_fr_edittext = 2131231049;
            
            public const int ib_fr_edit_selected = 2131231047;
            
            public const int ib_fr_edit_unselected = 2131231048;
            
            public const int ib_fr_gradient_shadow = 2131231050;
            
            public const int ib_fr_ic_add_white_36dp = 2131231051;
            
            public const int ib_fr_ic_arrow_right = 2131231052;
            
            public const int ib_fr_ic_arrow_upward = 2131231053;
            
            public const int ib_fr_ic_features_empty_state = 2131231054;
            
            public const int ib_fr_ic_features_error_state = 2131231055;
            
            public const int ib_fr_ic_search = 2131231056;
            
            public const int ib_fr_ic_search_empty_state = 2131231057;
            
            public const int ib_fr_ic_sort = 2131231058;
            
            public const int ib_fr_ic_thanks = 2131231059;
            
            public const int ib_fr_ic_vote_arrow = 2131231060;
            
            public const int ib_fr_ic_vote_arrow_dark = 2131231061;
            
            public const int ib_fr_ic_vote_arrow_white = 2131231062;
            
            public const int ib_fr_shape_add_feat_button = 2131231063;
            
            public const int ib_fr_shape_comment = 2131231064;
            
            public const int ib_fr_shape_cursor_color_white = 2131231065;
            
            public const int ib_fr_shape_list_divider = 2131231066;
            
            public const int ib_ic_core_annotation_blur = 2131231067;
            
            public const int ib_ic_core_annotation_brush = 2131231068;
            
            public const int ib_ic_core_annotation_undo = 2131231069;
            
            public const int ib_ic_core_annotation_zoom = 2131231070;
            
            public const int ib_ic_core_onboarding_floating_btn = 2131231071;
            
            public const int ib_ic_core_onboarding_floating_btn_dark = 2131231072;
            
            public const int ib_ic_core_onboarding_screenshot = 2131231073;
            
            public const int ib_ic_core_onboarding_screenshot_dark = 2131231074;
            
            public const int ib_ic_core_onboarding_shake = 2131231075;
            
            public const int ib_ic_core_onboarding_shake_dark = 2131231076;
            
            public const int ib_ic_core_onboarding_stay_updated = 2131231077;
            
            public const int ib_ic_core_onboarding_stay_updated_dark = 2131231078;
            
            public const int ib_ic_core_onboarding_swipe = 2131231079;
            
            public const int ib_ic_core_onboarding_swipe_dark = 2131231080;
            
            public const int ib_ic_core_onboarding_welcome = 2131231081;
            
            public const int ib_ic_core_onboarding_welcome_dark = 2131231082;
            
            public const int ib_ic_core_screenshot = 2131231083;
            
            public const int ic_add = 2131231084;
            
            public const int ic_arrow_next = 2131231085;
            
            public const int ic_arrow_prev = 2131231086;
            
            public const int ic_birthday = 2131231087;
            
            public const int ic_calendar = 2131231088;
            
            public const int ic_calendar_disabled = 2131231089;
            
            public const int ic_calendar_enabled = 2131231090;
            
            public const int ic_check_disable = 2131231091;
            
            public const int ic_close = 2131231092;
            
            public const int ic_consultant_avatar = 2131231093;
            
            public const int ic_consultant_avatar_rect_transparent_1 = 2131231094;
            
            public const int ic_consultant_avatar_rect_transparent_2 = 2131231095;
            
            public const int ic_consultant_avatar_rect_transparent_3 = 2131231096;
            
            public const int ic_consultant_avatar_rect_transparent_4 = 2131231097;
            
            public const int ic_consultant_avatar_rect_transparent_5 = 2131231098;
            
            public const int ic_consultant_avatar_rect_transparent_6 = 2131231099;
            
            public const int ic_consultant_avatar_rect_transparent_7 = 2131231100;
            
            public const int ic_consultant_avatar_rect_transparent_8 = 2131231101;
            
            public const int ic_consultant_avatar_rounded_opaque_1 = 2131231102;
            
            public const int ic_consultant_avatar_rounded_opaque_2 = 2131231103;
            
            public const int ic_consultant_avatar_rounded_opaque_3 = 2131231104;
            
            public const int ic_consultant_avatar_rounded_opaque_4 = 2131231105;
            
            public const int ic_consultant_avatar_rounded_opaque_5 = 2131231106;
            
            public const int ic_consultant_avatar_rounded_opaque_6 = 2131231107;
            
            public const int ic_consultant_avatar_rounded_opaque_7 = 2131231108;
            
            public const int ic_consultant_avatar_rounded_opaque_8 = 2131231109;
            
            public const int ic_current_location = 2131231110;
            
            public const int ic_errorstatus = 2131231111;
            
            public const int ic_express_logo = 2131231192;
            
            public const int ic_ex_apply_white = 2131231112;
            
            public const int ic_ex_arrow_left = 2131231113;
            
            public const int ic_ex_arrow_left_disabled = 2131231114;
            
            public const int ic_ex_arrow_right = 2131231115;
            
            public const int ic_ex_arrow_right_disabled = 2131231116;
            
            public const int ic_ex_arrow_up_white = 2131231117;
            
            public const int ic_ex_back = 2131231118;
            
            public const int ic_ex_back_black = 2131231119;
            
            public const int ic_ex_calendar_add = 2131231120;
            
            public const int ic_ex_calendar_x_gray = 2131231121;
            
            public const int ic_ex_call = 2131231122;
            
            public const int ic_ex_cancel = 2131231123;
            
            public const int ic_ex_check = 2131231124;
            
            public const int ic_ex_checklist = 2131231126;
            
            public const int ic_ex_checkmark = 2131231127;
            
            public const int ic_ex_check_white = 2131231125;
            
            public const int ic_ex_chevron = 2131231128;
            
            public const int ic_ex_config = 2131231129;
            
            public const int ic_ex_confirm_check = 2131231130;
            
            public const int ic_ex_contract_term = 2131231131;
            
            public const int ic_ex_details = 2131231132;
            
            public const int ic_ex_directions = 2131231133;
            
            public const int ic_ex_directions_circle = 2131231134;
            
            public const int ic_ex_directions_white = 2131231135;
            
            public const int ic_ex_drop_down_arrow = 2131231136;
            
            public const int ic_ex_drop_down_arrow_invalid = 2131231137;
            
            public const int ic_ex_email = 2131231138;
            
            public const int ic_ex_error = 2131231139;
            
            public const int ic_ex_expressjobs_logo = 2131231141;
            
            public const int ic_ex_express_logo_white = 2131231140;
            
            public const int ic_ex_facebook = 2131231142;
            
            public const int ic_ex_guy_with_helmet = 2131231143;
            
            public const int ic_ex_interview_details = 2131231144;
            
            public const int ic_ex_job_gray = 2131231145;
            
            public const int ic_ex_linkedin = 2131231146;
            
            public const int ic_ex_location_big = 2131231147;
            
            public const int ic_ex_message_congratulations = 2131231148;
            
            public const int ic_ex_message_happy_birthday = 2131231149;
            
            public const int ic_ex_message_job = 2131231150;
            
            public const int ic_ex_message_video = 2131231151;
            
            public const int ic_ex_next = 2131231152;
            
            public const int ic_ex_notification_clock = 2131231155;
            
            public const int ic_ex_notification_express = 2131231156;
            
            public const int ic_ex_notification_express_inverted = 2131231157;
            
            public const int ic_ex_notification_paystatement = 2131231158;
            
            public const int ic_ex_notification_paystatement_inverted = 2131231159;
            
            public const int ic_ex_notification_thumbs_up = 2131231160;
            
            public const int ic_ex_notify_gray = 2131231161;
            
            public const int ic_ex_not_pay = 2131231153;
            
            public const int ic_ex_not_time = 2131231154;
            
            public const int ic_ex_play = 2131231162;
            
            public const int ic_ex_plus = 2131231163;
            
            public const int ic_ex_plus_disabled = 2131231164;
            
            public const int ic_ex_prev = 2131231165;
            
            public const int ic_ex_profile_checkmark = 2131231166;
            
            public const int ic_ex_radio_off = 2131231167;
            
            public const int ic_ex_radio_on = 2131231168;
            
            public const int ic_ex_recenter = 2131231169;
            
            public const int ic_ex_reference_job = 2131231171;
            
            public const int ic_ex_refine_white = 2131231172;
            
            public const int ic_ex_ref_call = 2131231170;
            
            public const int ic_ex_remove_gray = 2131231173;
            
            public const int ic_ex_remove_white = 2131231174;
            
            public const int ic_ex_save = 2131231175;
            
            public const int ic_ex_save_gray = 2131231176;
            
            public const int ic_ex_save_job = 2131231177;
            
            public const int ic_ex_schedule = 2131231178;
            
            public const int ic_ex_searchmode_jobs = 2131231179;
            
            public const int ic_ex_searchmode_offices = 2131231180;
            
            public const int ic_ex_share = 2131231181;
            
            public const int ic_ex_share_gray = 2131231182;
            
            public const int ic_ex_supervisor = 2131231183;
            
            public const int ic_ex_text = 2131231184;
            
            public const int ic_ex_tour_apply = 2131231185;
            
            public const int ic_ex_tour_schedule = 2131231186;
            
            public const int ic_ex_tour_search = 2131231187;
            
            public const int ic_ex_visit_site = 2131231188;
            
            public const int ic_ex_watchlist_gray = 2131231189;
            
            public const int ic_ex_white_mark = 2131231190;
            
            public const int ic_ex_woman = 2131231191;
            
            public const int ic_green_check = 2131231193;
            
            public const int ic_handler = 2131231194;
            
            public const int ic_handler_flat = 2131231195;
            
            public const int ic_ib_ic_bug_vus_step_delete = 2131231196;
            
            public const int ic_icon_save = 2131231197;
            
            public const int ic_icon_share = 2131231198;
            
            public const int ic_instabug_logo = 2131231199;
            
            public const int ic_job_gray = 2131231200;
            
            public const int ic_launcher = 2131231201;
            
            public const int ic_location_disabled = 2131231202;
            
            public const int ic_location_white = 2131231203;
            
            public const int ic_mcq_selected = 2131231204;
            
            public const int ic_mcq_unselected = 2131231205;
            
            public const int ic_mtrl_chip_checked_black = 2131231206;
            
            public const int ic_mtrl_chip_checked_circle = 2131231207;
            
            public const int ic_mtrl_chip_close_circle = 2131231208;
            
            public const int ic_oval_error = 2131231209;
            
            public const int ic_phone_info = 2131231210;
            
            public const int ic_rate_off = 2131231211;
            
            public const int ic_rate_on = 2131231212;
            
            public const int ic_recent = 2131231213;
            
            public const int ic_refine_search = 2131231214;
            
            public const int ic_refine_search_disable = 2131231215;
            
            public const int ic_remove_black = 2131231216;
            
            public const int ic_search_location = 2131231217;
            
            public const int ic_star_icon_placholder = 2131231218;
            
            public const int ic_successstatus = 2131231219;
            
            public const int ic_survey_thankyou = 2131231220;
            
            public const int ic_sweepstakes = 2131231222;
            
            public const int ic_sweepstake_divider = 2131231221;
            
            public const int ic_thanks_background = 2131231223;
            
            public const int ic_trash = 2131231224;
            
            public const int ic_warning = 2131231225;
            
            public const int ic_warning_white = 2131231226;
            
            public const int input_text_bg = 2131231227;
            
            public const int input_text_bg_invalid = 2131231228;
            
            public const int instabug_bg_active_record = 2131231229;
            
            public const int instabug_bg_blue_oval_with_bottom_left_shadow = 2131231230;
            
            public const int instabug_bg_border_dark = 2131231231;
            
            public const int instabug_bg_border_light = 2131231232;
            
            public const int instabug_bg_card = 2131231233;
            
            public const int instabug_bg_dark = 2131231234;
            
            public const int instabug_bg_default_record = 2131231235;
            
            public const int instabug_bg_divider_list_dark = 2131231236;
            
            public const int instabug_bg_divider_list_light = 2131231237;
            
            public const int instabug_bg_edit_text = 2131231238;
            
            public const int instabug_bg_edit_text_active = 2131231239;
            
            public const int instabug_bg_edit_text_default = 2131231240;
            
            public const int instabug_bg_gray_oval_with_bottom_left_shadow = 2131231241;
            
            public const int instabug_bg_green_oval_with_bottom_left_shadow = 2131231242;
            
            public const int instabug_bg_light = 2131231243;
            
            public const int instabug_bg_notification_container = 2131231244;
            
            public const int instabug_bg_red_oval_with_bottom_left_shadow = 2131231245;
            
            public const int instabug_bg_white_oval = 2131231246;
            
            public const int instabug_bg_with_bottom_gray_stroke_dark = 2131231247;
            
            public const int instabug_bg_with_bottom_gray_stroke_light = 2131231248;
            
            public const int instabug_bg_with_thin_bottom_gray_stroke_dark = 2131231249;
            
            public const int instabug_bg_with_thin_bottom_gray_stroke_light = 2131231250;
            
            public const int instabug_bg_with_thin_top_gray_stroke_dark = 2131231251;
            
            public const int instabug_bg_with_thin_top_gray_stroke_light = 2131231252;
            
            public const int instabug_bg_yellow_oval_with_bottom_left_shadow = 2131231253;
            
            public const int instabug_fab_bg_mini = 2131231254;
            
            public const int instabug_fab_bg_normal = 2131231255;
            
            public const int instabug_ic_attach = 2131231256;
            
            public const int instabug_ic_attach_gallery_image = 2131231257;
            
            public const int instabug_ic_attach_gallery_media = 2131231258;
            
            public const int instabug_ic_avatar = 2131231259;
            
            public const int instabug_ic_back = 2131231260;
            
            public const int instabug_ic_capture_screenshot = 2131231261;
            
            public const int instabug_ic_check = 2131231262;
            
            public const int instabug_ic_close = 2131231263;
            
            public const int instabug_ic_erase = 2131231264;
            
            public const int instabug_ic_floating_btn = 2131231265;
            
            public const int instabug_ic_mic = 2131231266;
            
            public const int instabug_ic_next = 2131231267;
            
            public const int instabug_ic_pause = 2131231268;
            
            public const int instabug_ic_play = 2131231269;
            
            public const int instabug_ic_record_audio = 2131231270;
            
            public const int instabug_ic_record_video = 2131231271;
            
            public const int instabug_ic_remove = 2131231272;
            
            public const int instabug_ic_report_bug = 2131231273;
            
            public const int instabug_ic_send = 2131231274;
            
            public const int instabug_ic_stop = 2131231275;
            
            public const int instabug_ic_video = 2131231276;
            
            public const int instabug_ic_video_received = 2131231277;
            
            public const int instabug_img_audio_placeholder = 2131231278;
            
            public const int instabug_img_placeholder = 2131231279;
            
            public const int instabug_transition_from_default_bg_to_default_bg_with_thin_bottom_gray_stroke_dark = 2131231280;
            
            public const int instabug_transition_from_default_bg_to_default_bg_with_thin_bottom_gray_stroke_light = 2131231281;
            
            public const int instabug_transition_from_default_bg_to_default_bg_with_thin_top_gray_stroke_dark = 2131231282;
            
            public const int instabug_transition_from_default_bg_to_default_bg_with_thin_top_gray_stroke_light = 2131231283;
            
            public const int jobs_pin = 2131231289;
            
            public const int jobs_pin_selected = 2131231290;
            
            public const int job_item_checkbox = 2131231284;
            
            public const int job_search_circle_icon = 2131231285;
            
            public const int job_search_circle_icon_active = 2131231286;
            
            public const int job_search_circle_icon_inactive = 2131231287;
            
            public const int job_status_indicator = 2131231288;
            
            public const int list_item_bg = 2131231291;
            
            public const int maintenance_bg = 2131231292;
            
            public const int map_infowindow_bg_bottom = 2131231293;
            
            public const int map_infowindow_bg_top = 2131231294;
            
            public const int map_input_bg = 2131231295;
            
            public const int mtrl_snackbar_background = 2131231296;
            
            public const int mtrl_tabs_default_indicator = 2131231297;
            
            public const int navigation_empty_icon = 2131231298;
            
            public const int next_arrow_bold = 2131231299;
            
            public const int next_arrow_thin = 2131231300;
            
            public const int notification_action_background = 2131231301;
            
            public const int notification_bg = 2131231302;
            
            public const int notification_bg_low = 2131231303;
            
            public const int notification_bg_low_normal = 2131231304;
            
            public const int notification_bg_low_pressed = 2131231305;
            
            public const int notification_bg_normal = 2131231306;
            
            public const int notification_bg_normal_pressed = 2131231307;
            
            public const int notification_icon_background = 2131231308;
            
            public const int notification_template_icon_bg = 2131231309;
            
            public const int notification_template_icon_low_bg = 2131231310;
            
            public const int notification_tile_bg = 2131231311;
            
            public const int notify_panel_notification_icon_bg = 2131231312;
            
            public const int office_details_header_image = 2131231313;
            
            public const int office_owner = 2131231314;
            
            public const int office_photo_whole = 2131231315;
            
            public const int office_search_circle_icon = 2131231316;
            
            public const int office_search_circle_icon_active = 2131231317;
            
            public const int office_search_circle_icon_inactive = 2131231318;
            
            public const int optional_bullet_blue = 2131231319;
            
            public const int optional_bullet_red = 2131231320;
            
            public const int padded_checkbox = 2131231321;
            
            public const int preferredcontact_call_checkbox = 2131231322;
            
            public const int preferredcontact_mail_checkbox = 2131231323;
            
            public const int preferredcontact_notify_checkbox = 2131231324;
            
            public const int preferredcontact_text_checkbox = 2131231325;
            
            public const int prev_arrow_bold = 2131231326;
            
            public const int prev_arrow_thin = 2131231327;
            
            public const int profile_progress = 2131231328;
            
            public const int radio_button = 2131231329;
            
            public const int rating_bar = 2131231330;
            
            public const int recenter_icon = 2131231331;
            
            public const int red_border_rounded = 2131231332;
            
            public const int red_circle = 2131231333;
            
            public const int refine_search = 2131231334;
            
            public const int refine_toggle_layout_background = 2131231335;
            
            public const int refine_toggle_off = 2131231336;
            
            public const int refine_toggle_on = 2131231337;
            
            public const int roundedbg = 2131231338;
            
            public const int roundedbgdark = 2131231339;
            
            public const int searchmode_jobs_icon = 2131231340;
            
            public const int searchmode_offices_icon = 2131231341;
            
            public const int selected_skill_background = 2131231342;
            
            public const int selected_tab = 2131231343;
            
            public const int selected_tab_white = 2131231344;
            
            public const int shadow_top = 2131231345;
            
            public const int simple_contextual_blue_button_bg = 2131231346;
            
            public const int simple_contextual_help_bg = 2131231347;
            
            public const int splashscreen_bg = 2131231349;
            
            public const int splash_screen = 2131231348;
            
            public const int survey_container_bg_dark = 2131231350;
            
            public const int survey_container_bg_light = 2131231351;
            
            public const int survey_edittext_dark = 2131231352;
            
            public const int survey_edittext_light = 2131231353;
            
            public const int survey_gradient_shadow = 2131231354;
            
            public const int survey_large_action_button = 2131231355;
            
            public const int survey_mcq_fade_dark = 2131231356;
            
            public const int survey_mcq_fade_light = 2131231357;
            
            public const int survey_mcq_item_background = 2131231358;
            
            public const int survey_nps_bg_dark_tv = 2131231359;
            
            public const int survey_nps_bg_light_tv = 2131231360;
            
            public const int survey_progressbar_background_dark = 2131231361;
            
            public const int survey_progressbar_background_light = 2131231362;
            
            public const int survey_step_progressbar = 2131231363;
            
            public const int tab_background_selector = 2131231364;
            
            public const int tab_dot_default = 2131231365;
            
            public const int tab_dot_selected = 2131231366;
            
            public const int tab_dot_selector = 2131231367;
            
            public const int tab_icon_messages = 2131231368;
            
            public const int tab_icon_myjobs = 2131231369;
            
            public const int tab_icon_profile = 2131231370;
            
            public const int tab_icon_search = 2131231371;
            
            public const int tab_icon_track = 2131231372;
            
            public const int tab_myjobs = 2131231373;
            
            public const int tab_myjobs_active = 2131231374;
            
            public const int tab_notifications = 2131231375;
            
            public const int tab_notifications_active = 2131231376;
            
            public const int tab_profile = 2131231377;
            
            public const int tab_profile_active = 2131231378;
            
            public const int tab_search = 2131231379;
            
            public const int tab_search_active = 2131231380;
            
            public const int tab_track = 2131231381;
            
            public const int tab_track_active = 2131231382;
            
            public const int timecard_icon = 2131231383;
            
            public const int timeline_break_dot = 2131231384;
            
            public const int timeline_start_dot = 2131231385;
            
            public const int timeline_vertical_line = 2131231386;
            
            public const int toggle_refine_background = 2131231387;
            
            public const int tooltip_frame_dark = 2131231388;
            
            public const int tooltip_frame_light = 2131231389;
            
            public const int triangle = 2131231390;
            
            public const int unselected_tab = 2131231391;
            
            public const int user_marker = 2131231392;
            
            public const int welcome_bg = 2131231393;
        }
    }
}

#pragma warning restore 1591
