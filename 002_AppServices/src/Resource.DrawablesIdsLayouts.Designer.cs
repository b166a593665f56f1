#pragma warning disable 1591

namespace AppServices {
	
	
	public partial class Resource {
		
		public class Drawable {
			
			public const int abc_ab_share_pack_mtrl_alpha = 2130837504;
			
			public const int abc_action_bar_item_background_material = 2130837505;
			
			public const int abc_btn_borderless_material = 2130837506;
			
			public const int abc_btn_check_material = 2130837507;
			
			public const int abc_btn_check_to_on_mtrl_000 = 2130837508;
			
			public const int abc_btn_check_to_on_mtrl_015 = 2130837509;
			
			public const int abc_btn_colored_material = 2130837510;
			
			public const int abc_btn_default_mtrl_shape = 2130837511;
			
			public const int abc_btn_radio_material = 2130837512;
			
			public const int abc_btn_radio_to_on_mtrl_000 = 2130837513;
			
			public const int abc_btn_radio_to_on_mtrl_015 = 2130837514;
			
			public const int abc_btn_switch_to_on_mtrl_00001 = 2130837515;
			
			public const int abc_btn_switch_to_on_mtrl_00012 = 2130837516;
			
			public const int abc_cab_background_internal_bg = 2130837517;
			
			public const int abc_cab_background_top_material = 2130837518;
			
			public const int abc_cab_background_top_mtrl_alpha = 2130837519;
			
			public const int abc_control_background_material = 2130837520;
			
			public const int abc_dialog_material_background = 2130837521;
			
			public const int abc_edit_text_material = 2130837522;
			
			public const int abc_ic_ab_back_material = 2130837523;
			
			public const int abc_ic_arrow_drop_right_black_24dp = 2130837524;
			
			public const int abc_ic_clear_material = 2130837525;
			
			public const int abc_ic_commit_search_api_mtrl_alpha = 2130837526;
			
			public const int abc_ic_go_search_api_material = 2130837527;
			
			public const int abc_ic_menu_copy_mtrl_am_alpha = 2130837528;
			
			public const int abc_ic_menu_cut_mtrl_alpha = 2130837529;
			
			public const int abc_ic_menu_overflow_material = 2130837530;
			
			public const int abc_ic_menu_paste_mtrl_am_alpha = 2130837531;
			
			public const int abc_ic_menu_selectall_mtrl_alpha = 2130837532;
			
			public const int abc_ic_menu_share_mtrl_alpha = 2130837533;
			
			public const int abc_ic_search_api_material = 2130837534;
			
			public const int abc_ic_star_black_16dp = 2130837535;
			
			public const int abc_ic_star_black_36dp = 2130837536;
			
			public const int abc_ic_star_black_48dp = 2130837537;
			
			public const int abc_ic_star_half_black_16dp = 2130837538;
			
			public const int abc_ic_star_half_black_36dp = 2130837539;
			
			public const int abc_ic_star_half_black_48dp = 2130837540;
			
			public const int abc_ic_voice_search_api_material = 2130837541;
			
			public const int abc_item_background_holo_dark = 2130837542;
			
			public const int abc_item_background_holo_light = 2130837543;
			
			public const int abc_list_divider_material = 2130837544;
			
			public const int abc_list_divider_mtrl_alpha = 2130837545;
			
			public const int abc_list_focused_holo = 2130837546;
			
			public const int abc_list_longpressed_holo = 2130837547;
			
			public const int abc_list_pressed_holo_dark = 2130837548;
			
			public const int abc_list_pressed_holo_light = 2130837549;
			
			public const int abc_list_selector_background_transition_holo_dark = 2130837550;
			
			public const int abc_list_selector_background_transition_holo_light = 2130837551;
			
			public const int abc_list_selector_disabled_holo_dark = 2130837552;
			
			public const int abc_list_selector_disabled_holo_light = 2130837553;
			
			public const int abc_list_selector_holo_dark = 2130837554;
			
			public const int abc_list_selector_holo_light = 2130837555;
			
			public const int abc_menu_hardkey_panel_mtrl_mult = 2130837556;
			
			public const int abc_popup_background_mtrl_mult = 2130837557;
			
			public const int abc_ratingbar_indicator_material = 2130837558;
			
			public const int abc_ratingbar_material = 2130837559;
			
			public const int abc_ratingbar_small_material = 2130837560;
			
			public const int abc_scrubber_control_off_mtrl_alpha = 2130837561;
			
			public const int abc_scrubber_control_to_pressed_mtrl_000 = 2130837562;
			
			public const int abc_scrubber_control_to_pressed_mtrl_005 = 2130837563;
			
			public const int abc_scrubber_primary_mtrl_alpha = 2130837564;
			
			public const int abc_scrubber_track_mtrl_alpha = 2130837565;
			
			public const int abc_seekbar_thumb_material = 2130837566;
			
			public const int abc_seekbar_tick_mark_material = 2130837567;
			
			public const int abc_seekbar_track_material = 2130837568;
			
			public const int abc_spinner_mtrl_am_alpha = 2130837569;
			
			public const int abc_spinner_textfield_background_material = 2130837570;
			
			public const int abc_switch_thumb_material = 2130837571;
			
			public const int abc_switch_track_mtrl_alpha = 2130837572;
			
			public const int abc_tab_indicator_material = 2130837573;
			
			public const int abc_tab_indicator_mtrl_alpha = 2130837574;
			
			public const int abc_text_cursor_material = 2130837575;
			
			public const int abc_text_select_handle_left_mtrl_dark = 2130837576;
			
			public const int abc_text_select_handle_left_mtrl_light = 2130837577;
			
			public const int abc_text_select_handle_middle_mtrl_dark = 2130837578;
			
			public const int abc_text_select_handle_middle_mtrl_light = 2130837579;
			
			public const int abc_text_select_handle_right_mtrl_dark = 2130837580;
			
			public const int abc_text_select_handle_right_mtrl_light = 2130837581;
			
			public const int abc_textfield_activated_mtrl_alpha = 2130837582;
			
			public const int abc_textfield_default_mtrl_alpha = 2130837583;
			
			public const int abc_textfield_search_activated_mtrl_alpha = 2130837584;
			
			public const int abc_textfield_search_default_mtrl_alpha = 2130837585;
			
			public const int abc_textfield_search_material = 2130837586;
			
			public const int abc_vector_test = 2130837587;
			
			public const int avd_hide_password = 2130837588;
			
			public const int avd_hide_password_1 = 2130837697;
			
			public const int avd_hide_password_2 = 2130837698;
			
			public const int avd_hide_password_3 = 2130837699;
			
			public const int avd_show_password = 2130837589;
			
			public const int avd_show_password_1 = 2130837700;
			
			public const int avd_show_password_2 = 2130837701;
			
			public const int avd_show_password_3 = 2130837702;
			
			public const int background = 2130837590;
			
			public const int bb_bottom_bar_top_shadow = 2130837591;
			
			public const int border = 2130837592;
			
			public const int borderbackaccent = 2130837593;
			
			public const int borderbackcancel = 2130837594;
			
			public const int borderbackconfirm = 2130837595;
			
			public const int borderbackgray = 2130837596;
			
			public const int borderbackprimary = 2130837597;
			
			public const int borderbacktrans = 2130837598;
			
			public const int borderbackWhite = 2130837599;
			
			public const int borderBlack = 2130837600;
			
			public const int borderWhite = 2130837601;
			
			public const int bothLine = 2130837602;
			
			public const int bottomline = 2130837603;
			
			public const int bottomlineSize2 = 2130837604;
			
			public const int circle = 2130837605;
			
			public const int CornerRadius = 2130837606;
			
			public const int design_bottom_navigation_item_background = 2130837607;
			
			public const int design_fab_background = 2130837608;
			
			public const int design_ic_visibility = 2130837609;
			
			public const int design_ic_visibility_off = 2130837610;
			
			public const int design_password_eye = 2130837611;
			
			public const int design_snackbar_background = 2130837612;
			
			public const int DisabledTextColor = 2130837613;
			
			public const int fab_shadow = 2130837614;
			
			public const int fab_shadow_mini = 2130837615;
			
			public const int forward_message = 2130837616;
			
			public const int gallery = 2130837617;
			
			public const int ic_bell = 2130837618;
			
			public const int ic_camera = 2130837619;
			
			public const int ic_close = 2130837620;
			
			public const int ic_contacts = 2130837621;
			
			public const int ic_download = 2130837622;
			
			public const int ic_fontsize = 2130837623;
			
			public const int ic_gps = 2130837624;
			
			public const int ic_info = 2130837625;
			
			public const int ic_log_out = 2130837626;
			
			public const int ic_logout = 2130837627;
			
			public const int ic_messages = 2130837628;
			
			public const int ic_messenger = 2130837629;
			
			public const int ic_mtrl_chip_checked_black = 2130837630;
			
			public const int ic_mtrl_chip_checked_circle = 2130837631;
			
			public const int ic_mtrl_chip_close_circle = 2130837632;
			
			public const int ic_new_picture = 2130837633;
			
			public const int ic_pdf = 2130837634;
			
			public const int ic_phone = 2130837635;
			
			public const int ic_ready = 2130837636;
			
			public const int ic_remove_image = 2130837637;
			
			public const int ic_resend = 2130837638;
			
			public const int ic_send = 2130837639;
			
			public const int ic_services = 2130837640;
			
			public const int ic_settings = 2130837641;
			
			public const int ic_status = 2130837642;
			
			public const int ic_success = 2130837643;
			
			public const int ic_telephone = 2130837644;
			
			public const int ic_update = 2130837645;
			
			public const int ic_user = 2130837646;
			
			public const int ic_warning = 2130837647;
			
			public const int ItemBackgroundSelector = 2130837648;
			
			public const int ItemTextColorSelector = 2130837649;
			
			public const int leftLine = 2130837650;
			
			public const int ListBackgroundSelector = 2130837651;
			
			public const int MenuCall = 2130837652;
			
			public const int MenuFaq = 2130837653;
			
			public const int MenuInvoice = 2130837654;
			
			public const int MenuListInvoice = 2130837655;
			
			public const int MenuMessage = 2130837656;
			
			public const int MenuReception = 2130837657;
			
			public const int MenuSetting = 2130837658;
			
			public const int MenuStatus = 2130837659;
			
			public const int mtrl_snackbar_background = 2130837660;
			
			public const int mtrl_tabs_default_indicator = 2130837661;
			
			public const int navigation_empty_icon = 2130837662;
			
			public const int notification_action_background = 2130837663;
			
			public const int notification_bg = 2130837664;
			
			public const int notification_bg_low = 2130837665;
			
			public const int notification_bg_low_normal = 2130837666;
			
			public const int notification_bg_low_pressed = 2130837667;
			
			public const int notification_bg_normal = 2130837668;
			
			public const int notification_bg_normal_pressed = 2130837669;
			
			public const int notification_icon_background = 2130837670;
			
			public const int notification_template_icon_bg = 2130837695;
			
			public const int notification_template_icon_low_bg = 2130837696;
			
			public const int notification_tile_bg = 2130837671;
			
			public const int notify_panel_notification_icon_bg = 2130837672;
			
			public const int rightLine = 2130837673;
			
			public const int rounded_edittext = 2130837674;
			
			public const int rounded_textview = 2130837675;
			
			public const int signature_pad_background = 2130837676;
			
			public const int tabBackground = 2130837677;
			
			public const int toast_success = 2130837678;
			
			public const int toast_warning = 2130837679;
			
			public const int tooltip_frame_dark = 2130837680;
			
			public const int tooltip_frame_light = 2130837681;
			
			public const int Username = 2130837682;
			
			public const int winbackcall = 2130837683;
			
			public const int winbackdelivery = 2130837684;
			
			public const int winbackfaq = 2130837685;
			
			public const int winbackground = 2130837686;
			
			public const int winbackinvoice = 2130837687;
			
			public const int winbackListInvoice = 2130837688;
			
			public const int winbackmessage = 2130837689;
			
			public const int winbackreception = 2130837690;
			
			public const int winbacksetting = 2130837691;
			
			public const int winbacksignup = 2130837692;
			
			public const int winbacksparerequest = 2130837693;
			
			public const int winbackstatus = 2130837694;
			
			public const int StyleShadowScreenOver = 2130837703;
			
			public const int cancell = 2130837704;
			
			public const int ic_lblBorderGray = 2130837705;
			
			public const int ic_lblGreenLight = 2130837706;
			
			public const int ic_lblRedLight = 2130837707;
			
			public const int ic_lblTitleNew = 2130837708;
			
			public const int ic_lblWarning = 2130837709;
			
			public const int icon_msg = 2130837710;
			
			public const int ok = 2130837711;
			
			public const int semiroundcorner = 2130837712;
			
			public const int style_toast = 2130837713;
			
			public const int toastblue = 2130837714;
			
			public const int toastgreen = 2130837715;
			
			public const int user = 2130837716;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			public const int ALT = 2131492921;
			
			public const int CTRL = 2131492922;
			
			public const int FUNCTION = 2131492923;
			
			public const int ImgInvoice = 2131493103;
			
			public const int ImgReceipt = 2131493226;
			
			public const int ImgSpareRequest = 2131493266;
			
			public const int LinearSendMessage = 2131493159;
			
			public const int LinerMessageUserItemSend = 2131493169;
			
			public const int META = 2131492924;
			
			public const int SHIFT = 2131492925;
			
			public const int SYM = 2131492926;
			
			public const int action0 = 2131493192;
			
			public const int action_bar = 2131493005;
			
			public const int action_bar_activity_content = 2131492865;
			
			public const int action_bar_container = 2131493004;
			
			public const int action_bar_root = 2131493000;
			
			public const int action_bar_spinner = 2131492866;
			
			public const int action_bar_subtitle = 2131492970;
			
			public const int action_bar_title = 2131492969;
			
			public const int action_container = 2131493189;
			
			public const int action_context_bar = 2131493006;
			
			public const int action_divider = 2131493196;
			
			public const int action_image = 2131493190;
			
			public const int action_menu_divider = 2131492867;
			
			public const int action_menu_presenter = 2131492868;
			
			public const int action_mode_bar = 2131493002;
			
			public const int action_mode_bar_stub = 2131493001;
			
			public const int action_mode_close_button = 2131492971;
			
			public const int action_search = 2131493284;
			
			public const int action_text = 2131493191;
			
			public const int actions = 2131493205;
			
			public const int activity_chooser_view_content = 2131492972;
			
			public const int @add = 2131492910;
			
			public const int add_btn = 2131493110;
			
			public const int alertTitle = 2131492991;
			
			public const int all = 2131492964;
			
			public const int always = 2131492927;
			
			public const int appbar = 2131493271;
			
			public const int appbarcall = 2131493274;
			
			public const int @async = 2131492965;
			
			public const int auto = 2131492941;
			
			public const int background_image = 2131493242;
			
			public const int bb_bottom_bar_background_overlay = 2131493025;
			
			public const int bb_bottom_bar_background_view = 2131493024;
			
			public const int bb_bottom_bar_icon = 2131493028;
			
			public const int bb_bottom_bar_item_container = 2131493026;
			
			public const int bb_bottom_bar_outer_container = 2131493022;
			
			public const int bb_bottom_bar_shadow = 2131493023;
			
			public const int bb_bottom_bar_title = 2131493029;
			
			public const int bb_tablet_right_border = 2131493027;
			
			public const int bb_user_content_container = 2131493021;
			
			public const int beginning = 2131492918;
			
			public const int blocking = 2131492966;
			
			public const int bottom = 2131492932;
			
			public const int btnCancelEditMobile = 2131493045;
			
			public const int btnCancelForwardMsg = 2131493051;
			
			public const int btnCancelInvoiceLayout = 2131493106;
			
			public const int btnCancelReceipt = 2131493229;
			
			public const int btnCancelShowImage = 2131493061;
			
			public const int btnCancelSpareRequest = 2131493268;
			
			public const int btnCancelVerifySms = 2131493067;
			
			public const int btnChangeEditMobile = 2131493044;
			
			public const int btnClearPictureInvoice = 2131493102;
			
			public const int btnClearPictureReceipt = 2131493225;
			
			public const int btnClearPictureSpareRequest = 2131493265;
			
			public const int btnClosePopUpTelNo = 2131493059;
			
			public const int btnConfirmPopUpTelNo = 2131493058;
			
			public const int btnConfirmVerifySms = 2131493066;
			
			public const int btnDownloadPdf = 2131493171;
			
			public const int btnLogOutSetting = 2131493241;
			
			public const int btnLoginSignIn = 2131493177;
			
			public const int btnMakeInvoiceLayout = 2131493105;
			
			public const int btnMakeReceipt = 2131493228;
			
			public const int btnMakeSpareRequest = 2131493267;
			
			public const int btnMobileNoEditSignUp = 2131493253;
			
			public const int btnSaveShowImage = 2131493062;
			
			public const int btnSendForwardMsg = 2131493050;
			
			public const int btnSignUp = 2131493252;
			
			public const int btnTakePictureInvoice = 2131493101;
			
			public const int btnTakePictureReceipt = 2131493224;
			
			public const int btnTakePictureSpareRequest = 2131493264;
			
			public const int btnUpdateAppSetting = 2131493237;
			
			public const int btnVerifyMobileNoSignIn = 2131493281;
			
			public const int buttonPanel = 2131492978;
			
			public const int cancel_action = 2131493193;
			
			public const int caption = 2131493244;
			
			public const int center = 2131492940;
			
			public const int center_horizontal = 2131492945;
			
			public const int center_vertical = 2131492946;
			
			public const int chTaxInvoice = 2131493090;
			
			public const int checkbox = 2131492998;
			
			public const int chronometer = 2131493201;
			
			public const int cirMessageUserItemPicture = 2131493164;
			
			public const int clear_label = 2131493247;
			
			public const int clip_horizontal = 2131492961;
			
			public const int clip_vertical = 2131492962;
			
			public const int collapseActionView = 2131492928;
			
			public const int container = 2131493032;
			
			public const int content = 2131492994;
			
			public const int contentPanel = 2131492981;
			
			public const int coordinator = 2131493033;
			
			public const int custom = 2131492988;
			
			public const int customPanel = 2131492987;
			
			public const int decor_content_parent = 2131493003;
			
			public const int default_activity_button = 2131492975;
			
			public const int design_bottom_sheet = 2131493035;
			
			public const int design_menu_item_action_area = 2131493040;
			
			public const int design_menu_item_action_area_stub = 2131493039;
			
			public const int design_menu_item_text = 2131493038;
			
			public const int design_navigation_view = 2131493037;
			
			public const int disableHome = 2131492903;
			
			public const int edit_query = 2131493007;
			
			public const int elFontSizeSetting = 2131493236;
			
			public const int end = 2131492919;
			
			public const int end_padder = 2131493207;
			
			public const int enterAlways = 2131492934;
			
			public const int enterAlwaysCollapsed = 2131492935;
			
			public const int exitUntilCollapsed = 2131492936;
			
			public const int expand_activities_button = 2131492973;
			
			public const int expanded_menu = 2131492997;
			
			public const int fill = 2131492958;
			
			public const int fill_horizontal = 2131492963;
			
			public const int fill_vertical = 2131492947;
			
			public const int filled = 2131492959;
			
			public const int @fixed = 2131492956;
			
			public const int forever = 2131492967;
			
			public const int ghost_view = 2131492874;
			
			public const int gifImageView = 2131493269;
			
			public const int group_divider = 2131492993;
			
			public const int home = 2131492869;
			
			public const int homeAsUp = 2131492904;
			
			public const int icon = 2131492977;
			
			public const int icon_group = 2131493206;
			
			public const int ifRoom = 2131492929;
			
			public const int image = 2131492974;
			
			public const int imgForwardMessage = 2131493165;
			
			public const int imgListCallUsersImageUser = 2131493114;
			
			public const int imgListMainChatImageUser = 2131493140;
			
			public const int imgListMessageUserCamera = 2131493161;
			
			public const int imgListMessageUserSend = 2131493162;
			
			public const int imgMenuCall = 2131493183;
			
			public const int imgMenuFaq = 2131493186;
			
			public const int imgMenuInvoice = 2131493182;
			
			public const int imgMenuListInvoice = 2131493188;
			
			public const int imgMenuMessage = 2131493181;
			
			public const int imgMenuReception = 2131493184;
			
			public const int imgMenuSpareRequest = 2131493185;
			
			public const int imgMenuStatus = 2131493187;
			
			public const int imgMessageUserItemPicture = 2131493168;
			
			public const int imgMessageUserItemReSend = 2131493170;
			
			public const int imgShowImage = 2131493060;
			
			public const int imglogoMessage = 2131493155;
			
			public const int info = 2131493202;
			
			public const int italic = 2131492968;
			
			public const int item_touch_helper_previous_elevation = 2131492864;
			
			public const int labeled = 2131492942;
			
			public const int largeLabel = 2131493031;
			
			public const int layout = 2131493107;
			
			public const int lblAgentName = 2131493233;
			
			public const int lblAnswerTitle = 2131493111;
			
			public const int lblCustomerCodeInvoice = 2131493076;
			
			public const int lblCustomerNameReceipt = 2131493212;
			
			public const int lblDesInvoice = 2131493098;
			
			public const int lblDesReceipt = 2131493222;
			
			public const int lblDesSpareRequest = 2131493262;
			
			public const int lblDiagNameInvoice = 2131493096;
			
			public const int lblDiagTotalpInvoice = 2131493082;
			
			public const int lblDiscountInvoice = 2131493088;
			
			public const int lblEstimatPriceSpareRequest = 2131493260;
			
			public const int lblEtcTotalpInvoice = 2131493084;
			
			public const int lblEtcTotalpReceipt = 2131493218;
			
			public const int lblFontSizeSetting = 2131493235;
			
			public const int lblGoodNameReceipt = 2131493214;
			
			public const int lblInvoiceItemCnCode = 2131493123;
			
			public const int lblInvoiceItemDes = 2131493135;
			
			public const int lblInvoiceItemDiagName = 2131493134;
			
			public const int lblInvoiceItemDiagTotalp = 2131493126;
			
			public const int lblInvoiceItemDiscount = 2131493129;
			
			public const int lblInvoiceItemEtcTotalp = 2131493130;
			
			public const int lblInvoiceItemIsPaid = 2131493137;
			
			public const int lblInvoiceItemMessageBody = 2131493136;
			
			public const int lblInvoiceItemName = 2131493124;
			
			public const int lblInvoiceItemReciept = 2131493131;
			
			public const int lblInvoiceItemSpTotalp = 2131493125;
			
			public const int lblInvoiceItemTax = 2131493128;
			
			public const int lblInvoiceItemWareName = 2131493133;
			
			public const int lblListCallUsersTelNo = 2131493116;
			
			public const int lblListCallUsersUserName = 2131493115;
			
			public const int lblListForwardUsersName = 2131493119;
			
			public const int lblListMainChatDateTime = 2131493144;
			
			public const int lblListMainChatMessage = 2131493142;
			
			public const int lblListMainChatUserName = 2131493141;
			
			public const int lblListMainCountUnRead = 2131493143;
			
			public const int lblMessageBodyForwardMessage = 2131493047;
			
			public const int lblMessageBodyPopUpJobDist = 2131493053;
			
			public const int lblMessageDateTime = 2131493163;
			
			public const int lblMessageStatusCnCode = 2131493149;
			
			public const int lblMessageStatusCode = 2131493151;
			
			public const int lblMessageStatusDate = 2131493150;
			
			public const int lblMessageStatusMessage = 2131493153;
			
			public const int lblMessageStatusTime = 2131493152;
			
			public const int lblMessageUserItemMessage = 2131493167;
			
			public const int lblMessageUserItemTime = 2131493166;
			
			public const int lblMobileNoInvoice = 2131493078;
			
			public const int lblMobileNoSetting = 2131493232;
			
			public const int lblMobileNoVerifySms = 2131493064;
			
			public const int lblNameInvoice = 2131493073;
			
			public const int lblNoteInvoice = 2131493100;
			
			public const int lblNumberInvoice = 2131493071;
			
			public const int lblNumberReceipt = 2131493210;
			
			public const int lblNumberSpareRequest = 2131493256;
			
			public const int lblPreDiagReceipt = 2131493220;
			
			public const int lblQuestionTitle = 2131493173;
			
			public const int lblRecieptInvoice = 2131493092;
			
			public const int lblSerialNoReceipt = 2131493216;
			
			public const int lblSpTotalpInvoice = 2131493080;
			
			public const int lblTitleEditMobile = 2131493042;
			
			public const int lblTitleForwardMessage = 2131493046;
			
			public const int lblTitleInvoice = 2131493070;
			
			public const int lblTitleLogin = 2131493174;
			
			public const int lblTitlePopUpJobDist = 2131493052;
			
			public const int lblTitlePopUpTelNo = 2131493056;
			
			public const int lblTitleReceipt = 2131493209;
			
			public const int lblTitleSignUp = 2131493249;
			
			public const int lblTitleSpareRequest = 2131493255;
			
			public const int lblTitleVerifyMobileNo = 2131493278;
			
			public const int lblTitleVerifySms = 2131493063;
			
			public const int lblTotalpInvoice = 2131493086;
			
			public const int lblWareNameInvoice = 2131493094;
			
			public const int lblWareNameSpareRequest = 2131493258;
			
			public const int left = 2131492948;
			
			public const int line1 = 2131492892;
			
			public const int line3 = 2131492893;
			
			public const int linearCustomerCodeInvoice = 2131493075;
			
			public const int linearInvoiceItem = 2131493127;
			
			public const int linearLayout1 = 2131493145;
			
			public const int linearLayout2 = 2131493146;
			
			public const int linearListCallUsers = 2131493112;
			
			public const int linearListMainChat = 2131493138;
			
			public const int linearListMainMenu = 2131493178;
			
			public const int linearLogin = 2131493175;
			
			public const int linearSignUp = 2131493250;
			
			public const int listMode = 2131492900;
			
			public const int list_item = 2131492976;
			
			public const int lstForwardMessage = 2131493049;
			
			public const int lstListCallUsers = 2131493113;
			
			public const int lstListFaq = 2131493118;
			
			public const int lstListInvoice = 2131493122;
			
			public const int lstListMainChat = 2131493139;
			
			public const int lstListMessageStatus = 2131493148;
			
			public const int lstListMessageUser = 2131493158;
			
			public const int lstPopUpJobDist = 2131493055;
			
			public const int lstPopUpTelNo = 2131493057;
			
			public const int main_content = 2131493270;
			
			public const int masked = 2131493283;
			
			public const int media_actions = 2131493195;
			
			public const int menuCallTelephone = 2131493285;
			
			public const int menuCloseCall = 2131493286;
			
			public const int menuCloseMain = 2131493290;
			
			public const int menuMainMessenger = 2131493287;
			
			public const int menuMainSettings = 2131493289;
			
			public const int menuMainTelephone = 2131493288;
			
			public const int message = 2131493020;
			
			public const int middle = 2131492920;
			
			public const int mini = 2131492953;
			
			public const int mtrl_child_content_container = 2131492884;
			
			public const int mtrl_internal_children_alpha_tag = 2131492885;
			
			public const int multiply = 2131492911;
			
			public const int navigation_header_container = 2131493036;
			
			public const int never = 2131492930;
			
			public const int none = 2131492905;
			
			public const int normal = 2131492901;
			
			public const int notification_background = 2131493204;
			
			public const int notification_main_column = 2131493198;
			
			public const int notification_main_column_container = 2131493197;
			
			public const int number_counter = 2131493109;
			
			public const int outline = 2131492960;
			
			public const int parallax = 2131492951;
			
			public const int parentPanel = 2131492980;
			
			public const int parent_matrix = 2131492875;
			
			public const int pbDownloadPdf = 2131493172;
			
			public const int pin = 2131492952;
			
			public const int progress_circular = 2131492870;
			
			public const int progress_horizontal = 2131492871;
			
			public const int radio = 2131492999;
			
			public const int right = 2131492949;
			
			public const int right_icon = 2131493203;
			
			public const int right_side = 2131493199;
			
			public const int save_image_matrix = 2131492876;
			
			public const int save_non_transition_alpha = 2131492877;
			
			public const int save_scale_type = 2131492878;
			
			public const int screen = 2131492912;
			
			public const int scroll = 2131492937;
			
			public const int scrollIndicatorDown = 2131492986;
			
			public const int scrollIndicatorUp = 2131492982;
			
			public const int scrollView = 2131492983;
			
			public const int scrollable = 2131492957;
			
			public const int search_badge = 2131493009;
			
			public const int search_bar = 2131493008;
			
			public const int search_button = 2131493010;
			
			public const int search_close_btn = 2131493015;
			
			public const int search_edit_frame = 2131493011;
			
			public const int search_go_btn = 2131493017;
			
			public const int search_mag_icon = 2131493012;
			
			public const int search_plate = 2131493013;
			
			public const int search_src_text = 2131493014;
			
			public const int search_voice_btn = 2131493018;
			
			public const int select_dialog_listview = 2131493019;
			
			public const int selected = 2131492943;
			
			public const int shortcut = 2131492995;
			
			public const int showCustom = 2131492906;
			
			public const int showHome = 2131492907;
			
			public const int showTitle = 2131492908;
			
			public const int signatureView = 2131493104;
			
			public const int signatureViewReceipt = 2131493227;
			
			public const int signature_canvas = 2131493243;
			
			public const int signature_line = 2131493245;
			
			public const int signature_prompt = 2131493246;
			
			public const int smallLabel = 2131493030;
			
			public const int snackbar_action = 2131492886;
			
			public const int snackbar_text = 2131492887;
			
			public const int snap = 2131492938;
			
			public const int snapMargins = 2131492939;
			
			public const int spListInvoiceIsPaid = 2131493121;
			
			public const int spListMessageStatusJobDistName = 2131493147;
			
			public const int spacer = 2131492979;
			
			public const int split_action_bar = 2131492872;
			
			public const int src_atop = 2131492913;
			
			public const int src_in = 2131492914;
			
			public const int src_over = 2131492915;
			
			public const int start = 2131492950;
			
			public const int status_bar_latest_event_content = 2131493194;
			
			public const int stretch = 2131492955;
			
			public const int submenuarrow = 2131492996;
			
			public const int submit_area = 2131493016;
			
			public const int subtract_btn = 2131493108;
			
			public const int swLocationAppSetting = 2131493238;
			
			public const int swNotificationSoundAppSetting = 2131493239;
			
			public const int swReadyAppSetting = 2131493240;
			
			public const int swrefresher = 2131493157;
			
			public const int tabMode = 2131492902;
			
			public const int tag_transition_group = 2131492894;
			
			public const int tag_unhandled_key_event_manager = 2131492895;
			
			public const int tag_unhandled_key_listeners = 2131492896;
			
			public const int text = 2131492897;
			
			public const int text2 = 2131492898;
			
			public const int textSpacerNoButtons = 2131492985;
			
			public const int textSpacerNoTitle = 2131492984;
			
			public const int textStart = 2131492954;
			
			public const int text_input_password_toggle = 2131493041;
			
			public const int textinput_counter = 2131492888;
			
			public const int textinput_error = 2131492889;
			
			public const int textinput_helper_text = 2131492890;
			
			public const int time = 2131493200;
			
			public const int title = 2131492899;
			
			public const int titleDividerNoCustom = 2131492992;
			
			public const int title_template = 2131492990;
			
			public const int toolbar = 2131493272;
			
			public const int toolbarFaq = 2131493117;
			
			public const int toolbarInvoice = 2131493069;
			
			public const int toolbarMainMenu = 2131493179;
			
			public const int toolbarMessage = 2131493154;
			
			public const int toolbarReceipt = 2131493208;
			
			public const int toolbarSetting = 2131493230;
			
			public const int toolbarSignUp = 2131493248;
			
			public const int toolbarSpareRequest = 2131493254;
			
			public const int toolbarStatus = 2131493120;
			
			public const int toolbarTitle = 2131493273;
			
			public const int toolbarTitleCall = 2131493276;
			
			public const int toolbarTitleMainMenu = 2131493180;
			
			public const int toolbarTitleMessage = 2131493156;
			
			public const int toolbarTitleSetting = 2131493231;
			
			public const int toolbarVerifyMobileNo = 2131493277;
			
			public const int toolbarcall = 2131493275;
			
			public const int top = 2131492933;
			
			public const int topPanel = 2131492989;
			
			public const int touch_outside = 2131493034;
			
			public const int transition_current_scene = 2131492879;
			
			public const int transition_layout_save = 2131492880;
			
			public const int transition_position = 2131492881;
			
			public const int transition_scene_layoutid_cache = 2131492882;
			
			public const int transition_transform = 2131492883;
			
			public const int txtActionDesPopUpJobDist = 2131493054;
			
			public const int txtAgentName = 2131493234;
			
			public const int txtCustomerCodeInvoice = 2131493077;
			
			public const int txtCustomerNameReceipt = 2131493213;
			
			public const int txtDesInvoice = 2131493099;
			
			public const int txtDesReceipt = 2131493223;
			
			public const int txtDesSpareRequest = 2131493263;
			
			public const int txtDiagNameInvoice = 2131493097;
			
			public const int txtDiagTotalpInvoice = 2131493083;
			
			public const int txtDiscountInvoice = 2131493089;
			
			public const int txtEditMobileNo = 2131493043;
			
			public const int txtEstimatPriceSpareRequest = 2131493261;
			
			public const int txtEtcTotalpInvoice = 2131493085;
			
			public const int txtEtcTotalpReceipt = 2131493219;
			
			public const int txtFilterForwardMessage = 2131493048;
			
			public const int txtGoodNameReceipt = 2131493215;
			
			public const int txtListMessageUserinput = 2131493160;
			
			public const int txtLoginMobileNo = 2131493176;
			
			public const int txtMobileNoInvoice = 2131493079;
			
			public const int txtNameInvoice = 2131493074;
			
			public const int txtNumberInvoice = 2131493072;
			
			public const int txtNumberReceipt = 2131493211;
			
			public const int txtNumberSpareRequest = 2131493257;
			
			public const int txtPreDiagReceipt = 2131493221;
			
			public const int txtRecieptInvoice = 2131493093;
			
			public const int txtSerialNoReceipt = 2131493217;
			
			public const int txtSmsVerifySms = 2131493065;
			
			public const int txtSpTotalpInvoice = 2131493081;
			
			public const int txtSpinnerItem = 2131493068;
			
			public const int txtTaxInvoice = 2131493091;
			
			public const int txtTotalpInvoice = 2131493087;
			
			public const int txtUserNameSignUp = 2131493251;
			
			public const int txtVerifyMobileNo = 2131493279;
			
			public const int txtVerifyMobileNoSms = 2131493280;
			
			public const int txtWareNameInvoice = 2131493095;
			
			public const int txtWareNameSpareRequest = 2131493259;
			
			public const int uniform = 2131492916;
			
			public const int unlabeled = 2131492944;
			
			public const int up = 2131492873;
			
			public const int useLogo = 2131492909;
			
			public const int view_offset_helper = 2131492891;
			
			public const int visible = 2131493282;
			
			public const int vwInvoiceItem = 2131493132;
			
			public const int withText = 2131492931;
			
			public const int wrap_content = 2131492917;
			
			public const int item_message_Setting = 2131493291;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Layout {
			
			public const int DialogEditMobile = 2130968679;
			
			public const int DialogForwardMessage = 2130968680;
			
			public const int DialogPopUpJobDist = 2130968681;
			
			public const int DialogPopUpTelNo = 2130968682;
			
			public const int DialogShowImage = 2130968683;
			
			public const int DialogVerifySms = 2130968684;
			
			public const int ListViewCallUsers = 2130968685;
			
			public const int ListViewPopUpTel = 2130968686;
			
			public const int MainMenu = 2130968692;
			
			public const int SelectDelegationItem = 2130968687;
			
			public const int SpareRequestLayout = 2130968688;
			
			public const int listitem_users_forward = 2130968689;
			
			public const int parent_child = 2130968690;
			
			public const int parent_item = 2130968691;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class Style {
			
			public const int AlertDialogStyle = 2131558909;
		}
	}
}
#pragma warning restore 1591
