/*
 * Keeps the game's achievements in static state: a list of titled entries with point values and
 * Earned and Reported flags, plus per-scene flags and counters kept beside the list.
 * InitiateAchievements builds the list, LoadAchievements then restores flags and counters from
 * PlayerPrefs, and CalculateTotalPoints sums what is earned. isAchievementEarned and
 * EarnAchievements build the list on first use and look an entry up by title prefix;
 * EarnAchievements then writes everything back through SaveAchievements. Each title is also a
 * PlayerPrefs key, with "Reported" appended for the second flag, and DeleteAllAchievments wipes
 * PlayerPrefs and memory and then rebuilds the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every member is static, so one list and one set of flags are shared by all callers.
/// AchievementList is null until InitiateAchievements runs, and CalculateTotalPoints,
/// LoadAchievements and SaveAchievements all need it built first.
/// </summary>
public static class AchievementStatus{

	/// <summary>
	/// One entry in the list. Its title is at once the display text, the prefix lookup target and
	/// the PlayerPrefs key, so renaming a title means the earlier saved key is no longer read.
	/// </summary>
	public class Achievement{
		public string AchievementTitle;
		public string AchievementDescription;
		public int AchievementValue;
		public string AchievementCategory;
		public bool Earned;
		public bool Reported;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:Achievement"/> class.
		/// </summary>
		/// <param name="t">Title</param>
		/// <param name="d">Description</param>
		/// <param name="v">Value</param>
		/// <param name="e">If Earned = true</param>
		public Achievement(string t, string d, int v, bool e){
	
			AchievementTitle = t;
			AchievementDescription = d;
			AchievementValue = v;
			// The constructor always leaves the category empty, and nothing in this file sets it
			// afterwards.
			AchievementCategory = string.Empty;
			Earned = e;
			// A new entry starts as reported. It becomes unreported only when EarnAchievements
			// newly earns it, or when LoadAchievements finds "False" saved under the title plus
			// "Reported".
			Reported = true;
		}
	}

	/// <summary>
	/// Set true only at the end of InitiateAchievements. The two lookup methods test it to build
	/// the list lazily on first use.
	/// </summary>
	public static bool Initiated = false;
	// Total Points
	public static long TotalPoints = 0;

	// All Achievments
	public static List<Achievement>AchievementList;

	// Achievement Variables

	// Weather
	public static bool Night = false;
	/// <summary>
	/// These weather flags, together with Night above, are not loaded, saved or cleared anywhere in
	/// this file, so they last only for the current run.
	/// </summary>
	public static bool NightRain = false;
	public static bool Day = false;
	public static bool DayRain = false;

	// Custom Man
	public static bool Track1 = false;
	/// <summary>
	/// Saved and loaded under the keys "CustomManTrack1" to "CustomManTrack3", not under the field
	/// names.
	/// </summary>
	public static bool Track2 = false;
	public static bool Track3 = false;

	//Drive man
	public static bool DriveTrack1 = false;
	public static bool DriveTrack2 = false;
	public static bool DriveTrack3 = false;

	// Passenger Rodeo
	public static bool PassengerFarmLand = false;
	/// <summary>
	/// Each flag is saved as "True" only while set, and loading tests only whether the key exists,
	/// so any stored value under the key counts as set.
	/// </summary>
	public static bool PassengerMountainTrail = false;
	public static bool PassengerAirportRun = false;
	public static bool PassengerCity = false;
	public static bool PassengerDesert = false;
	public static bool PassengerEnglishCountry = false;
	public static bool PassengerIndianScene = false;
	public static bool PassengerMetro = false;
	public static bool PassengerSubway = false;

	/// <summary>
	/// True only when all nine passenger scene flags are set; a single false flag gives false.
	/// </summary>
	public static bool isPassengerRodeo(){
		if(
			PassengerFarmLand == true
			&& PassengerMountainTrail == true
			&& PassengerAirportRun == true
			&& PassengerCity == true
			&& PassengerDesert == true
			&& PassengerEnglishCountry == true
			&& PassengerIndianScene == true
			&& PassengerMetro == true
			&& PassengerSubway == true
		){
			return true;
		}
		return false;
	}

	//Weather Man
	// Weather Achievars
	// Basic Achivers
	public static bool WeatherFarmLand = false;
	/// <summary>
	/// Eight scene flags, with no subway entry, unlike the nine passenger flags.
	/// </summary>
	public static bool WeatherMountainTrail = false;
	public static bool WeatherAirportRun = false;
	public static bool WeatherCity = false;
	public static bool WeatherDesert = false;
	public static bool WeatherEnglishCountry = false;
	public static bool WeatherIndianScene = false;
	public static bool WeatherMetro = false;
	/// <summary>
	/// True only when all eight weather scene flags are set.
	/// </summary>
	public static bool isWeatherMaster(){
		if(
			WeatherFarmLand == true
			&& WeatherMountainTrail == true
			&& WeatherAirportRun == true
			&& WeatherCity == true
			&& WeatherDesert == true
			&& WeatherEnglishCountry == true
			&& WeatherIndianScene == true
			&& WeatherMetro == true
		){
			return true;
		}
		return false;
	}

	// Backcouple Counter
	public static int BackCoupleCount = 0;

	//Train Driver Mode Chain
	public static int DriverMode = 0;

	//Firebox Count
	public static int FireBoxCount = 0;

	//Crash Counter
	public static int PassengerCrashCount = 0;
	public static int FreightCrashCount = 0;

	//Counting Metro Stations
	public static int SubwayStationCount = 0;
	/// <summary>
	/// Neither loaded, saved nor reset in this file, unlike SubwayStationCount.
	/// </summary>
	public static bool SubwayStationCounted = false;

	/// <summary>
	/// Initiates the achievements.
	/// </summary>
	public static void InitiateAchievements(){

		// Each call makes a new list with nothing earned, discarding earned state held in memory;
		// LoadAchievements below then restores it from PlayerPrefs.
		AchievementList = new List<Achievement>();

		// Lookups take the first title that starts with the given name, so list order decides
		// prefixes: "Custom" finds "Customizer" before "Custom Man", "Back" finds "Backcoupler",
		// and "Drive" finds "Driver Mode" before "Drive Master". Reordering entries changes which
		// one a prefix earns.
		AchievementList.Add(new Achievement(
			"Baby Steps", 
			"Drop off passengers at any station", 
			10,
			false)
		);

		AchievementList.Add(new Achievement(
			"Passenger Rodeo", 
			"Drop off passengers in all scenes at any station", 
			10,
			false)
		);

		AchievementList.Add(new Achievement(
			"Completioner", 
			"Complete 1 track with with any train", 
			10,
			false)	
		);

		AchievementList.Add(new Achievement(
			"Subway Surfer", 
			"Stop at 10 stations on the subway scene", 
			10,
			false)	
		);

		//----------------------------------------------------------
		AchievementList.Add(new Achievement(
			"Diesel Machine", 
			"Complete 1 track with every diesel train", 
			25,
			false)	
		);

		AchievementList.Add(new Achievement(
			"Electric Machine", 
			"Complete 1 track with every electric train", 
			25,
			false)	
		);

		AchievementList.Add(new Achievement(
			"Steam Train Lover", 
			"Complete 1 track with every steam train ", 
			25,
			false)	
		);
		//----------------------------------------------------------
		//Custom Man
		AchievementList.Add(new Achievement(
			"Customizer", 
			"Crete a custom environment with at least 50 items", 
			10,
			false)	
		);

		AchievementList.Add(new Achievement(
			"Custom Man", 
			"Crete a custom environment for each of the 3 tracks", 
			25,
			false)	
		);

		AchievementList.Add(new Achievement(
			"Custom Driver", 
			"Drive the full track in a custom environment", 
			10,
			false)	
		);

		AchievementList.Add(new Achievement(
			"Custom Master", 
			"Drive the full 3 tracks in custom environments", 
			10,
			false)	
		);

		AchievementList.Add(new Achievement(
			"Forest Caretaker", 
			"Create a custom environment with > 20 trees", 
			10,
			false)	
		);

		AchievementList.Add(new Achievement(
			"Station Man", 
			"Create a custom environment with > 5 stations", 
			10,
			false)	
		);
		//-------------------------------------------------------------
		// Back Couple
		AchievementList.Add(new Achievement(
			"Decoupler", 
			"Decouple a train", 
			5,
			false)	
		);

		AchievementList.Add(new Achievement(
			"Backcoupler", 
			"Back couple a train", 
			5,
			false)	
		);
		//---------------------------------------------------------------
		// Weather
		AchievementList.Add(new Achievement(
			"Weather Man", 
			"Try 4 weather variations on any scene", 
			5,
			false)	
		);

		AchievementList.Add(new Achievement(
			"Weather Master", 
			"4 weather variations on 8 scenes", 
			10,
			false)	
		);

		AchievementList.Add(new Achievement(
			"Driver Mode", 
			"Sit inside 20 train cabins.", 
			10,
			false)	
		);

		AchievementList.Add(new Achievement(
			"Drive Master", 
			"Sit inside all train cabins.", 
			25,
			false)	
		);
		AchievementList.Add(new Achievement(
			"Fire Man", 
			"Open a steam engine firebox", 
			5,
			false)	
		);

		AchievementList.Add(new Achievement(
			"Fire Master", 
			"Open 10 steam engine firebox", 
			10,
			false)	
		);

		AchievementList.Add(new Achievement(
			"Short Stumpy Funnel", 
			"Play the kids scene", 
			5,
			false)	
		);

		AchievementList.Add(new Achievement(
			"Toy Train Master", 
			"Dive 7 kids scene trains", 
			10,
			false)	
		);

		AchievementList.Add(new Achievement(
			"Crasher", 
			"Crash Any Train", 
			5,
			false)	
		);

		AchievementList.Add(new Achievement(
			"Steam Crasher", 
			"Crash 10 Steam Engines", 
			10,
			false)	
		);
		AchievementList.Add(new Achievement(
			"Diesel Crasher", 
			"Crash 10 Diesel Engines", 
			10,
			false)	
		);
		AchievementList.Add(new Achievement(
			"Electric Crasher", 
			"Crash 10 Electric Engines", 
			10,
			false)	
		);

		AchievementList.Add(new Achievement(
			"Passenger Crasher", 
			"Crash 10 Passenger Trains", 
			10,
			false)	
		);

		AchievementList.Add(new Achievement(
			"Freight Crasher", 
			"Crash 10 Frieght Trains", 
			10,
			false)	
		);

		AchievementList.Add(new Achievement(
			"Crash Master", 
			"Crash all Trains", 
			25,
			false)	
		);

		AchievementList.Add(new Achievement(
			"Back Couple Master", 
			"Back couple 25 trains", 
			25,
			false)	
		);

		// New Train Achievements.

		AchievementList.Add(new Achievement(
			"More Sand", 
			"Complete Desert scene track", 
			10,
			false)	
		);
		AchievementList.Add(new Achievement(
			"More Tea", 
			"Drive the full Southern England track", 
			10,
			false)	
		);

		AchievementList.Add(new Achievement(
			"More Farms", 
			"Drive the full American Midwest scene track", 
			10,
			false)	
		);
		AchievementList.Add(new Achievement(
			"More Boats", 
			"Drive the full Ports of Call scene track", 
			10,
			false)	
		);
		AchievementList.Add(new Achievement(
			"More City", 
			"Drive the full Metropolis scene track", 
			10,
			false)	
		);
		AchievementList.Add(new Achievement(
			"More Mountains", 
			"Drive the full Mountain Pass scene track", 
			10,
			false)	
		);
		AchievementList.Add(new Achievement(
			"More India", 
			"Drive the full India scene track", 
			10,
			false)	
		);
		AchievementList.Add(new Achievement(
			"More Tunnels", 
			"Drive the full Subway scene track", 
			10,
			false)	
		);
		AchievementList.Add(new Achievement(
			"More Planes", 
			"Drive the full Airport scene track", 
			10,
			false)	
		);
		AchievementList.Add(new Achievement(
			"More Toys", 
			"Drive the full Kids Scene track", 
			10,
			false)	
		);
		AchievementList.Add(new Achievement(
			"Train Master", 
			"Drive the full tracks in every scene", 
			25,
			false)	
		);


		// Loading must come after the list is filled because it walks the list, and totals come
		// after loading so they count the saved Earned flags. Initiated is set last.
		LoadAchievements();
		CalculateTotalPoints();
		Initiated = true;

	}

	/// <summary>
	/// Resets and re-sums TotalPoints from the earned entries. possiblePoints adds every value
	/// whether earned or not; for the 42 entries built above that is 510, and it is only logged.
	/// </summary>
	public static long CalculateTotalPoints(){
		TotalPoints = 0;

		int possiblePoints = 0;
		foreach(Achievement ach in AchievementList){
			if(ach.Earned == true){
				TotalPoints += ach.AchievementValue;

			}
			possiblePoints += ach.AchievementValue;
		}
		Debug.Log(possiblePoints);
		return TotalPoints;
	}

	// Load/Save Stuff
	//Variable Booleans

	/// <summary>
	/// Load Awards from PlayerPrefs
	/// </summary>
	public static void LoadAchievements(){
		foreach(Achievement ach in AchievementList){
			// Loading only sets Earned on and Reported off, never the reverse, so it relies on the
			// freshly built list. Only the exact strings "True" and "False" matter; any other
			// stored text leaves the defaults.
			string s = PlayerPrefs.GetString (ach.AchievementTitle);
			string r = PlayerPrefs.GetString (ach.AchievementTitle+"Reported");
			if (s == "True") {
				ach.Earned = true;
			}
			if (r == "False") {
				ach.Reported = false;
			}
		}
		// Presence of the key alone sets each flag. No flag is ever turned off here, so loading
		// again on a running game cannot clear one.
		if(PlayerPrefs.HasKey("PassengerFarmLand")){
			PassengerFarmLand = true;
		}
		if(PlayerPrefs.HasKey("PassengerMountainTrail")){
			PassengerMountainTrail = true;
		}
		if(PlayerPrefs.HasKey("PassengerAirportRun")){
			PassengerAirportRun = true;
		}
		if(PlayerPrefs.HasKey("PassengerCity")){
			PassengerCity = true;
		}
		if(PlayerPrefs.HasKey("PassengerDesert")){
			PassengerDesert = true;
		}
		if(PlayerPrefs.HasKey("PassengerEnglishCountry")){
			PassengerEnglishCountry = true;
		}
		if(PlayerPrefs.HasKey("PassengerIndianScene")){
			PassengerIndianScene = true;
		}
		if(PlayerPrefs.HasKey("PassengerMetro")){
			PassengerMetro = true;
		}
		if(PlayerPrefs.HasKey("PassengerSubway")){
			PassengerSubway = true;
		}
		if(PlayerPrefs.HasKey("WeatherFarmLand")){
			WeatherFarmLand = true;
		}
		if(PlayerPrefs.HasKey("WeatherMountainTrail")){
			WeatherMountainTrail = true;
		}
		if(PlayerPrefs.HasKey("WeatherDesert")){
			WeatherDesert = true;
		}
		if(PlayerPrefs.HasKey("WeatherAirportRun")){
			WeatherAirportRun = true;
		}
		if(PlayerPrefs.HasKey("WeatherCity")){
			WeatherCity = true;
		}
		if(PlayerPrefs.HasKey("WeatherEnglishCountry")){
			WeatherEnglishCountry = true;
		}
		if(PlayerPrefs.HasKey("WeatherIndianScene")){
			WeatherIndianScene = true;
		}
		if(PlayerPrefs.HasKey("WeatherMetro")){
			WeatherMetro = true;
		}
		if(PlayerPrefs.HasKey("CustomManTrack1")){
			Track1 = true;
		}
		if(PlayerPrefs.HasKey("CustomManTrack2")){
			Track2 = true;
		}
		if(PlayerPrefs.HasKey("CustomManTrack3")){
			Track3 = true;
		}
		//Drive Checker
		if(PlayerPrefs.HasKey("DriveTrack1")){
			DriveTrack1 = true;
		}
		if(PlayerPrefs.HasKey("DriveTrack2")){
			DriveTrack2 = true;
		}
		if(PlayerPrefs.HasKey("DriveTrack3")){
			DriveTrack3 = true;
		}
		//--------------
		//Also retrive Driver Mode Value
		if(PlayerPrefs.HasKey("DriverMode")){
			// A counter whose key is missing keeps its current value in memory. SubwayStationCount
			// alone is reset to 0 in that case.
			DriverMode = PlayerPrefs.GetInt("DriverMode");
		}
		//Also retrive Back Counter Value
		if(PlayerPrefs.HasKey("BackCoupleCount")){
			BackCoupleCount = PlayerPrefs.GetInt("BackCoupleCount");
		}
		//Firebox
		if(PlayerPrefs.HasKey("FireBoxCount")){
			FireBoxCount = PlayerPrefs.GetInt("FireBoxCount");
		}
		//Crash
		if(PlayerPrefs.HasKey("PassengerCrashCount")){
			PassengerCrashCount = PlayerPrefs.GetInt("PassengerCrashCount");
		}
		if(PlayerPrefs.HasKey("FreightCrashCount")){
			FreightCrashCount = PlayerPrefs.GetInt("FreightCrashCount");
		}
		if(PlayerPrefs.HasKey("SubwayStationCount")){
			SubwayStationCount = PlayerPrefs.GetInt("SubwayStationCount");
		}else{
			SubwayStationCount = 0;
		}
	}

	/// <summary>
	/// Delete all Achievements.
	/// </summary>
	public static void DeleteAllAchievments(){
		// DeleteAll removes every PlayerPrefs key the game has, not only the achievement keys.
		PlayerPrefs.DeleteAll ();
		// The progress held in memory goes too, so that the next save does not write it back.
		Track1 = Track2 = Track3 = DriveTrack1 = DriveTrack2 = DriveTrack3 = false;
		PassengerFarmLand = PassengerMountainTrail = PassengerAirportRun = PassengerCity = PassengerDesert = false;
		PassengerEnglishCountry = PassengerIndianScene = PassengerMetro = PassengerSubway = false;
		WeatherFarmLand = WeatherMountainTrail = WeatherAirportRun = WeatherCity = WeatherDesert = false;
		WeatherEnglishCountry = WeatherIndianScene = WeatherMetro = false;
		BackCoupleCount = DriverMode = FireBoxCount = PassengerCrashCount = FreightCrashCount = SubwayStationCount = 0;
		// With the store empty, rebuilding yields a list with nothing earned, every entry reported
		// and TotalPoints 0. Nothing is written, so the store stays empty until the next
		// SaveAchievements.
		InitiateAchievements ();
		// These keys mirror those that SaveAchievements writes: the title and the title plus
		// "Reported" for each entry, followed by the scene flags and counters below.
		foreach(Achievement ach in AchievementList){
			if(PlayerPrefs.HasKey(ach.AchievementTitle)){
				PlayerPrefs.DeleteKey(ach.AchievementTitle);
			}
			if(PlayerPrefs.HasKey(ach.AchievementTitle+"Reported")){
				PlayerPrefs.DeleteKey(ach.AchievementTitle+"Reported");
			}
		}
		//clear other achievements
		if(PlayerPrefs.HasKey("PassengerFarmLand")){
			PlayerPrefs.DeleteKey ("PassengerFarmLand");
		}
		if(PlayerPrefs.HasKey("PassengerMountainTrail")){
			PlayerPrefs.DeleteKey ("PassengerMountainTrail");
		}
		if(PlayerPrefs.HasKey("PassengerAirportRun")){
			PlayerPrefs.DeleteKey ("PassengerAirportRun");
		}
		if(PlayerPrefs.HasKey("PassengerCity")){
			PlayerPrefs.DeleteKey ("PassengerCity");
		}
		if(PlayerPrefs.HasKey("PassengerDesert")){
			PlayerPrefs.DeleteKey ("PassengerDesert");
		}
		if(PlayerPrefs.HasKey("PassengerEnglishCountry")){
			PlayerPrefs.DeleteKey ("PassengerEnglishCountry");
		}
		if(PlayerPrefs.HasKey("PassengerIndianScene")){
			PlayerPrefs.DeleteKey ("PassengerIndianScene");
		}
		if(PlayerPrefs.HasKey("PassengerMetro")){
			PlayerPrefs.DeleteKey ("PassengerMetro");
		}
		if(PlayerPrefs.HasKey("PassengerSubway")){
			PlayerPrefs.DeleteKey ("PassengerSubway");
		}
		//Weather
		if(PlayerPrefs.HasKey("WeatherFarmLand")){
			PlayerPrefs.DeleteKey ("WeatherFarmLand");
		}
		if(PlayerPrefs.HasKey("WeatherMountainTrail")){
			PlayerPrefs.DeleteKey ("WeatherMountainTrail");
		}
		if(PlayerPrefs.HasKey("WeatherDesert")){
			PlayerPrefs.DeleteKey ("WeatherDesert");
		}
		if(PlayerPrefs.HasKey("WeatherAirportRun")){
			PlayerPrefs.DeleteKey ("WeatherAirportRun");
		}
		if(PlayerPrefs.HasKey("WeatherCity")){
			PlayerPrefs.DeleteKey ("WeatherCity");
		}
		if(PlayerPrefs.HasKey("WeatherEnglishCountry")){
			PlayerPrefs.DeleteKey ("WeatherEnglishCountry");
		}
		if(PlayerPrefs.HasKey("WeatherIndianScene")){
			PlayerPrefs.DeleteKey ("WeatherIndianScene");
		}
		if(PlayerPrefs.HasKey("WeatherMetro")){
			PlayerPrefs.DeleteKey ("WeatherMetro");
		}
		//Custom Trains
		//Custom Checker
		if(PlayerPrefs.HasKey("CustomManTrack1")){
			PlayerPrefs.DeleteKey ("CustomManTrack1");
		}
		if(PlayerPrefs.HasKey("CustomManTrack2")){
			PlayerPrefs.DeleteKey ("CustomManTrack2");
		}
		if(PlayerPrefs.HasKey("CustomManTrack3")){
			PlayerPrefs.DeleteKey ("CustomManTrack3");
		}

		//Drive Checker
		if(PlayerPrefs.HasKey("DriveTrack1")){
			PlayerPrefs.DeleteKey ("DriveTrack1");
		}
		if(PlayerPrefs.HasKey("DriveTrack2")){
			PlayerPrefs.DeleteKey ("DriveTrack2");
		}
		if(PlayerPrefs.HasKey("DriveTrack3")){
			PlayerPrefs.DeleteKey ("DriveTrack3");
		}

		//Also clear Driver Mode Value
		if(PlayerPrefs.HasKey("DriverMode")){
			PlayerPrefs.DeleteKey ("DriverMode");
		}
		//Also clear Back Counter Value
		if(PlayerPrefs.HasKey("BackCoupleCount")){
			PlayerPrefs.DeleteKey ("BackCoupleCount");
		}
		//Firebox
		if(PlayerPrefs.HasKey("FireBoxCount")){
			PlayerPrefs.DeleteKey ("FireBoxCount");
		}

		//Crash
		if(PlayerPrefs.HasKey("PassengerCrashCount")){
			PlayerPrefs.DeleteKey ("PassengerCrashCount");
		}
		if(PlayerPrefs.HasKey("FreightCrashCount")){
			PlayerPrefs.DeleteKey ("FreightCrashCount");
		}
		if(PlayerPrefs.HasKey("SubwayStationCount")){
			PlayerPrefs.DeleteKey ("SubwayStationCount");
		}

	}

	/// <summary>
	/// Save Achievements to PlayerPrefs
	/// </summary>
	public static void SaveAchievements(){
		// Both strings are written for every entry whether earned or not, for example "Baby Steps"
		// = "False" and "Baby StepsReported" = "True".
		foreach(Achievement ach in AchievementList){
			if(ach.Earned == true){
				PlayerPrefs.SetString(ach.AchievementTitle, "True");
			}else{
				PlayerPrefs.SetString(ach.AchievementTitle, "False");

			}
			if(ach.Reported == true){
				PlayerPrefs.SetString(ach.AchievementTitle+"Reported", "True");
			}else{
				PlayerPrefs.SetString(ach.AchievementTitle+"Reported", "False");

			}
		}
		// A flag is written only while true; a false flag writes nothing and leaves any earlier
		// key in place. Because LoadAchievements tests only HasKey, a flag saved once comes back
		// set on every load until DeleteAllAchievments removes the key.
		if(PassengerFarmLand){
			PlayerPrefs.SetString("PassengerFarmLand", "True");
		}
		if(PassengerMountainTrail){
			PlayerPrefs.SetString("PassengerMountainTrail", "True");
		}
		if(PassengerAirportRun){
			PlayerPrefs.SetString("PassengerAirportRun", "True");
		}
		if(PassengerCity){
			PlayerPrefs.SetString("PassengerCity", "True");
		}
		if(PassengerDesert){
			PlayerPrefs.SetString("PassengerDesert", "True");
		}
		if(PassengerEnglishCountry){
			PlayerPrefs.SetString("PassengerEnglishCountry", "True");
		}
		if(PassengerIndianScene){
			PlayerPrefs.SetString("PassengerIndianScene", "True");
		}
		if(PassengerMetro){
			PlayerPrefs.SetString("PassengerMetro", "True");
		}
		if(PassengerSubway){
			PlayerPrefs.SetString("PassengerSubway", "True");
		}
		if(Track1){
			PlayerPrefs.SetString("CustomManTrack1", "True");
		}
		if(Track2){
			PlayerPrefs.SetString("CustomManTrack2", "True");
		}
		if(Track3){
			PlayerPrefs.SetString("CustomManTrack3", "True");
		}
		if(DriveTrack1){
			PlayerPrefs.SetString("DriveTrack1", "True");
		}
		if(DriveTrack2){
			PlayerPrefs.SetString("DriveTrack2", "True");
		}
		if(DriveTrack3){
			PlayerPrefs.SetString("DriveTrack3", "True");
		}
		if(WeatherFarmLand){
			PlayerPrefs.SetString("WeatherFarmLand", "True");
		}
		if(WeatherMountainTrail){
			PlayerPrefs.SetString("WeatherMountainTrail", "True");
		}
		if(WeatherDesert){
			PlayerPrefs.SetString("WeatherDesert", "True");
		}
		if(WeatherAirportRun){
			PlayerPrefs.SetString("WeatherAirportRun", "True");
		}
		if(WeatherCity){
			PlayerPrefs.SetString("WeatherCity", "True");
		}
		if(WeatherEnglishCountry){
			PlayerPrefs.SetString("WeatherEnglishCountry", "True");
		}
		if(WeatherIndianScene){
			PlayerPrefs.SetString("WeatherIndianScene", "True");
		}
		if(WeatherMetro){
			PlayerPrefs.SetString("WeatherMetro", "True");
		}


		// Save Driver Mode Value
		PlayerPrefs.SetInt("DriverMode", DriverMode);
		// Save Back Count Value
		PlayerPrefs.SetInt("BackCoupleCount", BackCoupleCount);

		// Save Firebox Count Value
		PlayerPrefs.SetInt("FireBoxCount", FireBoxCount);

		// Save crash Count Value
		PlayerPrefs.SetInt("PassengerCrashCount", PassengerCrashCount);
		PlayerPrefs.SetInt("FreightCrashCount", FreightCrashCount);
		PlayerPrefs.SetInt("SubwayStationCount", SubwayStationCount);
	}


	/// <summary>
	/// Internally check if a titled achievement has been earned
	/// </summary>
	/// <param name="AchievementName">Achievement name.</param>
	public static bool isAchievementEarned(string AchievementName){
		// The first lookup builds and loads the list, so callers need no setup call beforehand.
		if(!Initiated){
			InitiateAchievements();
		}
		// Matches by prefix in list order, so "Drive" answers for "Driver Mode". A null name makes
		// StartsWith throw.
		Achievement result = AchievementList.Find(x => (x.AchievementTitle.StartsWith(AchievementName)));
		// An unknown name gives false, the same as a known entry that is not yet earned.
		if(result != null && result.Earned){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Global earn achievements, serach for title and make sure its earned.
	/// </summary>
	/// <param name="AchievementName">Achievement name.</param>
	public static void EarnAchievements(string AchievementName){
		if(!Initiated){
			InitiateAchievements();
		}
		Achievement result = AchievementList.Find(x => (x.AchievementTitle.StartsWith(AchievementName)));
		// Only an entry that is not yet earned changes: it becomes earned and unreported, and the
		// total is recomputed. An unknown or already earned name changes nothing here.
		if(result != null && !result.Earned){
			result.Earned = true;
			result.Reported = false;
			CalculateTotalPoints();
		}
		// Runs on every call, even when nothing changed, and rewrites every key that
		// SaveAchievements handles.
		SaveAchievements();
	}
	
}
