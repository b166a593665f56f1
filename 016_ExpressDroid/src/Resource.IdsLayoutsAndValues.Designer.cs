#pragma warning disable 1591

namespace Express.Droid {
    
    
    /// <summary>
    ///  Represents all the application's resources. 
    /// </summary>
    public partial class Resource {

        public partial class Id {
            
            // aapt resource value: 0x7f0a03ba
            public const int message_date = 2131362746;
            
            // aapt resource value: 0x7f0a03bb
            public const int message_text = 2131362747;
            
            // aapt resource value: 0x7f0a03bc
            public const int messages_no_data = 2131362748;
            
            // aapt resource value: 0x7f0a03bd
            public const int messages_title = 2131362749;
            
            // aapt resource value: 0x7f0a03be
            public const int profile_display_name = 2131362750;
            
            // aapt resource value: 0x7f0a03bf
            public const int profile_logged_out_header = 2131362751;
            
            // aapt resource value: 0x7f0a03c0
            public const int profile_settings = 2131362752;
            
            // aapt resource value: 0x7f0a03c1
            public const int profile_sign_up_login = 2131362753;
            
            // aapt resource value: 0x7f0a03c2
            public const int profile_title = 2131362754;
            
            // aapt resource value: 0x7f0a03c3
            public const int profile_user_name = 2131362755;
            
            
            // aapt resource value: 0x7f0a03b8
            public const int job_search_title = 2131362744;
            
            // aapt resource value: 0x7f0a03b9
            public const int suggestion_group_title = 2131362745;
            
            
            // aapt resource value: 0x7f0a03a8
            public const int cell_job_city = 2131362728;
            
            // aapt resource value: 0x7f0a03a9
            public const int cell_job_pay = 2131362729;
            
            // aapt resource value: 0x7f0a03aa
            public const int cell_job_status = 2131362730;
            
            // aapt resource value: 0x7f0a03ab
            public const int cell_job_title = 2131362731;
            
            // aapt resource value: 0x7f0a03ac
            public const int cell_office_address1 = 2131362732;
            
            // aapt resource value: 0x7f0a03ad
            public const int cell_office_address2 = 2131362733;
            
            // aapt resource value: 0x7f0a03ae
            public const int cell_office_name = 2131362734;
            
            // aapt resource value: 0x7f0a03af
            public const int cell_office_status = 2131362735;
            
            // aapt resource value: 0x7f0a03b0
            public const int location_name_text = 2131362736;
            
            // aapt resource value: 0x7f0a03b1
            public const int number_of_responses_text = 2131362737;
            
            // aapt resource value: 0x7f0a03b2
            public const int refine_button = 2131362738;
            
            // aapt resource value: 0x7f0a03b3
            public const int refine_mode_text = 2131362739;
            
            // aapt resource value: 0x7f0a03b4
            public const int results_found_text = 2131362740;
            
            // aapt resource value: 0x7f0a03b5
            public const int search_mode_jobs_button = 2131362741;
            
            // aapt resource value: 0x7f0a03b6
            public const int search_mode_offices_button = 2131362742;
            
            // aapt resource value: 0x7f0a03b7
            public const int tvSwipe = 2131362743;
            
            
            // aapt resource value: 0x7f0a03a7
            public const int btnSignInSubmit = 2131362727;
            
            
            // aapt resource value: 0x7f0a0398
            public const int btnGetStarted = 2131362712;
            
            // aapt resource value: 0x7f0a0399
            public const int btnSignIn = 2131362713;
            
            // aapt resource value: 0x7f0a039a
            public const int tvCancel = 2131362714;
            
            // aapt resource value: 0x7f0a039b
            public const int tvDontHaveAccount = 2131362715;
            
            // aapt resource value: 0x7f0a039c
            public const int tvExistingAccount = 2131362716;
            
            // aapt resource value: 0x7f0a039d
            public const int tvForgotPassword = 2131362717;
            
            // aapt resource value: 0x7f0a039e
            public const int tvHeader = 2131362718;
            
            // aapt resource value: 0x7f0a039f
            public const int tvMessage = 2131362719;
            
            // aapt resource value: 0x7f0a03a0
            public const int tvPasswordLabel = 2131362720;
            
            // aapt resource value: 0x7f0a03a1
            public const int tvPoweredBy = 2131362721;
            
            // aapt resource value: 0x7f0a03a2
            public const int tvShowHidePassword = 2131362722;
            
            // aapt resource value: 0x7f0a03a3
            public const int tvSignInWith = 2131362723;
            
            // aapt resource value: 0x7f0a03a4
            public const int tvSignUp = 2131362724;
            
            // aapt resource value: 0x7f0a03a5
            public const int tvUsernameLabel = 2131362725;
            
            // aapt resource value: 0x7f0a03a6
            public const int tvWelcome = 2131362726;
            
            
            // aapt resource value: 0x7f0a0395
            public const int bottom_actions_container = 2131362709;
            
            // aapt resource value: 0x7f0a0396
            public const int tab_bar_content = 2131362710;
            
            // aapt resource value: 0x7f0a0397
            public const int tab_bar_tabs = 2131362711;
            
            
            // aapt resource value: 0x7f0a0001
            public const int FormFieldViewEditTextField = 2131361793;
            
            // aapt resource value: 0x7f0a0002
            public const int FrameLayoutSelected = 2131361794;
            
            // aapt resource value: 0x7f0a0394
            public const int FrameModalContainer = 2131362708;
            
            // aapt resource value: 0x7f0a0003
            public const int MyJobsMapItemContent = 2131361795;
            
            // aapt resource value: 0x7f0a0004
            public const int OfficeLocationOnlyImage = 2131361796;
            
            // aapt resource value: 0x7f0a0005
            public const int OfficeMapOrLocationImage = 2131361797;
            
            // aapt resource value: 0x7f0a0006
            public const int TextViewSweepstakesRules = 2131361798;
            
            // aapt resource value: 0x7f0a0007
            public const int TextViewSweepstakesUrl = 2131361799;
            
            // aapt resource value: 0x7f0a0008
            public const int action_create_new_profile = 2131361800;
            
            // aapt resource value: 0x7f0a0009
            public const int additionalInformationFieldHolder = 2131361801;
            
            // aapt resource value: 0x7f0a000a
            public const int addressHolder = 2131361802;
            
            // aapt resource value: 0x7f0a000b
            public const int applicantIdHolder = 2131361803;
            
            // aapt resource value: 0x7f0a000c
            public const int authLogoutButton = 2131361804;
            
            // aapt resource value: 0x7f0a000d
            public const int availabilityList = 2131361805;
            
            // aapt resource value: 0x7f0a000e
            public const int bSave = 2131361806;
            
            // aapt resource value: 0x7f0a000f
            public const int back_button = 2131361807;
            
            // aapt resource value: 0x7f0a0010
            public const int btnHighSchoolGED = 2131361808;
            
            // aapt resource value: 0x7f0a0011
            public const int btnHighSchoolNo = 2131361809;
            
            // aapt resource value: 0x7f0a0012
            public const int btnHighSchoolYes = 2131361810;
            
            // aapt resource value: 0x7f0a0013
            public const int btnOk = 2131361811;
            
            // aapt resource value: 0x7f0a0014
            public const int btn_cancel = 2131361812;
            
            // aapt resource value: 0x7f0a0015
            public const int btn_clear_keywords = 2131361813;
            
            // aapt resource value: 0x7f0a0016
            public const int btn_clear_location = 2131361814;
            
            // aapt resource value: 0x7f0a0017
            public const int btn_done = 2131361815;
            
            // aapt resource value: 0x7f0a0018
            public const int button_container = 2131361816;
            
            // aapt resource value: 0x7f0a0019
            public const int button_ok = 2131361817;
            
            // aapt resource value: 0x7f0a001a
            public const int buttonsLayout = 2131361818;
            
            // aapt resource value: 0x7f0a001b
            public const int card = 2131361819;
            
            // aapt resource value: 0x7f0a001c
            public const int cellphoneHolder = 2131361820;
            
            // aapt resource value: 0x7f0a001d
            public const int center_button = 2131361821;
            
            // aapt resource value: 0x7f0a001e
            public const int change_password_button = 2131361822;
            
            // aapt resource value: 0x7f0a001f
            public const int cityHolder = 2131361823;
            
            // aapt resource value: 0x7f0a0020
            public const int city_text = 2131361824;
            
            // aapt resource value: 0x7f0a0021
            public const int clockContent = 2131361825;
            
            // aapt resource value: 0x7f0a0022
            public const int clockInButton = 2131361826;
            
            // aapt resource value: 0x7f0a0023
            public const int clockOutButton = 2131361827;
            
            // aapt resource value: 0x7f0a0024
            public const int close_button = 2131361828;
            
            // aapt resource value: 0x7f0a0025
            public const int companyNameHolder = 2131361829;
            
            // aapt resource value: 0x7f0a0026
            public const int confirmButton = 2131361830;
            
            // aapt resource value: 0x7f0a0027
            public const int confirmInformationView = 2131361831;
            
            // aapt resource value: 0x7f0a0028
            public const int confirmationWillAttendHolder = 2131361832;
            
            // aapt resource value: 0x7f0a0029
            public const int confirmation_subtitle_label = 2131361833;
            
            // aapt resource value: 0x7f0a002a
            public const int container = 2131361834;
            
            // aapt resource value: 0x7f0a002b
            public const int content = 2131361835;
            
            // aapt resource value: 0x7f0a002c
            public const int countryList = 2131361836;
            
            // aapt resource value: 0x7f0a002d
            public const int datePickerButton = 2131361837;
            
            // aapt resource value: 0x7f0a002e
            public const int daysOfWeekFieldHolder = 2131361838;
            
            // aapt resource value: 0x7f0a002f
            public const int dbexport_button = 2131361839;
            
            // aapt resource value: 0x7f0a0030
            public const int defaultBackButton = 2131361840;
            
            // aapt resource value: 0x7f0a0031
            public const int denyButton = 2131361841;
            
            // aapt resource value: 0x7f0a0032
            public const int departmentHolder = 2131361842;
            
            // aapt resource value: 0x7f0a0033
            public const int deviceAuthNoAccessLink = 2131361843;
            
            // aapt resource value: 0x7f0a0034
            public const int dialogLayout = 2131361844;
            
            // aapt resource value: 0x7f0a0035
            public const int dialog_confirm_btn = 2131361845;
            
            // aapt resource value: 0x7f0a0036
            public const int dialog_error_icon = 2131361846;
            
            // aapt resource value: 0x7f0a0037
            public const int dialog_error_message = 2131361847;
            
            // aapt resource value: 0x7f0a0038
            public const int dialog_message = 2131361848;
            
            // aapt resource value: 0x7f0a0039
            public const int dialog_progress = 2131361849;
            
            // aapt resource value: 0x7f0a003a
            public const int dialog_report_bug_btn = 2131361850;
            
            // aapt resource value: 0x7f0a003b
            public const int dialog_submessage = 2131361851;
            
            // aapt resource value: 0x7f0a003c
            public const int dialog_success_icon = 2131361852;
            
            // aapt resource value: 0x7f0a003d
            public const int dialog_warning_icon = 2131361853;
            
            // aapt resource value: 0x7f0a003e
            public const int distance_away_text = 2131361854;
            
            // aapt resource value: 0x7f0a003f
            public const int distance_away_title = 2131361855;
            
            // aapt resource value: 0x7f0a0040
            public const int doneLabel = 2131361856;
            
            // aapt resource value: 0x7f0a0041
            public const int done_button = 2131361857;
            
            // aapt resource value: 0x7f0a0042
            public const int done_focus_button = 2131361858;
            
            // aapt resource value: 0x7f0a0043
            public const int editText = 2131361859;
            
            // aapt resource value: 0x7f0a0044
            public const int editText_keywords = 2131361860;
            
            // aapt resource value: 0x7f0a0045
            public const int editText_location = 2131361861;
            
            // aapt resource value: 0x7f0a0046
            public const int edit_text = 2131361862;
            
            // aapt resource value: 0x7f0a0047
            public const int endingJobDateIcon = 2131361863;
            
            // aapt resource value: 0x7f0a0048
            public const int environment_1 = 2131361864;
            
            // aapt resource value: 0x7f0a0049
            public const int environment_2 = 2131361865;
            
            // aapt resource value: 0x7f0a004a
            public const int environment_3 = 2131361866;
            
            // aapt resource value: 0x7f0a004b
            public const int environment_name = 2131361867;
            
            // aapt resource value: 0x7f0a004c
            public const int et_Input = 2131361868;
            
            // aapt resource value: 0x7f0a004d
            public const int et_Password = 2131361869;
            
            // aapt resource value: 0x7f0a004e
            public const int et_Username = 2131361870;
            
            // aapt resource value: 0x7f0a004f
            public const int eulaTextView = 2131361871;
            
            // aapt resource value: 0x7f0a0050
            public const int eulaWebView = 2131361872;
            
            // aapt resource value: 0x7f0a0051
            public const int expand_button = 2131361873;
            
            // aapt resource value: 0x7f0a0052
            public const int favorite_toggle_button = 2131361874;
            
            // aapt resource value: 0x7f0a0053
            public const int field_current_password = 2131361875;
            
            // aapt resource value: 0x7f0a0054
            public const int field_new_password = 2131361876;
            
            // aapt resource value: 0x7f0a0055
            public const int field_password_confirm = 2131361877;
            
            // aapt resource value: 0x7f0a0056
            public const int firstNameHolder = 2131361878;
            
            // aapt resource value: 0x7f0a0057
            public const int focusControllerView = 2131361879;
            
            // aapt resource value: 0x7f0a0058
            public const int focus_password_title_textview = 2131361880;
            
            // aapt resource value: 0x7f0a0059
            public const int form_edit_field_chars_limit_textview = 2131361881;
            
            // aapt resource value: 0x7f0a005a
            public const int form_edit_field_edit_text = 2131361882;
            
            // aapt resource value: 0x7f0a005b
            public const int form_edit_field_show_hide_text = 2131361883;
            
            // aapt resource value: 0x7f0a005c
            public const int form_field_header_status_textview = 2131361884;
            
            // aapt resource value: 0x7f0a005d
            public const int form_field_header_textview = 2131361885;
            
            // aapt resource value: 0x7f0a005e
            public const int fragment_navigation_controller_content_frame = 2131361886;
            
            // aapt resource value: 0x7f0a005f
            public const int header_faded_linear = 2131361887;
            
            // aapt resource value: 0x7f0a0060
            public const int hideDeviceAuthViewButton = 2131361888;
            
            // aapt resource value: 0x7f0a0061
            public const int homePhoneHolder = 2131361889;
            
            // aapt resource value: 0x7f0a0062
            public const int hope_image_view = 2131361890;
            
            // aapt resource value: 0x7f0a0063
            public const int hoursFieldHolder = 2131361891;
            
            // aapt resource value: 0x7f0a0064
            public const int ibFacebook = 2131361892;
            
            // aapt resource value: 0x7f0a0065
            public const int ibTwitter = 2131361893;
            
            // aapt resource value: 0x7f0a0066
            public const int id_search_country_edit_text = 2131361894;
            
            // aapt resource value: 0x7f0a0067
            public const int image = 2131361895;
            
            // aapt resource value: 0x7f0a0068
            public const int image_view_triangle_down = 2131361896;
            
            // aapt resource value: 0x7f0a0069
            public const int information_wraper = 2131361897;
            
            // aapt resource value: 0x7f0a006a
            public const int inputConfirmUsername = 2131361898;
            
            // aapt resource value: 0x7f0a006b
            public const int inputEmailAddress = 2131361899;
            
            // aapt resource value: 0x7f0a006c
            public const int inputEmailAddressConfirm = 2131361900;
            
            // aapt resource value: 0x7f0a006d
            public const int inputFirstName = 2131361901;
            
            // aapt resource value: 0x7f0a006e
            public const int inputLastName = 2131361902;
            
            // aapt resource value: 0x7f0a006f
            public const int inputPhoneNumber = 2131361903;
            
            // aapt resource value: 0x7f0a0070
            public const int inputUsername = 2131361904;
            
            // aapt resource value: 0x7f0a0071
            public const int invalidating_scroll_view = 2131361905;
            
            // aapt resource value: 0x7f0a0072
            public const int ivTourPhoto = 2131361906;
            
            // aapt resource value: 0x7f0a0073
            public const int jobSearchTableView = 2131361907;
            
            // aapt resource value: 0x7f0a0074
            public const int job_details_description_text = 2131361908;
            
            // aapt resource value: 0x7f0a0075
            public const int job_details_email_text = 2131361909;
            
            // aapt resource value: 0x7f0a0076
            public const int job_item_title_text = 2131361910;
            
            // aapt resource value: 0x7f0a0077
            public const int job_search_navigation = 2131361911;
            
            // aapt resource value: 0x7f0a0078
            public const int jobdetails = 2131361912;
            
            // aapt resource value: 0x7f0a0079
            public const int jobsearchtable_container = 2131361913;
            
            // aapt resource value: 0x7f0a007a
            public const int jobsearchtableview_item_root2 = 2131361914;
            
            // aapt resource value: 0x7f0a007b
            public const int keywords_linear_layout = 2131361915;
            
            // aapt resource value: 0x7f0a007c
            public const int labelTitle = 2131361916;
            
            // aapt resource value: 0x7f0a007d
            public const int lastNameHolder = 2131361917;
            
            // aapt resource value: 0x7f0a007e
            public const int layoutSplash = 2131361918;
            
            // aapt resource value: 0x7f0a007f
            public const int layout_content = 2131361919;
            
            // aapt resource value: 0x7f0a0080
            public const int lbltvClockInTime = 2131361920;
            
            // aapt resource value: 0x7f0a0081
            public const int line2Holder = 2131361921;
            
            // aapt resource value: 0x7f0a0082
            public const int listings_container = 2131361922;
            
            // aapt resource value: 0x7f0a0083
            public const int listings_wrapper = 2131361923;
            
            // aapt resource value: 0x7f0a0084
            public const int listview_sites = 2131361924;
            
            // aapt resource value: 0x7f0a0085
            public const int ll_dragging_icon = 2131361925;
            
            // aapt resource value: 0x7f0a0086
            public const int ll_dragging_line = 2131361926;
            
            // aapt resource value: 0x7f0a0087
            public const int location_text_suffix = 2131361927;
            
            // aapt resource value: 0x7f0a0088
            public const int mainPageContent = 2131361928;
            
            // aapt resource value: 0x7f0a0089
            public const int map_btnDirections = 2131361929;
            
            // aapt resource value: 0x7f0a008a
            public const int map_tvAddress1 = 2131361930;
            
            // aapt resource value: 0x7f0a008b
            public const int map_tvAddress2 = 2131361931;
            
            // aapt resource value: 0x7f0a008c
            public const int map_tvClientName = 2131361932;
            
            // aapt resource value: 0x7f0a008d
            public const int map_tvHint = 2131361933;
            
            // aapt resource value: 0x7f0a008e
            public const int menuItemsRecyclerView = 2131361934;
            
            // aapt resource value: 0x7f0a008f
            public const int message = 2131361935;
            
            // aapt resource value: 0x7f0a0090
            public const int middleNameHolder = 2131361936;
            
            // aapt resource value: 0x7f0a0091
            public const int mobilePhoneHolder = 2131361937;
            
            // aapt resource value: 0x7f0a0092
            public const int mySkillsScrollView = 2131361938;
            
            // aapt resource value: 0x7f0a0093
            public const int my_jobs_view_pager = 2131361939;
            
            // aapt resource value: 0x7f0a0094
            public const int myjobs_schedulePages = 2131361940;
            
            // aapt resource value: 0x7f0a0095
            public const int nameHolder = 2131361941;
            
            // aapt resource value: 0x7f0a0096
            public const int next = 2131361942;
            
            // aapt resource value: 0x7f0a0097
            public const int next_button = 2131361943;
            
            // aapt resource value: 0x7f0a0098
            public const int officeDetailsPager = 2131361944;
            
            // aapt resource value: 0x7f0a0099
            public const int office_selected_container = 2131361945;
            
            // aapt resource value: 0x7f0a009a
            public const int one_click_apply_button = 2131361946;
            
            // aapt resource value: 0x7f0a009b
            public const int open = 2131361947;
            
            // aapt resource value: 0x7f0a009c
            public const int passwordInputText = 2131361948;
            
            // aapt resource value: 0x7f0a009d
            public const int pastJobFormScrollView = 2131361949;
            
            // aapt resource value: 0x7f0a009e
            public const int positionTitleHolder = 2131361950;
            
            // aapt resource value: 0x7f0a009f
            public const int posting_date_text = 2131361951;
            
            // aapt resource value: 0x7f0a00a0
            public const int preferredNameHolder = 2131361952;
            
            // aapt resource value: 0x7f0a00a1
            public const int prev_button = 2131361953;
            
            // aapt resource value: 0x7f0a00a2
            public const int previous = 2131361954;
            
            // aapt resource value: 0x7f0a00a3
            public const int pullToRefreshHelp = 2131361955;
            
            // aapt resource value: 0x7f0a00a4
            public const int rate_of_pay_text = 2131361956;
            
            // aapt resource value: 0x7f0a00a5
            public const int rate_of_pay_title = 2131361957;
            
            // aapt resource value: 0x7f0a00a6
            public const int recent_recyclerview_swipe_item_text = 2131361958;
            
            // aapt resource value: 0x7f0a00a7
            public const int recruiterIdHolder = 2131361959;
            
            // aapt resource value: 0x7f0a00a8
            public const int recyclerview = 2131361960;
            
            // aapt resource value: 0x7f0a00a9
            public const int referenceTypeList = 2131361961;
            
            // aapt resource value: 0x7f0a00aa
            public const int refine_mode_text_container = 2131361962;
            
            // aapt resource value: 0x7f0a00ab
            public const int relationshipHolder = 2131361963;
            
            // aapt resource value: 0x7f0a00ac
            public const int remove_text = 2131361964;
            
            // aapt resource value: 0x7f0a00ad
            public const int return_to_job_list_button = 2131361965;
            
            // aapt resource value: 0x7f0a00ae
            public const int root_layout = 2131361966;
            
            // aapt resource value: 0x7f0a00af
            public const int root_layout_container = 2131361967;
            
            // aapt resource value: 0x7f0a00b0
            public const int root_layout_modal_overlay = 2131361968;
            
            // aapt resource value: 0x7f0a00b1
            public const int rv = 2131361969;
            
            // aapt resource value: 0x7f0a00b2
            public const int save = 2131361970;
            
            // aapt resource value: 0x7f0a00b3
            public const int saveButton = 2131361971;
            
            // aapt resource value: 0x7f0a00b4
            public const int saveNewPastJobButton = 2131361972;
            
            // aapt resource value: 0x7f0a00b5
            public const int saveTrainingProgramButton = 2131361973;
            
            // aapt resource value: 0x7f0a00b6
            public const int save_btn = 2131361974;
            
            // aapt resource value: 0x7f0a00b7
            public const int save_button = 2131361975;
            
            // aapt resource value: 0x7f0a00b8
            public const int save_text = 2131361976;
            
            // aapt resource value: 0x7f0a00b9
            public const int scheduleWeekView = 2131361977;
            
            // aapt resource value: 0x7f0a00ba
            public const int scrollView = 2131361978;
            
            // aapt resource value: 0x7f0a00bb
            public const int scroll_view = 2131361979;
            
            // aapt resource value: 0x7f0a00bc
            public const int search_form_container = 2131361980;
            
            // aapt resource value: 0x7f0a00bd
            public const int search_keywords_edit_text = 2131361981;
            
            // aapt resource value: 0x7f0a00be
            public const int search_mode_image_view = 2131361982;
            
            // aapt resource value: 0x7f0a00bf
            public const int search_results_progress = 2131361983;
            
            // aapt resource value: 0x7f0a00c0
            public const int section_map_wraper = 2131361984;
            
            // aapt resource value: 0x7f0a00c1
            public const int section_office_background_image = 2131361985;
            
            // aapt resource value: 0x7f0a00c2
            public const int seekbarMaxDistance = 2131361986;
            
            // aapt resource value: 0x7f0a00c3
            public const int share_save_separator_view = 2131361987;
            
            // aapt resource value: 0x7f0a00c4
            public const int share_text = 2131361988;
            
            // aapt resource value: 0x7f0a00c5
            public const int short_description = 2131361989;
            
            // aapt resource value: 0x7f0a00c6
            public const int skills_recyclerview = 2131361990;
            
            // aapt resource value: 0x7f0a00c7
            public const int startDateFieldHolder = 2131361991;
            
            // aapt resource value: 0x7f0a00c8
            public const int startingJobDateIcon = 2131361992;
            
            // aapt resource value: 0x7f0a00c9
            public const int stateListHolder = 2131361993;
            
            // aapt resource value: 0x7f0a00ca
            public const int status_pill_text = 2131361994;
            
            // aapt resource value: 0x7f0a00cb
            public const int swipeRefreshLayout = 2131361995;
            
            // aapt resource value: 0x7f0a00cc
            public const int syncContainerFragment = 2131361996;
            
            // aapt resource value: 0x7f0a00cd
            public const int syncIdHolder = 2131361997;
            
            // aapt resource value: 0x7f0a00ce
            public const int synchronizationBarTextView = 2131361998;
            
            // aapt resource value: 0x7f0a00cf
            public const int tabLayout = 2131361999;
            
            // aapt resource value: 0x7f0a0291
            public const int tab_bar_modal_container = 2131362449;
            
            // aapt resource value: 0x7f0a00d0
            public const int table_list_header = 2131362000;
            
            // aapt resource value: 0x7f0a00d1
            public const int tabs = 2131362001;
            
            // aapt resource value: 0x7f0a00d2
            public const int telrorix_employee_frame_wrapper = 2131362002;
            
            // aapt resource value: 0x7f0a00d3
            public const int telrorix_employee_text = 2131362003;
            
            // aapt resource value: 0x7f0a00d4
            public const int telrorix_office_address = 2131362004;
            
            // aapt resource value: 0x7f0a00d5
            public const int telrorix_office_call = 2131362005;
            
            // aapt resource value: 0x7f0a00d6
            public const int telrorix_office_hours = 2131362006;
            
            // aapt resource value: 0x7f0a00d7
            public const int telrorix_office_info_layout = 2131362007;
            
            // aapt resource value: 0x7f0a00d8
            public const int telrorix_office_name = 2131362008;
            
            // aapt resource value: 0x7f0a00d9
            public const int telrorix_office_phone_number = 2131362009;
            
            // aapt resource value: 0x7f0a00da
            public const int textInputNewUserSkill = 2131362010;
            
            // aapt resource value: 0x7f0a00db
            public const int textView = 2131362011;
            
            // aapt resource value: 0x7f0a00dc
            public const int textViewFormFieldHeader = 2131362012;
            
            // aapt resource value: 0x7f0a00dd
            public const int textview_content = 2131362013;
            
            // aapt resource value: 0x7f0a00de
            public const int textview_turn_off_tips = 2131362014;
            
            // aapt resource value: 0x7f0a00df
            public const int timePicker = 2131362015;
            
            // aapt resource value: 0x7f0a00e0
            public const int title = 2131362016;
            
            // aapt resource value: 0x7f0a00e1
            public const int tlMyJobsOptions = 2131362017;
            
            // aapt resource value: 0x7f0a00e2
            public const int tourViewPager = 2131362018;
            
            // aapt resource value: 0x7f0a00e3
            public const int track_view_tabs = 2131362019;
            
            // aapt resource value: 0x7f0a00e4
            public const int trainingProgramScrollView = 2131362020;
            
            // aapt resource value: 0x7f0a00e5
            public const int transparent_view = 2131362021;
            
            // aapt resource value: 0x7f0a00e6
            public const int triangleView = 2131362022;
            
            // aapt resource value: 0x7f0a00e7
            public const int turnOffTipsTextView = 2131362023;
            
            // aapt resource value: 0x7f0a00e8
            public const int tvBack = 2131362024;
            
            // aapt resource value: 0x7f0a00e9
            public const int tvSkip = 2131362025;
            
            // aapt resource value: 0x7f0a00ea
            public const int tvTourText = 2131362026;
            
            // aapt resource value: 0x7f0a00eb
            public const int txt_Marker = 2131362027;
            
            // aapt resource value: 0x7f0a00ec
            public const int viewFormDatePicker2 = 2131362028;
            
            // aapt resource value: 0x7f0a00ed
            public const int viewFormDatePicker6 = 2131362029;
            
            // aapt resource value: 0x7f0a00ee
            public const int viewFormField1 = 2131362030;
            
            // aapt resource value: 0x7f0a00ef
            public const int viewFormField10 = 2131362031;
            
            // aapt resource value: 0x7f0a00f0
            public const int viewFormField11 = 2131362032;
            
            // aapt resource value: 0x7f0a00f1
            public const int viewFormField12 = 2131362033;
            
            // aapt resource value: 0x7f0a00f2
            public const int viewFormField13 = 2131362034;
            
            // aapt resource value: 0x7f0a00f3
            public const int viewFormField14 = 2131362035;
            
            // aapt resource value: 0x7f0a00f4
            public const int viewFormField15 = 2131362036;
            
            // aapt resource value: 0x7f0a00f5
            public const int viewFormField16 = 2131362037;
            
            // aapt resource value: 0x7f0a00f6
            public const int viewFormField2 = 2131362038;
            
            // aapt resource value: 0x7f0a00f7
            public const int viewFormField3 = 2131362039;
            
            // aapt resource value: 0x7f0a00f8
            public const int viewFormField4 = 2131362040;
            
            // aapt resource value: 0x7f0a00f9
            public const int viewFormField5 = 2131362041;
            
            // aapt resource value: 0x7f0a00fa
            public const int viewFormField6 = 2131362042;
            
            // aapt resource value: 0x7f0a00fb
            public const int viewFormField7 = 2131362043;
            
            // aapt resource value: 0x7f0a00fc
            public const int viewFormField8 = 2131362044;
            
            // aapt resource value: 0x7f0a00fd
            public const int viewFormField9 = 2131362045;
            
            // aapt resource value: 0x7f0a00fe
            public const int viewPager = 2131362046;
            
            // aapt resource value: 0x7f0a00ff
            public const int webView = 2131362047;
            
            // aapt resource value: 0x7f0a0100
            public const int welcomeMessageWebView = 2131362048;
            
            // aapt resource value: 0x7f0a0101
            public const int yourNameField = 2131362049;
            
            // aapt resource value: 0x7f0a0102
            public const int zipCodeHolder = 2131362050;
            
            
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
            
            // aapt resource value: 0x7f0d01cf
            public const int message_item = 2131558863;
            
            
            // aapt resource value: 0x7f0d01ce
            public const int suggestion_group_item = 2131558862;
            
            
            // aapt resource value: 0x7f0d0157
            public const int ExtraSplashScreenView = 2131558743;
            
            // aapt resource value: 0x7f0d0158
            public const int SynchronizationBarLayout = 2131558744;
            
            // aapt resource value: 0x7f0d0159
            public const int TrackView = 2131558745;
            
            // aapt resource value: 0x7f0d015a
            public const int activity_splash = 2131558746;
            
            // aapt resource value: 0x7f0d015b
            public const int apply_preferred_contact_method_view = 2131558747;
            
            // aapt resource value: 0x7f0d015c
            public const int bottom_actions_view = 2131558748;
            
            // aapt resource value: 0x7f0d015d
            public const int calendar_week_item = 2131558749;
            
            // aapt resource value: 0x7f0d015e
            public const int calendartable_view = 2131558750;
            
            // aapt resource value: 0x7f0d015f
            public const int cell_add_button = 2131558751;
            
            // aapt resource value: 0x7f0d0160
            public const int cell_add_education_button = 2131558752;
            
            // aapt resource value: 0x7f0d0161
            public const int cell_availability_status_summary = 2131558753;
            
            // aapt resource value: 0x7f0d0162
            public const int cell_education = 2131558754;
            
            // aapt resource value: 0x7f0d0163
            public const int cell_education_section = 2131558755;
            
            // aapt resource value: 0x7f0d0164
            public const int cell_faq_answer = 2131558756;
            
            // aapt resource value: 0x7f0d0165
            public const int cell_faq_question = 2131558757;
            
            // aapt resource value: 0x7f0d0166
            public const int cell_job_summary = 2131558758;
            
            // aapt resource value: 0x7f0d0167
            public const int cell_job_upcomming_interview = 2131558759;
            
            // aapt resource value: 0x7f0d0168
            public const int cell_jobs = 2131558760;
            
            // aapt resource value: 0x7f0d0169
            public const int cell_jobs_detail = 2131558761;
            
            // aapt resource value: 0x7f0d016a
            public const int cell_jobs_header = 2131558762;
            
            // aapt resource value: 0x7f0d016b
            public const int cell_jobs_show_more = 2131558763;
            
            // aapt resource value: 0x7f0d016c
            public const int cell_my_jobs = 2131558764;
            
            // aapt resource value: 0x7f0d016d
            public const int cell_my_shift = 2131558765;
            
            // aapt resource value: 0x7f0d016e
            public const int cell_office = 2131558766;
            
            // aapt resource value: 0x7f0d016f
            public const int cell_pay_statement_summary = 2131558767;
            
            // aapt resource value: 0x7f0d0170
            public const int cell_profile_completion = 2131558768;
            
            // aapt resource value: 0x7f0d0171
            public const int cell_profile_next_shift = 2131558769;
            
            // aapt resource value: 0x7f0d0172
            public const int cell_profile_sweepstake = 2131558770;
            
            // aapt resource value: 0x7f0d0173
            public const int cell_switch = 2131558771;
            
            // aapt resource value: 0x7f0d0174
            public const int cell_timeline_item = 2131558772;
            
            // aapt resource value: 0x7f0d0175
            public const int cell_timeline_item_info = 2131558773;
            
            // aapt resource value: 0x7f0d0176
            public const int cell_timesheet = 2131558774;
            
            // aapt resource value: 0x7f0d0177
            public const int cell_timesheet_break = 2131558775;
            
            // aapt resource value: 0x7f0d0178
            public const int cell_unsubmitted_timesheet = 2131558776;
            
            // aapt resource value: 0x7f0d0179
            public const int cell_vehicle = 2131558777;
            
            // aapt resource value: 0x7f0d017a
            public const int confirm_application_form = 2131558778;
            
            // aapt resource value: 0x7f0d017b
            public const int confirm_information = 2131558779;
            
            // aapt resource value: 0x7f0d017c
            public const int country_seeking_work_in = 2131558780;
            
            // aapt resource value: 0x7f0d017d
            public const int debug_webApi_environment_view = 2131558781;
            
            // aapt resource value: 0x7f0d017e
            public const int dialog_view = 2131558782;
            
            // aapt resource value: 0x7f0d017f
            public const int editText_title = 2131558783;
            
            // aapt resource value: 0x7f0d0180
            public const int edit_personal_information_view = 2131558784;
            
            // aapt resource value: 0x7f0d0181
            public const int feedback_fragment = 2131558785;
            
            // aapt resource value: 0x7f0d0182
            public const int focus_controller_view = 2131558786;
            
            // aapt resource value: 0x7f0d0183
            public const int form_field_edit_content_layout = 2131558787;
            
            // aapt resource value: 0x7f0d0184
            public const int form_field_footer_content_layout = 2131558788;
            
            // aapt resource value: 0x7f0d0185
            public const int form_field_header_content_layout = 2131558789;
            
            // aapt resource value: 0x7f0d0186
            public const int fragment_about_web_view = 2131558790;
            
            // aapt resource value: 0x7f0d0187
            public const int fragment_add_past_job = 2131558791;
            
            // aapt resource value: 0x7f0d0188
            public const int fragment_add_user_skill = 2131558792;
            
            // aapt resource value: 0x7f0d0189
            public const int fragment_availability_status = 2131558793;
            
            // aapt resource value: 0x7f0d018a
            public const int fragment_bindable_webview = 2131558794;
            
            // aapt resource value: 0x7f0d018b
            public const int fragment_change_distance_unit = 2131558795;
            
            // aapt resource value: 0x7f0d018c
            public const int fragment_change_pasword = 2131558796;
            
            // aapt resource value: 0x7f0d018d
            public const int fragment_confirm_timesheet = 2131558797;
            
            // aapt resource value: 0x7f0d018e
            public const int fragment_contact_us = 2131558798;
            
            // aapt resource value: 0x7f0d018f
            public const int fragment_education_high_school = 2131558799;
            
            // aapt resource value: 0x7f0d0190
            public const int fragment_education_training = 2131558800;
            
            // aapt resource value: 0x7f0d0191
            public const int fragment_education_training_graduate = 2131558801;
            
            // aapt resource value: 0x7f0d0192
            public const int fragment_employment_history = 2131558802;
            
            // aapt resource value: 0x7f0d0193
            public const int fragment_eula = 2131558803;
            
            // aapt resource value: 0x7f0d0194
            public const int fragment_faqs = 2131558804;
            
            // aapt resource value: 0x7f0d0195
            public const int fragment_filter_jobs = 2131558805;
            
            // aapt resource value: 0x7f0d0196
            public const int fragment_interview_details = 2131558806;
            
            // aapt resource value: 0x7f0d0197
            public const int fragment_job_details_pager = 2131558807;
            
            // aapt resource value: 0x7f0d0198
            public const int fragment_job_search_filter = 2131558808;
            
            // aapt resource value: 0x7f0d0199
            public const int fragment_jobsearch_swipebale = 2131558809;
            
            // aapt resource value: 0x7f0d019a
            public const int fragment_licences = 2131558810;
            
            // aapt resource value: 0x7f0d019b
            public const int fragment_message_details = 2131558811;
            
            // aapt resource value: 0x7f0d019c
            public const int fragment_my_job_interview = 2131558812;
            
            // aapt resource value: 0x7f0d019d
            public const int fragment_myjobs = 2131558813;
            
            // aapt resource value: 0x7f0d019e
            public const int fragment_myjobs_item_map = 2131558814;
            
            // aapt resource value: 0x7f0d019f
            public const int fragment_myskillslist = 2131558815;
            
            // aapt resource value: 0x7f0d01a0
            public const int fragment_navigation_controller = 2131558816;
            
            // aapt resource value: 0x7f0d01a1
            public const int fragment_pay_statements_for_year = 2131558817;
            
            // aapt resource value: 0x7f0d01a2
            public const int fragment_pdf = 2131558818;
            
            // aapt resource value: 0x7f0d01a3
            public const int fragment_preferred_contact_method_settings = 2131558819;
            
            // aapt resource value: 0x7f0d01a4
            public const int fragment_profile = 2131558820;
            
            // aapt resource value: 0x7f0d01a5
            public const int fragment_settings_toggle = 2131558821;
            
            // aapt resource value: 0x7f0d01a6
            public const int fragment_skillslist = 2131558822;
            
            // aapt resource value: 0x7f0d01a7
            public const int fragment_tabbar_myjobs_schedule = 2131558823;
            
            // aapt resource value: 0x7f0d01a8
            public const int fragment_tabbar_myjobs_schedule_page = 2131558824;
            
            // aapt resource value: 0x7f0d01a9
            public const int fragment_version_information = 2131558825;
            
            // aapt resource value: 0x7f0d01aa
            public const int fragment_work_attire = 2131558826;
            
            // aapt resource value: 0x7f0d01ab
            public const int fragment_year_selection = 2131558827;
            
            // aapt resource value: 0x7f0d01ac
            public const int jobdetails_item = 2131558828;
            
            // aapt resource value: 0x7f0d01ad
            public const int location_markerview = 2131558829;
            
            // aapt resource value: 0x7f0d01ae
            public const int maintainance_screen_view = 2131558830;
            
            // aapt resource value: 0x7f0d01af
            public const int map_info_window = 2131558831;
            
            // aapt resource value: 0x7f0d01b0
            public const int messages_view = 2131558832;
            
            // aapt resource value: 0x7f0d01b1
            public const int office_details_fragment = 2131558833;
            
            // aapt resource value: 0x7f0d01b2
            public const int office_details_pager_fragment = 2131558834;
            
            // aapt resource value: 0x7f0d01b3
            public const int options_dialog = 2131558835;
            
            // aapt resource value: 0x7f0d01b4
            public const int password_dialog = 2131558836;
            
            // aapt resource value: 0x7f0d01b5
            public const int recyclerview_swipe_item = 2131558837;
            
            // aapt resource value: 0x7f0d01b6
            public const int references_view = 2131558838;
            
            // aapt resource value: 0x7f0d01b7
            public const int search_fragment = 2131558839;
            
            // aapt resource value: 0x7f0d01b8
            public const int setup_account_legacy_view = 2131558840;
            
            // aapt resource value: 0x7f0d01b9
            public const int submit_hours_view = 2131558841;
            
            // aapt resource value: 0x7f0d01ba
            public const int tour_page = 2131558842;
            
            // aapt resource value: 0x7f0d01bb
            public const int view_context_help_upside_down = 2131558843;
            
            // aapt resource value: 0x7f0d01bc
            public const int view_contextual_help_dialog_normal = 2131558844;
            
            // aapt resource value: 0x7f0d01bd
            public const int view_debug = 2131558845;
            
            // aapt resource value: 0x7f0d01be
            public const int view_device_auth = 2131558846;
            
            // aapt resource value: 0x7f0d01bf
            public const int view_job_details = 2131558847;
            
            // aapt resource value: 0x7f0d01c0
            public const int view_location_services_disabled = 2131558848;
            
            // aapt resource value: 0x7f0d01c1
            public const int view_myjob_edit_hours = 2131558849;
            
            // aapt resource value: 0x7f0d01c2
            public const int view_myjobs = 2131558850;
            
            // aapt resource value: 0x7f0d01c3
            public const int view_myjobs_details = 2131558851;
            
            // aapt resource value: 0x7f0d01c4
            public const int view_setup_account = 2131558852;
            
            // aapt resource value: 0x7f0d01c5
            public const int view_sign_in = 2131558853;
            
            // aapt resource value: 0x7f0d01c6
            public const int view_sweepstake = 2131558854;
            
            // aapt resource value: 0x7f0d01c7
            public const int view_tell_us_more = 2131558855;
            
            // aapt resource value: 0x7f0d01c8
            public const int view_tell_us_more_legacy = 2131558856;
            
            // aapt resource value: 0x7f0d01c9
            public const int view_time_entry_instructions = 2131558857;
            
            // aapt resource value: 0x7f0d01ca
            public const int view_tip_help_dialog_arrows = 2131558858;
            
            // aapt resource value: 0x7f0d01cb
            public const int view_tour = 2131558859;
            
            // aapt resource value: 0x7f0d01cc
            public const int view_tour_get_started = 2131558860;
            
            // aapt resource value: 0x7f0d01cd
            public const int view_welcome_message = 2131558861;
            
            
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
        public partial class Animation {
            
            // aapt resource value: 0x7f010001
            public const int fadein = 2130771969;
            
            // aapt resource value: 0x7f010002
            public const int filter_form_slide_in_dialog_animation = 2130771970;
            
            // aapt resource value: 0x7f010003
            public const int filter_form_slide_in_top_animation = 2130771971;
            
            // aapt resource value: 0x7f010004
            public const int filter_form_slide_out_dialog_animation = 2130771972;
            
            // aapt resource value: 0x7f010005
            public const int filter_form_slide_out_top_animation = 2130771973;
            
            // aapt resource value: 0x7f010006
            public const int slide_down = 2130771974;
            
            // aapt resource value: 0x7f010007
            public const int slide_in_left = 2130771975;
            
            // aapt resource value: 0x7f010008
            public const int slide_in_opaque = 2130771976;
            
            // aapt resource value: 0x7f010009
            public const int slide_in_right = 2130771977;
            
            // aapt resource value: 0x7f01000a
            public const int slide_out_left = 2130771978;
            
            // aapt resource value: 0x7f01000b
            public const int slide_out_opaque = 2130771979;
            
            // aapt resource value: 0x7f01000c
            public const int slide_out_right = 2130771980;
            
            // aapt resource value: 0x7f01000d
            public const int slide_up = 2130771981;
            
            // aapt resource value: 0x7f01000e
            public const int transition_empty = 2130771982;
            
            static Animation() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Animation() {
            }
        }
        
        public partial class Color {
            
            // aapt resource value: 0x7f060001
            public const int button_background = 2131099649;
            
            // aapt resource value: 0x7f060002
            public const int crimsonColor = 2131099650;
            
            // aapt resource value: 0x7f060003
            public const int disable_text_color = 2131099651;
            
            // aapt resource value: 0x7f060004
            public const int dodgerBlueColor = 2131099652;
            
            // aapt resource value: 0x7f060005
            public const int enabled_text_color = 2131099653;
            
            // aapt resource value: 0x7f060006
            public const int express_gray_63 = 2131099654;
            
            // aapt resource value: 0x7f060007
            public const int express_grey = 2131099655;
            
            // aapt resource value: 0x7f060008
            public const int express_orange = 2131099656;
            
            // aapt resource value: 0x7f060009
            public const int express_red = 2131099657;
            
            // aapt resource value: 0x7f06000a
            public const int green_color = 2131099658;
            
            // aapt resource value: 0x7f06000b
            public const int header_color = 2131099659;
            
            // aapt resource value: 0x7f06000c
            public const int invalid_field_text_color = 2131099660;
            
            // aapt resource value: 0x7f06000d
            public const int jobDetails = 2131099661;
            
            // aapt resource value: 0x7f06000e
            public const int mainFontColorDarkGrey = 2131099662;
            
            // aapt resource value: 0x7f06000f
            public const int optional_text_color = 2131099663;
            
            // aapt resource value: 0x7f060010
            public const int recyclerview_delete_background = 2131099664;
            
            // aapt resource value: 0x7f060011
            public const int white_color = 2131099665;
            
            static Color() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Color() {
            }
        }
        
        public partial class Dimension {
            
            // aapt resource value: 0x7f070001
            public const int input_margin = 2131165185;
            
            // aapt resource value: 0x7f070002
            public const int map_marker_x_y_offset = 2131165186;
            
            // aapt resource value: 0x7f070003
            public const int my_jobs_pull_to_refresh_height = 2131165187;
            
            // aapt resource value: 0x7f070004
            public const int search_fragment_keywords_collapsed_text_size = 2131165188;
            
            // aapt resource value: 0x7f070005
            public const int search_fragment_keywords_text_size = 2131165189;
            
            // aapt resource value: 0x7f070006
            public const int status_label_border = 2131165190;
            
            static Dimension() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Dimension() {
            }
        }
        
        public partial class Style {
            
            // aapt resource value: 0x7f140001
            public const int ButtonOnCustomDialog = 2132017153;
            
            // aapt resource value: 0x7f140002
            public const int ButtonOnCustomDialogDestructive = 2132017154;
            
            // aapt resource value: 0x7f140003
            public const int ButtonOnCustomDialogPrimary = 2132017155;
            
            // aapt resource value: 0x7f140004
            public const int DialogAnimation = 2132017156;
            
            // aapt resource value: 0x7f140005
            public const int FullScreenDialogTransparent = 2132017157;
            
            // aapt resource value: 0x7f140006
            public const int PopupWindowAnimation = 2132017158;
            
            static Style() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Style() {
            }
        }
        
        public partial class Attribute {
            
            // aapt resource value: 0x7f040001
            public const int contentType = 2130968577;
            
            // aapt resource value: 0x7f040002
            public const int editFieldView = 2130968578;
            
            // aapt resource value: 0x7f040003
            public const int editTextDigits = 2130968579;
            
            // aapt resource value: 0x7f040004
            public const int editTextInputType = 2130968580;
            
            // aapt resource value: 0x7f040005
            public const int footerErrorLabelView = 2130968581;
            
            // aapt resource value: 0x7f040006
            public const int headerLabelView = 2130968582;
            
            // aapt resource value: 0x7f040007
            public const int maxHeightDp = 2130968583;
            
            static Attribute() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Attribute() {
            }
        }
        
        public partial class Styleable {
            
            public static int[] BindableWebView = new int[] {  };
            
            public static int[] FormFieldView = new int[] { 2130968577, 2130968578, 2130968579, 2130968580, 2130968581, 2130968582 };
            
            // aapt resource value: 0
            public const int FormFieldView_contentType = 0;
            
            // aapt resource value: 1
            public const int FormFieldView_editFieldView = 1;
            
            // aapt resource value: 2
            public const int FormFieldView_editTextDigits = 2;
            
            // aapt resource value: 3
            public const int FormFieldView_editTextInputType = 3;
            
            // aapt resource value: 4
            public const int FormFieldView_footerErrorLabelView = 4;
            
            // aapt resource value: 5
            public const int FormFieldView_headerLabelView = 5;
            
            public static int[] FrameLayoutWithMaxHeight = new int[] { 2130968583 };
            
            // aapt resource value: 0
            public const int FrameLayoutWithMaxHeight_maxHeightDp = 0;
            
            static Styleable() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Styleable() {
            }
        }
        
        public partial class String {
            
            // aapt resource value: 0x7f130001
            public const int app_name = 2131951617;
            
            // aapt resource value: 0x7f130002
            public const int cancel = 2131951618;
            
            // aapt resource value: 0x7f130003
            public const int done = 2131951619;
            
            static String() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private String() {
            }
        }
        
    }
}
#pragma warning restore 1591
