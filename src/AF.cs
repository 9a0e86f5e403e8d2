/*
 * Central hub for the shop scene. When this object is enabled, the managers assigned in its fields
 * are copied into static fields, so any script can reach them through AF. Shared flags and lookup
 * tables also live here as statics. OnEnable reads the saved language and player slot, connects
 * both databases and marks the shop as running last.
 */
using UnityEngine;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using UnityEngine.UI;

public class AF : MonoBehaviour
{
	/// <summary>
	/// StuffDrag checks this before any drag moves a worker; it becomes true only at the end of
	/// OnEnable.
	/// </summary>
	public static bool shop_running = false;
	/// <summary>
	/// Gates the left-button drag callbacks in StuffDrag.
	/// </summary>
	public static bool Dragable = false;
	/// <summary>
	/// Switches music between adventure and shop tracks and blocks right-button dragging.
	/// </summary>
	public static bool OnAdvanturePage = false;
	public MyDbpass_Sys usingSys;
	public MyDbpass_User usingUsers ;
	public fomula usingFomula;
	public ItemList usingItemlist;
	public MainControl MainControl;
	public UI_shop Shop_UI;
	public StuffDBmanager usingStuffdbmanager;
	public EventControl eventcontrol;
	public AudioControl usingAC;
	public Achievement usingach ;


	public static string[] ItemName = new string[] {"furnace","forge","handwork","magic","horse","chest","others"};
	public static Color[] MagicColor = new Color []{ new Color(255f, 78f, 69f, 255f),new Color(48f, 137f, 224f, 255f),new Color(150f, 222f, 118f, 255f),
	new Color(154f, 84f, 0f, 255f),new Color(250f, 252f, 160f, 255f),new Color(175f, 119f, 249f, 255f)  };
	
	public static MyDbpass_Sys Sys;
	public static MyDbpass_User User ;
	public static fomula fomula ;
	public static ItemList item;
	public static MainControl MC;
	public static StuffDBmanager StuffDB;
	public static RollSkill RS;
	public static EventControl EC;
	public static AudioControl AC;
	public static Achievement ach;
	public static UI_shop UI_s;
	public static int LanguageSetting;	
	/// <summary>
	/// Language and Lang are indexed by LanguageSetting. Setting 1 gives the suffix _cn, so text is
	/// read from columns such as name_cn.
	/// </summary>
	public static string[] Language =new string[] {"english","chinese","tw_chinese","japanese"};
	public static string[] Lang = {"_en","_cn","_tw","_jp" };

	/// <summary>
	/// Indexed by the Player preference to choose the user database name.
	/// </summary>
	public List<string> MYDBName;
	public static string[] Element= new string[] {"fire","ice","wind","earth","light","dark"} ;

	public static int[] GearCode = new int[] {0,201, 271, 301, 351, 401,451, 501, 551, 601, 651, 701, 800,1001,1101}; 
	public static int[] SkillCode = new int[] {0,101,201,401,501,600}; 
	public static int[] AdvCode = new int[] {0,10, 15, 20, 25, 30, 50}; 
	public static int[] AdvBG = new int[] {0,7,13, 20,26, 32, 38, 44, 51}; 
	public static int[] AdvMaterial = new int[] {0,3,6}; 

	public static int[] HorseSize = new int[] {20,40,80}; 
	public static int[] EnemyDropRate = new int[] {30,10,5}; 
	public static int[] TreeDropRate = new int[] {100,20,5}; 
	public static int[] MineDropRate = new int[] {100,20,5}; 
	public static int[] ChestDropRate = new int[] {100,20,5}; 

	/// <summary>
	/// Ids of the melee skills (below SkillCode[1]) and of autorevive. 16 and 17 are the flee
	/// skills; FireWeapon to FireWeaponOil take Partical_Advanture[id - 7], 1 to 7.
	/// </summary>
	public enum SkillList {
		fullforcestrike = 0, defenceforcestrike = 1, powerimpale = 2,
		focusingstrike = 3, escalatingstrick = 4,
		ThunderWeaponWater = 5, wind_soil_cilc = 6, water_fire_cilc = 7,
		FireWeapon = 8, IceWeapon = 9, ThunderWeapon = 10, SoilWeapon = 11, LightWeapon = 12, DarkWeaponn = 13, FireWeaponOil = 14,
		win_gangK = 15, win_darkB = 18, win_airM = 19,
		kai = 20, kai2 = 21, kai3 = 22, kai4 = 23,
		Redemption = 24, black_hole = 25, earth_Last_Stand = 26,
		thunder_strick = 27, Critical_Hit = 28,
		Bow_volley = 29, Duplicate_volley = 30, Arrow_Rain = 31,
		starlight = 32, moon_jumping_cut = 33, sun_sweep = 34, combat_palm = 35,
		autorevive = 269
	}


	void OnEnable(){
	
		// A fresh RollSkill component is added each time this object is enabled.
		RS = gameObject.AddComponent<RollSkill>();
		
		LanguageSetting =  PlayerPrefs .GetInt ("language");

		Sys = usingSys;
		User = usingUsers;
		// The user database name must be set before ConnectDB; a Player index beyond the end of
		// the list throws.
		User.DBnameUser =MYDBName [PlayerPrefs .GetInt ("Player")];
		Sys.ConnectDB();
		User.ConnectDB();
		item = usingItemlist;
		fomula = usingFomula ;
		UI_s = Shop_UI ;
		MC = MainControl;
		StuffDB = usingStuffdbmanager;
		EC =eventcontrol ;
		AC = usingAC;
		ach = usingach ;
		// Set last, so dragging cannot start before the statics above are filled.
		shop_running = true ;
		
	}

}
