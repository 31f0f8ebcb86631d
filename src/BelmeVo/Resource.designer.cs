#pragma warning disable 1591

namespace BelmeVo {
	
	
   [System.CodeDom.Compiler.GeneratedCodeAttribute("Novell.MonoDroid.Build.Tasks", "1.0.0.0")]
	public class Resource {
		
		public static void UpdateIdValues() {
		}
		
		public class Attribute {
			public const int centered = 2130771972;
			
			public const int clipPadding = 2130771980;
			
			public const int fillColor = 2130771973;
			
			public const int footerColor = 2130771981;
			
			public const int footerIndicatorHeight = 2130771984;
			
			public const int footerIndicatorStyle = 2130771983;
			
			public const int footerIndicatorUnderlinePadding = 2130771985;
			
			public const int footerLineHeight = 2130771982;
			
			public const int footerPadding = 2130771986;
			
			public const int orientation = 2130771975;
			
			public const int pageColor = 2130771974;
			
			public const int radius = 2130771976;
			
			public const int selectedBold = 2130771988;
			
			public const int selectedColor = 2130771987;
			
			public const int snap = 2130771977;
			
			public const int strokeColor = 2130771978;
			
			public const int strokeWidth = 2130771979;
			
			public const int textColor = 2130771989;
			
			public const int textSize = 2130771990;
			
			public const int titlePadding = 2130771991;
			
			public const int topPadding = 2130771992;
			
			public const int vpiCirclePageIndicatorStyle = 2130771968;
			
			public const int vpiTabPageIndicatorStyle = 2130771970;
			
			public const int vpiTabTextStyle = 2130771971;
			
			public const int vpiTitlePageIndicatorStyle = 2130771969;
			
			private Attribute() {
			}
		}
		
		public class Boolean {
			
			public const int default_circle_indicator_centered = 2131230720;
			
			public const int default_circle_indicator_snap = 2131230721;
			
			public const int default_title_indicator_selected_bold = 2131230722;
			
			private Boolean() {
			}
		}
		
		public class Color {
			
			public const int aqua = 2130968592;
			
			public const int black = 2130968579;
			
			public const int blue = 2130968578;
			
			public const int darkblue = 2130968584;
			
			public const int darkgray = 2130968583;
			
			public const int default_circle_indicator_fill_color = 2130968740;
			
			public const int default_circle_indicator_page_color = 2130968741;
			
			public const int default_circle_indicator_stroke_color = 2130968742;
			
			public const int default_title_indicator_footer_color = 2130968743;
			
			public const int default_title_indicator_selected_color = 2130968744;
			
			public const int default_title_indicator_text_color = 2130968745;
			
			public const int fuchsia = 2130968587;
			
			public const int gray = 2130968582;
			
			public const int green = 2130968577;
			
			public const int lightblue = 2130968670;
			
			public const int lightgray = 2130968581;
			
			public const int lime = 2130968593;
			
			public const int maroon = 2130968591;
			
			public const int metroblue = 2130968596;
			
			public const int metropale = 2130968585;
			
			public const int olive = 2130968589;
			
			public const int purple = 2130968590;
			
			public const int red = 2130968576;
			
			public const int silver = 2130968588;
			
			public const int teal = 2130968594;
			
			public const int vpi__background_holo_dark = 2130968732;
			
			public const int vpi__background_holo_light = 2130968733;
			
			public const int vpi__bright_foreground_disabled_holo_dark = 2130968736;
			
			public const int vpi__bright_foreground_disabled_holo_light = 2130968737;
			
			public const int vpi__bright_foreground_holo_dark = 2130968734;
			
			public const int vpi__bright_foreground_holo_light = 2130968735;
			
			public const int vpi__bright_foreground_inverse_holo_dark = 2130968738;
			
			public const int vpi__bright_foreground_inverse_holo_light = 2130968739;
			
			public const int vpi__dark_theme = 2130968746;
			
			public const int vpi__light_theme = 2130968747;
			
			public const int white = 2130968580;
			
			public const int yellow = 2130968586;
			
			public const int AliceBlue = 2130968639;
			
			public const int AntiqueWhite = 2130968629;
			
			public const int Aqua = 2130968717;
			
			public const int Aquamarine = 2130968690;
			
			public const int Azure = 2130968637;
			
			public const int Beige = 2130968634;
			
			public const int Bisque = 2130968608;
			
			public const int Black = 2130968731;
			
			public const int BlanchedAlmond = 2130968606;
			
			public const int Blue = 2130968728;
			
			public const int BlueViolet = 2130968684;
			
			public const int Brown = 2130968672;
			
			public const int BurlyWood = 2130968647;
			
			public const int CadetBlue = 2130968701;
			
			public const int Chartreuse = 2130968691;
			
			public const int Chocolate = 2130968656;
			
			public const int Coral = 2130968618;
			
			public const int CornflowerBlue = 2130968700;
			
			public const int Cornsilk = 2130968602;
			
			public const int Crimson = 2130968650;
			
			public const int Cyan = 2130968718;
			
			public const int DarkCyan = 2130968724;
			
			public const int DarkGoldenrod = 2130968664;
			
			public const int DarkGray = 2130968671;
			
			public const int DarkGreen = 2130968727;
			
			public const int DarkKhaki = 2130968661;
			
			public const int DarkMagenta = 2130968682;
			
			public const int DarkOliveGreen = 2130968702;
			
			public const int DarkOrange = 2130968617;
			
			public const int DarkOrchid = 2130968675;
			
			public const int DarkRed = 2130968683;
			
			public const int DarkSalmon = 2130968644;
			
			public const int DarkSeaGreen = 2130968680;
			
			public const int DarkSlateBlue = 2130968705;
			
			public const int DarkSlateGray = 2130968711;
			
			public const int DarkTurquoise = 2130968722;
			
			public const int DarkViolet = 2130968677;
			
			public const int DeepPink = 2130968622;
			
			public const int DeepSkyBlue = 2130968723;
			
			public const int DimGray = 2130968698;
			
			public const int DodgerBlue = 2130968715;
			
			public const int FireBrick = 2130968665;
			
			public const int FloralWhite = 2130968600;
			
			public const int ForestGreen = 2130968713;
			
			public const int Fuchsia = 2130968623;
			
			public const int Gainsboro = 2130968649;
			
			public const int GhostWhite = 2130968631;
			
			public const int Gold = 2130968612;
			
			public const int Goldenrod = 2130968652;
			
			public const int Green = 2130968726;
			
			public const int GreenYellow = 2130968669;
			
			public const int Honeydew = 2130968638;
			
			public const int HotPink = 2130968619;
			
			public const int IndianRed = 2130968658;
			
			public const int Indigo = 2130968703;
			
			public const int Ivory = 2130968595;
			
			public const int Khaki = 2130968640;
			
			public const int Lavender = 2130968645;
			
			public const int LavenderBlush = 2130968604;
			
			public const int LawnGreen = 2130968692;
			
			public const int LemonChiffon = 2130968601;
			
			public const int LightCoral = 2130968641;
			
			public const int LightCyan = 2130968646;
			
			public const int LightGoldenrodYellow = 2130968627;
			
			public const int LightGreen = 2130968679;
			
			public const int LightPink = 2130968614;
			
			public const int LightSalmon = 2130968616;
			
			public const int LightSeaGreen = 2130968714;
			
			public const int LightSkyBlue = 2130968685;
			
			public const int LightSlateGray = 2130968694;
			
			public const int LightSteelBlue = 2130968667;
			
			public const int LightYellow = 2130968597;
			
			public const int Lime = 2130968720;
			
			public const int LimeGreen = 2130968710;
			
			public const int Linen = 2130968628;
			
			public const int Magenta = 2130968624;
			
			public const int Maroon = 2130968689;
			
			public const int MediumAquamarine = 2130968699;
			
			public const int MediumBlue = 2130968729;
			
			public const int MediumOrchid = 2130968663;
			
			public const int MediumPurple = 2130968678;
			
			public const int MediumSeaGreen = 2130968709;
			
			public const int MediumSlateBlue = 2130968693;
			
			public const int MediumSpringGreen = 2130968721;
			
			public const int MediumTurquoise = 2130968704;
			
			public const int MediumVioletRed = 2130968659;
			
			public const int MidnightBlue = 2130968716;
			
			public const int MintCream = 2130968632;
			
			public const int MistyRose = 2130968607;
			
			public const int Moccasin = 2130968609;
			
			public const int NavajoWhite = 2130968610;
			
			public const int Navy = 2130968730;
			
			public const int OldLace = 2130968626;
			
			public const int Olive = 2130968687;
			
			public const int OliveDrab = 2130968696;
			
			public const int Orange = 2130968615;
			
			public const int OrangeRed = 2130968621;
			
			public const int Orchid = 2130968653;
			
			public const int PaleGoldenrod = 2130968642;
			
			public const int PaleGreen = 2130968676;
			
			public const int PaleTurquoise = 2130968668;
			
			public const int PaleVioletRed = 2130968651;
			
			public const int PapayaWhip = 2130968605;
			
			public const int PeachPuff = 2130968611;
			
			public const int Peru = 2130968657;
			
			public const int Pink = 2130968613;
			
			public const int Plum = 2130968648;
			
			public const int PowderBlue = 2130968666;
			
			public const int Purple = 2130968688;
			
			public const int Red = 2130968625;
			
			public const int RosyBrown = 2130968662;
			
			public const int RoyalBlue = 2130968707;
			
			public const int SaddleBrown = 2130968681;
			
			public const int Salmon = 2130968630;
			
			public const int SandyBrown = 2130968636;
			
			public const int SeaGreen = 2130968712;
			
			public const int Seashell = 2130968603;
			
			public const int Sienna = 2130968673;
			
			public const int Silver = 2130968660;
			
			public const int SkyBlue = 2130968686;
			
			public const int SlateBlue = 2130968697;
			
			public const int SlateGray = 2130968695;
			
			public const int Snow = 2130968599;
			
			public const int SpringGreen = 2130968719;
			
			public const int SteelBlue = 2130968706;
			
			public const int Tan = 2130968655;
			
			public const int Teal = 2130968725;
			
			public const int Thistle = 2130968654;
			
			public const int Tomato = 2130968620;
			
			public const int Turquoise = 2130968708;
			
			public const int Violet = 2130968643;
			
			public const int Wheat = 2130968635;
			
			public const int WhiteSmoke = 2130968633;
			
			public const int Yellow = 2130968598;
			
			public const int YellowGreen = 2130968674;
			
			private Color() {
			}
		}
		
		public class Dimension {
			
			public const int default_circle_indicator_radius = 2131361792;
			
			public const int default_circle_indicator_stroke_width = 2131361793;
			
			public const int default_title_indicator_clip_padding = 2131361794;
			
			public const int default_title_indicator_footer_indicator_height = 2131361796;
			
			public const int default_title_indicator_footer_indicator_underline_padding = 2131361797;
			
			public const int default_title_indicator_footer_line_height = 2131361795;
			
			public const int default_title_indicator_footer_padding = 2131361798;
			
			public const int default_title_indicator_text_size = 2131361799;
			
			public const int default_title_indicator_title_padding = 2131361800;
			
			public const int default_title_indicator_top_padding = 2131361801;
			
			private Dimension() {
			}
		}
		
		public class Drawable {
			
			public const int arrow = 2130837504;
			
			public const int background = 2130837505;
			
			public const int button_selector = 2130837506;
			
			public const int cancel_button = 2130837507;
			
			public const int content_long = 2130837508;
			
			public const int content_settings = 2130837509;
			
			public const int content_wo_arrow = 2130837510;
			
			public const int custom_tab_indicator = 2130837511;
			
			public const int custom_tab_indicator_focused = 2130837512;
			
			public const int custom_tab_indicator_selected = 2130837513;
			
			public const int custom_tab_indicator_selected_focused = 2130837514;
			
			public const int custom_tab_indicator_selected_pressed = 2130837515;
			
			public const int custom_tab_indicator_unselected = 2130837516;
			
			public const int custom_tab_indicator_unselected_focused = 2130837517;
			
			public const int custom_tab_indicator_unselected_pressed = 2130837518;
			
			public const int dialoguebox = 2130837519;
			
			public const int ic_menu_camera = 2130837520;
			
			public const int ic_menu_clear_playlist = 2130837521;
			
			public const int ic_menu_download = 2130837522;
			
			public const int ic_menu_goto = 2130837523;
			
			public const int ic_menu_help = 2130837524;
			
			public const int ic_menu_home = 2130837525;
			
			public const int ic_menu_info_details = 2130837526;
			
			public const int ic_menu_more = 2130837527;
			
			public const int ic_menu_play_clip = 2130837528;
			
			public const int ic_menu_refresh = 2130837529;
			
			public const int ic_menu_set_as = 2130837530;
			
			public const int ic_menu_share = 2130837531;
			
			public const int launcherIcon = 2130837532;
			
			public const int li_blue_arrow = 2130837533;
			
			public const int li_selection_w_arrow = 2130837534;
			
			public const int li_selection_wo_arrow = 2130837535;
			
			public const int li_settings_options = 2130837536;
			
			public const int list_view_background = 2130837537;
			
			public const int lower_bar = 2130837538;
			
			public const int main_content = 2130837539;
			
			public const int main_content_wv = 2130837540;
			
			public const int marinecorpslogo = 2130837541;
			
			public const int marines_ega = 2130837542;
			
			public const int mc_splash = 2130837543;
			
			public const int sysafen_logo = 2130837544;
			
			public const int menu_icon_settings = 2130837545;
			
			public const int mss_logo = 2130837546;
			
			public const int navbar_bkg = 2130837547;
			
			public const int navbar_left_down = 2130837548;
			
			public const int navbar_left_up = 2130837549;
			
			public const int navbar_right_down = 2130837550;
			
			public const int navbar_right_up = 2130837551;
			
			public const int new_background = 2130837552;
			
			public const int page_address = 2130837553;
			
			public const int page_amb_bio = 2130837554;
			
			public const int page_announcements = 2130837555;
			
			public const int page_awards = 2130837556;
			
			public const int page_back = 2130837557;
			
			public const int page_consulate_list = 2130837558;
			
			public const int page_conversations = 2130837559;
			
			public const int page_events = 2130837560;
			
			public const int page_facebook = 2130837561;
			
			public const int page_featured = 2130837562;
			
			public const int page_menu = 2130837563;
			
			public const int page_news_embassy = 2130837564;
			
			public const int page_news_regional = 2130837565;
			
			public const int page_news_washington = 2130837566;
			
			public const int page_photos = 2130837567;
			
			public const int page_press_release = 2130837568;
			
			public const int page_settings = 2130837569;
			
			public const int page_twitter = 2130837570;
			
			public const int page_videos = 2130837571;
			
			public const int settings = 2130837572;
			
			public const int star = 2130837573;
			
			public const int star_hover = 2130837574;
			
			public const int star_selector = 2130837575;
			
			public const int star_unselected = 2130837576;
			
			public const int swipe_icon = 2130837577;
			
			public const int titlebar = 2130837578;
			
			public const int video_icon = 2130837579;
			
			public const int vpi__tab_indicator = 2130837580;
			
			public const int vpi__tab_selected_focused_holo = 2130837581;
			
			public const int vpi__tab_selected_holo = 2130837582;
			
			public const int vpi__tab_selected_pressed_holo = 2130837583;
			
			public const int vpi__tab_unselected_focused_holo = 2130837584;
			
			public const int vpi__tab_unselected_holo = 2130837585;
			
			public const int vpi__tab_unselected_pressed_holo = 2130837586;
			
			public const int welcome = 2130837587;
			
			public const int welcome_button = 2130837588;
			
			public const int welcome_button_pressed = 2130837589;
			
			public const int about = 2130837590;
			
			public const int AboutIconSmall = 2130837591;
			
			public const int address = 2130837592;
			
			public const int amb_bio = 2130837593;
			
			public const int announcements = 2130837594;
			
			public const int awards = 2130837595;
			
			public const int back = 2130837596;
			
			public const int btn_plus_fav = 2130837597;
			
			public const int consulate_list = 2130837598;
			
			public const int conversations = 2130837599;
			
			public const int empty_photo_thumb_11265 = 2130837600;
			
			public const int events = 2130837601;
			
			public const int facebook = 2130837602;
			
			public const int featured = 2130837603;
			
			public const int folder = 2130837604;
			
			public const int home = 2130837605;
			
			public const int HomeIconSmall = 2130837606;
			
			public const int ic_btn_minus_fav = 2130837607;
			
			public const int ic_menu_back = 2130837608;
			
			public const int ic_menu_comment = 2130837609;
			
			public const int ic_menu_compass = 2130837610;
			
			public const int ic_menu_favorite = 2130837611;
			
			public const int ic_menu_forward = 2130837612;
			
			public const int ic_menu_tts = 2130837613;
			
			public const int menu = 2130837614;
			
			public const int news_embassy = 2130837615;
			
			public const int news_regional = 2130837616;
			
			public const int news_washington = 2130837617;
			
			public const int PagesIconSmall = 2130837618;
			
			public const int photos = 2130837619;
			
			public const int photothumb_bg = 2130837620;
			
			public const int Placeholder = 2130837621;
			
			public const int press_release = 2130837622;
			
			public const int StarOn = 2130837623;
			
			public const int twitter = 2130837624;
			
			public const int videos = 2130837625;
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			public const int body_row = 2131165214;
			
			public const int body_table = 2131165213;
			
			public const int btn_about = 2131165257;
			
			public const int btn_download_all = 2131165259;
			
			public const int btn_select_country = 2131165254;
			
			public const int btn_select_language = 2131165255;
			
			public const int corpsText = 2131165264;
			
			public const int descriptionText = 2131165246;
			
			public const int donateButton = 2131165271;
			
			public const int favoriteButton = 2131165250;
			
			public const int firstText = 2131165265;
			
			public const int flickr_page_title = 2131165227;
			
			public const int flickr_title_row = 2131165225;
			
			public const int flickrfavoriteButton = 2131165228;
			
			public const int flickrgridimageView = 2131165222;
			
			public const int flickrgridtextView = 2131165223;
			
			public const int flickrgridview = 2131165230;
			
			public const int flickrimageLogo = 2131165226;
			
			public const int flickrphotoset_app_title = 2131165239;
			
			public const int flickrphotosetdetail_app_title = 2131165233;
			
			public const int flickrphotosetdetailtable = 2131165232;
			
			public const int flickrphotosettable = 2131165238;
			
			public const int flickrset_page_title = 2131165242;
			
			public const int flickrset_title_row = 2131165241;
			
			public const int flickrsetdetail_page_title = 2131165236;
			
			public const int flickrsetdetail_title_row = 2131165234;
			
			public const int flickrsetdetailimageLogo = 2131165235;
			
			public const int flickrsetgridview = 2131165244;
			
			public const int flickrsettable = 2131165240;
			
			public const int flickrsetwidget1448 = 2131165243;
			
			public const int flickrtable = 2131165224;
			
			public const int flickrunavailable = 2131165231;
			
			public const int flickrwidget1448 = 2131165229;
			
			public const int footerLayout = 2131165194;
			
			public const int frameImage = 2131165249;
			
			public const int gotophotoset = 2131165247;
			
			public const int gridView1 = 2131165221;
			
			public const int header = 2131165191;
			
			public const int header_row = 2131165207;
			
			public const int horizontal = 2131165184;
			
			public const int imageLayout = 2131165260;
			
			public const int imageLogo = 2131165216;
			
			public const int imageThumbnail = 2131165218;
			
			public const int indicator = 2131165251;
			
			public const int joinButton = 2131165270;
			
			public const int label_about = 2131165256;
			
			public const int label_country_lang = 2131165253;
			
			public const int label_offline = 2131165258;
			
			public const int layout_inner = 2131165252;
			
			public const int linlayout_content = 2131165196;
			
			public const int listview1 = 2131165215;
			
			public const int marineText = 2131165263;
			
			public const int none = 2131165186;
			
			public const int pager = 2131165210;
			
			public const int photofull = 2131165237;
			
			public const int primarylarge = 2131165245;
			
			public const int progressBar1 = 2131165217;
			
			public const int seal_image = 2131165208;
			
			public const int secondText = 2131165266;
			
			public const int swipeLayout = 2131165268;
			
			public const int swipeText = 2131165269;
			
			public const int table = 2131165189;
			
			public const int textPubDate = 2131165220;
			
			public const int textTitle = 2131165219;
			
			public const int textView1 = 2131165199;
			
			public const int thirdText = 2131165267;
			
			public const int thumbnailImage = 2131165211;
			
			public const int titleText = 2131165212;
			
			public const int title_row = 2131165190;
			
			public const int topLayout = 2131165261;
			
			public const int triangle = 2131165187;
			
			public const int txt_version = 2131165200;
			
			public const int txtvw_app_title = 2131165209;
			
			public const int txtvw_page_title = 2131165192;
			
			public const int underline = 2131165188;
			
			public const int vertical = 2131165185;
			
			public const int webView1 = 2131165248;
			
			public const int welcomeImage = 2131165262;
			
			public const int widget1448 = 2131165193;
			
			public const int widget448 = 2131165195;
			
			public const int widget528 = 2131165197;
			
			public const int widget529 = 2131165198;
			
			public const int widget531 = 2131165201;
			
			public const int widget533 = 2131165202;
			
			public const int widget534 = 2131165203;
			
			public const int widget535 = 2131165204;
			
			public const int widget538 = 2131165205;
			
			public const int widget540 = 2131165206;
			
			public const int articlePubDate = 2131165272;
			
			public const int articleTitle = 2131165273;
			
			public const int btnFavAdd = 2131165274;
			
			public const int buttonVelrivanDonateLink = 2131165275;
			
			public const int buttonVelrivanJoinLink = 2131165276;
			
			public const int cellTwitterImageView1 = 2131165277;
			
			public const int cellTwitterTxvPubDate = 2131165278;
			
			public const int cellTwitterTxvTitle = 2131165279;
			
			public const int dvWebView1 = 2131165280;
			
			public const int embassy_page_icon = 2131165281;
			
			public const int embassy_pages_row_title = 2131165282;
			
			public const int EmbassyFlagLogo = 2131165283;
			
			public const int embassyListView = 2131165284;
			
			public const int EmbassyTextView = 2131165285;
			
			public const int feed_list = 2131165286;
			
			public const int flickr_row_image = 2131165287;
			
			public const int flickrSetDetailAltText = 2131165288;
			
			public const int flickrSetDetailTitle = 2131165289;
			
			public const int fullTouchImage = 2131165290;
			
			public const int fullTouchUrl = 2131165291;
			
			public const int GenFeedGrid_GridView = 2131165292;
			
			public const int gridview1 = 2131165293;
			
			public const int imageEmbassyFlag = 2131165294;
			
			public const int imageInboxAttachement = 2131165295;
			
			public const int imageSetLargeImageView = 2131165296;
			
			public const int imageView1 = 2131165297;
			
			public const int imagWithCountryFlagImage = 2131165298;
			
			public const int ItemFeedImageHeart = 2131165299;
			
			public const int ItemFeedTextboxTitle = 2131165300;
			
			public const int languageListView = 2131165301;
			
			public const int list_title = 2131165302;
			
			public const int listitem_iconview = 2131165303;
			
			public const int listProgress = 2131165304;
			
			public const int listView1 = 2131165305;
			
			public const int logoImage = 2131165306;
			
			public const int MediaKitPage_Title = 2131165307;
			
			public const int pageContentWebView = 2131165308;
			
			public const int pageNumberLabel = 2131165309;
			
			public const int pages_in_category_header = 2131165310;
			
			public const int pagesDialogListView = 2131165311;
			
			public const int pagesInCategoryIcon = 2131165312;
			
			public const int pagesInCategoryLabel = 2131165313;
			
			public const int pagesInCategoryListView = 2131165314;
			
			public const int photoDetailPager = 2131165315;
			
			public const int PhotoViewer_Text = 2131165316;
			
			public const int picturesGrid = 2131165317;
			
			public const int pictureUnavailable = 2131165318;
			
			public const int postdate_textview = 2131165319;
			
			public const int progress_bar = 2131165320;
			
			public const int PubDate = 2131165321;
			
			public const int rowDateTextView = 2131165322;
			
			public const int rowFeedImageView = 2131165323;
			
			public const int rowTitleTextView = 2131165324;
			
			public const int rssFeedArticlePubDate = 2131165325;
			
			public const int rssFeedArticleTitle = 2131165326;
			
			public const int rssFeedImageLayout = 2131165327;
			
			public const int selectEmbassyTitle = 2131165328;
			
			public const int selectLanguageTitle = 2131165329;
			
			public const int ShowPhotoButton = 2131165330;
			
			public const int TextView = 2131165331;
			
			public const int textView_Headline = 2131165332;
			
			public const int Title = 2131165333;
			
			public const int title = 2131165334;
			
			public const int title_textview = 2131165335;
			
			public const int TopBar_HLFlagImageView = 2131165336;
			
			public const int TopBar_TitleTextView = 2131165337;
			
			public const int viewpager = 2131165338;
			
			public const int WebAuthorVersion = 2131165339;
			
			public const int XContentWebView = 2131165340;
			
			public const int YourTextView = 2131165341;
			
			public const int youtubeDate = 2131165342;
			
			public const int youtubeThumbnail = 2131165343;
			
			public const int youtubeTitle = 2131165344;
			
			private Id() {
			}
		}
		
		public class Integer {
			
			public const int default_circle_indicator_orientation = 2131296256;
			
			public const int default_title_indicator_footer_indicator_style = 2131296257;
			
			private Integer() {
			}
		}
		
		public class Layout {
			
			public const int ArticleDetailsPagesGallery = 2130903041;
			
			public const int categories_list_item = 2130903042;
			
			public const int CategoriesListPage = 2130903043;
			
			public const int CategoryPage = 2130903044;
			
			public const int facebook_row_item = 2130903045;
			
			public const int flickr_list_page = 2130903046;
			
			public const int flickrGridItem = 2130903047;
			
			public const int FlickrGridListPage = 2130903048;
			
			public const int FlickrGridPage = 2130903049;
			
			public const int FlickrPhotoDetailInfo = 2130903050;
			
			public const int flickrphotofulltouch = 2130903051;
			
			public const int flickrphotosetpage = 2130903052;
			
			public const int flickrsetdetail = 2130903053;
			
			public const int flickrsetdetailpage = 2130903054;
			
			public const int GenFeedArticleDetails = 2130903055;
			
			public const int GenFeedArticleDetailsPage = 2130903056;
			
			public const int GenFeedArticlesList = 2130903057;
			
			public const int GenFeedArticlesList_Item = 2130903058;
			
			public const int GenFeedArticlesListPage = 2130903059;
			
			public const int pages_dialog_list_item = 2130903060;
			
			public const int pages_list_item = 2130903061;
			
			public const int PagesDialog = 2130903062;
			
			public const int PagesInCategoryGallery = 2130903063;
			
			public const int PagesInCategoryList = 2130903064;
			
			public const int photodetailfragment = 2130903065;
			
			public const int Root = 2130903066;
			
			public const int sel_lang_list_item = 2130903067;
			
			public const int SettingsPage = 2130903068;
			
			public const int Splash = 2130903069;
			
			public const int top_web_content_page = 2130903070;
			
			public const int TopLevelPage = 2130903071;
			
			public const int TopWebContentPage = 2130903072;
			
			public const int twitter_row_item = 2130903073;
			
			public const int vpi__tab = 2130903074;
			
			public const int WelcomePage = 2130903075;
			
			public const int youtube_row_item = 2130903076;
			
			public const int about_page = 2130903040;
			
			public const int AboutPage = 2130903077;
			
			public const int CategoriesListRow = 2130903078;
			
			public const int CellTwitter = 2130903079;
			
			public const int embassies_list_item = 2130903080;
			
			public const int embassy_pages_row = 2130903081;
			
			public const int FeedArticleListRow_YouTubeArticlesRow = 2130903082;
			
			public const int flickr_row_view = 2130903083;
			
			public const int flickrdetailcontent = 2130903084;
			
			public const int flickrgridurl = 2130903085;
			
			public const int FlickrMediaKitPage = 2130903086;
			
			public const int FlickrMediaKitPage_Grid_Item = 2130903087;
			
			public const int FlickrSetDetail = 2130903088;
			
			public const int gen_feed_article_list = 2130903089;
			
			public const int gen_feed_article_list_item = 2130903090;
			
			public const int GenFeedArticleDetailsPageView = 2130903091;
			
			public const int GenFeedArticlePage = 2130903092;
			
			public const int GenFeedArticleRow2 = 2130903093;
			
			public const int GenFeeItemRow = 2130903094;
			
			public const int genRssFeedList3 = 2130903095;
			
			public const int genRssFeedList4 = 2130903096;
			
			public const int HeadlineCategoryRow = 2130903097;
			
			public const int images_grid_listview = 2130903098;
			
			public const int list_cell_feed_article2 = 2130903099;
			
			public const int ListRowTwitter = 2130903100;
			
			public const int pages_in_category = 2130903101;
			
			public const int pages_in_category_list = 2130903102;
			
			public const int PagesInCategoryPage = 2130903103;
			
			public const int PagesInCategoryPageEntry = 2130903104;
			
			public const int PhotoGrid = 2130903105;
			
			public const int photoSetLayout = 2130903106;
			
			public const int PhotoSetsGrid = 2130903107;
			
			public const int SelectEmbassy = 2130903108;
			
			public const int SelectLanguage = 2130903109;
			
			public const int SettingsPageActivity = 2130903110;
			
			public const int TopWebContentPageActivity = 2130903111;
			
			public const int TopWebPageContentPage = 2130903112;
			
			public const int ViewPagerGalleryActivity = 2130903113;
			
			public const int ViewPagerTopLevelActivity = 2130903114;
			
			public const int WelcomePageLayout = 2130903115;
			
			public const int youtubeCell = 2130903116;
			
			private Layout() {
			}
		}
		
		public class String {
			
			public const int About = 2131034140;
			
			public const int AboutAppsAtState = 2131034113;
			
			public const int AboutTheMediaKit = 2131034147;
			
			public const int AllRightsReserved = 2131034197;
			
			public const int Back = 2131034131;
			
			public const int Cancel = 2131034136;
			
			public const int Close = 2131034128;
			
			public const int ContentProvidedBy = 2131034196;
			
			public const int CopyrightUSStateDept = 2131034116;
			
			public const int Download = 2131034137;
			
			public const int DownloadAllContent = 2131034176;
			
			public const int DownloadContentNow = 2131034178;
			
			public const int Email = 2131034134;
			
			public const int EmbassyDataDownloadCancelled = 2131034179;
			
			public const int EmbassyDataDownloadComplete = 2131034180;
			
			public const int EmbassyInformation = 2131034123;
			
			public const int EmbassyOfTheUS = 2131034119;
			
			public const int EndOfLife = 2131034164;
			
			public const int Events = 2131034122;
			
			public const int FailedEmbassyDownload = 2131034157;
			
			public const int FailedEmbassyPagesDownloaded = 2131034183;
			
			public const int FailedToDownloadedListOfPages = 2131034184;
			
			public const int FailedToSendTextMsg = 2131034173;
			
			public const int Flickr = 2131034141;
			
			public const int Home = 2131034121;
			
			public const int InitializationWasCancelled = 2131034182;
			
			public const int Initializing = 2131034156;
			
			public const int InstallLater = 2131034167;
			
			public const int InstallNow = 2131034166;
			
			public const int LearnMore = 2131034155;
			
			public const int Loading = 2131034191;
			
			public const int MediaKitSettings = 2131034114;
			
			public const int Menu = 2131034195;
			
			public const int Mission = 2131034112;
			
			public const int Multimedia = 2131034124;
			
			public const int News = 2131034125;
			
			public const int NoInternetConnection2 = 2131034185;
			
			public const int Offline = 2131034175;
			
			public const int OfflineMode = 2131034177;
			
			public const int OpenPage = 2131034133;
			
			public const int Pages = 2131034194;
			
			public const int PleaseWait = 2131034153;
			
			public const int PresentedByTheUSDeptOfState = 2131034115;
			
			public const int Quit = 2131034165;
			
			public const int SMS = 2131034168;
			
			public const int SelectCountry = 2131034142;
			
			public const int SelectEmbassy = 2131034138;
			
			public const int SelectLanguage = 2131034139;
			
			public const int SetAsBackground = 2131034130;
			
			public const int Settings = 2131034127;
			
			public const int Share = 2131034129;
			
			public const int ShareArticle = 2131034132;
			
			public const int Sharing = 2131034169;
			
			public const int SharingBySms = 2131034171;
			
			public const int SocialMedia = 2131034126;
			
			public const int SorryNoInAppTextMessaging = 2131034170;
			
			public const int Step_1 = 2131034148;
			
			public const int Step_2 = 2131034149;
			
			public const int Step_1_of_2 = 2131034150;
			
			public const int Step_2_of_2 = 2131034151;
			
			public const int Synchronizing = 2131034152;
			
			public const int Testing = 2131034193;
			
			public const int TextMessage = 2131034135;
			
			public const int TheAppWillClose = 2131034181;
			
			public const int TheTextMessageWasCancelled = 2131034172;
			
			public const int ThereIsUpdateAvailable = 2131034158;
			
			public const int ThisApplicationNoLongerSupported = 2131034161;
			
			public const int ThisCountryOnlySupportsEnglish = 2131034190;
			
			public const int ThisVersionNoLongerSupported = 2131034160;
			
			public const int USEmbassyMediaKit = 2131034192;
			
			public const int United_States_Embassy_Of = 2131034143;
			
			public const int UNITED_STATES_EMBASSY = 2131034145;
			
			public const int UpdateAvailableForApplicationRecommendUpdateSoon = 2131034159;
			
			public const int UpdateRecommended = 2131034163;
			
			public const int UpdateRequired = 2131034162;
			
			public const int UsEmbassy = 2131034118;
			
			public const int Version = 2131034154;
			
			public const int ViewOurLatestNewsFeed = 2131034120;
			
			public const int Welcome = 2131034117;
			
			public const int WelcomeTo = 2131034146;
			
			public const int YouHaveSelected = 2131034144;
			
			public const int YouMustBeConnectedToChangeCountry = 2131034187;
			
			public const int YouMustBeConnectedToChangeLanguage = 2131034188;
			
			public const int YouMustBeConnectedToDownloadContent = 2131034189;
			
			public const int YouMustBeConnectedToSetUpTheApp = 2131034186;
			
			public const int YouTextMessageWasSent = 2131034174;
			
			public const int About_Version = 2131034198;
			
			public const int DOWNLOAD_OF_ALL_EMBASSY_PAGES_WAS_COMPLETED = 2131034199;
			
			public const int DOWNLOAD_WAS_CANCELLED = 2131034200;
			
			public const int DOWNLOADING_ALL_EMBASSY_PAGES = 2131034201;
			
			public const int INFO = 2131034202;
			
			public const int ItemMnu_CommentMenuText = 2131034203;
			
			public const int ItemMnu_FavoriteArticleMenuText = 2131034204;
			
			public const int ItemMnu_OpenInWebpMenuText = 2131034205;
			
			public const int ItemMnu_ShareArticleMenuText = 2131034206;
			
			public const int ItemMnu_Tts = 2131034207;
			
			public const int LOADING = 2131034208;
			
			public const int loading = 2131034209;
			
			public const int Main_BackMenuText = 2131034210;
			
			public const int menu_embassy_home = 2131034211;
			
			public const int menu_go_back = 2131034212;
			
			public const int menu_go_forward = 2131034213;
			
			public const int menu_refresh = 2131034214;
			
			public const int MenuText_About = 2131034215;
			
			public const int MenuText_AboutThisApp = 2131034216;
			
			public const int MenuText_Home = 2131034217;
			
			public const int MenuText_IndividualPages = 2131034218;
			
			public const int MenuText_Pages = 2131034219;
			
			public const int MenuText_Settings = 2131034220;
			
			public const int NetworkIsNotAvailableMessage = 2131034221;
			
			public const int open_rss_item_link = 2131034222;
			
			public const int Please_Wait = 2131034223;
			
			public const int PleaseWaitForDataToLoad = 2131034224;
			
			public const int PleaseWaitWhileWeDownloadTheData = 2131034225;
			
			public const int progress_dialog_loading_list = 2131034226;
			
			public const int Share_Email = 2131034227;
			
			public const int share_this_page = 2131034228;
			
			public const int Donate = 2131034229;
			
			public const int Join = 2131034230;
			
			public const int ShowPhotos = 2131034231;
			
			public const int PhotosNotAvailable = 2131034232;
			
			private String() {
			}
		}
		
		public class Style {
			
			public const int CustomCirclePageIndicator = 2131099651;
			
			public const int CustomTabPageIndicator = 2131099652;
			
			public const int CustomTabPageIndicator_Text = 2131099653;
			
			public const int CustomTitlePageIndicator = 2131099650;
			
			public const int StyledIndicators = 2131099649;
			
			public const int TextAppearance_TabPageIndicator = 2131099660;
			
			public const int Theme_PageIndicatorDefaults = 2131099654;
			
			public const int Theme_Splash = 2131099648;
			
			public const int Widget = 2131099655;
			
			public const int Widget_CirclePageIndicator = 2131099656;
			
			public const int Widget_TabPageIndicator = 2131099658;
			
			public const int Widget_TabPageIndicator_Text = 2131099659;
			
			public const int Widget_TitlePageIndicator = 2131099657;
			
			private Style() {
			}
		}
		
		public class Styleable {
			
			public static int[] CirclePageIndicator = new int[] {
					2130771972,
					2130771973,
					2130771974,
					2130771975,
					2130771976,
					2130771977,
					2130771978,
					2130771979};
			
			public const int CirclePageIndicator_centered = 0;
			
			public const int CirclePageIndicator_fillColor = 1;
			
			public const int CirclePageIndicator_orientation = 3;
			
			public const int CirclePageIndicator_pageColor = 2;
			
			public const int CirclePageIndicator_radius = 4;
			
			public const int CirclePageIndicator_snap = 5;
			
			public const int CirclePageIndicator_strokeColor = 6;
			
			public const int CirclePageIndicator_strokeWidth = 7;
			
			public static int[] TitlePageIndicator = new int[] {
					2130771980,
					2130771981,
					2130771982,
					2130771983,
					2130771984,
					2130771985,
					2130771986,
					2130771987,
					2130771988,
					2130771989,
					2130771990,
					2130771991,
					2130771992};
			
			public const int TitlePageIndicator_clipPadding = 0;
			
			public const int TitlePageIndicator_footerColor = 1;
			
			public const int TitlePageIndicator_footerIndicatorHeight = 4;
			
			public const int TitlePageIndicator_footerIndicatorStyle = 3;
			
			public const int TitlePageIndicator_footerIndicatorUnderlinePadding = 5;
			
			public const int TitlePageIndicator_footerLineHeight = 2;
			
			public const int TitlePageIndicator_footerPadding = 6;
			
			public const int TitlePageIndicator_selectedBold = 8;
			
			public const int TitlePageIndicator_selectedColor = 7;
			
			public const int TitlePageIndicator_textColor = 9;
			
			public const int TitlePageIndicator_textSize = 10;
			
			public const int TitlePageIndicator_titlePadding = 11;
			
			public const int TitlePageIndicator_topPadding = 12;
			
			public static int[] ViewPagerIndicator = new int[] {
					2130771968,
					2130771969,
					2130771970,
					2130771971};
			
			public const int ViewPagerIndicator_vpiCirclePageIndicatorStyle = 0;
			
			public const int ViewPagerIndicator_vpiTabPageIndicatorStyle = 2;
			
			public const int ViewPagerIndicator_vpiTabTextStyle = 3;
			
			public const int ViewPagerIndicator_vpiTitlePageIndicatorStyle = 1;
			
			private Styleable() {
			}
		}
	}
}
#pragma warning restore 1591
