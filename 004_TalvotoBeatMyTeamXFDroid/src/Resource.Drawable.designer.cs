#pragma warning disable 1591

namespace Talvoto.BeatMyTeam.XF.Droid {
	
	
	/// <summary>
	///  ʕ•̫͡•ʔ
	///  This appears to be a cute, fuzzy kitty cat, so don't delete it unless you are sure
	///  AAPT Will regenerate this file every time you build your Xamarin.Android project.
	/// </summary>
	public partial class Resource {
		
		public partial class Drawable {
			
			public const int abc_ab_share_pack_mtrl_alpha = 2131165190;
			
			public const int abc_action_bar_item_background_material = 2131165191;
			
			public const int abc_btn_borderless_material = 2131165192;
			
			public const int abc_btn_check_material = 2131165193;
			
			public const int abc_btn_check_material_anim = 2131165194;
			
			public const int abc_btn_check_to_on_mtrl_000 = 2131165195;
			
			public const int abc_btn_check_to_on_mtrl_015 = 2131165196;
			
			public const int abc_btn_colored_material = 2131165197;
			
			public const int abc_btn_default_mtrl_shape = 2131165198;
			
			public const int abc_btn_radio_material = 2131165199;
			
			public const int abc_btn_radio_material_anim = 2131165200;
			
			public const int abc_btn_radio_to_on_mtrl_000 = 2131165201;
			
			public const int abc_btn_radio_to_on_mtrl_015 = 2131165202;
			
			public const int abc_btn_switch_to_on_mtrl_00001 = 2131165203;
			
			public const int abc_btn_switch_to_on_mtrl_00012 = 2131165204;
			
			public const int abc_cab_background_internal_bg = 2131165205;
			
			public const int abc_cab_background_top_material = 2131165206;
			
			public const int abc_cab_background_top_mtrl_alpha = 2131165207;
			
			public const int abc_control_background_material = 2131165208;
			
			public const int abc_dialog_material_background = 2131165209;
			
			public const int abc_edit_text_material = 2131165210;
			
			public const int abc_ic_ab_back_material = 2131165211;
			
			public const int abc_ic_arrow_drop_right_black_24dp = 2131165212;
			
			public const int abc_ic_clear_material = 2131165213;
			
			public const int abc_ic_commit_search_api_mtrl_alpha = 2131165214;
			
			public const int abc_ic_go_search_api_material = 2131165215;
			
			public const int abc_ic_menu_copy_mtrl_am_alpha = 2131165216;
			
			public const int abc_ic_menu_cut_mtrl_alpha = 2131165217;
			
			public const int abc_ic_menu_overflow_material = 2131165218;
			
			public const int abc_ic_menu_paste_mtrl_am_alpha = 2131165219;
			
			public const int abc_ic_menu_selectall_mtrl_alpha = 2131165220;
			
			public const int abc_ic_menu_share_mtrl_alpha = 2131165221;
			
			public const int abc_ic_search_api_material = 2131165222;
			
			public const int abc_ic_voice_search_api_material = 2131165223;
			
			public const int abc_item_background_holo_dark = 2131165224;
			
			public const int abc_item_background_holo_light = 2131165225;
			
			public const int abc_list_divider_material = 2131165226;
			
			public const int abc_list_divider_mtrl_alpha = 2131165227;
			
			public const int abc_list_focused_holo = 2131165228;
			
			public const int abc_list_longpressed_holo = 2131165229;
			
			public const int abc_list_pressed_holo_dark = 2131165230;
			
			public const int abc_list_pressed_holo_light = 2131165231;
			
			public const int abc_list_selector_background_transition_holo_dark = 2131165232;
			
			public const int abc_list_selector_background_transition_holo_light = 2131165233;
			
			public const int abc_list_selector_disabled_holo_dark = 2131165234;
			
			public const int abc_list_selector_disabled_holo_light = 2131165235;
			
			public const int abc_list_selector_holo_dark = 2131165236;
			
			public const int abc_list_selector_holo_light = 2131165237;
			
			public const int abc_menu_hardkey_panel_mtrl_mult = 2131165238;
			
			public const int abc_popup_background_mtrl_mult = 2131165239;
			
			public const int abc_ratingbar_indicator_material = 2131165240;
			
			public const int abc_ratingbar_material = 2131165241;
			
			public const int abc_ratingbar_small_material = 2131165242;
			
			public const int abc_scrubber_control_off_mtrl_alpha = 2131165243;
			
			public const int abc_scrubber_control_to_pressed_mtrl_000 = 2131165244;
			
			public const int abc_scrubber_control_to_pressed_mtrl_005 = 2131165245;
			
			public const int abc_scrubber_primary_mtrl_alpha = 2131165246;
			
			public const int abc_scrubber_track_mtrl_alpha = 2131165247;
			
			public const int abc_seekbar_thumb_material = 2131165248;
			
			public const int abc_seekbar_tick_mark_material = 2131165249;
			
			public const int abc_seekbar_track_material = 2131165250;
			
			public const int abc_spinner_mtrl_am_alpha = 2131165251;
			
			public const int abc_spinner_textfield_background_material = 2131165252;
			
			public const int abc_star_black_48dp = 2131165253;
			
			public const int abc_star_half_black_48dp = 2131165254;
			
			public const int abc_switch_thumb_material = 2131165255;
			
			public const int abc_switch_track_mtrl_alpha = 2131165256;
			
			public const int abc_tab_indicator_material = 2131165257;
			
			public const int abc_tab_indicator_mtrl_alpha = 2131165258;
			
			public const int abc_text_cursor_material = 2131165259;
			
			public const int abc_text_select_handle_left_mtrl = 2131165260;
			
			public const int abc_text_select_handle_middle_mtrl = 2131165261;
			
			public const int abc_text_select_handle_right_mtrl = 2131165262;
			
			public const int abc_textfield_activated_mtrl_alpha = 2131165263;
			
			public const int abc_textfield_default_mtrl_alpha = 2131165264;
			
			public const int abc_textfield_search_activated_mtrl_alpha = 2131165265;
			
			public const int abc_textfield_search_default_mtrl_alpha = 2131165266;
			
			public const int abc_textfield_search_material = 2131165267;
			
			public const int abc_vector_test = 2131165268;
			
			public const int achievement_bg = 2131165269;
			
			public const int achievements_icon = 2131165270;
			
			public const int achievements_progress_bar = 2131165271;
			
			public const int activedaybag = 2131165272;
			
			public const int activedaybg = 2131165273;
			
			public const int add_button_bg = 2131165274;
			
			public const int Africa = 2131165275;
			
			public const int Algeria = 2131165276;
			
			public const int app_squared_icon = 2131165277;
			
			public const int appBg = 2131165278;
			
			public const int Argentina = 2131165279;
			
			public const int arrowBack = 2131165280;
			
			public const int arrowLeft = 2131165281;
			
			public const int asset_18 = 2131165282;
			
			public const int Australia = 2131165283;
			
			public const int Austria = 2131165284;
			
			public const int autoselect_bg = 2131165285;
			
			public const int avatar_female01 = 2131165286;
			
			public const int avatar_female02 = 2131165287;
			
			public const int avatar_female03 = 2131165288;
			
			public const int avatar_female04 = 2131165289;
			
			public const int avatar_female05 = 2131165290;
			
			public const int avatar_male01 = 2131165291;
			
			public const int avatar_male02 = 2131165292;
			
			public const int avatar_male03 = 2131165293;
			
			public const int avatar_male04 = 2131165294;
			
			public const int avatar_male05 = 2131165295;
			
			public const int avd_hide_password = 2131165296;
			
			public const int avd_show_password = 2131165297;
			
			public const int backgroundOpenPack = 2131165298;
			
			public const int BarBack2Main = 2131165299;
			
			public const int beatmyteam = 2131165300;
			
			public const int beatpack_bg = 2131165301;
			
			public const int beatpack_icon = 2131165302;
			
			public const int Belarus = 2131165303;
			
			public const int Belgium = 2131165304;
			
			public const int best_value_bundle_bg = 2131165305;
			
			public const int best_value_tag = 2131165306;
			
			public const int bg1 = 2131165307;
			
			public const int bg2 = 2131165308;
			
			public const int bgDown = 2131165309;
			
			public const int bgGREEN = 2131165310;
			
			public const int bgLower = 2131165311;
			
			public const int bgMain = 2131165312;
			
			public const int bgMid = 2131165313;
			
			public const int bgUp = 2131165314;
			
			public const int boardBeginerBottom = 2131165315;
			
			public const int boardBeginerTop = 2131165316;
			
			public const int boardLeagueLocked = 2131165317;
			
			public const int boardLockedBack = 2131165318;
			
			public const int booster_blue_bg = 2131165319;
			
			public const int booster_card_insurance = 2131165320;
			
			public const int booster_confidence = 2131165321;
			
			public const int booster_double_scorer = 2131165322;
			
			public const int booster_fans_support = 2131165323;
			
			public const int booster_fans_support_1 = 2131165324;
			
			public const int booster_fans_support_2 = 2131165325;
			
			public const int booster_fans_support_3 = 2131165326;
			
			public const int booster_fans_support_icon_1 = 2131165327;
			
			public const int booster_fans_support_icon_2 = 2131165328;
			
			public const int booster_fans_support_icon_3 = 2131165329;
			
			public const int booster_give_them_a_chance = 2131165330;
			
			public const int booster_green_bg = 2131165331;
			
			public const int booster_info_bg = 2131165332;
			
			public const int booster_info_button_blue_bg = 2131165333;
			
			public const int booster_info_buy_num = 2131165334;
			
			public const int booster_info_confidence = 2131165335;
			
			public const int booster_info_double_scorer = 2131165336;
			
			public const int booster_info_fans_support = 2131165337;
			
			public const int booster_info_fans_support_1 = 2131165338;
			
			public const int booster_info_fans_support_2 = 2131165339;
			
			public const int booster_info_fans_support_3 = 2131165340;
			
			public const int booster_info_give_them_a_chance = 2131165341;
			
			public const int booster_info_insurance = 2131165342;
			
			public const int booster_info_message_bg = 2131165343;
			
			public const int booster_info_minus_button = 2131165344;
			
			public const int booster_info_nil_nil_insurance = 2131165345;
			
			public const int booster_info_ooops = 2131165346;
			
			public const int booster_info_plus_button = 2131165347;
			
			public const int booster_info_premium = 2131165348;
			
			public const int booster_info_red_card_insurance = 2131165349;
			
			public const int booster_info_strenght_in_diversity = 2131165350;
			
			public const int booster_info_team_perfect = 2131165351;
			
			public const int booster_info_team_spirit = 2131165352;
			
			public const int booster_info_we_are_unstoppable = 2131165353;
			
			public const int booster_info_yellow_card_insurance = 2131165354;
			
			public const int booster_insurance = 2131165355;
			
			public const int booster_locked_bg = 2131165356;
			
			public const int booster_lower_bg = 2131165357;
			
			public const int booster_middle_bar_bg = 2131165358;
			
			public const int booster_multiple_scorer = 2131165359;
			
			public const int booster_nil_nil_insurance = 2131165360;
			
			public const int booster_ooops = 2131165361;
			
			public const int booster_premium = 2131165362;
			
			public const int booster_price_bg = 2131165363;
			
			public const int booster_purple_bg = 2131165364;
			
			public const int booster_red_card_insurance = 2131165365;
			
			public const int booster_strength_in_diversity = 2131165366;
			
			public const int booster_team_perfect = 2131165367;
			
			public const int booster_team_spirit = 2131165368;
			
			public const int booster_we_are_unstoppable = 2131165369;
			
			public const int booster_yellow_card_insurance = 2131165370;
			
			public const int bottombg = 2131165371;
			
			public const int Brazil = 2131165372;
			
			public const int bronze_amblem = 2131165373;
			
			public const int bronze_cup = 2131165374;
			
			public const int bronze_logo = 2131165375;
			
			public const int btn_checkbox_checked_mtrl = 2131165376;
			
			public const int btn_checkbox_checked_to_unchecked_mtrl_animation = 2131165377;
			
			public const int btn_checkbox_unchecked_mtrl = 2131165378;
			
			public const int btn_checkbox_unchecked_to_checked_mtrl_animation = 2131165379;
			
			public const int btn_radio_off_mtrl = 2131165380;
			
			public const int btn_radio_off_to_on_mtrl_animation = 2131165381;
			
			public const int btn_radio_on_mtrl = 2131165382;
			
			public const int btn_radio_on_to_off_mtrl_animation = 2131165383;
			
			public const int btn_upgrade_arrow = 2131165384;
			
			public const int bundle_bg = 2131165385;
			
			public const int button_ads_green = 2131165386;
			
			public const int button_ads_green_pack = 2131165387;
			
			public const int button_ads_green_shiny = 2131165388;
			
			public const int button_ads_training = 2131165389;
			
			public const int button_blue_skew_bg = 2131165390;
			
			public const int button_shop_blue = 2131165391;
			
			public const int button_skip = 2131165392;
			
			public const int buttonAutoselect = 2131165393;
			
			public const int buttonBack2Main = 2131165394;
			
			public const int buttonBlue = 2131165395;
			
			public const int buttonBuyLeft = 2131165396;
			
			public const int buttonBuyRight = 2131165397;
			
			public const int buttonFusion = 2131165398;
			
			public const int buttonFusionBgBar = 2131165399;
			
			public const int buttonGray = 2131165400;
			
			public const int buttonGreen = 2131165401;
			
			public const int buttonInfo = 2131165402;
			
			public const int buttonLegacy1 = 2131165403;
			
			public const int buttonLegacy2 = 2131165404;
			
			public const int buttonLog = 2131165405;
			
			public const int buttonNews = 2131165406;
			
			public const int buttonNext = 2131165407;
			
			public const int buttonRarity1 = 2131165408;
			
			public const int buttonRarity2 = 2131165409;
			
			public const int buttonRed = 2131165410;
			
			public const int buttonShow = 2131165411;
			
			public const int buttonShowDOWN = 2131165412;
			
			public const int buttonShowUP = 2131165413;
			
			public const int buttonSkip = 2131165414;
			
			public const int buttonSkip2 = 2131165415;
			
			public const int buttonUpgrade = 2131165416;
			
			public const int buttonView = 2131165417;
			
			public const int buttonyellow = 2131165418;
			
			public const int buypack_button = 2131165419;
			
			public const int Canada = 2131165420;
			
			public const int captain = 2131165421;
			
			public const int CardBattleHeaederBack = 2131165422;
			
			public const int CardBattleIcon = 2131165423;
			
			public const int cardsBG = 2131165424;
			
			public const int cartBattleEmpty = 2131165425;
			
			public const int Chile = 2131165426;
			
			public const int China_PR = 2131165427;
			
			public const int claim_winnings_arrow_left_bg = 2131165428;
			
			public const int claim_winnings_arrow_right_bg = 2131165429;
			
			public const int claim_winnings_bg = 2131165430;
			
			public const int claim_winnings_button_blue_bg = 2131165431;
			
			public const int classicpack_bg = 2131165432;
			
			public const int close_icon = 2131165433;
			
			public const int coin = 2131165434;
			
			public const int coinpack1_bg = 2131165435;
			
			public const int coinpack2_bg = 2131165436;
			
			public const int coinpack3_bg = 2131165437;
			
			public const int coinpack4_bg = 2131165438;
			
			public const int coinpack5_bg = 2131165439;
			
			public const int coinpack_bg = 2131165440;
			
			public const int Colombia = 2131165441;
			
			public const int com_facebook_auth_dialog_background = 2131165442;
			
			public const int com_facebook_auth_dialog_cancel_background = 2131165443;
			
			public const int com_facebook_auth_dialog_header_background = 2131165444;
			
			public const int com_facebook_button_background = 2131165445;
			
			public const int com_facebook_button_icon = 2131165446;
			
			public const int com_facebook_button_like_background = 2131165447;
			
			public const int com_facebook_button_like_icon_selected = 2131165448;
			
			public const int com_facebook_button_send_background = 2131165449;
			
			public const int com_facebook_button_send_icon_blue = 2131165450;
			
			public const int com_facebook_button_send_icon_white = 2131165451;
			
			public const int com_facebook_close = 2131165452;
			
			public const int com_facebook_favicon_blue = 2131165453;
			
			public const int com_facebook_profile_picture_blank_portrait = 2131165454;
			
			public const int com_facebook_profile_picture_blank_square = 2131165455;
			
			public const int com_facebook_send_button_icon = 2131165456;
			
			public const int com_facebook_tooltip_black_background = 2131165457;
			
			public const int com_facebook_tooltip_black_bottomnub = 2131165458;
			
			public const int com_facebook_tooltip_black_topnub = 2131165459;
			
			public const int com_facebook_tooltip_black_xout = 2131165460;
			
			public const int com_facebook_tooltip_blue_background = 2131165461;
			
			public const int com_facebook_tooltip_blue_bottomnub = 2131165462;
			
			public const int com_facebook_tooltip_blue_topnub = 2131165463;
			
			public const int com_facebook_tooltip_blue_xout = 2131165464;
			
			public const int common_full_open_on_phone = 2131165465;
			
			public const int common_google_signin_btn_icon_dark = 2131165466;
			
			public const int common_google_signin_btn_icon_dark_focused = 2131165467;
			
			public const int common_google_signin_btn_icon_dark_normal = 2131165468;
			
			public const int common_google_signin_btn_icon_dark_normal_background = 2131165469;
			
			public const int common_google_signin_btn_icon_disabled = 2131165470;
			
			public const int common_google_signin_btn_icon_light = 2131165471;
			
			public const int common_google_signin_btn_icon_light_focused = 2131165472;
			
			public const int common_google_signin_btn_icon_light_normal = 2131165473;
			
			public const int common_google_signin_btn_icon_light_normal_background = 2131165474;
			
			public const int common_google_signin_btn_text_dark = 2131165475;
			
			public const int common_google_signin_btn_text_dark_focused = 2131165476;
			
			public const int common_google_signin_btn_text_dark_normal = 2131165477;
			
			public const int common_google_signin_btn_text_dark_normal_background = 2131165478;
			
			public const int common_google_signin_btn_text_disabled = 2131165479;
			
			public const int common_google_signin_btn_text_light = 2131165480;
			
			public const int common_google_signin_btn_text_light_focused = 2131165481;
			
			public const int common_google_signin_btn_text_light_normal = 2131165482;
			
			public const int common_google_signin_btn_text_light_normal_background = 2131165483;
			
			public const int common_gp_bg = 2131165484;
			
			public const int common_person_bg = 2131165485;
			
			public const int common_person_level_bg = 2131165486;
			
			public const int common_person_level_rounded_bg = 2131165487;
			
			public const int common_person_position_bg = 2131165488;
			
			public const int comp_details_bg = 2131165489;
			
			public const int contest_bottom_bg = 2131165490;
			
			public const int contest_button_blue_bg = 2131165491;
			
			public const int contest_button_blue_shadow_bg = 2131165492;
			
			public const int contest_button_dark_blue_bg = 2131165493;
			
			public const int contest_button_gray_bg = 2131165494;
			
			public const int contest_button_green_bg = 2131165495;
			
			public const int contest_button_purple_bg = 2131165496;
			
			public const int contest_lower_bg = 2131165497;
			
			public const int contest_mathes_bg = 2131165498;
			
			public const int contest_upper_bg = 2131165499;
			
			public const int contest_upper_left_bg = 2131165500;
			
			public const int contestbarleft = 2131165501;
			
			public const int contestdetailbg = 2131165502;
			
			public const int contestpack_bg = 2131165503;
			
			public const int contestpack_icon = 2131165504;
			
			public const int contests_bg = 2131165505;
			
			public const int contests_header_bg = 2131165506;
			
			public const int contests_tabbar_bg = 2131165507;
			
			public const int contestvconbg = 2131165508;
			
			public const int current_user_leaderboard_shadow = 2131165509;
			
			public const int Cyprus = 2131165510;
			
			public const int daily_mission_icon = 2131165511;
			
			public const int dailymissionactivebar = 2131165512;
			
			public const int day_active_bg = 2131165513;
			
			public const int day_bg = 2131165514;
			
			public const int daybg = 2131165515;
			
			public const int deck_header_shadow = 2131165516;
			
			public const int deck_matches_arrow = 2131165517;
			
			public const int deck_matches_bg = 2131165518;
			
			public const int deck_mathes_bg = 2131165519;
			
			public const int Denmark = 2131165520;
			
			public const int design_fab_background = 2131165521;
			
			public const int design_ic_visibility = 2131165522;
			
			public const int design_ic_visibility_off = 2131165523;
			
			public const int design_password_eye = 2131165524;
			
			public const int design_snackbar_background = 2131165525;
			
			public const int diamondpack1_bg = 2131165526;
			
			public const int diamondpack2_bg = 2131165527;
			
			public const int diamondpack3_bg = 2131165528;
			
			public const int diamondpack4_bg = 2131165529;
			
			public const int diamondpack5_bg = 2131165530;
			
			public const int diamondpack6_bg = 2131165531;
			
			public const int diamondpack_bg = 2131165532;
			
			public const int diamondsBG = 2131165533;
			
			public const int diamondws = 2131165534;
			
			public const int disk_bg = 2131165535;
			
			public const int dividerDown1 = 2131165536;
			
			public const int dividerDown2 = 2131165537;
			
			public const int dividerUp1 = 2131165538;
			
			public const int dividerUp2 = 2131165539;
			
			public const int division_active_tab = 2131165540;
			
			public const int division_deactive_tab = 2131165541;
			
			public const int division_icon_active = 2131165542;
			
			public const int division_icon_inactive = 2131165543;
			
			public const int Down = 2131165544;
			
			public const int down_arrow = 2131165545;
			
			public const int down_arrow_white = 2131165546;
			
			public const int Ecuador = 2131165547;
			
			public const int edit_icon = 2131165548;
			
			public const int Egypt = 2131165549;
			
			public const int email_entry_left_bg = 2131165550;
			
			public const int England = 2131165551;
			
			public const int epic_gp_bg = 2131165552;
			
			public const int epic_person_bg = 2131165553;
			
			public const int epic_person_level_bg = 2131165554;
			
			public const int epic_person_level_rounded_bg = 2131165555;
			
			public const int epic_person_position_bg = 2131165556;
			
			public const int epic_shadow = 2131165557;
			
			public const int euro_nftational = 2131165558;
			
			public const int Europe = 2131165559;
			
			public const int extrapack_bg = 2131165560;
			
			public const int facebook_icon = 2131165561;
			
			public const int facebook_login_bg = 2131165562;
			
			public const int flagouter = 2131165563;
			
			public const int footerBase = 2131165564;
			
			public const int form_button_blue_bg = 2131165565;
			
			public const int form_button_green_bg = 2131165566;
			
			public const int form_button_orange_bg = 2131165567;
			
			public const int form_entry_bg = 2131165568;
			
			public const int form_entry_right_bg = 2131165569;
			
			public const int foundLeft = 2131165570;
			
			public const int foundMid = 2131165571;
			
			public const int FP_ClassicPackEN_3D = 2131165572;
			
			public const int FP_ExtraPackEN_3D = 2131165573;
			
			public const int FP_UltraPackEN_3D = 2131165574;
			
			public const int France = 2131165575;
			
			public const int freepack_bg = 2131165576;
			
			public const int freepack_icon = 2131165577;
			
			public const int friend_league = 2131165578;
			
			public const int friends_active_tab = 2131165579;
			
			public const int friends_icon = 2131165580;
			
			public const int friends_icon_active = 2131165581;
			
			public const int FTUE = 2131165582;
			
			public const int ftue_coach = 2131165598;
			
			public const int ftue_guide_join = 2131165599;
			
			public const int FTUE_Starter_Pack = 2131165600;
			
			public const int gameLogo = 2131165601;
			
			public const int Germany = 2131165602;
			
			public const int glow = 2131165603;
			
			public const int gobutton = 2131165604;
			
			public const int gold_amblem = 2131165605;
			
			public const int gold_cup = 2131165606;
			
			public const int gold_logo = 2131165607;
			
			public const int google_icon = 2131165608;
			
			public const int googleg_disabled_color_18 = 2131165609;
			
			public const int googleg_standard_color_18 = 2131165610;
			
			public const int googleplaylogin = 2131165611;
			
			public const int gps_card = 2131165612;
			
			public const int Greece = 2131165613;
			
			public const int Group1 = 2131165614;
			
			public const int halloffame_amblem = 2131165615;
			
			public const int halloffame_logo = 2131165616;
			
			public const int handCardsBackpng = 2131165617;
			
			public const int handCardsEmpty = 2131165618;
			
			public const int header01_bg = 2131165619;
			
			public const int header02_bg = 2131165620;
			
			public const int header03_bg = 2131165621;
			
			public const int header04_bg = 2131165622;
			
			public const int header05_bg = 2131165623;
			
			public const int header_button_plus_bg = 2131165624;
			
			public const int header_dark = 2131165625;
			
			public const int headerLeft = 2131165626;
			
			public const int headerRight = 2131165627;
			
			public const int ic_arrow_down_24dp = 2131165628;
			
			public const int ic_audiotrack_dark = 2131165629;
			
			public const int ic_audiotrack_light = 2131165630;
			
			public const int ic_checked_checkbox = 2131165631;
			
			public const int ic_clock_black_24dp = 2131165632;
			
			public const int ic_dialog_close_dark = 2131165633;
			
			public const int ic_dialog_close_light = 2131165634;
			
			public const int ic_group_collapse_00 = 2131165635;
			
			public const int ic_group_collapse_01 = 2131165636;
			
			public const int ic_group_collapse_02 = 2131165637;
			
			public const int ic_group_collapse_03 = 2131165638;
			
			public const int ic_group_collapse_04 = 2131165639;
			
			public const int ic_group_collapse_05 = 2131165640;
			
			public const int ic_group_collapse_06 = 2131165641;
			
			public const int ic_group_collapse_07 = 2131165642;
			
			public const int ic_group_collapse_08 = 2131165643;
			
			public const int ic_group_collapse_09 = 2131165644;
			
			public const int ic_group_collapse_10 = 2131165645;
			
			public const int ic_group_collapse_11 = 2131165646;
			
			public const int ic_group_collapse_12 = 2131165647;
			
			public const int ic_group_collapse_13 = 2131165648;
			
			public const int ic_group_collapse_14 = 2131165649;
			
			public const int ic_group_collapse_15 = 2131165650;
			
			public const int ic_group_expand_00 = 2131165651;
			
			public const int ic_group_expand_01 = 2131165652;
			
			public const int ic_group_expand_02 = 2131165653;
			
			public const int ic_group_expand_03 = 2131165654;
			
			public const int ic_group_expand_04 = 2131165655;
			
			public const int ic_group_expand_05 = 2131165656;
			
			public const int ic_group_expand_06 = 2131165657;
			
			public const int ic_group_expand_07 = 2131165658;
			
			public const int ic_group_expand_08 = 2131165659;
			
			public const int ic_group_expand_09 = 2131165660;
			
			public const int ic_group_expand_10 = 2131165661;
			
			public const int ic_group_expand_11 = 2131165662;
			
			public const int ic_group_expand_12 = 2131165663;
			
			public const int ic_group_expand_13 = 2131165664;
			
			public const int ic_group_expand_14 = 2131165665;
			
			public const int ic_group_expand_15 = 2131165666;
			
			public const int ic_keyboard_black_24dp = 2131165667;
			
			public const int ic_launcher = 2131165668;
			
			public const int ic_media_pause_dark = 2131165669;
			
			public const int ic_media_pause_light = 2131165670;
			
			public const int ic_media_play_dark = 2131165671;
			
			public const int ic_media_play_light = 2131165672;
			
			public const int ic_media_stop_dark = 2131165673;
			
			public const int ic_media_stop_light = 2131165674;
			
			public const int ic_mr_button_connected_00_dark = 2131165675;
			
			public const int ic_mr_button_connected_00_light = 2131165676;
			
			public const int ic_mr_button_connected_01_dark = 2131165677;
			
			public const int ic_mr_button_connected_01_light = 2131165678;
			
			public const int ic_mr_button_connected_02_dark = 2131165679;
			
			public const int ic_mr_button_connected_02_light = 2131165680;
			
			public const int ic_mr_button_connected_03_dark = 2131165681;
			
			public const int ic_mr_button_connected_03_light = 2131165682;
			
			public const int ic_mr_button_connected_04_dark = 2131165683;
			
			public const int ic_mr_button_connected_04_light = 2131165684;
			
			public const int ic_mr_button_connected_05_dark = 2131165685;
			
			public const int ic_mr_button_connected_05_light = 2131165686;
			
			public const int ic_mr_button_connected_06_dark = 2131165687;
			
			public const int ic_mr_button_connected_06_light = 2131165688;
			
			public const int ic_mr_button_connected_07_dark = 2131165689;
			
			public const int ic_mr_button_connected_07_light = 2131165690;
			
			public const int ic_mr_button_connected_08_dark = 2131165691;
			
			public const int ic_mr_button_connected_08_light = 2131165692;
			
			public const int ic_mr_button_connected_09_dark = 2131165693;
			
			public const int ic_mr_button_connected_09_light = 2131165694;
			
			public const int ic_mr_button_connected_10_dark = 2131165695;
			
			public const int ic_mr_button_connected_10_light = 2131165696;
			
			public const int ic_mr_button_connected_11_dark = 2131165697;
			
			public const int ic_mr_button_connected_11_light = 2131165698;
			
			public const int ic_mr_button_connected_12_dark = 2131165699;
			
			public const int ic_mr_button_connected_12_light = 2131165700;
			
			public const int ic_mr_button_connected_13_dark = 2131165701;
			
			public const int ic_mr_button_connected_13_light = 2131165702;
			
			public const int ic_mr_button_connected_14_dark = 2131165703;
			
			public const int ic_mr_button_connected_14_light = 2131165704;
			
			public const int ic_mr_button_connected_15_dark = 2131165705;
			
			public const int ic_mr_button_connected_15_light = 2131165706;
			
			public const int ic_mr_button_connected_16_dark = 2131165707;
			
			public const int ic_mr_button_connected_16_light = 2131165708;
			
			public const int ic_mr_button_connected_17_dark = 2131165709;
			
			public const int ic_mr_button_connected_17_light = 2131165710;
			
			public const int ic_mr_button_connected_18_dark = 2131165711;
			
			public const int ic_mr_button_connected_18_light = 2131165712;
			
			public const int ic_mr_button_connected_19_dark = 2131165713;
			
			public const int ic_mr_button_connected_19_light = 2131165714;
			
			public const int ic_mr_button_connected_20_dark = 2131165715;
			
			public const int ic_mr_button_connected_20_light = 2131165716;
			
			public const int ic_mr_button_connected_21_dark = 2131165717;
			
			public const int ic_mr_button_connected_21_light = 2131165718;
			
			public const int ic_mr_button_connected_22_dark = 2131165719;
			
			public const int ic_mr_button_connected_22_light = 2131165720;
			
			public const int ic_mr_button_connected_23_dark = 2131165721;
			
			public const int ic_mr_button_connected_23_light = 2131165722;
			
			public const int ic_mr_button_connected_24_dark = 2131165723;
			
			public const int ic_mr_button_connected_24_light = 2131165724;
			
			public const int ic_mr_button_connected_25_dark = 2131165725;
			
			public const int ic_mr_button_connected_25_light = 2131165726;
			
			public const int ic_mr_button_connected_26_dark = 2131165727;
			
			public const int ic_mr_button_connected_26_light = 2131165728;
			
			public const int ic_mr_button_connected_27_dark = 2131165729;
			
			public const int ic_mr_button_connected_27_light = 2131165730;
			
			public const int ic_mr_button_connected_28_dark = 2131165731;
			
			public const int ic_mr_button_connected_28_light = 2131165732;
			
			public const int ic_mr_button_connected_29_dark = 2131165733;
			
			public const int ic_mr_button_connected_29_light = 2131165734;
			
			public const int ic_mr_button_connected_30_dark = 2131165735;
			
			public const int ic_mr_button_connected_30_light = 2131165736;
			
			public const int ic_mr_button_connecting_00_dark = 2131165737;
			
			public const int ic_mr_button_connecting_00_light = 2131165738;
			
			public const int ic_mr_button_connecting_01_dark = 2131165739;
			
			public const int ic_mr_button_connecting_01_light = 2131165740;
			
			public const int ic_mr_button_connecting_02_dark = 2131165741;
			
			public const int ic_mr_button_connecting_02_light = 2131165742;
			
			public const int ic_mr_button_connecting_03_dark = 2131165743;
			
			public const int ic_mr_button_connecting_03_light = 2131165744;
			
			public const int ic_mr_button_connecting_04_dark = 2131165745;
			
			public const int ic_mr_button_connecting_04_light = 2131165746;
			
			public const int ic_mr_button_connecting_05_dark = 2131165747;
			
			public const int ic_mr_button_connecting_05_light = 2131165748;
			
			public const int ic_mr_button_connecting_06_dark = 2131165749;
			
			public const int ic_mr_button_connecting_06_light = 2131165750;
			
			public const int ic_mr_button_connecting_07_dark = 2131165751;
			
			public const int ic_mr_button_connecting_07_light = 2131165752;
			
			public const int ic_mr_button_connecting_08_dark = 2131165753;
			
			public const int ic_mr_button_connecting_08_light = 2131165754;
			
			public const int ic_mr_button_connecting_09_dark = 2131165755;
			
			public const int ic_mr_button_connecting_09_light = 2131165756;
			
			public const int ic_mr_button_connecting_10_dark = 2131165757;
			
			public const int ic_mr_button_connecting_10_light = 2131165758;
			
			public const int ic_mr_button_connecting_11_dark = 2131165759;
			
			public const int ic_mr_button_connecting_11_light = 2131165760;
			
			public const int ic_mr_button_connecting_12_dark = 2131165761;
			
			public const int ic_mr_button_connecting_12_light = 2131165762;
			
			public const int ic_mr_button_connecting_13_dark = 2131165763;
			
			public const int ic_mr_button_connecting_13_light = 2131165764;
			
			public const int ic_mr_button_connecting_14_dark = 2131165765;
			
			public const int ic_mr_button_connecting_14_light = 2131165766;
			
			public const int ic_mr_button_connecting_15_dark = 2131165767;
			
			public const int ic_mr_button_connecting_15_light = 2131165768;
			
			public const int ic_mr_button_connecting_16_dark = 2131165769;
			
			public const int ic_mr_button_connecting_16_light = 2131165770;
			
			public const int ic_mr_button_connecting_17_dark = 2131165771;
			
			public const int ic_mr_button_connecting_17_light = 2131165772;
			
			public const int ic_mr_button_connecting_18_dark = 2131165773;
			
			public const int ic_mr_button_connecting_18_light = 2131165774;
			
			public const int ic_mr_button_connecting_19_dark = 2131165775;
			
			public const int ic_mr_button_connecting_19_light = 2131165776;
			
			public const int ic_mr_button_connecting_20_dark = 2131165777;
			
			public const int ic_mr_button_connecting_20_light = 2131165778;
			
			public const int ic_mr_button_connecting_21_dark = 2131165779;
			
			public const int ic_mr_button_connecting_21_light = 2131165780;
			
			public const int ic_mr_button_connecting_22_dark = 2131165781;
			
			public const int ic_mr_button_connecting_22_light = 2131165782;
			
			public const int ic_mr_button_connecting_23_dark = 2131165783;
			
			public const int ic_mr_button_connecting_23_light = 2131165784;
			
			public const int ic_mr_button_connecting_24_dark = 2131165785;
			
			public const int ic_mr_button_connecting_24_light = 2131165786;
			
			public const int ic_mr_button_connecting_25_dark = 2131165787;
			
			public const int ic_mr_button_connecting_25_light = 2131165788;
			
			public const int ic_mr_button_connecting_26_dark = 2131165789;
			
			public const int ic_mr_button_connecting_26_light = 2131165790;
			
			public const int ic_mr_button_connecting_27_dark = 2131165791;
			
			public const int ic_mr_button_connecting_27_light = 2131165792;
			
			public const int ic_mr_button_connecting_28_dark = 2131165793;
			
			public const int ic_mr_button_connecting_28_light = 2131165794;
			
			public const int ic_mr_button_connecting_29_dark = 2131165795;
			
			public const int ic_mr_button_connecting_29_light = 2131165796;
			
			public const int ic_mr_button_connecting_30_dark = 2131165797;
			
			public const int ic_mr_button_connecting_30_light = 2131165798;
			
			public const int ic_mr_button_disabled_dark = 2131165799;
			
			public const int ic_mr_button_disabled_light = 2131165800;
			
			public const int ic_mr_button_disconnected_dark = 2131165801;
			
			public const int ic_mr_button_disconnected_light = 2131165802;
			
			public const int ic_mr_button_grey = 2131165803;
			
			public const int ic_mtrl_checked_circle = 2131165804;
			
			public const int ic_mtrl_chip_checked_black = 2131165805;
			
			public const int ic_mtrl_chip_checked_circle = 2131165806;
			
			public const int ic_mtrl_chip_close_circle = 2131165807;
			
			public const int ic_unchecked_checkbox = 2131165808;
			
			public const int ic_vol_mute = 2131165809;
			
			public const int ic_vol_type_speaker_dark = 2131165810;
			
			public const int ic_vol_type_speaker_group_dark = 2131165811;
			
			public const int ic_vol_type_speaker_group_light = 2131165812;
			
			public const int ic_vol_type_speaker_light = 2131165813;
			
			public const int ic_vol_type_tv_dark = 2131165814;
			
			public const int ic_vol_type_tv_light = 2131165815;
			
			public const int ic_vol_unmute = 2131165816;
			
			public const int icon = 2131165817;
			
			public const int icon_ads = 2131165818;
			
			public const int icon_ads_diamond = 2131165819;
			
			public const int icon_ads_done = 2131165820;
			
			public const int icon_ads_gray = 2131165821;
			
			public const int icon_ads_green = 2131165822;
			
			public const int icon_available_players = 2131165823;
			
			public const int icon_bonus = 2131165824;
			
			public const int icon_booster = 2131165825;
			
			public const int icon_bpow = 2131165826;
			
			public const int icon_cards = 2131165827;
			
			public const int icon_coins = 2131165828;
			
			public const int icon_contest = 2131165829;
			
			public const int icon_contest_active = 2131165830;
			
			public const int icon_diamond = 2131165831;
			
			public const int icon_doc = 2131165832;
			
			public const int icon_docs = 2131165833;
			
			public const int icon_down = 2131165834;
			
			public const int icon_fire = 2131165835;
			
			public const int icon_green_arrow = 2131165836;
			
			public const int icon_info = 2131165837;
			
			public const int icon_information = 2131165838;
			
			public const int icon_inventory = 2131165839;
			
			public const int icon_inventory_active = 2131165840;
			
			public const int icon_join = 2131165841;
			
			public const int icon_join_active = 2131165842;
			
			public const int icon_king_queen = 2131165843;
			
			public const int icon_main = 2131165844;
			
			public const int icon_main_active = 2131165845;
			
			public const int icon_mainicon_main = 2131165846;
			
			public const int icon_medals = 2131165847;
			
			public const int icon_music_off = 2131165848;
			
			public const int icon_music_on = 2131165849;
			
			public const int icon_nochange = 2131165850;
			
			public const int icon_person_copies = 2131165851;
			
			public const int icon_player_upgrade = 2131165852;
			
			public const int icon_settings = 2131165853;
			
			public const int icon_shop = 2131165854;
			
			public const int icon_shop_active = 2131165855;
			
			public const int icon_stats = 2131165856;
			
			public const int icon_timer = 2131165857;
			
			public const int icon_tsod = 2131165858;
			
			public const int icon_tsod_bronze = 2131165859;
			
			public const int icon_tsow = 2131165860;
			
			public const int icon_up = 2131165861;
			
			public const int icon_upgradable_person_copies = 2131165862;
			
			public const int iconAddCards = 2131165863;
			
			public const int iconalpha = 2131165864;
			
			public const int iconArrowBack2Main = 2131165865;
			
			public const int iconLog = 2131165866;
			
			public const int iconNews = 2131165867;
			
			public const int iconSearch = 2131165868;
			
			public const int India = 2131165869;
			
			public const int indicatorOval = 2131165870;
			
			public const int indicatorRound = 2131165871;
			
			public const int Indonesia = 2131165872;
			
			public const int info_button_bg = 2131165873;
			
			public const int info_button_gray_bg = 2131165874;
			
			public const int info_popup = 2131165875;
			
			public const int infoIcon = 2131165876;
			
			public const int inventory_header_left_bg = 2131165877;
			
			public const int inventory_header_right_bg = 2131165878;
			
			public const int Iran = 2131165879;
			
			public const int Italy = 2131165880;
			
			public const int Japan = 2131165881;
			
			public const int join_contest_lower_bg = 2131165882;
			
			public const int join_contests_tabbar_bg = 2131165883;
			
			public const int join_header_back = 2131165884;
			
			public const int join_icon = 2131165885;
			
			public const int join_left_bg = 2131165886;
			
			public const int join_lower_bg = 2131165887;
			
			public const int join_right_bg = 2131165888;
			
			public const int join_tab_header_bg = 2131165889;
			
			public const int join_upper_bg = 2131165890;
			
			public const int joinheaderbg = 2131165891;
			
			public const int joinrectangle = 2131165892;
			
			public const int Kazakhstan = 2131165893;
			
			public const int kypelloui = 2131165894;
			
			public const int leaderboard1 = 2131165895;
			
			public const int leaderboard12 = 2131165896;
			
			public const int leaderboard13 = 2131165897;
			
			public const int leaderboard22 = 2131165898;
			
			public const int leaderboard23 = 2131165899;
			
			public const int leaderboard32 = 2131165900;
			
			public const int leaderboard33 = 2131165901;
			
			public const int leaderboard_ball = 2131165902;
			
			public const int leaderboard_header_bg = 2131165903;
			
			public const int leaderboard_item_bg = 2131165904;
			
			public const int leaderboard_item_blue_bg = 2131165905;
			
			public const int leaderboard_item_rank_bg = 2131165906;
			
			public const int leaderboard_item_rank_blue_bg = 2131165907;
			
			public const int leaderboard_reward_bg = 2131165908;
			
			public const int leaderboard_tab_active_bg = 2131165909;
			
			public const int leaderboard_tab_bg = 2131165910;
			
			public const int leaderboard_top3_bg = 2131165911;
			
			public const int league_bronze01 = 2131165912;
			
			public const int league_bronze02 = 2131165913;
			
			public const int league_bronze03 = 2131165914;
			
			public const int league_bronze04 = 2131165915;
			
			public const int league_bronze05 = 2131165916;
			
			public const int league_gold01 = 2131165917;
			
			public const int league_gold02 = 2131165918;
			
			public const int league_gold03 = 2131165919;
			
			public const int league_gold04 = 2131165920;
			
			public const int league_gold05 = 2131165921;
			
			public const int league_legend = 2131165922;
			
			public const int league_pro01 = 2131165923;
			
			public const int league_pro02 = 2131165924;
			
			public const int league_pro03 = 2131165925;
			
			public const int league_pro04 = 2131165926;
			
			public const int league_pro05 = 2131165927;
			
			public const int league_rookie = 2131165928;
			
			public const int league_silver01 = 2131165929;
			
			public const int league_silver02 = 2131165930;
			
			public const int league_silver03 = 2131165931;
			
			public const int league_silver04 = 2131165932;
			
			public const int league_silver05 = 2131165933;
			
			public const int league_striker01 = 2131165934;
			
			public const int league_striker02 = 2131165935;
			
			public const int league_striker03 = 2131165936;
			
			public const int league_striker04 = 2131165937;
			
			public const int league_striker05 = 2131165938;
			
			public const int league_striker1 = 2131165939;
			
			public const int leagueCard_Amateur1 = 2131165940;
			
			public const int leagueCard_Beginner1 = 2131165941;
			
			public const int leagueCard_Beginner2 = 2131165942;
			
			public const int leagueCard_bg = 2131165943;
			
			public const int leagueCard_Expert1 = 2131165944;
			
			public const int leagueCard_Expert2 = 2131165945;
			
			public const int leagueCard_Locked1 = 2131165946;
			
			public const int leagueCard_Locked2 = 2131165947;
			
			public const int leagueCard_Master1 = 2131165948;
			
			public const int leagueCard_Master2 = 2131165949;
			
			public const int leagueCard_Veteran1 = 2131165950;
			
			public const int leagueCard_Veteran2 = 2131165951;
			
			public const int left_frame_bg = 2131165952;
			
			public const int left_loading_light = 2131165953;
			
			public const int leftborder = 2131165954;
			
			public const int legacy_gp_bg = 2131165955;
			
			public const int legacy_person_bg = 2131165956;
			
			public const int legacy_person_level_bg = 2131165957;
			
			public const int legacy_person_level_rounded_bg = 2131165958;
			
			public const int legacy_person_position_bg = 2131165959;
			
			public const int legend_gp_bg = 2131165960;
			
			public const int legend_person_bg = 2131165961;
			
			public const int legend_person_level_bg = 2131165962;
			
			public const int legend_person_level_rounded_bg = 2131165963;
			
			public const int legend_person_position_bg = 2131165964;
			
			public const int locked_icon = 2131165965;
			
			public const int log_base = 2131165966;
			
			public const int log_icon_cards = 2131165967;
			
			public const int log_icon_clock = 2131165968;
			
			public const int log_icon_finish = 2131165969;
			
			public const int log_icon_goals = 2131165970;
			
			public const int log_icon_red_cards = 2131165971;
			
			public const int log_icon_second_yellow_cards = 2131165972;
			
			public const int log_icon_sub = 2131165973;
			
			public const int log_icon_subin = 2131165974;
			
			public const int log_icon_subout = 2131165975;
			
			public const int log_icon_yellow_cards = 2131165976;
			
			public const int log_tab1 = 2131165977;
			
			public const int log_tab2 = 2131165978;
			
			public const int log_tab3 = 2131165979;
			
			public const int login_app_logo = 2131165980;
			
			public const int login_bg = 2131165981;
			
			public const int login_lower_bg = 2131165982;
			
			public const int logo = 2131165983;
			
			public const int lvl_bg_common = 2131165984;
			
			public const int lvl_bg_epic = 2131165985;
			
			public const int lvl_bg_legacy = 2131165986;
			
			public const int lvl_bg_legend = 2131165987;
			
			public const int lvl_bg_rare = 2131165988;
			
			public const int lvl_bg_top = 2131165989;
			
			public const int main_badge_bg = 2131165990;
			
			public const int main_banner_bg = 2131165991;
			
			public const int main_bottom_bg = 2131165992;
			
			public const int main_button_card_battle_bg = 2131165993;
			
			public const int main_button_freepack_bg = 2131165994;
			
			public const int main_button_freepack_right_bg = 2131165995;
			
			public const int main_button_fuse_cards_bg = 2131165996;
			
			public const int main_button_join01_bg = 2131165997;
			
			public const int main_button_join02_bg = 2131165998;
			
			public const int main_button_join03_bg = 2131165999;
			
			public const int main_button_join04_bg = 2131166000;
			
			public const int main_button_join05_bg = 2131166001;
			
			public const int main_button_join06_bg = 2131166002;
			
			public const int main_button_join07_bg = 2131166003;
			
			public const int main_button_join08_bg = 2131166004;
			
			public const int main_button_missions_bg = 2131166005;
			
			public const int main_button_missions_left_bg = 2131166006;
			
			public const int main_card_battle = 2131166007;
			
			public const int main_cardbattle_locked = 2131166008;
			
			public const int main_fuse_cards = 2131166009;
			
			public const int main_fusecard_locked = 2131166010;
			
			public const int main_leaderboard = 2131166011;
			
			public const int main_mid_bg = 2131166012;
			
			public const int main_pack_arrow_left_bg = 2131166013;
			
			public const int main_pack_arrow_right_bg = 2131166014;
			
			public const int main_playerupgrade = 2131166015;
			
			public const int main_settings_bg = 2131166016;
			
			public const int main_starter_pack = 2131166017;
			
			public const int main_starterbundle = 2131166018;
			
			public const int main_timer = 2131166019;
			
			public const int main_top_bg = 2131166020;
			
			public const int main_username_bg = 2131166021;
			
			public const int main_weekly_bundle = 2131166022;
			
			public const int mappoua = 2131166023;
			
			public const int match_bg = 2131166024;
			
			public const int match_minute_bg = 2131166025;
			
			public const int matches_header_active_bg = 2131166026;
			
			public const int matches_header_bg = 2131166027;
			
			public const int matches_titlebar_bg = 2131166028;
			
			public const int matchHeaderLeft = 2131166029;
			
			public const int matchHeaderMid = 2131166030;
			
			public const int matchHeaderRight = 2131166031;
			
			public const int matchRowLeft = 2131166032;
			
			public const int matchRowRight = 2131166033;
			
			public const int material_cursor_drawable = 2131166034;
			
			public const int material_ic_calendar_black_24dp = 2131166035;
			
			public const int material_ic_clear_black_24dp = 2131166036;
			
			public const int material_ic_edit_black_24dp = 2131166037;
			
			public const int material_ic_keyboard_arrow_left_black_24dp = 2131166038;
			
			public const int material_ic_keyboard_arrow_next_black_24dp = 2131166039;
			
			public const int material_ic_keyboard_arrow_previous_black_24dp = 2131166040;
			
			public const int material_ic_keyboard_arrow_right_black_24dp = 2131166041;
			
			public const int material_ic_menu_arrow_down_black_24dp = 2131166042;
			
			public const int material_ic_menu_arrow_up_black_24dp = 2131166043;
			
			public const int mathces_bg = 2131166044;
			
			public const int medal_bronze = 2131166045;
			
			public const int medal_gold = 2131166046;
			
			public const int medal_silver = 2131166047;
			
			public const int megapack_bg = 2131166048;
			
			public const int megapack_icon = 2131166049;
			
			public const int menu01_bg = 2131166050;
			
			public const int menu02_bg = 2131166051;
			
			public const int menu03_bg = 2131166052;
			
			public const int menu04_bg = 2131166053;
			
			public const int menu05_bg = 2131166054;
			
			public const int menu_bg = 2131166055;
			
			public const int messenger_bubble_large_blue = 2131166056;
			
			public const int messenger_bubble_large_white = 2131166057;
			
			public const int messenger_bubble_small_blue = 2131166058;
			
			public const int messenger_bubble_small_white = 2131166059;
			
			public const int messenger_button_blue_bg_round = 2131166060;
			
			public const int messenger_button_blue_bg_selector = 2131166061;
			
			public const int messenger_button_send_round_shadow = 2131166062;
			
			public const int messenger_button_white_bg_round = 2131166063;
			
			public const int messenger_button_white_bg_selector = 2131166064;
			
			public const int Mexico = 2131166065;
			
			public const int mid_bar = 2131166066;
			
			public const int mission_bg = 2131166067;
			
			public const int mission_coin = 2131166068;
			
			public const int mission_diamond = 2131166069;
			
			public const int mission_icon = 2131166070;
			
			public const int mission_join_contest = 2131166071;
			
			public const int mission_lower_bg = 2131166072;
			
			public const int mission_score_goal = 2131166073;
			
			public const int mission_upper_bg = 2131166074;
			
			public const int mission_win_medal = 2131166075;
			
			public const int missionbarbg = 2131166076;
			
			public const int missionbg = 2131166077;
			
			public const int missionbottom = 2131166078;
			
			public const int missionbuttonbg = 2131166079;
			
			public const int missionclose = 2131166080;
			
			public const int missionheader = 2131166081;
			
			public const int missionheaderright = 2131166082;
			
			public const int missionheaderright_blue = 2131166083;
			
			public const int missionheaderright_green = 2131166084;
			
			public const int missionpack_bg = 2131166085;
			
			public const int missionpack_icon = 2131166086;
			
			public const int missions_bg = 2131166087;
			
			public const int Morocco = 2131166088;
			
			public const int mr_button_connected_dark = 2131166089;
			
			public const int mr_button_connected_light = 2131166090;
			
			public const int mr_button_connecting_dark = 2131166091;
			
			public const int mr_button_connecting_light = 2131166092;
			
			public const int mr_button_dark = 2131166093;
			
			public const int mr_button_dark_static = 2131166094;
			
			public const int mr_button_light = 2131166095;
			
			public const int mr_button_light_static = 2131166096;
			
			public const int mr_cast_checkbox = 2131166097;
			
			public const int mr_cast_group_seekbar_track = 2131166098;
			
			public const int mr_cast_mute_button = 2131166099;
			
			public const int mr_cast_route_seekbar_track = 2131166100;
			
			public const int mr_cast_stop = 2131166101;
			
			public const int mr_cast_thumb = 2131166102;
			
			public const int mr_dialog_close_dark = 2131166103;
			
			public const int mr_dialog_close_light = 2131166104;
			
			public const int mr_dialog_material_background_dark = 2131166105;
			
			public const int mr_dialog_material_background_light = 2131166106;
			
			public const int mr_group_collapse = 2131166107;
			
			public const int mr_group_expand = 2131166108;
			
			public const int mr_media_pause_dark = 2131166109;
			
			public const int mr_media_pause_light = 2131166110;
			
			public const int mr_media_play_dark = 2131166111;
			
			public const int mr_media_play_light = 2131166112;
			
			public const int mr_media_stop_dark = 2131166113;
			
			public const int mr_media_stop_light = 2131166114;
			
			public const int mr_vol_type_audiotrack_dark = 2131166115;
			
			public const int mr_vol_type_audiotrack_light = 2131166116;
			
			public const int mtrl_dialog_background = 2131166117;
			
			public const int mtrl_dropdown_arrow = 2131166118;
			
			public const int mtrl_ic_arrow_drop_down = 2131166119;
			
			public const int mtrl_ic_arrow_drop_up = 2131166120;
			
			public const int mtrl_ic_cancel = 2131166121;
			
			public const int mtrl_ic_error = 2131166122;
			
			public const int mtrl_navigation_bar_item_background = 2131166123;
			
			public const int mtrl_popupmenu_background = 2131166124;
			
			public const int mtrl_popupmenu_background_dark = 2131166125;
			
			public const int mtrl_tabs_default_indicator = 2131166126;
			
			public const int my_league = 2131166127;
			
			public const int myPlaceHolder1 = 2131166128;
			
			public const int myPlaceHolder2 = 2131166129;
			
			public const int myPlaceHolder3 = 2131166130;
			
			public const int myPlaceHolder4 = 2131166131;
			
			public const int navigation_empty_icon = 2131166132;
			
			public const int Netherlands = 2131166133;
			
			public const int new_arrow = 2131166134;
			
			public const int new_popup_bottom_bg = 2131166135;
			
			public const int news_base = 2131166136;
			
			public const int news_bg = 2131166137;
			
			public const int news_icon_share = 2131166138;
			
			public const int news_tab_share = 2131166139;
			
			public const int news_tab_time = 2131166140;
			
			public const int Next = 2131166141;
			
			public const int next_button = 2131166142;
			
			public const int nexticon = 2131166143;
			
			public const int nft_banner_button_effect = 2131166144;
			
			public const int nft_banner_button_green = 2131166145;
			
			public const int nft_banner_card = 2131166146;
			
			public const int nft_banner_card_glow = 2131166147;
			
			public const int nft_banner_limited = 2131166148;
			
			public const int nft_banner_mission = 2131166149;
			
			public const int nft_banner_receiptbutton = 2131166150;
			
			public const int nft_banner_receiptbutton_active = 2131166151;
			
			public const int nft_banner_sparkle = 2131166152;
			
			public const int nft_counter = 2131166153;
			
			public const int nft_eth = 2131166154;
			
			public const int nft_green_btn = 2131166155;
			
			public const int nft_ibra_card = 2131166156;
			
			public const int nft_image_background = 2131166157;
			
			public const int nft_market = 2131166158;
			
			public const int nft_price_gradient = 2131166159;
			
			public const int nft_progress_bar_bg = 2131166160;
			
			public const int nft_serial = 2131166161;
			
			public const int nft_shape = 2131166162;
			
			public const int nft_shape_dark = 2131166163;
			
			public const int nophoto = 2131166164;
			
			public const int Norway = 2131166165;
			
			public const int notification = 2131166166;
			
			public const int notification_action_background = 2131166167;
			
			public const int notification_bell = 2131166168;
			
			public const int notification_bg = 2131166169;
			
			public const int notification_bg_low = 2131166170;
			
			public const int notification_bg_low_normal = 2131166171;
			
			public const int notification_bg_low_pressed = 2131166172;
			
			public const int notification_bg_normal = 2131166173;
			
			public const int notification_bg_normal_pressed = 2131166174;
			
			public const int notification_blue_icon_1 = 2131166175;
			
			public const int notification_blue_icon_10 = 2131166176;
			
			public const int notification_blue_icon_12 = 2131166177;
			
			public const int notification_blue_icon_14 = 2131166178;
			
			public const int notification_blue_icon_15 = 2131166179;
			
			public const int notification_blue_icon_16 = 2131166180;
			
			public const int notification_blue_icon_18 = 2131166181;
			
			public const int notification_blue_icon_19 = 2131166182;
			
			public const int notification_blue_icon_20 = 2131166183;
			
			public const int notification_blue_icon_4 = 2131166184;
			
			public const int notification_blue_icon_5 = 2131166185;
			
			public const int notification_blue_icon_7 = 2131166186;
			
			public const int notification_blue_icon_8 = 2131166187;
			
			public const int notification_blue_icon_9 = 2131166188;
			
			public const int notification_disabled_icon = 2131166189;
			
			public const int notification_icon = 2131166190;
			
			public const int notification_icon_1 = 2131166191;
			
			public const int notification_icon_10 = 2131166192;
			
			public const int notification_icon_12 = 2131166193;
			
			public const int notification_icon_15 = 2131166194;
			
			public const int notification_icon_18 = 2131166195;
			
			public const int notification_icon_19 = 2131166196;
			
			public const int notification_icon_20 = 2131166197;
			
			public const int notification_icon_4 = 2131166198;
			
			public const int notification_icon_5 = 2131166199;
			
			public const int notification_icon_7 = 2131166200;
			
			public const int notification_icon_8 = 2131166201;
			
			public const int notification_icon_9 = 2131166202;
			
			public const int notification_icon_background = 2131166203;
			
			public const int notification_template_icon_bg = 2131166204;
			
			public const int notification_template_icon_low_bg = 2131166205;
			
			public const int notification_tile_bg = 2131166206;
			
			public const int notificationContest = 2131166207;
			
			public const int notificationInventory = 2131166208;
			
			public const int notify_panel_notification_icon_bg = 2131166209;
			
			public const int ntf_banner_entry_bg = 2131166210;
			
			public const int Oceania = 2131166211;
			
			public const int offer_header_1 = 2131166212;
			
			public const int offer_header_2 = 2131166213;
			
			public const int offer_header_3 = 2131166214;
			
			public const int offers_bg = 2131166215;
			
			public const int openCardBG = 2131166216;
			
			public const int openingPackCardFrame = 2131166217;
			
			public const int openingPackShadow = 2131166218;
			
			public const int openinPackBg = 2131166219;
			
			public const int pack_bottom_bar_bg = 2131166220;
			
			public const int pack_countdown_bg = 2131166221;
			
			public const int pack_icon_timer = 2131166222;
			
			public const int pack_info_bg = 2131166223;
			
			public const int pack_info_card_gen = 2131166224;
			
			public const int pack_info_card_legend = 2131166225;
			
			public const int pack_info_card_rare = 2131166226;
			
			public const int pack_info_card_top = 2131166227;
			
			public const int pack_info_contain_bg1 = 2131166228;
			
			public const int pack_info_contain_bg2 = 2131166229;
			
			public const int pack_info_contain_bg3 = 2131166230;
			
			public const int pack_info_msg_bg = 2131166231;
			
			public const int pack_timer_left_bg = 2131166232;
			
			public const int pack_timer_right_bg = 2131166233;
			
			public const int packBG = 2131166234;
			
			public const int packInfoContainsBg = 2131166235;
			
			public const int packInfoDetailBack = 2131166236;
			
			public const int packInfoLeft = 2131166237;
			
			public const int packInfoTop = 2131166238;
			
			public const int password_entry_left_bg = 2131166239;
			
			public const int person = 2131166240;
			
			public const int person_blue_progbar_bg = 2131166241;
			
			public const int person_new_bg = 2131166242;
			
			public const int person_outer_glow = 2131166243;
			
			public const int person_progbar_green_bg = 2131166244;
			
			public const int person_top_info = 2131166245;
			
			public const int person_upgrade_bar_bg = 2131166246;
			
			public const int person_upgrade_bar_upgradable_bg = 2131166247;
			
			public const int Peru = 2131166248;
			
			public const int placeholder1Booster = 2131166249;
			
			public const int placeholder1Coach = 2131166250;
			
			public const int placeholder1LeagueBronze = 2131166251;
			
			public const int placeholder1LeagueGold = 2131166252;
			
			public const int placeholder1LeagueSilver = 2131166253;
			
			public const int placeholder1Player = 2131166254;
			
			public const int placeholder2Booster = 2131166255;
			
			public const int placeholder2Coach = 2131166256;
			
			public const int placeholder2LeagueBronze = 2131166257;
			
			public const int placeholder2LeagueGold = 2131166258;
			
			public const int placeholder2LeagueSilver = 2131166259;
			
			public const int placeholder2Player = 2131166260;
			
			public const int plains = 2131166261;
			
			public const int player_avg_bg = 2131166262;
			
			public const int player_card_bg_1 = 2131166263;
			
			public const int player_glow = 2131166264;
			
			public const int player_icon = 2131166265;
			
			public const int player_info_button_gray = 2131166266;
			
			public const int player_info_flag_outer = 2131166267;
			
			public const int player_info_header = 2131166268;
			
			public const int player_info_text1 = 2131166269;
			
			public const int player_info_text2 = 2131166270;
			
			public const int player_info_text2b = 2131166271;
			
			public const int player_info_text3 = 2131166272;
			
			public const int player_level_back_bg = 2131166273;
			
			public const int player_level_bg = 2131166274;
			
			public const int player_profile_upper_bg = 2131166275;
			
			public const int player_upgrade_outer_glow_bg = 2131166276;
			
			public const int player_upgrade_top_Bg = 2131166277;
			
			public const int playercardBall_icon = 2131166278;
			
			public const int playercardBG = 2131166279;
			
			public const int playercardBG_Bottom = 2131166280;
			
			public const int plus = 2131166281;
			
			public const int pointer_arrow_tiers = 2131166282;
			
			public const int Poland = 2131166283;
			
			public const int popup_bg = 2131166284;
			
			public const int popup_bottom_bg = 2131166285;
			
			public const int popup_titlebar_bg = 2131166286;
			
			public const int popup_titlebar_close_bg = 2131166287;
			
			public const int Portugal = 2131166288;
			
			public const int preference_list_divider_material = 2131166289;
			
			public const int preloader = 2131166290;
			
			public const int Prev = 2131166291;
			
			public const int previous_button = 2131166292;
			
			public const int pro_amblem = 2131166293;
			
			public const int pro_logo = 2131166294;
			
			public const int progbar_black_bg = 2131166295;
			
			public const int progbar_black_left_bg = 2131166296;
			
			public const int progbar_black_rect_bg = 2131166297;
			
			public const int progbar_black_right_bg = 2131166298;
			
			public const int progbar_blue_bg = 2131166299;
			
			public const int progbar_blue_left_bg = 2131166300;
			
			public const int progbar_blue_rect_bg = 2131166301;
			
			public const int progbar_blue_right_bg = 2131166302;
			
			public const int progbar_container_bg = 2131166303;
			
			public const int progbar_container_left_bg = 2131166304;
			
			public const int progbar_container_right_bg = 2131166305;
			
			public const int progress_bg_left = 2131166306;
			
			public const int progress_bg_right = 2131166307;
			
			public const int progressbar = 2131166308;
			
			public const int progressbaractive = 2131166309;
			
			public const int progressBG = 2131166310;
			
			public const int progressBgSquaresDown = 2131166311;
			
			public const int progressBgSquaresUp = 2131166312;
			
			public const int progression_bg = 2131166313;
			
			public const int progressWheel = 2131166314;
			
			public const int purple_button = 2131166315;
			
			public const int rare_gp_bg = 2131166316;
			
			public const int rare_person_bg = 2131166317;
			
			public const int rare_person_level_bg = 2131166318;
			
			public const int rare_person_level_rounded_bg = 2131166319;
			
			public const int rare_person_position_bg = 2131166320;
			
			public const int rarity_bg = 2131166321;
			
			public const int rarity_button = 2131166322;
			
			public const int rarity_funnel = 2131166323;
			
			public const int Rectangle = 2131166324;
			
			public const int refresh_icon = 2131166325;
			
			public const int register_app_logo = 2131166326;
			
			public const int register_bg = 2131166327;
			
			public const int remove_button_bg = 2131166328;
			
			public const int replay_icon = 2131166329;
			
			public const int rescuepack_bg = 2131166330;
			
			public const int rescuepack_icon = 2131166331;
			
			public const int reward_packs = 2131166332;
			
			public const int right_loading_light = 2131166333;
			
			public const int rivalAreaBG = 2131166334;
			
			public const int rivalGoesFirst = 2131166335;
			
			public const int rivalWins = 2131166336;
			
			public const int Romania = 2131166337;
			
			public const int rookie_amblem = 2131166338;
			
			public const int rookie_logo = 2131166339;
			
			public const int Russia = 2131166340;
			
			public const int Saudi_Arabia = 2131166341;
			
			public const int scheduled_plains = 2131166342;
			
			public const int Scotland = 2131166343;
			
			public const int search_bar_bg = 2131166344;
			
			public const int search_bg = 2131166345;
			
			public const int searchBG = 2131166346;
			
			public const int searchIconBase = 2131166347;
			
			public const int searchLeft = 2131166348;
			
			public const int searchLogo = 2131166349;
			
			public const int searchRight = 2131166350;
			
			public const int searchTextBase = 2131166351;
			
			public const int selected_card_glow = 2131166352;
			
			public const int selectedCard_backgr = 2131166353;
			
			public const int selectedCard_glow = 2131166354;
			
			public const int separator_bg = 2131166355;
			
			public const int Serbia = 2131166356;
			
			public const int settings_bg = 2131166357;
			
			public const int settings_button_blue = 2131166358;
			
			public const int settings_button_gray = 2131166359;
			
			public const int settings_button_green = 2131166360;
			
			public const int settings_button_green2 = 2131166361;
			
			public const int settings_button_red = 2131166362;
			
			public const int settings_button_red2 = 2131166363;
			
			public const int settings_googleplay = 2131166364;
			
			public const int shop_banner_bg = 2131166365;
			
			public const int shop_button = 2131166366;
			
			public const int shopitem_price_bg = 2131166367;
			
			public const int shopitem_quantity_bg = 2131166368;
			
			public const int shopitem_quantity_rounded_bg = 2131166369;
			
			public const int showBG = 2131166370;
			
			public const int silver_amblem = 2131166371;
			
			public const int silver_cup = 2131166372;
			
			public const int silver_logo = 2131166373;
			
			public const int sortByBG = 2131166374;
			
			public const int sortingLeft = 2131166375;
			
			public const int sortingRight = 2131166376;
			
			public const int South_America = 2131166377;
			
			public const int Spain = 2131166378;
			
			public const int special_offer_bg = 2131166379;
			
			public const int special_offer_frame = 2131166380;
			
			public const int special_offers_best_value_bg = 2131166381;
			
			public const int special_offers_bg = 2131166382;
			
			public const int special_offers_glow = 2131166383;
			
			public const int special_offers_header = 2131166384;
			
			public const int splash_app_logo = 2131166385;
			
			public const int splash_ball = 2131166386;
			
			public const int splash_bg = 2131166387;
			
			public const int splash_left_light = 2131166388;
			
			public const int splash_logo = 2131166389;
			
			public const int splash_percentage_bg = 2131166390;
			
			public const int splash_progress = 2131166391;
			
			public const int splash_progress_bar_bg = 2131166392;
			
			public const int splash_right_light = 2131166393;
			
			public const int stadium = 2131166394;
			
			public const int start_training_button = 2131166395;
			
			public const int starter_pack = 2131166396;
			
			public const int starterpack_bg = 2131166397;
			
			public const int starterpack_icon = 2131166398;
			
			public const int startsin_icon = 2131166399;
			
			public const int startup_bg = 2131166400;
			
			public const int startup_bg_fa = 2131166401;
			
			public const int statebg = 2131166402;
			
			public const int steadypack_bg = 2131166403;
			
			public const int steadypack_icon = 2131166404;
			
			public const int striker_amblem = 2131166405;
			
			public const int striker_logo = 2131166406;
			
			public const int superpack_bg = 2131166407;
			
			public const int superpack_icon = 2131166408;
			
			public const int Sweden = 2131166409;
			
			public const int Switzerland = 2131166410;
			
			public const int tab_active_bg = 2131166411;
			
			public const int tab_bg = 2131166412;
			
			public const int tabLeft = 2131166413;
			
			public const int tabLeftest = 2131166414;
			
			public const int tabRight = 2131166415;
			
			public const int tabRightest = 2131166416;
			
			public const int tabsBase = 2131166417;
			
			public const int tengoal_pack = 2131166418;
			
			public const int test_custom_background = 2131166420;
			
			public const int testPack = 2131166421;
			
			public const int textProgressBase = 2131166422;
			
			public const int Thailand = 2131166423;
			
			public const int tick = 2131166424;
			
			public const int timerBack = 2131166425;
			
			public const int timerMid1 = 2131166426;
			
			public const int timerMid2 = 2131166427;
			
			public const int timerUp = 2131166428;
			
			public const int title = 2131166429;
			
			public const int tooltip_bg = 2131166430;
			
			public const int tooltip_frame_dark = 2131166431;
			
			public const int tooltip_frame_light = 2131166432;
			
			public const int top3_leaderboard_bg_active = 2131166433;
			
			public const int top3_leaderboard_bg_deactive = 2131166434;
			
			public const int top_gp_bg = 2131166435;
			
			public const int top_person_bg = 2131166436;
			
			public const int top_person_level_bg = 2131166437;
			
			public const int top_person_level_rounded_bg = 2131166438;
			
			public const int top_person_position_bg = 2131166439;
			
			public const int topHeaderMid = 2131166440;
			
			public const int topHeaderRight = 2131166441;
			
			public const int toppack_bg = 2131166442;
			
			public const int toppack_icon = 2131166443;
			
			public const int training_button_bg = 2131166444;
			
			public const int training_lost_logo = 2131166445;
			
			public const int training_popup_header = 2131166446;
			
			public const int training_won_logo = 2131166447;
			
			public const int ttikkoui = 2131166448;
			
			public const int Tunisia = 2131166449;
			
			public const int Turkey = 2131166450;
			
			public const int uefa = 2131166451;
			
			public const int Ukraine = 2131166452;
			
			public const int ultrapack_bg = 2131166453;
			
			public const int Up = 2131166454;
			
			public const int upgrade_button = 2131166455;
			
			public const int upgrade_button_bg = 2131166456;
			
			public const int upgrade_header_bg = 2131166457;
			
			public const int upgrade_header_icon = 2131166458;
			
			public const int upgrade_player_inner_glow_bg = 2131166459;
			
			public const int upgrade_top_bg = 2131166460;
			
			public const int upgradeBase = 2131166461;
			
			public const int USA = 2131166462;
			
			public const int user_image_bg = 2131166463;
			
			public const int user_profile_bg = 2131166464;
			
			public const int user_profile_footer1_bg = 2131166465;
			
			public const int user_profile_footer2_bg = 2131166466;
			
			public const int user_profile_footer3_bg = 2131166467;
			
			public const int user_profile_footer4_bg = 2131166468;
			
			public const int user_profile_header_left_bg = 2131166469;
			
			public const int user_profile_header_right_bg = 2131166470;
			
			public const int user_profile_stat1_bg = 2131166471;
			
			public const int user_profile_stat2_bg = 2131166472;
			
			public const int user_profile_stat3_bg = 2131166473;
			
			public const int user_profile_stat4_bg = 2131166474;
			
			public const int user_profile_top_bg = 2131166475;
			
			public const int userImage = 2131166476;
			
			public const int userprofile_circle = 2131166477;
			
			public const int Venezuela = 2131166478;
			
			public const int Vietnam = 2131166479;
			
			public const int virtualMiddleBg = 2131166480;
			
			public const int virtualWonBg = 2131166481;
			
			public const int virtualWonLeftCorner = 2131166482;
			
			public const int virtualWonRightCorner = 2131166483;
			
			public const int watermark = 2131166484;
			
			public const int winnigs_bg = 2131166485;
			
			public const int winnings_cup = 2131166486;
			
			public const int winsBase1 = 2131166487;
			
			public const int winsBase2 = 2131166488;
			
			public const int winsBG = 2131166489;
			
			public const int world = 2131166490;
			
			public const int youGoFirst = 2131166491;
			
			public const int youWin = 2131166492;
		}
	}
}
#pragma warning restore 1591
