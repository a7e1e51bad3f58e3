#pragma warning disable 1591

namespace DALNONO.Mobile.Droid {
	
	
	public partial class Resource {
		
		public partial class Drawable {
			
			// aapt resource value: 0x7f070000
			public const int ic_close = 2131165184;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Font {
			
			// aapt resource value: 0x7f090000
			public const int ibg_font_icons = 2131296256;
			
			// aapt resource value: 0x7f090001
			public const int ibg_video_icon = 2131296257;
			
			static Font() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Font() {
			}
		}
		
		public partial class Color {
			
			// aapt resource value: 0x7f050000
			public const int colorPrimary = 2131034112;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public partial class Layout {
			
			// aapt resource value: 0x7f0b0000
			public const int Tabbar = 2131427328;
			
			// aapt resource value: 0x7f0b0001
			public const int Toolbar = 2131427329;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class Mipmap {
			
			// aapt resource value: 0x7f0c0000
			public const int icon = 2131492864;
			
			static Mipmap() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap() {
			}
		}
		
		public partial class Style {
			
			// aapt resource value: 0x7f0e0000
			public const int FullscreenDialogTheme = 2131623936;
			
			// aapt resource value: 0x7f0e0001
			public const int MainTheme = 2131623937;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public partial class Styleable
		{
			static Styleable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable()
			{
			}
			
			public static int[] ActionBar = new int[] {
					2130968647,
					2130968655,
					2130968656,
					2130968789,
					2130968790,
					2130968791,
					2130968792,
					2130968793,
					2130968794,
					2130968821,
					2130968831,
					2130968832,
					2130968852,
					2130968921,
					2130968927,
					2130968935,
					2130968936,
					2130969001,
					2130969013,
					2130969064,
					2130969122,
					2130969191,
					2130969228,
					2130969239,
					2130969240,
					2130969330,
					2130969333,
					2130969426,
					2130969436};
			
			public static int[] ActionBarLayout = new int[] {
					16842931};
			
			public static int[] ActionMenuItemView = new int[] {
					16843071};
			
			public static int[] ActionMenuView = new int[] {
					-1};
			
			public static int[] ActionMode = new int[] {
					2130968647,
					2130968655,
					2130968758,
					2130968921,
					2130969333,
					2130969436};
			
			public static int[] ActivityChooserView = new int[] {
					2130968871,
					2130969014};
			
			public static int[] AlertDialog = new int[] {
					16842994,
					2130968700,
					2130968701,
					2130969110,
					2130969111,
					2130969188,
					2130969292,
					2130969298};
			
			public static int[] AnimatedStateListDrawableCompat = new int[] {
					16843036,
					16843156,
					16843157,
					16843158,
					16843532,
					16843533};
			
			public static int[] AnimatedStateListDrawableItem = new int[] {
					16842960,
					16843161};
			
			public static int[] AnimatedStateListDrawableTransition = new int[] {
					16843161,
					16843849,
					16843850,
					16843851};
			
			public static int[] AppBarLayout = new int[] {
					16842964,
					16843919,
					16844096,
					2130968852,
					2130968872,
					2130969102,
					2130969103,
					2130969324};
			
			public static int[] AppBarLayoutStates = new int[] {
					2130969318,
					2130969319,
					2130969321,
					2130969322};
			
			public static int[] AppBarLayout_Layout = new int[] {
					2130969100,
					2130969101};
			
			public static int[] AppCompatImageView = new int[] {
					16843033,
					2130969310,
					2130969424,
					2130969425};
			
			public static int[] AppCompatSeekBar = new int[] {
					16843074,
					2130969420,
					2130969421,
					2130969422};
			
			public static int[] AppCompatTextHelper = new int[] {
					16842804,
					16843117,
					16843118,
					16843119,
					16843120,
					16843666,
					16843667};
			
			public static int[] AppCompatTextView = new int[] {
					16842804,
					2130968641,
					2130968642,
					2130968643,
					2130968644,
					2130968645,
					2130968836,
					2130968837,
					2130968838,
					2130968839,
					2130968841,
					2130968842,
					2130968843,
					2130968844,
					2130968900,
					2130968903,
					2130968912,
					2130969085,
					2130969104,
					2130969378,
					2130969406};
			
			public static int[] AppCompatTheme = new int[] {
					16842839,
					16842926,
					2130968576,
					2130968577,
					2130968578,
					2130968579,
					2130968580,
					2130968581,
					2130968582,
					2130968583,
					2130968584,
					2130968585,
					2130968586,
					2130968587,
					2130968588,
					2130968590,
					2130968591,
					2130968592,
					2130968593,
					2130968594,
					2130968595,
					2130968596,
					2130968597,
					2130968598,
					2130968599,
					2130968600,
					2130968601,
					2130968602,
					2130968603,
					2130968604,
					2130968605,
					2130968606,
					2130968610,
					2130968628,
					2130968629,
					2130968630,
					2130968631,
					2130968640,
					2130968676,
					2130968693,
					2130968694,
					2130968695,
					2130968696,
					2130968697,
					2130968703,
					2130968704,
					2130968722,
					2130968729,
					2130968765,
					2130968766,
					2130968767,
					2130968768,
					2130968769,
					2130968770,
					2130968771,
					2130968778,
					2130968779,
					2130968786,
					2130968801,
					2130968828,
					2130968829,
					2130968830,
					2130968833,
					2130968835,
					2130968847,
					2130968848,
					2130968849,
					2130968850,
					2130968851,
					2130968935,
					2130969012,
					2130969106,
					2130969107,
					2130969108,
					2130969109,
					2130969112,
					2130969113,
					2130969114,
					2130969115,
					2130969116,
					2130969117,
					2130969118,
					2130969119,
					2130969120,
					2130969210,
					2130969211,
					2130969212,
					2130969227,
					2130969229,
					2130969243,
					2130969245,
					2130969246,
					2130969247,
					2130969278,
					2130969279,
					2130969280,
					2130969281,
					2130969307,
					2130969308,
					2130969350,
					2130969389,
					2130969391,
					2130969392,
					2130969393,
					2130969395,
					2130969396,
					2130969397,
					2130969398,
					2130969401,
					2130969402,
					2130969438,
					2130969439,
					2130969440,
					2130969441,
					2130969472,
					2130969484,
					2130969485,
					2130969486,
					2130969487,
					2130969488,
					2130969489,
					2130969490,
					2130969491,
					2130969492,
					2130969493};
			
			public static int[] AspectRatioFrameLayout = new int[] {
					2130969250};
			
			public static int[] Badge = new int[] {
					2130968648,
					2130968659,
					2130968661,
					2130968937,
					2130969165,
					2130969199,
					2130969470};
			
			public static int[] BottomAppBar = new int[] {
					2130968657,
					2130968852,
					2130968884,
					2130968885,
					2130968886,
					2130968887,
					2130968888,
					2130968928,
					2130969204,
					2130969206,
					2130969207};
			
			public static int[] BottomNavigationView = new int[] {
					2130968657,
					2130968852,
					2130969056,
					2130969059,
					2130969061,
					2130969062,
					2130969065,
					2130969077,
					2130969078,
					2130969079,
					2130969084,
					2130969186};
			
			public static int[] BottomSheetBehavior_Layout = new int[] {
					16843840,
					2130968657,
					2130968666,
					2130968667,
					2130968668,
					2130968669,
					2130968670,
					2130968672,
					2130968673,
					2130968674,
					2130968916,
					2130969283,
					2130969286};
			
			public static int[] ButtonBarLayout = new int[] {
					2130968632};
			
			public static int[] CardView = new int[] {
					16843071,
					16843072,
					2130968714,
					2130968715,
					2130968716,
					2130968718,
					2130968719,
					2130968720,
					2130968795,
					2130968796,
					2130968797,
					2130968798,
					2130968799};
			
			public static int[] Chip = new int[] {
					16842804,
					16842904,
					16842923,
					16843039,
					16843087,
					16843237,
					2130968725,
					2130968726,
					2130968727,
					2130968728,
					2130968730,
					2130968731,
					2130968732,
					2130968734,
					2130968735,
					2130968736,
					2130968737,
					2130968738,
					2130968739,
					2130968740,
					2130968745,
					2130968746,
					2130968747,
					2130968749,
					2130968751,
					2130968752,
					2130968753,
					2130968754,
					2130968755,
					2130968756,
					2130968757,
					2130968863,
					2130968926,
					2130969002,
					2130969006,
					2130969255,
					2130969283,
					2130969286,
					2130969290,
					2130969403,
					2130969407};
			
			public static int[] ChipGroup = new int[] {
					2130968724,
					2130968741,
					2130968742,
					2130968743,
					2130969282,
					2130969299,
					2130969300};
			
			public static int[] CircleImageView = new int[] {
					2130968997,
					2130968998,
					2130968999,
					2130969000};
			
			public static int[] CirclePageIndicator = new int[] {
					2130969475,
					2130969477,
					2130969478,
					2130969479,
					2130969480,
					2130969481,
					2130969482,
					2130969483};
			
			public static int[] CollapsingToolbarLayout = new int[] {
					2130968761,
					2130968762,
					2130968800,
					2130968873,
					2130968874,
					2130968875,
					2130968876,
					2130968877,
					2130968878,
					2130968879,
					2130969168,
					2130969267,
					2130969269,
					2130969325,
					2130969426,
					2130969427,
					2130969437};
			
			public static int[] CollapsingToolbarLayout_Layout = new int[] {
					2130969095,
					2130969096};
			
			public static int[] ColorPickerPopUpView = new int[] {
					2130969473};
			
			public static int[] ColorStateListItem = new int[] {
					16843173,
					16843551,
					2130968633};
			
			public static int[] CompoundButton = new int[] {
					16843015,
					2130968698,
					2130968705,
					2130968706};
			
			public static int[] CoordinatorLayout = new int[] {
					2130969081,
					2130969323};
			
			public static int[] CoordinatorLayout_Layout = new int[] {
					16842931,
					2130969092,
					2130969093,
					2130969094,
					2130969097,
					2130969098,
					2130969099};
			
			public static int[] CorneredImageView = new int[] {
					2130968954,
					2130968955};
			
			public static int[] DefaultTimeBar = new int[] {
					2130968614,
					2130968615,
					2130968663,
					2130968692,
					2130969223,
					2130969224,
					2130969271,
					2130969272,
					2130969273,
					2130969274,
					2130969275,
					2130969444,
					2130969462};
			
			public static int[] DrawerArrowToggle = new int[] {
					2130968638,
					2130968639,
					2130968662,
					2130968764,
					2130968840,
					2130968915,
					2130969306,
					2130969410};
			
			public static int[] DrawerLayout = new int[] {
					2130968852};
			
			public static int[] ExtendedFloatingActionButton = new int[] {
					2130968852,
					2130968880,
					2130968926,
					2130969290,
					2130969296};
			
			public static int[] ExtendedFloatingActionButton_Behavior_Layout = new int[] {
					2130968664,
					2130968665};
			
			public static int[] FloatingActionButton = new int[] {
					16842766,
					2130968657,
					2130968658,
					2130968675,
					2130968852,
					2130968863,
					2130968889,
					2130968890,
					2130968926,
					2130968938,
					2130969022,
					2130969023,
					2130969024,
					2130969025,
					2130969026,
					2130969027,
					2130969028,
					2130969167,
					2130969235,
					2130969255,
					2130969283,
					2130969286,
					2130969290,
					2130969463};
			
			public static int[] FloatingActionButton_Behavior_Layout = new int[] {
					2130968664};
			
			public static int[] FlowLayout = new int[] {
					2130969073,
					2130969105};
			
			public static int[] FontFamily = new int[] {
					2130968904,
					2130968905,
					2130968906,
					2130968907,
					2130968908,
					2130968909,
					2130968910};
			
			public static int[] FontFamilyFont = new int[] {
					16844082,
					16844083,
					16844095,
					16844143,
					16844144,
					2130968902,
					2130968911,
					2130968912,
					2130968913,
					2130969453};
			
			public static int[] ForegroundLinearLayout = new int[] {
					16843017,
					16843264,
					2130968914};
			
			public static int[] Fragment = new int[] {
					16842755,
					16842960,
					16842961};
			
			public static int[] FragmentContainerView = new int[] {
					16842755,
					16842961};
			
			public static int[] GenericDraweeHierarchy = new int[] {
					2130968612,
					2130968649,
					2130968891,
					2130968892,
					2130968893,
					2130969202,
					2130969218,
					2130969219,
					2130969234,
					2130969236,
					2130969237,
					2130969238,
					2130969251,
					2130969252,
					2130969256,
					2130969257,
					2130969258,
					2130969259,
					2130969260,
					2130969261,
					2130969262,
					2130969263,
					2130969264,
					2130969265,
					2130969471};
			
			public static int[] GradientColor = new int[] {
					16843165,
					16843166,
					16843169,
					16843170,
					16843171,
					16843172,
					16843265,
					16843275,
					16844048,
					16844049,
					16844050,
					16844051};
			
			public static int[] GradientColorItem = new int[] {
					16843173,
					16844052};
			
			public static int[] IBDot = new int[] {
					2130968939,
					2130968940,
					2130968942,
					2130968943,
					2130968944,
					2130968950};
			
			public static int[] IBDotIndicator = new int[] {
					2130968941,
					2130968945,
					2130968946,
					2130968947,
					2130968948,
					2130968949,
					2130968951,
					2130968952};
			
			public static int[] IbFrRippleView = new int[] {
					2130968971,
					2130968972,
					2130968973,
					2130968974,
					2130968975,
					2130968976,
					2130968977,
					2130968978,
					2130968979,
					2130968980};
			
			public static int[] IBPercentageRelativeLayout = new int[] {
					2130969166};
			
			public static int[] IconView = new int[] {
					16842901,
					16842904,
					16842965,
					2130969032};
			
			public static int[] Insets = new int[] {
					2130969204,
					2130969206,
					2130969207};
			
			public static int[] ItemsViewRendererTheme = new int[] {
					2130968763};
			
			public static int[] LinearLayoutCompat = new int[] {
					16842927,
					16842948,
					16843046,
					16843047,
					16843048,
					2130968832,
					2130968834,
					2130969169,
					2130969289};
			
			public static int[] LinearLayoutCompat_Layout = new int[] {
					16842931,
					16842996,
					16842997,
					16843137};
			
			public static int[] ListPopupWindow = new int[] {
					16843436,
					16843437};
			
			public static int[] LoadingImageView = new int[] {
					2130968750,
					2130969010,
					2130969011};
			
			public static int[] LottieAnimationView = new int[] {
					2130969125,
					2130969126,
					2130969127,
					2130969128,
					2130969129,
					2130969130,
					2130969131,
					2130969132,
					2130969133,
					2130969134,
					2130969135,
					2130969136,
					2130969137,
					2130969138,
					2130969139,
					2130969140,
					2130969141};
			
			public static int[] MapAttrs = new int[] {
					2130968635,
					2130968707,
					2130968708,
					2130968709,
					2130968710,
					2130968711,
					2130968712,
					2130968713,
					2130969086,
					2130969087,
					2130969088,
					2130969089,
					2130969121,
					2130969142,
					2130969454,
					2130969455,
					2130969456,
					2130969457,
					2130969458,
					2130969459,
					2130969460,
					2130969461,
					2130969465,
					2130969497};
			
			public static int[] MaterialAlertDialog = new int[] {
					2130968650,
					2130968651,
					2130968652,
					2130968653};
			
			public static int[] MaterialAlertDialogTheme = new int[] {
					2130969143,
					2130969144,
					2130969145,
					2130969146,
					2130969147};
			
			public static int[] MaterialAutoCompleteTextView = new int[] {
					16843296};
			
			public static int[] MaterialButton = new int[] {
					16842964,
					16843191,
					16843192,
					16843193,
					16843194,
					16843237,
					2130968657,
					2130968658,
					2130968809,
					2130968852,
					2130969001,
					2130969003,
					2130969004,
					2130969005,
					2130969007,
					2130969008,
					2130969255,
					2130969283,
					2130969286,
					2130969326,
					2130969327};
			
			public static int[] MaterialButtonToggleGroup = new int[] {
					2130968723,
					2130969282,
					2130969300};
			
			public static int[] MaterialCalendar = new int[] {
					16843277,
					2130968822,
					2130968823,
					2130968824,
					2130968825,
					2130969244,
					2130969494,
					2130969495,
					2130969496};
			
			public static int[] MaterialCalendarItem = new int[] {
					16843191,
					16843192,
					16843193,
					16843194,
					2130969057,
					2130969066,
					2130969067,
					2130969074,
					2130969075,
					2130969079};
			
			public static int[] MaterialCardView = new int[] {
					16843237,
					2130968717,
					2130968725,
					2130968727,
					2130969255,
					2130969283,
					2130969286,
					2130969320,
					2130969326,
					2130969327};
			
			public static int[] MaterialCheckBox = new int[] {
					2130968705,
					2130969464};
			
			public static int[] MaterialRadioButton = new int[] {
					2130968705,
					2130969464};
			
			public static int[] MaterialShape = new int[] {
					2130969283,
					2130969286};
			
			public static int[] MaterialTextAppearance = new int[] {
					16844159,
					2130969104};
			
			public static int[] MaterialTextView = new int[] {
					16842804,
					16844159,
					2130969104};
			
			public static int[] MediaRouteButton = new int[] {
					16843071,
					16843072,
					2130968882,
					2130968883,
					2130969173};
			
			public static int[] MenuGroup = new int[] {
					16842766,
					16842960,
					16843156,
					16843230,
					16843231,
					16843232};
			
			public static int[] MenuItem = new int[] {
					16842754,
					16842766,
					16842960,
					16843014,
					16843156,
					16843230,
					16843231,
					16843233,
					16843234,
					16843235,
					16843236,
					16843237,
					16843375,
					2130968589,
					2130968607,
					2130968609,
					2130968634,
					2130968788,
					2130969007,
					2130969008,
					2130969200,
					2130969288,
					2130969443};
			
			public static int[] MenuView = new int[] {
					16842926,
					16843052,
					16843053,
					16843054,
					16843055,
					16843056,
					16843057,
					2130969233,
					2130969328};
			
			public static int[] NavigationView = new int[] {
					16842964,
					16842973,
					16843039,
					2130968852,
					2130968920,
					2130969056,
					2130969058,
					2130969060,
					2130969061,
					2130969062,
					2130969063,
					2130969066,
					2130969067,
					2130969068,
					2130969069,
					2130969070,
					2130969071,
					2130969072,
					2130969076,
					2130969079,
					2130969186};
			
			public static int[] NpsView = new int[] {
					2130969193,
					2130969194,
					2130969195,
					2130969196,
					2130969197,
					2130969198};
			
			public static int[] PlayerControlView = new int[] {
					2130968614,
					2130968615,
					2130968663,
					2130968692,
					2130968802,
					2130968899,
					2130969223,
					2130969224,
					2130969249,
					2130969254,
					2130969271,
					2130969272,
					2130969273,
					2130969274,
					2130969275,
					2130969294,
					2130969295,
					2130969423,
					2130969444,
					2130969462};
			
			public static int[] PlayerView = new int[] {
					2130968614,
					2130968615,
					2130968646,
					2130968663,
					2130968692,
					2130968802,
					2130968827,
					2130968899,
					2130968929,
					2130968930,
					2130969080,
					2130969223,
					2130969224,
					2130969225,
					2130969249,
					2130969250,
					2130969254,
					2130969271,
					2130969272,
					2130969273,
					2130969274,
					2130969275,
					2130969293,
					2130969294,
					2130969295,
					2130969297,
					2130969338,
					2130969423,
					2130969444,
					2130969462,
					2130969466,
					2130969467,
					2130969468};
			
			public static int[] PopupWindow = new int[] {
					16843126,
					16843465,
					2130969201};
			
			public static int[] PopupWindowBackgroundState = new int[] {
					2130969317};
			
			public static int[] ProgressWheel = new int[] {
					2130968616,
					2130968617,
					2130968618,
					2130968619,
					2130968620,
					2130968621,
					2130968622,
					2130968623,
					2130968624,
					2130968625,
					2130968626,
					2130968627};
			
			public static int[] RangeSlider = new int[] {
					2130969469};
			
			public static int[] RecycleListView = new int[] {
					2130969203,
					2130969209};
			
			public static int[] RecyclerView = new int[] {
					16842948,
					16842987,
					16842993,
					2130968894,
					2130968895,
					2130968896,
					2130968897,
					2130968898,
					2130969091,
					2130969253,
					2130969305,
					2130969311};
			
			public static int[] ScrimInsetsFrameLayout = new int[] {
					2130969015};
			
			public static int[] ScrollingViewBehavior_Layout = new int[] {
					2130968671};
			
			public static int[] ScrollViewRendererTheme = new int[] {
					2130969270};
			
			public static int[] SearchView = new int[] {
					16842970,
					16843039,
					16843296,
					16843364,
					2130968751,
					2130968787,
					2130968826,
					2130968917,
					2130969009,
					2130969090,
					2130969241,
					2130969242,
					2130969276,
					2130969277,
					2130969329,
					2130969337,
					2130969474};
			
			public static int[] ShapeableImageView = new int[] {
					2130969283,
					2130969286,
					2130969326,
					2130969327};
			
			public static int[] ShapeAppearance = new int[] {
					2130968804,
					2130968805,
					2130968806,
					2130968807,
					2130968808,
					2130968810,
					2130968811,
					2130968812,
					2130968813,
					2130968814};
			
			public static int[] SignInButton = new int[] {
					2130968702,
					2130968782,
					2130969266};
			
			public static int[] SimpleDraweeView = new int[] {
					2130968611,
					2130968612,
					2130968613,
					2130968649,
					2130968891,
					2130968892,
					2130968893,
					2130969202,
					2130969218,
					2130969219,
					2130969234,
					2130969236,
					2130969237,
					2130969238,
					2130969251,
					2130969252,
					2130969256,
					2130969257,
					2130969258,
					2130969259,
					2130969260,
					2130969261,
					2130969262,
					2130969263,
					2130969264,
					2130969265,
					2130969471};
			
			public static int[] Slider = new int[] {
					16842766,
					16842788,
					16843078,
					16843486,
					16843487,
					2130968918,
					2130968919,
					2130969082,
					2130969083,
					2130969411,
					2130969412,
					2130969413,
					2130969417,
					2130969418,
					2130969419,
					2130969446,
					2130969447,
					2130969448,
					2130969449};
			
			public static int[] Snackbar = new int[] {
					2130969302,
					2130969303,
					2130969304};
			
			public static int[] SnackbarLayout = new int[] {
					16843039,
					2130968608,
					2130968636,
					2130968654,
					2130968657,
					2130968658,
					2130968852,
					2130969163};
			
			public static int[] Spinner = new int[] {
					16842930,
					16843126,
					16843131,
					16843362,
					2130969228};
			
			public static int[] StateListDrawable = new int[] {
					16843036,
					16843156,
					16843157,
					16843158,
					16843532,
					16843533};
			
			public static int[] StateListDrawableItem = new int[] {
					16843161};
			
			public static int[] SwipeRefreshLayout = new int[] {
					2130969347};
			
			public static int[] SwitchCompat = new int[] {
					16843044,
					16843045,
					16843074,
					2130969291,
					2130969309,
					2130969348,
					2130969349,
					2130969351,
					2130969414,
					2130969415,
					2130969416,
					2130969445,
					2130969450,
					2130969451};
			
			public static int[] SwitchMaterial = new int[] {
					2130969464};
			
			public static int[] TabItem = new int[] {
					16842754,
					16842994,
					16843087};
			
			public static int[] TabLayout = new int[] {
					2130969352,
					2130969353,
					2130969354,
					2130969355,
					2130969356,
					2130969357,
					2130969358,
					2130969359,
					2130969360,
					2130969361,
					2130969362,
					2130969363,
					2130969364,
					2130969365,
					2130969366,
					2130969367,
					2130969368,
					2130969369,
					2130969370,
					2130969371,
					2130969372,
					2130969373,
					2130969375,
					2130969376,
					2130969377};
			
			public static int[] TextAppearance = new int[] {
					16842901,
					16842902,
					16842903,
					16842904,
					16842906,
					16842907,
					16843105,
					16843106,
					16843107,
					16843108,
					16843692,
					16844165,
					2130968903,
					2130968912,
					2130969378,
					2130969406};
			
			public static int[] TextInputEditText = new int[] {
					2130969404};
			
			public static int[] TextInputLayout = new int[] {
					16842766,
					16842906,
					16843088,
					2130968681,
					2130968682,
					2130968683,
					2130968684,
					2130968685,
					2130968686,
					2130968687,
					2130968688,
					2130968689,
					2130968690,
					2130968691,
					2130968815,
					2130968816,
					2130968817,
					2130968818,
					2130968819,
					2130968820,
					2130968855,
					2130968856,
					2130968857,
					2130968858,
					2130968859,
					2130968860,
					2130968864,
					2130968865,
					2130968866,
					2130968867,
					2130968868,
					2130968869,
					2130968870,
					2130968922,
					2130968923,
					2130968924,
					2130968925,
					2130968931,
					2130968932,
					2130968933,
					2130968934,
					2130969213,
					2130969214,
					2130969215,
					2130969216,
					2130969217,
					2130969220,
					2130969221,
					2130969222,
					2130969230,
					2130969231,
					2130969232,
					2130969283,
					2130969286,
					2130969312,
					2130969313,
					2130969314,
					2130969315,
					2130969316,
					2130969334,
					2130969335,
					2130969336};
			
			public static int[] ThemeEnforcement = new int[] {
					16842804,
					2130968861,
					2130968862};
			
			public static int[] Toolbar = new int[] {
					16842927,
					16843072,
					2130968699,
					2130968759,
					2130968760,
					2130968789,
					2130968790,
					2130968791,
					2130968792,
					2130968793,
					2130968794,
					2130969122,
					2130969123,
					2130969164,
					2130969186,
					2130969189,
					2130969190,
					2130969228,
					2130969330,
					2130969331,
					2130969332,
					2130969426,
					2130969428,
					2130969429,
					2130969430,
					2130969431,
					2130969432,
					2130969433,
					2130969434,
					2130969435};
			
			public static int[] Tooltip = new int[] {
					16842804,
					16842965,
					16842998,
					16843071,
					16843072,
					16843087,
					2130968657};
			
			public static int[] View = new int[] {
					16842752,
					16842970,
					2130969205,
					2130969208,
					2130969408};
			
			public static int[] ViewBackgroundHelper = new int[] {
					16842964,
					2130968657,
					2130968658};
			
			public static int[] ViewPager2 = new int[] {
					16842948};
			
			public static int[] ViewPagerIndicator = new int[] {
					2130969476};
			
			public static int[] ViewStubCompat = new int[] {
					16842960,
					16842994,
					16842995};
		}
		
		public class Xml
		{
			
			public const int file_paths = 2132082688;
			
			public const int image_share_filepaths = 2132082689;
			
			public const int standalone_badge = 2132082690;
			
			public const int standalone_badge_gravity_bottom_end = 2132082691;
			
			public const int standalone_badge_gravity_bottom_start = 2132082692;
			
			public const int standalone_badge_gravity_top_start = 2132082693;
			
			public const int standalone_badge_offset = 2132082694;
			
			public const int xamarin_essentials_fileprovider_file_paths = 2132082695;
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
	}
}
#pragma warning restore 1591
