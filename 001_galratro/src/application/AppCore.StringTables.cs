/*
 * Part of the abstract AppCore class that holds its user-interface text, measurement-condition
 * lists, lock objects and constructor. Display text sits in a Traditional Chinese table keyed by
 * identifier strings, next to an English table that starts empty. Ordered arrays give, for each
 * kind of measurement, the condition values in sequence, so a position in an array selects one
 * condition. The constructor builds the remote and local service repositories and a list of
 * background activities, runs account and device setup, and then forwards the remote service's
 * network-failure signal through the class's NetworkLosted event.
 */
using System;
using galratro.domain;
using galratro.database.remote;
using System.Collections.Generic;
using galratro.domain.bluetoothdevice;

namespace galratro.application
{
	public abstract partial class AppCore
	{
		#region Localize String Table
		/// <summary>
		/// Public and writable, unlike the private tables below, so code outside the class can read
		/// or replace this value on any instance at any time.
		/// </summary>
		public string GATrackingId = "UA-XXXXXXXX-X";
		/// <summary>
		/// Chinese display text keyed by identifier; each instance builds its own copy before the
		/// constructor body runs. The collection initializer calls Add once per entry, so a
		/// repeated key would throw ArgumentException and the AppCore under construction would
		/// fail. Keys use the default case-sensitive comparer, so pairs such as "Share"/"SHARE",
		/// "Male"/"MALE" and "Confirm"/"CONFIRM" are separate entries. Several keys share the same
		/// text, such as "Account_Is_Required" and "ERR_ACCOUNT_IS_REQUIRED", and editing one
		/// leaves the other unchanged. Values with {0}, {1} and so on follow composite format
		/// syntax, and "\n" inside a value breaks the displayed line.
		/// </summary>
		private IDictionary<string, string> 	zhLocalize = new Dictionary<string, string> {
		{"AC0","空腹"},
		{"AC_B","早餐前"},
		{"PC_B","早餐後"},
		{"AC_L","午餐前"},
		{"PC_L","午餐後"},
		{"AC_D","晚餐前"},
		{"PC_D","晚餐後"},
		{"PRN","其他"},
		{"TW_YEAR","民國 "},
		{"CHECK_EXIT_APP","確定是否要離開"},
		{"YEARSOLD","歲"},
		{"WELCOME_SLOGON","全新升級 健康加倍"},
		{"COMPLETE_PROFILE_FINISH","恭喜您已完成個人資料設定！\n開始您的健康生活吧！"},
		{"COMPLETE_ALL_FINISH","恭喜您已完成所有設定！\n開始您的健康生活吧！"},
		{"WELCOME_DESCRIPTION","感謝您下載Health Plus APP，完成註冊後您就可以開始使用我們支援的儀器上傳生理數據，或利用內建軟體計步器功能管理您的運動習慣。"},
		{"START_TO_USE","開始使用"},
		{"START_EXPERIENCE","開始體驗"},
		{"ERR_EMPTY_PHONENUMBER","電話號碼不可為空白"},
		{"ERR_EMPTY_FIELDS","欄位不可為空白"},
		{"ERR_ACTIVEKEY_INCORRECT","簡訊驗證碼錯誤"},
		{"ERR_CONFIRMPASSWORD_INCORRECT","填入密碼不一致"},
		{"ERR_NOT_GALRATROE_OLD_MEMBER","您非原先健康＋的Facebook登入會員，將進入新會員註冊流程"},
		{"ERR_HAVE_NO_FB_ACCOUNT","查無此FB帳號"},
		{"MSG_RESEND_ACTIVEKEY_SUCCESS","已重送一封簡訊驗證碼到您的手機"},
		{"MSG_ALREADY_SEND_NEW_PASSWORD","已透過簡訊傳送新密碼到您的手機"},
		{"ERR_ACTIVEKEYKEY_CONTENT","系統已重送一封簡訊驗證碼到您的手機  請收到後再一次輸入認證碼"},
		{"ERR_ACTIVEKEYKEY","簡訊認證碼錯誤"},
		{"MSG_TAKE_PICTURE","用相機拍攝"},
		{"MSG_CHOOSE_PICTURE","從相簿選取"},
		{"MSG_CHOOSE_AVATA","選擇頭像圖片"},
		{"ACCOUNT_IS_EXIST","該手機號碼已經註冊"},
		{"MSG_CHECK_LOGOUT","確定要登出?"},
		{"MSG_NOTIFY_ME_WHEN_TASK_COMPLETE","任務目標達成通知我"},
		{"MSG_NOTIFY_ME_WHEN_STEP_COMPLETE","步數目標達成通知我"},
		{"MSG_NOTIFY_ME_WHEN_GOT_MESSAGE","親友新留言通知我"},
		{"TITLE_WARNING", 				"提醒"},
		{"MSG_WITHOUT_EMAIL_APP", 		"找不到郵件軟體，請先下載並設定"},
		{"OK",							"確認"},
		{"CONFIRM",						"確定"},
		{"CANCEL",						"取消"},
		{"DISABLE",						"不允許"},
		{"ALLOW",						"允許"},
		{"I_Want_Experience",			"我要體驗"},
		{"MONTH",						"月"},
		{"TIMES",						"次"},
		{"BLOOD_PRESSURE_UNIT",			"mmHg"},
		
		{"NOT_MEASURED",				"未量測"},
		{"EXPORT",				"匯出"},
		
  		{"Article",		"知識圈"},
  		{"Favorites",	"收藏夾"},
		
		{"Diabetes",	"糖尿病"},
		{"Hypertension","高血壓"},
		{"Other",		"其他"},
		{"IHD",			"心臟衰竭"},
		
		{"BLOOD_PRESSURE",		"血壓"},
		{"BLOOD_SUGAR",			"血糖"},
		{"PULSE",				"脈搏"},
		{"STEP",				"步數"},
		{"BMI",					"BMI"},
		{"BODY_FAT",			"體脂率"},
		{"BODY_TEMPERATURE",	"體溫"},
  
		{"Article_Newbie",				"新手園地"},
  		{"Article_Newbie_Diabetes",		"如何輕鬆面對糖尿病"},
  		{"Article_Newbie_Hypertension",	"如何輕鬆面對高血壓"},
  		{"Article_Newbie_IHD",			"如何輕鬆面對心臟衰竭"},
  		
		{"Article_List_SubTitle",	"{0}  |  {1}人閱讀"},
  		
  		{"Share",		"分享"},
  		{"Like",		"收藏"},
  		{"Liked",		"已收藏"},
  		{"LargerFont",	"字放大"},
  		{"SmallarFont",	"字縮小"},
  		
  		{"Diabetes_Doctor","了解糖尿病，是健康生活的第一步，讓健康＋來幫助您！"},
  		{"Hypertension_Doctor","了解高血壓，是健康生活的第一步，讓健康＋來幫助您！"},
  		{"IHD_Doctor","了解心臟衰竭，是健康生活的第一步，讓健康＋來幫助您！"},
  		
  		{"DateFormat_y_M_d",	"{0}年{1}月{2}日"},
  		
  		{"DATADATE",	"資料日期："},
  		
  		{"Please_Select_Receiver",	"請選擇分享對象："},
  		{"Share_MSG_Title",			"新留言"},
  		{"Share_MSG_Action",		"發佈"},
  		{"Share_MSG_Comment",		"寫下你想分享的話吧！"},
  		{"Share_Success",			"分享成功"},
  		{"Please_Select_Relation_User","請選擇分享對象！"},
  		{"Share_Unit",				"人"},
		
		{"SHARING",			"分享訊息中"},
		{"SHARE_SUCCESS",	"分享訊息成功"},
		{"SHARE_FAIL",		"網路連結失敗，請稍候再試"},
		
		{"NICKNAME_IS_REQUIRED",	"暱稱為必填"},
		{"Account_Is_Required",		"帳號為必填"},
		{"Account_Phone_Format_Error",	"帳號需為09開頭10碼數字"},
		{"Account_Card_Format_Error",	"健康卡需為6碼英數字"},
		{"Password_Is_Required",	"密碼為必填"},
		{"Password_Format_Error",	"密碼需為7碼以上英數字"},
		{"Account_Hint",			"帳號或健康卡號"},
		{"Password_Hint",			"密碼"},
		{"RememberAcc_Psd",			"記住帳號"},
		{"ForgetPassword",			"忘記密碼"},
		{"Login",					"登入"},
		{"Registered",				"註冊新帳號"},
		{"FacebookLogin",			"原FB帳號登入用戶由此進入"},
		{"FACEBOOK_ACCOUNT_LOGIN",	"原FB帳號登入用戶由此進入"},
		{"FACEBOOK_DESCRIPTION",	"感謝Health健康+會員對健康+APP的支持，自11月開始，新版APP將不再支援Facebook帳號登入，為了提供您更完整的健康管理內容，請登入Facebook後進行帳號轉移，完成後下次請用您的新帳號登入。"},
		{"USE_FACEBOOK_ACCOUNT_LOGIN",	"原FB帳號登入用戶由此進入"},
		{"TWDateFormat_y_M_d",	"民國{0}年{1}月{2}日"},

		{"CUSTOMER_SERVICE",	"客服專線"},
		{"PROFILE",	"個人資料"},
		{"RELATIONS",	"關注親友"},
		{"MY_HEALTH_POINT",	"我的健康點"},
		{"HEALTH_SERVICE_CASE",	"健康服務方案"},
		{"DUETIME",	"使用期限"},
		{"NOTICE_SETTING",	"通知設定"},
		{"ABOUT_GALRATRO",	"關於健康+"},
		{"LOGOUT",	"登出"},
		
		{"CHANGE_PASSWORD_SUCCESS",	"修改密碼成功"},
		{"MSG_CHANGE_PASSWORD_SUCCESS",	"您的密碼已修改成功\n下次請以新密碼登入健康+"},
		{"GENDER",	"性別"},
		{"MALE",	"男"},
		{"FEMALE",	"女"},
		{"PHONE",	"手機號碼"},
		{"ACCOUNT",	"帳號"},
		{"HID",	"追蹤碼"},
		{"TARGET_DISEASE_CHANGED",	"首頁個人健康狀態圖會更換為您修改的關注病症"},
		{"TARGET_DISEASE",	"關注病症"},
		{"PURPOSE",	"使用目的"},
		{"SHARE",	"分享"},
		{"BIRTHDAY",	"生日"},
		{"MSG_QUESTION_TARGET_DISEASE",	"請問您目前最關注的主題為何?"},
		{"HYPERTENSION",	"高血壓"},
		{"DIABETES",	"糖尿病"},
		{"MSG_QUESTION_SUGAR",	"請問您最近一次量測的糖化血色素?"},
		{"A1C",	"糖化血色素"},
		{"YEAR",	"年"},
		{"DAY",	"日"},
		{"MSG_SHARE_HID",	"健康+追蹤碼為："},
		
		{"ERR_ACCOUNT_IS_REQUIRED", "帳號為必填"},
		{"ERR_ACCOUNT_PHONE_FORMAT", "帳號需為09開頭10碼數字"},
		{"ERR_ACCOUNT_CARD_FORMAT",	"健康卡需為6碼英數字"},
		{"ERR_PASSWORD_IS_REQUIRED", "密碼為必填"},
		{"ERR_CONFIRMPASSWORD_IS_REQUIRED", "請輸入確認密碼"},
		
		{"POINT",	"點"},
		{"HEALTH_POINT_DESCRIPTION",	"健康生活不落拍，進行健康活動的同時也可以累積點數，持續地往健康人生邁進吧！"},
		
		{"ERR_MORE_FEATURE_PHONENUMBER_FORMAT","手機號碼格式錯誤，請確認"},
		{"ERR_PASSWORD_FORMAT",			"密碼需為7碼以上英數字"},
		{"ANNOUNCEMENT",				"系統公告"},
		{"ABOUT_US",					"關於我們"},
		{"VERSION_INSTRUCTION",			"版本說明"},
		
		{"FOLLOW_FAMILY",	"關注親友"},
		{"CANCEL_FOLLOW",	"已經取消關注此人"},
		{"EDIT",	"編輯"},
		{"FINISH",	"完成"},
		{"ADD_RELATION",	"新增親友"},
		{"FOLLOW_RELATED_MEMO",	"* 牌卡可任意拖動至您想要的順序"},
		{"HAVE_NO_FOLLOWED_RELATION",	"目前沒有關注的親友"},
		{"MSG_CHECK_REMOVE_RELATION",	"是否確定刪除所選親友?"},
		{"MSG_ADD_RELATION",	"請輸入您想關注的家人追蹤碼與稱謂"},
		{"ADD_HID_HINT",	"家人追蹤碼"},
		{"RELATION_MAX_COUNT",	"新增親友最大人數上限為15個人"},
		
		{"MISSION",	"任務目標"},
		{"NOTIFICATION_STEP_GOAL",	"步數目標"},
		{"RELATION",	"親友新留言"},
		{"CARE",	"個管師新留言"},
		{"WARNING",				"量測值異常"},
		
		{"PRESS_BACK_TO_INPUT_SERIAL_NO",	"\n點「返回」可手動輸入序號"},
		{"SCANNER_QRCODE_UPLOAD",	"掃描 QRcode 上傳數值"},
		{"SCAN_DEVICE_BY_QRCODE",	"掃描QRcode取得機號"},
		{"INVALID_QRCODE",	"非量測值，請重新掃描。"},
		{"SYNC_VALUE",	"數值同步中"},
		{"SYNC_SUCCESS",	"同步成功"},
		{"SYNC_FAIL",	"同步失敗"},
		{"PLEASE_REGISTER_DEVICE",	"請選擇登錄裝置"},
		{"KNOW_MORE",	"尚未加入健康＋服務？瞭解更多"},
		{"CUSTOMER_SERVICE_HOTLINE",	"客服專線"},
		{"CALL_PHONE",	"撥號"},
		{"FORGET_PASSWORD",	"忘記密碼"},
		{"ERR_PHONENUMBER_FORMAT",	"需為09開頭10碼數字"},
		
		{"PrivacyPolicyURL",	"隱私政策"},
		{"TermsOfServiceURL",	"隱私條款"},
		{"MSG_Please_Agree_TAndC",	"尚未同意隱私政策與隱私條款"},
		
		{"setProfileStep1",	"1 註冊新帳號"},
		{"setProfileStep1_i","註冊新帳號"},
		{"setProfileStep2",	"2 設定個人資料"},
		{"setProfileStep2_i","設定個人資料"},
		{"setProfileStep3",	"3 登錄裝置頁"},
		{"DoNotKnow",	"不知道，沒量過"},
		{"Confirm","確認"},
		{"Back","返回"},
		{"RegistryInfo","還沒使用過Health健康+?\n輸入簡單資訊就能輕鬆註冊一起體驗健康生活！"},
		{"Nickname","暱稱"},
		{"Account","帳號 (手機號碼)"},
		{"Password","密碼 (最少7碼，需英數字混合)"},
		{"ConfirmPassword","再輸入一次密碼"},
		{"PolicyAgree","打勾代表您已同意"},
		{"And","與"},
		{"AddImage","新增\n圖像"},
		{"ActiveKeyInfo","您的手機將會收到一封簡訊驗證碼，請在收到後輸入簡訊驗證碼"},
		{"ActiveKey","請輸入簡訊驗證碼"},
		{"ResendActiveKey","重送驗證碼"},
		{"SetProfileSelfInfo","歡迎加入健康+的大家庭！\n請再讓我們了解您多一些，為您提供更符合健康建議！"},
		{"PreQues","上一題"},
		{"NextQues","下一題"},

		{"DEFAULT_PASSWORD",	"預設密碼"},
		{"NEW_PASSWORD",	"新密碼 (最少7碼，需英數字)"},
		{"CONFIRM_PASSWORD",	"請再輸入一次新密碼"},
		{"PHONE_NUMBER",	"手機號碼 (非必填, 忘記密碼可查詢)"},
		{"DEFAULT_PASSWORD_CHANGE_INFO",	"因您初次使用本服務，請修改您的\n預設密碼，並同意使用者條款後方能\n繼續使用本服務。"},
		{"DEFAULT_PASSWORD_CHANGE",	"1 修改密碼"},
		{"Change_Password_Success_Msg",	"修改密碼成功\n下次登入請使用新的密碼"},
		
		{"Which_gender",	"1. 您的性別"},
		{"Male",	"男"},
		{"Female",	"女"},
		{"MODIFY_GENDER",	"修改性別"},
		{"Which_BirthDay",	"2. 您的生日"},
		{"BirthDay_Hint",	"請選取出生日期"},
		{"Which_Height",	"3. 您的身高"},
		{"Centimeter",	"公分"},
		{"PleaseFillHeight","請填入身高"},
		{"CM","公分"},
		{"SET_HEIGHT",	"設定身高(公分)"},
		
		{"Which_Weight",	"4. 您的體重"},
		{"PleaseFillWeight","請填入體重"},
		{"BMI_Tag","BMI :"},
		{"Kilogram","公斤"},
		{"KG","公斤"},
		{"SET_WEIGHT",	"設定體重(公斤)"},
		
		{"Which_Purpose",	"5. 請問您使用Health+的目的是?"},
		{"WHICH_PURPOSE",	"請問您使用Health+的目的是?"},
		
		{"Chronic","我想管理我的身體數值"},
		{"Family_Health","我想關懷追蹤我的家人健康"},
		{"Both","兩者都是"},
		
		{"Which_Chronic","6. 請問您目前最關注的主題為何?"},
		{"WHICH_CHRONIC", "請問您目前最關注的主題為何?"},
		{"PURPOSE_SELF","管理我的身體數值"},
		{"PURPOSE_FAMILY","追蹤我的家人健康"},
	
		{"Which_Family","6. 請輸入您想關注的家人追蹤碼與稱謂。"},
		{"WHICH_FAMILY",	"請輸入您想關注的家人追蹤碼與稱謂。"},
		{"Late","(可稍後再填)"},
		{"FamilyTrackCode","家人追蹤碼"},
		{"FamilyTitle","稱謂"},
		{"CHOOSE_TITLE",	"選擇稱謂"},
		
		{"BloodSugar_Value","7. 請問您最近一次量測的糖化血色素?"},
		{"BLOODSUGAR_TITLE",	"請問您最近一次量測的糖化血色素?"},
		{"GlycatedHemoglobin","糖化血色素"},
		{"BLOOD_SUGAR_VALUE",	"血糖值"},
		{"WEIGHT_VALUE",	"體重值"},
		{"SET_BG_TARGET",	"設定血糖目標"},
		{"SET_BG_WARRING",	"設定警戒值"},
		{"CUSTOM_BG_WARRING",	"自訂警戒值"},
		{"MSG_SET_BG_TARGET",	"一般人的血糖狀態有低、正常、高血糖三種，請參考您自身的血糖情況，設定您的血糖警戒線。"},
		{"BEFORE_MEAL",	"餐前"},
		{"AFTER_MEAL",	"餐後"},
		{"SET_BEFORE_MEAL",	"飯前"},
		{"SET_AFTER_MEAL",	"飯後"},
		{"OTHER_TIMESLOT",	"其他時段"},
		{"MONTH_AVERAGE",	"月平均值"},
		{"BREAKFAST",	"早"},
		{"LUNCH",	"午"},
		{"DINNER",	"晚"},
		{"HS",	"睡前"},
		{"EMPTY_AVERAGE",	"空腹平均值"},
		{"OTHER_AVERAGE",	"其他平均值"},
		{"BEFORESLEEP_AVERAGE",	"睡前平均值"},
		{"ANNUAL_TITLE",	"測量值比例分佈"},
		{"INPUT_BLOOD_SUGAR", "填入糖化血色素"},
		
		{"SET_EQUIPMENT_INFO",	"請登錄您目前使用的量測或運動裝置"},
		{"SKIP_THIS_STEP","略過此步驟"},
		{"USAGE_SPORT","運動裝置"},
		{"USAGE_MEASUREMENT","量測裝置"},
		{"BIND_USAGE_SPORT","登錄運動裝置"},
		{"BIND_USAGE_MEASUREMENT","登錄量測裝置"},
		{"SINGLE_CHOOSE","單選"},
		{"MULTI_CHOOSE","複選"},
		{"CHOOSE_DEVICE","請選擇想要登錄的"},
		{"ADD_OTHER_DEVICE","新增其他裝置"},
		{"PLEASE_ENTER_YOUR_IMSI_CODE","請輸入您的設備序號"},
		{"DEVICE_SERIAL_NO", "設備序號"},
		
		{"USER_CLIENT","用戶"},
		{"ANY_USER","任何使用者"},
		{"CONNTECTED","使用中"},
		
		{"TITLE_BIND_DEVICE","您的變更已經完成"},
		{"MSG_BIND_DEVICE_SUCCESSFUL","已完成裝置變更"},
		{"MSG_BIND_FORA_DEVICE_SUCCESSFUL",	"已完成裝置變更，現在對時中，請待藍燈熄滅後，再開始量測"},
		{"MSG_BIND_FORA_IR20_SUCCESSFUL",	"請依照使用說明書同步硬體時間，否則資料可能無法下載"},
		{"WHERE_CAN_BUY",	"與我們聯絡"},
		
		{"ANDROID_PHONE_STEP_COUNTER_DESCRIPTION",	"Health健康＋支援 Android 內建計步器，利用手機內建晶片計算您的運動步數，搭配每日運動目標，更能有效的安排您的運動計畫。使用此計步器您不需開啟GPS，讓計步更簡單省電！"},
		{"IOS_PHONE_STEP_COUNTER_DESCRIPTION",	"Health健康+ 計步器可從 Apple 手機取得您的步數資料，並且保存在您的Health+ 資料庫中；在「總覽」功能中您可以看到步數紀錄統計，可協助您安排運動計畫，Health+ 不會在您同意前將步數資訊挪作其他用途。"},
		{"ENABLE_PHONE_STEP_COUNTER",	"開啟手機計步器"},
		{"MISFIT_STEP_COUNTER_DESCRIPTION",	"在健康＋也可以用Misfit智慧手環監測活動量！請先登入您的Misfit帳戶。"},
		{"GARMIN_STEP_COUNTER_DESCRIPTION",	"在健康＋也可以用Garmin智慧手環監測活動量！請先登入您的Garmin帳戶。"},
		{"MIBAND_STEP_COUNTER_DESCRIPTION",	"在健康＋也可以用小米智慧手環監測活動量！請先登入您的小米帳戶。"},

		{"SEARCH_DEVICE",	"搜尋裝置"},
		{"USER","使用者"},
		{"PLEASE_CHOOSE_DEVICE_USER","請設定裝置使用者"},
		{"PLEASE_CHOOSE_BLOOD_PRESSURE_DEVICE_USER","請選擇血壓機上顯示的使用者"},
		{"BINDING","綁定裝置"},
		{"ADD_DEVICE_DESCRIPTION","裝置綁定與操作教學"},
		{"TUTORIAL_FOR_MEASURE_AND_UPDATE","量測及上傳教學"},
		{"PART_OF_DEVICE_BINDING_FAILED",	"部分裝置無法新增，請確認資訊是否正確"},
		{"FAIL_TO_BIND_DEVICE","未完成綁定，請重新操作" },
		{"SETUP_APP_UPLINK_FAILED","連接應用程式失敗" },
		
		{"IOS_BEFORE_OMRON_DOWNLOADED", "健康+要取得Omron 量測資料須透過Apple Health, 請開啟Omron Connect 設定中與Apple Health 的連結設定。"},
		{"AFTER_OMRON_DOWNLOADED", 		"下載Omron Connect APP後，將可讓Health健康+取得生理資料"},
		{"DOWNLOAD_OMRON", 				"下載 Omron Connect APP"},
		{"OPEN_OMRON_CONNECTED", 		"開啟 Omron Connect APP"},
		{"SPECIFIED_DEVICE_NOT_FOUND",	"指定的裝置未被找到"},
		{"DOWNLOAD_GOOGLE_FIT",			"下載 Google Fit APP"},
		{"GOOGLE_OAUTH_REQUEST_FAIL",	"請求讀取Google Fit資料的授權失敗。"},
		{"APPLE_OAUTH_REQUEST_FAIL",	"請求讀取資料的授權失敗。"},
		
		{"BLE_SYNC_DATA_NUMBER",		"已同步{0}筆資料"},
		
		{"MSG_CHANGE_STEP_SOURCE",		"切換步數來源後，步數資料將被新的來源覆寫，影響範圍為切換日及往前七天內。"},
		
		{"TYPE_DEVICE_SERIAL_NO_PLEASE",			"請輸入機器序號"},
		{"THANKS_REGISTER",	"感謝您註冊成為Health Plus基本會員，現在您可以開始使用我們支援的儀器上傳生理數據，或利用內建軟體計步器功能管理您的運動習慣。"},
		{"HEALTH_RECOMMENDATION_WEIGHT",			"維持適當的體重是追求健康的基礎。"},
		{"HEALTH_RECOMMENDATION",					"健康提醒"},
		{"MSG_HEALTH_RECOMMENDATION"	,"因血壓存在波動，一般連續三次、不同時間測量才能確定是否為高血壓，建議休息3-5 分鐘以上再測量一次。"},
		
		{"NO_RELATION_USER_PLEASE_GO_MORE_TO_ADD",	"目前沒有關注的親友\n請到更多->關注親友->新增親友"},
		
		{"TAB_DAILY"	,"單日"},
		{"TAB_WEEKLY"	,"一週"},
		{"TAB_MONTHLY",	"單月"},
		{"TAB_SEASON"	,"三個月"},
		{"TAB_YEAR"	,"一年"},
		{"LEFT_TODAY",	"本日還剩"},
		{"LEFT_STEP",	"步"},
		{"HEALTH_TARGET",	"的健康目標"},
		{"NEVER_SET",	"未設定"},
		{"HEALTH_TARGET_RATE",	"健康目標達成率"},
		{"HEALTH_POINT",	"累積健康點："},
		{"MONTH_RANGE",	"{0}月 ~ {1}月"},
		{"CASE_SURVEY",	"方案評估"},
		
		{"NOT_MEASURE", "增加登錄量測裝置"},
		
		{"MSG_VALUES_IS_EMPTY", "邁出健康的第一步\n開始量測囉!"},
		{"NOT_MEASURE_DAY","{0}日未測量"},
		{"TABLE_DETAIL","表格細節"},
		{"SEND_EMAIL","傳送電子郵件"},
		{"OPEN_PDF","開啟PDF"},
		{"MY_PDF","我的量測記錄本"},
		{"GENERATOR_PDF_SUCCESS","PDF匯出成功"},
		{"COMMENT","註記"},
		{"WHY_IS_THIS_STANDARD","為什麼是這個標準"},
		{"MSG_PULSE_WHY_IS_THIS_STANDARD","脈搏跳動的次數通常表示心臟收縮的次數。心率異常是多種心血管病的高危因素，通過測量它，可預知不少心血管病的發生。"},
		{"AVERAGE_VALUE",	"總平均值"},
		{"MAX_VALUE",	"最高值"},
		{"MIN_VALUE",	"最低值"},
		{"MONTH_AVERAGE_VALUE",	"單月平均值"},
		{"PULSE_VALUE",	"脈搏值"},
		{"PULSE_LOW",	"過緩"},
		{"PULSE_HIGH",		"過速"},
		
		{"WEIGHT","體重"},
		{"BMI_CHANGED","BMI 變化"},
		{"OFF_FAT_CHANGED","內臟脂肪 變化"},
		{"BMR_CHANGED","BMR 變化"},
		{"MUSCLE_RATIO_CHANGED","肌肉量 變化"},
		{"WEIGHT_CHANGED","體重變化"},
		{"WEIGHT_CHANGED_FORMAT","{0}公斤 - {1}公斤"},
		{"BMI_VALUE","BMI數值"},
		{"BMI_VALUE_2","BMI值"},

		{"MSG_BMI_WHY_IS_THIS_STANDARD","BMI為個人身體質量指數，用來判定肥胖程度，國健署所公布的BMI標準值如下："},
		
		{"ADD_WEIGHT_AND_HEIGHT",	"新增體重/身高"},
		{"MAKE_WEIGHT_AND_HEIGHT",	"建立體重/身高"},
		{"ADD",	"新增"},
		{"GET_OMRON_WEIGHT_DATA",	"取得歐姆龍BMI體重數據"},
		
		
		{"OFF_FAT",	"內臟脂肪"},
		{"BMR",	"基礎代謝"},
		{"MUSCLE_RATIO",	"肌肉量"},
		{"DISTANCE",	"距離"},
		{"DISTANCE_UNIT",	"公里"},
		{"CALORIE",	"卡路里"},
		{"CALORIE_UNIT",	"大卡"},
		{"SET_STEP_TARGET",	"設定步數目標"},
		{"STEP_AVERAGE",	"平均步數"},
		{"STEP_AVERAGE_UNIT",	"步/日"},
		{"CALORIE_AVERAGE",	"平均卡路里"},
		{"TOTAL_STEP",	"總步數"},
		{"TOTAL_DISTANCE",	"總距離"},
		{"MAX_STEP",	"單日最多步數"},
		{"MIN_STEP",	"單日最少步數"},
		{"SET_STEPTARGET_TITLE",	"設定步數目標"},
		{"SET_STEPTARGET_DESCP",	"規律運動有助維持健康，請設定您每日步數目標，讓健康加幫助您保持健康習慣！"},
		{"STEP_TARGET",	"步數目標"},
		{"STEP_UNIT",	"步"},
		{"STEP_GOAL",	"目標步數{0}步"},
		{"STEP_TODAY",	"今日步數"},
		{"NOT_CONNECT_STEP",	"未連結步數"},
		{"DEFAULT_TARGET",		"預設目標"},
		{"OPEN_GOOGLEFIT",	"開啟Google Fit"},

		
		{"BloodPressure_Value",	"7. 請問您最近一次的血壓值為?"},
		{"BLOODPPRESSURE_TITLE",	"請問您最近一次的血壓值為?"},
		{"SysText",	"收縮壓"},
		{"SYSTEXT",	"收縮"},
		{"DiaText",	"舒張壓"},
		{"DIATEXT",	"舒張"},
		{"MSG_BLOOD_PRESURE_WHY_IS_THIS_STANDARD",	"根據國健署所公布的高血壓標準，120/80 mmHg 以下是正常血壓，超過標準若不需藥物治療，也要建立良好的健康習慣喔！"},
		{"BLOOD_PRESSURE_VALUE",	"血壓值"},
		{"MORNING",	"早"},
		{"NOON",	"午"},
		{"EVENING",	"晚"},
		{"MAX",	"最高"},
		{"MIN",	"最低"},
		{"INPUT_BLOOD_PRESURE",	"填入收縮壓/舒張壓"},
		{"GET_OMRON_BP_DATA",	"取得歐姆龍血壓數據"},
		
		{"BODY_FAT_WHY_IS_THIS_STANDARD",	"為什麼是這個標準?"},
		{"MSG_WHY_IS_THIS_STANDARD",	"體脂肪率代表脂肪佔全身體重的百分比，根據行政院國民健康局研究，訂定國人的體脂肪率標準值如下："},
		{"BASE_VALUE",	"標準值"},
		{"FAT",	"肥胖"},
		{"I_GOT_IT",	"我知道了"},
		
		{"BODY_FAT_CHANGE_VALUE",	"體脂率變化"},
		{"BODY_WEIGHT_CHANGE_VALUE",	"體重變化"},
		{"WEIGHT_UNIT",	"公斤"},
		{"MSG_BODYFAT_NORMAL",	"體脂率 < {0}"},
		{"MSG_BODYFAT_FAT",	"體脂率 > {0}"},
		{"GET_BODYFAT",	"取得體脂率"},
		
		{"StartExperience","開始體驗"},

		
		{"BLOOD_SUGAR_UNIT",	"mg/dL"},

		{"BODY_TEMPERATURE_UNIT",	"℃"},
		{"BODY_TEMPERATURE_STATUS_NORMAL",	"正常"},
		{"BODY_TEMPERATURE_STATUS_HIGHER",	"偏高"},
		{"BODY_TEMPERATURE_STATUS_LOWER",	"偏低"},
		
		{"BODY_FAT_STATUS_NORMAL",	"正常"},
		{"BODY_FAT_STATUS_FAT",	"肥胖"},
		

		{"DAILY","單日"},
		{"WEEKLY","一週"},
		{"MONTHLY","單月"},
		{"SEAON","三個月"},
		{"A_YEAR","一年"},
		
		{"BMI_STATUS_SLIM","過輕"},
		{"BMI_STATUS_NORMAL","正常"},
		{"BMI_STATUS_OVER_WEIGHT","過重"},
		{"BMI_STATUS_FAT","肥胖"},
		
		{"OFF_FAT_UNIT","級"},
		{"OFF_FAT_STATUS_SLIM","過輕"},
		{"OFF_FAT_STATUS_NORMAL","正常"},
		{"OFF_FAT_STATUS_OVER_WEIGHT","過重"},
		{"OFF_FAT_STATUS_FAT","肥胖"},
		
		{"BMR_UNIT","Kcal"},
		{"BMR_STATUS_SLIM","過輕"},
		{"BMR_STATUS_NORMAL","正常"},
		{"BMR_STATUS_OVER_WEIGHT","過重"},
		{"BMR_STATUS_FAT","肥胖"},

		{"MUSCLE_RATIO_UNIT","kg"},
		{"MUSCLE_RATIO_STATUS_SLIM","過輕"},
		{"MUSCLE_RATIO_STATUS_NORMAL","正常"},
		{"MUSCLE_RATIO_STATUS_OVER_WEIGHT","過重"},
		{"MUSCLE_RATIO_STATUS_FAT","肥胖"},
		

		{"Time","時間"},
		{"Temperature", "溫度"},
		
		{"BLOOD_PRESSURE_NORMAL","正常"},
		{"BLOOD_PRESSURE_LIGHT","輕度"},
		{"BLOOD_PRESSURE_MIDDLE","中度"},
		{"BLOOD_PRESSURE_HEAVY","重度"},

		{"BLOOD_SUGAR_NORMAL","正常"},
		{"BLOOD_SUGAR_LOWER","過低"},
		{"BLOOD_SUGAR_WARNHIGHER","警戒"},
		{"BLOOD_SUGAR_HIGHER","過高"},
		
		{"BMI_SLIM","過輕"},
		{"BMI_NORMAL","正常"},
		{"BMI_OVERWEIGHT","過重"},
		{"BMI_FAT","肥胖"},
		
		{"BMR_SLIM","過輕"},
		{"BMR_NORMAL","正常"},
		{"BMR_OVERWEIGHT","過重"},
		{"BMR_FAT","肥胖"},
		
		{"OFF_FAT_SLIM","過輕"},
		{"OFF_FAT_NORMAL","正常"},
		{"OFF_FAT_OVERWEIGHT","過重"},
		{"OFF_FAT_FAT","肥胖"},

		{"MUSCLE_RATIO_SLIM","過輕"},
		{"MUSCLE_RATIO_NORMAL","正常"},
		{"MUSCLE_RATIO_OVERWEIGHT","過重"},
		{"MUSCLE_RATIO_FAT","肥胖"},
		
		{"BODY_FAT_NORMAL", "正常"},
		{"BODY_FAT_FAT", "肥胖"},
		
		{"BODY_TEMPERATURE_LOW", "偏低"},
		{"BODY_TEMPERATURE_NORMAL", "正常"},
		{"BODY_TEMPERATURE_HIGH", "偏高"},
		
		{"PULSE_SLOW","過緩"},
		{"PULSE_NORMAL","正常"},
		{"PULSE_FAST","過速"},
		
		
		{"LOW","偏低"},
		{"NORMAL","正常"},
		{"HIGH","偏高"},

		{"MoreMessage","更多互動資訊"},
		{"INTERACT_GROUND","互動圈"},
		{"DAY_AGO","天前"},
		{"HOUR_AGO","小時前"},
		{"MINUTE_AGO",	"分鐘前"},
		{"PLEASE_CHOOESE_SHARE_TYPE",	"請選擇您需要分享的方式"},
		{"ShareOther",	"分享給其他人"},
		{"ShareOtherApp",	"分享至其他App"},
		{"BEFORE_BREAKFAST_BLOOD_SUGAR",	"早餐前血糖"},
		
		{"BREAKFAST_MEAL",	"早餐"},
		{"LAUNCH_MEAL",	"午餐"},
		{"DINNER_MEAL",	"晚餐"},
		{"OTHER_MEAL",	"其他"},
		
		{"BEFORE",	"前"},
		{"AFTER",	"後"},
		{"SOURCE_TITLE",	"資料來源：健康+"},
		{"PRINT",	"列印"},
		{"PAGE",	"頁數"},
		
		{"TODATY_STEPS","今日步數"},
		
		{"ERROR", "應用程式發生錯誤"},
		{"NETWORK_ERROR",	"網路連線發生錯誤"},
		{"CHECK_SYNC_DEVICE", "是否同步藍芽裝置({0})?"},
		{"CHECK_SYNC_DEVICE_WITHOUT_NAME","是否同步藍芽裝置?"},
		{"TAG_BLOOD_SUGAR_TIME_SLOT_TITLE","請標註您的血糖量測時段"},
		{"TAG_BLOOD_SUGAR_TIME_SLOT_CONTENT","確實記錄血糖時段，才可真實反映您的健康狀況喔！"},
		{"BIND_STEP_DEVICE",	"為了協助紀錄您的活動形況，建議您開啟軟體計步器功能，請點「確定」繼續設定，或點「取消」跳過。"},
		
		{"HEALTH_DIARY",	"健康日誌"},
		{"HEALTH_DIARY_ALL",	"所有"},
		{"HEALTH_DIARY_DIET",	"飲食"},
		{"HEALTH_DIARY_ACTIVITY",	"活動"},
		{"HEALTH_DIARY_MEDICINE",	"用藥"},
		{"HEALTH_DIARY_CHECK",	"雜記"},
		{"HEALTH_DIARY_DATE_FORMAT",	"{0} 年 {1}月"},
		{"NO_DIARY_DATA_SO_FAR",	"目前無任何記錄內容"},
		
		{"DIARY_SUNDAY_WORD","(日)"},
		{"DIARY_MONDAY_WORD","(一)"},
		{"DIARY_TUESDAY_WORD","(二)"},
		{"DIARY_WEDNESDAY_WORD","(三)"},
		{"DIARY_THURSDAY_WORD","(四)"},
		{"DIARY_FRIDAY_WORD","(五)"},
		{"DIARY_SATURDAY_WORD","(六)"},
		{"DIARY_CHOLESTEROL_FORMAT",	"膽固醇 {0} mg/dl"},
		{"DIARY_A1C_FORMAT",	"糖化血色素 {0} %"},
		
		{"MINUTE",	"分鐘"},
		{"MY",	"我的"},
		{"WHOS",	"的"},
		{"RECORD",	"筆"},
		{"HEALTH_DIARY_BOOK",	"日記本"},
		{"WHEN_DIARY_BOOK_EMPTY",	"目前無任何紀錄內容"},
		{"MOOD_RECORD",	"心情記錄"},
		{"DIET_RECORD",	"飲食記錄"},
		{"ACTIVITY_RECORD",	"活動記錄"},
		{"MEDICINE_RECORD",	"用藥記錄"},
		{"REPORT_RECORD",	"雜記記錄"},
		{"CHOLESTEROL", "膽固醇"},
		{"ADD_DIARY", "新增日誌"},
		{"EDIT_DIARY", "編輯日誌"},
		{"TOTAL_CHOLESTEROL",	"總膽固醇"},
		{"DIET_TYPE",	"六大飲食類型"},
		{"DIET_VIDEO",	"說明影片"},
		{"DIET_AMOUT_RECORD",	"一個拳頭為一份，這餐你吃了幾份呢?"},
		{"CHOOSE_DIET_CATEGORY",	"今日飲食攝取類別 (可複選)"},
		{"CONTENT_NOTE",	"內容註記"},
		{"ACTIVITY_TYPE",	"活動類型"},
		{"MEDICINE_STATUS",	"用藥狀態"},
		{"CHOOSE_MEDICINE_STATUS",	"選擇用藥情況"},
		{"CHOOSE_DATE",	"選擇日期"},
		{"CHOOSE_TIME",	"選擇時間"},
		{"PLEASE_INPUT_ACTIVITY_TIME",	"請輸入活動時間"},
		{"ACTIVITY_TIME",	"活動時間"},
		{"ACTIVITY_TIME_UNIT",	"分鐘"},
		{"UPLOAD_PHOTO",	"上傳照片"},
		{"THE_MAX_UPLOAD_NUMBER_IS_THREE",	"最多上傳三張圖片"},
		{"SAVE_SUCCESS",		"儲存成功"},
		{"DIARY_SAVE_ERROR",	"請填寫更多生活日誌，讓我們為您進行健康分析喔！"},
		{"DELETE_THIS_RECORD",	"確定是否要刪除此則記錄?"},
		{"DELETE_THIS_PHOTO",	"確定是否要刪除此張圖片?"},
		{"DELETE_SUCCESS",		"刪除成功"},
		{"DELETE_RECORD",	"刪除記錄"},
		{"RECORD_WAS_DELETED",	"日誌已被刪除"},
		{"DELETE",	"刪除"},
		{"SEND",	"送出"},
		{"ALL",	"全部"},
		{"LIKE_EMOTION_LIST_TITLE",	"表情總覽"},

 	{"ACTIVITY_MILD","輕度活動"},
    {"ACTIVITY_MILD_DESCRIPTION","平地步行、逛街、打掃收拾、育兒、鋤草、慢騎腳踏車"},
    {"ACTIVITY_MODERATED","中度活動"},
    {"ACTIVITY_MODERATED_DESCRIPTION","急速步行、有氧舞蹈、健身操、高山郊遊、棒球、高爾夫球、乒乓球、舞蹈、腳踏車"},
    {"ACTIVITY_SEVERE","重度活動"},
    {"ACTIVITY_SEVERE_DESCRIPTION","劇烈運動、滑雪、籃球、足球、網球、爬山、跑步、游泳"},

    {"STAPLE_FOOD","主食類"},
    {"MEATS_AND_PROTEIN","魚蛋肉類"},
    {"VEGETABLES","蔬菜類"},
    {"FRUITS","水果類"},
    {"MILK","全脂奶類"},
    {"FATS_AND_OILS","油脂類"},

    {"ON_TIME","按時用藥"},
    {"FORGOT","忘記用藥"},
    {"AFTER_WARE","補用藥"},
    {"ADJUST","調整用藥"},

    {"HAPPY","歡喜"},
    {"CHEERFUL","不錯"},
    {"SATISFIED","滿足"},
    {"EXCITED","超樂"},
    {"PROUD","得意"},
    {"HAPPINESS","很好"},
    {"COMFORTABLE","舒服"},
    {"CONFIDENCE","開心"},
    {"HOPEFUL","充滿希望"},
    {"SURPRISED","驚訝"},
    {"ANGRY","生氣"},
    {"TIRED","疲憊"},
    {"PRESSURE","緊張"},
    {"SCARE","害怕"},
    {"SAD","想哭"},
    {"NERVOUS","緊張"},
    {"SORRY","不好"},
    {"PUZZLED","憂心"},
    {"ANXIOUS","難過"},
    {"DISGUSTED","厭惡"},

		{"HEALTH_ANALYSIS",	"健康分析"},
		{"AVERAGE_STEP_PER_DAY",	"平均單日步數：{0} 步"},
		
		{"DRUG_ON_TIME",	"正常"},
		{"DRUG_AFTER_WARE",	"補"},
		{"DRUG_FORGOT",	"忘記"},
		{"DRUG_ADJUST",	"調整"},
		
		{"AVERAGE_OF_BEFORE_METAL",	"餐前平均"},
		{"AVERAGE_OF_AFTER_METAL",	"餐後平均"},
		{"AVERAGE_OF_OTHER_METAL",	"其他平均"},
		
		{"AVERAGE_OF_SYS",	"收縮壓平均"},
		{"AVERAGE_OF_DIA",	"舒張壓平均"},
		
		{"ANALYSIS_FOOD_TYPE_EMPTY",	"--類"},
		{"ANALYSIS_SPORT_VALUE_FORMAT",	"{0}分鐘"},
		{"ANALYSIS_DRUG_VALUE_FORMAT",	"{0}次"},
		
		{"OTHER_TIME_PERIOD",	"其他時段"},
		{"NO_RECORD",	"無紀錄"},
		
		{"BT_NOTIFY",	"藍芽功能提醒"},
		
		{"NETWORK_FAIL",	"目前離線中，您所檢視的內容可能不完整。"},
		
		{"MSG","訊息"},
		{"LOADING","處理中"},
		
		{"CMP_NO_INFO",	"門號資訊"},
		{"REST_FLOW_COUNT_FORMAT",	"門號(MSISDN)：\n{0}\n門號狀態：{1}\n門號總流量：{2}MB\n已使用流量：{3}MB\n剩餘流量：{4}MB"},
		{"NBIOT_DEVICE_CAN_NOT_USE",	"因門號異常[{0}],請聯繋示例電信客服或洽購買門市(並請提供設\n備序號及門號)\n示例電信用戶手機直撥000\n非示例電信用戶手機直撥02-0000-0000"},
		
		{"CMP_STAUS_OPEN","示例電信開通"},
		{"CMP_STAUS_TEST","測試期"},
		{"CMP_STAUS_SILENT","沉默期"},
		{"CMP_STAUS_USING","使用期"},
		{"CMP_STAUS_PAUSE_HOTLINE","停機保號- hotline模式"},
		{"CMP_STAUS_PAUSE_SUSPEND","停機保號- suspend模式 "},
		{"CMP_STAUS_OTHER","其他"},
		{"CMP_UNKNOWN_ISSUE","未知錯誤"},
  		{"HPC","HPC"},//這不要翻譯
  		{"CMP_AUTH","CMP auth"},//這不要翻譯
  		{"CMP_ID","CMP (id)"},//這不要翻譯
	};
		/// <summary>
		/// Holds no entries as written. A lookup here with TryGetValue returns false for every key,
		/// and the indexer throws KeyNotFoundException, so code reading this table gets no text
		/// until entries are added.
		/// </summary>
		private IDictionary<string, string> 	enLocalize = new Dictionary<string, string>(){
	};
		#endregion

		#region BP BG conditions
		
		/// <summary>
		/// The blood-pressure conditions run from least to most severe, in the same order as the
		/// BLOOD_PRESSURE_NORMAL, _LIGHT, _MIDDLE and _HEAVY text keys. Any code that picks a
		/// condition by its index depends on this order: index 0 is Normal and index 3 is Heavy.
		/// </summary>
		private BloodPressureCondition[] BPCONDITIONS = new BloodPressureCondition[] {BloodPressureCondition.Normal, BloodPressureCondition.Light, BloodPressureCondition.Middle, BloodPressureCondition.Heavy};
		/// <summary>
		/// The default blood-sugar scale has three entries, from low to high, so valid indexes are
		/// 0 to 2 and index 2 is Higher.
		/// </summary>
		private BloodSugarCondition[] BGCONDITIONS = new BloodSugarCondition[] { BloodSugarCondition.Lower,BloodSugarCondition.Normal,BloodSugarCondition.Higher};
		/// <summary>
		/// The custom scale inserts WarnHigher between Normal and Higher, which makes four entries.
		/// The same index therefore means different conditions in the two arrays. For example,
		/// index 2 is WarnHigher here but Higher in BGCONDITIONS, and index 3 exists only here.
		/// </summary>
		private BloodSugarCondition[] BGCONDITIONS_CUSTOM = new BloodSugarCondition[] {BloodSugarCondition.Lower,BloodSugarCondition.Normal,BloodSugarCondition.WarnHigher, BloodSugarCondition.Higher};
		/// <summary>
		/// Four BMI conditions, ordered from lightest to heaviest. The order matches the BMI_SLIM,
		/// BMI_NORMAL, BMI_OVERWEIGHT and BMI_FAT text keys.
		/// </summary>
		private BMICondition[] BMICONDITIONS = new BMICondition[] { BMICondition.Slim, BMICondition.Normal, BMICondition.OverWeight, BMICondition.Fat};
			private OffFatCondition[] OFFFATCONDITIONS = new OffFatCondition[1];
			private BMRCondition[] BMRCONDITIONS = new BMRCondition[1];
			private MuscleRatioCondition[] MUSCLERATIOCONDITIONS = new MuscleRatioCondition[1];
		private BodyFatCondition[] BODYFATCONDITIONS = new BodyFatCondition[] { BodyFatCondition.Normal, BodyFatCondition.Normal, BodyFatCondition.Fat};
		/// <summary>
		/// Three body-temperature conditions, in the order low, normal, high. Index 1 is the normal
		/// band.
		/// </summary>
		private BodyTemperatureCondition[] BODYTEMPCONDITIONS = new BodyTemperatureCondition[] { BodyTemperatureCondition.Low, BodyTemperatureCondition.Normal, BodyTemperatureCondition.High};
		/// <summary>
		/// Pulse follows the same three-slot pattern as temperature: index 0 is Slow, index 1 is
		/// Normal and index 2 is Fast.
		/// </summary>
		private PulseCondition[] PULSECONDITIONS = new PulseCondition[] {PulseCondition.Slow, PulseCondition.Normal, PulseCondition.Fast };
		/// <summary>
		/// Steps have only two conditions, so valid indexes are 0 and 1. Index 0 stands for a goal
		/// that has not been reached.
		/// </summary>
		private StepCondition[] STEPCONDITIONS = new StepCondition[] {StepCondition.NotReached, StepCondition.Normal };
		/// <summary>
		/// Weight uses the same four-step order as BMICONDITIONS: Slim, Normal, OverWeight, Fat.
		/// </summary>
		private WeightCondition[] WEIGHTCONDITIONS = new WeightCondition[] { WeightCondition.Slim, WeightCondition.Normal, WeightCondition.OverWeight, WeightCondition.Fat};
		#endregion

		/// <summary>
		/// Lock object that is protected rather than private, so derived classes can lock on the
		/// same instance as the code in AppCore.
		/// </summary>
		protected Object timerLock = new Object();
		/// <summary>
		/// Each of these objects is a separate instance. Code that holds one of them in a lock
		/// statement does not block code waiting on another, so sync and upload work can overlap
		/// unless both take the same lock.
		/// </summary>
		private object _syncDataLock = new object();
		private object uploadLock = new object();
		
		/// <summary>
		/// A per-instance map from string keys to objects. Values are typed as object, so a reader
		/// must cast each one back to its real type.
		/// </summary>
		private IDictionary<string, object> Images = new Dictionary<string, object>();
		
		/// <summary>
		/// Runs after all the field initializers above, so the localized tables, condition arrays
		/// and locks already exist when the steps below execute.
		/// </summary>
		public AppCore ()
		{
			// The remote repository is created first. It exists before initAccount and
			// initDeviceIO run, and before the NetworkFail subscription below is attached to it.
			service = new RemoteServiceRepository();
			// The local repository is built from DocumentFolder, which is read at this point in
			// construction. Whatever value DocumentFolder returns here is what the repository
			// receives.
			localService = new LocalServiceRepository(DocumentFolder);
			// The background-activity list starts empty. It is assigned before the init calls, so
			// those calls find a list rather than null.
			_backgroundActivities = new List<BackgroundActivity>();
			// Account setup runs before device setup, and both run after the two repositories and
			// the activity list have been assigned.
			initAccount();
			initDeviceIO();
			
			// Attached only after initAccount and initDeviceIO return. If the remote service
			// raises NetworkFail while those calls are running, the failure is not forwarded,
			// because this handler is not yet in place.
			service.NetworkFail += () =>{
				// When no handler is subscribed, NetworkLosted is null and invoking it would throw
				// NullReferenceException. The check skips forwarding in that case, so a network
				// failure with no listener is silently dropped.
				if (NetworkLosted != null)
		            NetworkLosted();
			};
		}
	}
}
