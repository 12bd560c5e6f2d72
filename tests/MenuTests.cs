// Menu, options, language, train chooser, ticket, more info and score screen.
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// These tests cover the menu, options, language, train chooser, ticket, more-info and score
    /// scenes. They go through scene loads and PlayerPrefs, and check the text that each scene
    /// shows.
    /// </summary>
    public class MenuTests
    {
        [Fact]
        public void FirstMenuStartWritesDefaultsAndRestoresTheRoute()
        {
            Play play = new Play();
            // A fresh host with 3000 MB writes the first-run defaults: quality High (index 3),
            // slider on, oncoming trains on and rain off.
            play.Run("set SystemInfo.systemMemorySize 3000", "load Menu3d");
            Assert.Equal("High", PlayerPrefs.GetString("PerformanceLevel"));
            Assert.Equal(3, QualitySettings.GetQualityLevel());
            Assert.Equal("True", PlayerPrefs.GetString("Slider"));
            Assert.Equal("True", PlayerPrefs.GetString("OppositeTrain"));
            Assert.Equal("False", PlayerPrefs.GetString("Rain"));

            // The saved route 8 and the German language have to come back on reload. The scene
            // name is shown in German, route 8 requests level 1 as in the table below, and the
            // leaderboards button is hidden.
            PlayerPrefs.SetInt("CurrentLevel", 8);
            PlayerPrefs.SetString("Leaderboards", "False");
            PlayerPrefs.SetString("Lang", "de");
            string shown = play.Run("load Menu3d", "show");
            Assert.Contains("SceneName: Wüste", shown);
            Assert.Equal(1, PlayerPrefs.GetInt("LevelRequested"));
            Assert.False(play.Find<Menu3D>().LeaderBoardsButton.gameObject.activeSelf);
        }

        /// <summary>
        /// Memory alone picks the level in the first four rows. A graphics device named in the last
        /// row forces Low, even with 5000 MB.
        /// </summary>
        [Theory]
        [InlineData(300, "", "Very Low", 0)]
        [InlineData(1024, "", "Low", 1)]
        [InlineData(1500, "", "Medium", 2)]
        [InlineData(5000, "", "Very High", 4)]
        [InlineData(5000, "PowerVR SGX540", "Low", 1)]
        public void QualityIsDetectedFromMemoryAndDeviceOnce(int memory, string device, string level, int quality)
        {
            Play play = new Play();
            play.Run("set SystemInfo.systemMemorySize " + memory, "set SystemInfo.graphicsDeviceName " + device, "load Menu3d");
            Assert.Equal(level, PlayerPrefs.GetString("PerformanceLevel"));
            Assert.Equal(quality, QualitySettings.GetQualityLevel());
            // Oncoming trains are turned off only below 513 MB.
            Assert.Equal(memory < 513 ? "False" : "True", PlayerPrefs.GetString("OppositeTrain"));
            // Reloading with more memory must keep the first detected level, so detection runs
            // only once.
            play.Run("set SystemInfo.systemMemorySize 5000", "load Menu3d");
            Assert.Equal(level, PlayerPrefs.GetString("PerformanceLevel"));
        }

        [Fact]
        public void RoutesWrapBothWaysAndSaveTheRequest()
        {
            Play play = new Play("Menu3d");
            Menu3D menu = play.Find<Menu3D>();
            // Prev then Next returns to the first route. Prev from route 0 wraps to route 10,
            // which requests level 14 and shows background 10, and Next from route 10 wraps back
            // to 0.
            Assert.Contains("SceneName: Southern England", play.Run("call Menu3D.PrevLevel", "call Menu3D.NextLevel", "show"));
            Assert.Contains("SceneName: Custom Environment", play.Run("call Menu3D.PrevLevel", "show"));
            Assert.Equal(10, PlayerPrefs.GetInt("CurrentLevel"));
            Assert.Equal(14, PlayerPrefs.GetInt("LevelRequested"));
            Assert.Same(menu.LevelBackgrounds[10], menu.CurrentBackground.sprite);
            play.Run("call Menu3D.NextLevel");
            Assert.Equal(0, menu.CurrentLevel);
        }

        /// <summary>
        /// Routes do not request levels in order. This mapping has to agree with the one that
        /// AdScene uses to load each level.
        /// </summary>
        [Theory]
        [InlineData(0, 10)]
        [InlineData(1, 2)]
        [InlineData(2, 4)]
        [InlineData(3, 12)]
        [InlineData(4, 6)]
        [InlineData(5, 3)]
        [InlineData(6, 5)]
        [InlineData(7, 7)]
        [InlineData(8, 1)]
        [InlineData(9, 8)]
        public void EachRouteRequestsItsLevel(int route, int level)
        {
            Play play = new Play("Menu3d");
            play.Run("set Menu3D.CurrentLevel " + route, "call Menu3D.DisplayCurrentLevel");
            Assert.Equal(level, PlayerPrefs.GetInt("LevelRequested"));
        }

        [Theory]
        [InlineData(1, "TrainChooser")]
        [InlineData(9, "KidsScene")]
        [InlineData(10, "TrackSelector")]
        public void StartLoadsTheChooserKidsOrCustomScene(int route, string scene)
        {
            Play play = new Play("Menu3d");
            // Starting a route shows the loading background and logs an analytics line with the
            // route index. Two frames later the scene for that route has loaded.
            string printed = play.Run("set Menu3D.CurrentLevel " + route, "call Menu3D.DisplayCurrentLevel", "call Menu3D.StartSelectedLevel");
            Assert.True(play.Find<Menu3D>().LoadingBackground.activeSelf);
            Assert.Contains("Analytics: StartLevel Level=" + route, printed);
            // The kids route goes through the ad scene straight into its level.
            Assert.Contains("Scene: " + scene, play.Run("frames 2"));
        }

        [Fact]
        public void OptionsAreLoadedWithTheirRequest()
        {
            Play play = new Play("Menu3d");
            Assert.Contains("Scene: Options", play.Run("call Menu3D.LoadOptionsScene", "frames 1"));
            // Opening options also stores request 9.
            Assert.Equal(9, PlayerPrefs.GetInt("LevelRequested"));
        }

        [Fact]
        public void ControllerMovesTheHighlightAndPressesIt()
        {
            Play play = new Play("Menu3d");
            Menu3D menu = play.Find<Menu3D>();
            // Input is read every sixth frame.
            play.Run("axis Horizontal 1", "wait 0.24", "axis Horizontal 0", "frames 1");
            Assert.Equal(Color.gray, menu.NextButton.image.color);
            play.Run("hold Fire1", "wait 0.12", "release Fire1", "frames 6");
            Assert.Equal(1, menu.CurrentLevel);
            // Holding Vertical3 for 0.36 seconds moves the highlight away, so Option and Prev are
            // both white again. Escape in the menu prints Quit.
            play.Run("axis Vertical3 1", "wait 0.36", "axis Vertical3 0", "frames 6");
            Assert.Equal(Color.white, menu.OptionButton.image.color);
            Assert.Equal(Color.white, menu.PrevButton.image.color);
            Assert.Contains("Quit", play.Run("key Escape", "frames 1"));
        }

        [Fact]
        public void LinksOpenTheirAddresses()
        {
            Play play = new Play("Menu3d");
            // Each link call has to log an Open URL line with its exact target.
            string printed = play.Run("call Menu3D.TwitterFollow", "call Menu3D.FacebookFollow", "call Menu3D.MoreGames");
            Assert.Contains("Open URL: https://twitter.com/branoLia", printed);
            Assert.Contains("Open URL: https://www.facebook.com/branoLia/", printed);
            Assert.Contains("Open URL: https://play.google.com/store/apps/developer?id=3583+Bytes", printed);
        }

        [Fact]
        public void OptionsShowSaveAndReturn()
        {
            Play play = new Play("Menu3d");
            play.Run("call Menu3D.LoadOptionsScene", "frames 2");
            Assert.Contains("TextOppositeTrain: Oncoming Trains: On", play.Run("show"));
            // Each Change call flips one setting. The labels are checked along with the stored
            // values: CrashesEnabled is stored as the string False, and the classic interface as
            // the int 0.
            string shown = play.Run("call Options.ChangeCrashes", "call Options.ChangeUnits", "call Options.ChangeSlider", "call Options.ChangeStart", "call Options.ChangeRealSpeed", "call Options.ChangeInterface", "call Options.ChangeLeaderboards", "show");
            Assert.Contains("TextDerailments: Derailments: Off", shown);
            Assert.Contains("TextUnits: Units: Imperial", shown);
            Assert.Contains("TextSpeed: Speed Control: Buttons", shown);
            Assert.Contains("TextStart: Start: Stopped", shown);
            Assert.Contains("TextRealSpeed: Speed: Fixed", shown);
            Assert.Contains("TextInterface: Interface: Classic", shown);
            Assert.Contains("TextLeaderboards: Leaderboards: Off", shown);
            Assert.Equal("False", PlayerPrefs.GetString("CrashesEnabled"));
            Assert.Equal(0, PlayerPrefs.GetInt("NewInterface"));
            // The Start setting has to survive a trip back to the menu and a reload of options.
            Assert.Contains("TextStart: Start: Stopped", play.Run("call Options.BackToMenu", "frames 1", "call Menu3D.LoadOptionsScene", "frames 2", "show"));
            Assert.Contains("Scene: Menu3d", play.Run("key Escape", "frames 1"));
        }

        [Fact]
        public void QualityCyclesAndVeryLowTurnsOncomingTrainsOff()
        {
            Play play = new Play("Options");
            // The cycle starts after Low and wraps around. Very Low turns oncoming trains off, and
            // moving on to Low does not turn them back on.
            string[] levels = { "Medium", "High", "Very High", "Very Low", "Low" };
            int[] quality = { 2, 3, 4, 0, 1 };
            play.Run("call Options.ChangeOppositeTrain");
            for (int i = 0; i < levels.Length; i++)
            {
                play.Run("call Options.ChangePerformanceLevel");
                Assert.Equal(levels[i], PlayerPrefs.GetString("PerformanceLevel"));
                Assert.Equal(quality[i], QualitySettings.GetQualityLevel());
                Assert.Equal(i < 3 ? "True" : "False", PlayerPrefs.GetString("OppositeTrain"));
            }
        }

        [Fact]
        public void OptionsControllerPressesTheHighlightedSetting()
        {
            Play play = new Play("Options");
            Options options = play.Find<Options>();
            // Pushing the vertical axis down highlights the second options button, and pressing it
            // flips Metric to False. Holding Fire7 returns to the menu.
            play.Run("axis Vertical -1", "wait 0.24", "axis Vertical 0", "frames 1");
            Assert.Equal(Color.gray, options.OptionsButtons[1].image.color);
            play.Run("hold Fire1", "wait 0.12", "release Fire1", "frames 6");
            Assert.Equal("False", PlayerPrefs.GetString("Metric"));
            Assert.Contains("Scene: Menu3d", play.Run("hold Fire7", "wait 0.12"));
        }

        [Fact]
        public void LanguagesCycleFromTheThirdAndTheMenuFollows()
        {
            Play play = new Play("Options");
            // Languages cycle Polish, German, English and Polish again, and the quality label is
            // translated along with them. The menu shown after returning uses the saved language.
            Assert.Contains("TextLanguage: Polski", play.Run("call Options.ChangeLanguage", "show"));
            Assert.Contains("TextQulity: Jakość: niska", play.Run("show"));
            Assert.Contains("TextLanguage: Deutsch", play.Run("call Options.ChangeLanguage", "show"));
            Assert.Contains("TextLanguage: English", play.Run("call Options.ChangeLanguage", "show"));
            Assert.Contains("TextLanguage: Polski", play.Run("call Options.ChangeLanguage", "show"));
            Assert.Equal("pl", PlayerPrefs.GetString("Lang"));
            Assert.Contains("OptionName: Opcje", play.Run("call Options.BackToMenu", "frames 2", "show"));
        }

        [Fact]
        public void ChooserShowsTheRouteDefaultAndBrowses()
        {
            Play play = new Play();
            // Request 10 makes Flying Scotsman the engine the chooser shows first, for both its
            // name and its description.
            PlayerPrefs.SetInt("LevelRequested", 10);
            string shown = play.Run("load TrainChooser", "show");
            Assert.Contains("TrainNameText: Flying Scotsman", shown);
            Assert.Contains("TrainDescriptionText: Flying Scotsman", shown);
            // From index 30, the Next and Prev steps walk the main list: Northern, Regio Panther,
            // two steps to J Class, then back one step to PRR GG1.
            Assert.Contains("TrainNameText: Northern 4-8-4", play.Run("set TrainChooser.EngineIndex 30", "call TrainChooser.Next", "show"));
            Assert.Contains("TrainNameText: Regio Panther", play.Run("call TrainChooser.Next", "show"));
            Assert.Contains("TrainNameText: J Class 4-8-4", play.Run("call TrainChooser.Next", "call TrainChooser.Next", "show"));
            Assert.Contains("TrainNameText: PRR GG1", play.Run("call TrainChooser.Prev", "show"));
            Assert.Contains("Scene: Menu3d", play.Run("key Escape", "frames 1"));
        }

        /// <summary>
        /// Index 55 wraps to 0 and back. Steps between 31 and 38 skip indexes 32 to 37 in both
        /// directions.
        /// </summary>
        [Theory]
        [InlineData(55, "Next", 0)]
        [InlineData(0, "Prev", 55)]
        [InlineData(38, "Prev", 31)]
        [InlineData(31, "Next", 38)]
        public void ChooserSkipsTheKidsEnginesAndWraps(int from, string step, int to)
        {
            Play play = new Play("TrainChooser");
            play.Run("set TrainChooser.EngineIndex " + from, "call TrainChooser." + step);
            Assert.Equal(to.ToString(), play.Get("TrainChooser.EngineIndex"));
        }

        [Fact]
        public void SubwayChooserCyclesItsTrainsBothWays()
        {
            Play play = new Play();
            // Request 6 limits the chooser to five engines, which Next visits in the order 13, 19,
            // 20, 47, 48. Prev from 48 goes back to 47.
            PlayerPrefs.SetInt("LevelRequested", 6);
            play.Run("load TrainChooser");
            int[] order = { 13, 19, 20, 47, 48 };
            foreach (int engine in order)
            {
                play.Run("call TrainChooser.Next");
                Assert.Equal(engine.ToString(), play.Get("TrainChooser.EngineIndex"));
            }
            play.Run("call TrainChooser.Prev");
            Assert.Equal("47", play.Get("TrainChooser.EngineIndex"));
        }

        [Fact]
        public void ChooserControllerAndBackButton()
        {
            Play play = new Play("TrainChooser");
            // The controller moves the highlight to Next and presses it, and the chooser ends on
            // index 43.
            play.Run("axis Horizontal3 1", "wait 0.24", "axis Horizontal3 0", "hold Fire1", "wait 0.12", "release Fire1", "frames 6");
            Assert.Equal("43", play.Get("TrainChooser.EngineIndex"));
            Assert.Contains("Scene: Menu3d", play.Run("call TrainChooser.LoadMainMenu", "frames 1"));
        }

        [Fact]
        public void TheChosenEngineIsDrivenInTheRoutesLevel()
        {
            Play play = new Play("Menu3d");
            // Route 1 opens the chooser, and one Next saves engine 45. After the ad scene, the
            // level runs engine 46, so the controller's index is one higher than the saved value.
            play.Run("call Menu3D.NextLevel", "call Menu3D.StartSelectedLevel", "frames 2", "call TrainChooser.Next");
            string printed = play.Run("call TrainChooser.LoadNextLevel", "frames 3");
            Assert.Equal(45, PlayerPrefs.GetInt("SelectedEngine"));
            Assert.Contains("Scene: AdScene", printed);
            Assert.Contains("Scene: MountainTrail", printed);
            Assert.Equal("46", play.Get("TrainController.SelectedEngine"));
            Assert.True(play.Find<TrainController>().Engines[46].gameObject.activeSelf);
        }

        [Theory]
        [InlineData(0, "Menu3d")]
        [InlineData(3, "Metro")]
        [InlineData(12, "IndianScene")]
        [InlineData(14, "CustomEnvironment")]
        public void AdSceneLoadsTheRequestedLevel(int request, string scene)
        {
            Play play = new Play();
            PlayerPrefs.SetInt("LevelRequested", request);
            // Request 0 sends the ad scene back to the menu, and the other rows match the route
            // table above.
            Assert.Contains("Scene: " + scene, play.Run("load AdScene"));
        }

        [Fact]
        public void TicketShowsTheRoutesCitiesAndToday()
        {
            Play play = new Play();
            PlayerPrefs.SetInt("LevelRequested", 12);
            string shown = play.Run("load TrainChooser", "show");
            Assert.Contains("FromCity: Mathura", shown);
            Assert.Contains("ToCity: Jhansi", shown);
            // The date uses the short date format of the current culture, so the text depends on
            // the machine running the test.
            Assert.Contains("DateText: " + DateTime.Now.ToShortDateString(), shown);
        }

        [Fact]
        public void MoreInfoShowsCopyrightAndVersion()
        {
            Play play = new Play("MoreInfo");
            string shown = play.Run("show");
            Assert.Contains("CopyrightText: © 2014-" + DateTime.Now.Year + " branoLia ALL RIGHTS RESERVED", shown);
            Assert.Contains("VersionText: Version: 1.0", shown);
            Assert.Contains("Scene: Menu3d", play.Run("call MoreInfoController.LoadMainMenu", "frames 1"));
        }

        [Fact]
        public void ScoreScreenShowsSavedValuesAndShares()
        {
            Play play = new Play();
            PlayerPrefs.SetInt("Score", 12);
            PlayerPrefs.SetInt("DistanceTraveled", 100);
            PlayerPrefs.SetInt("Crashes", 3);
            PlayerPrefs.SetString("Metric", "False");
            string shown = play.Run("load Score", "show");
            Assert.Contains("ScoreText: Score: 12", shown);
            // A distance of 100 with Metric off is shown as 62 mi, which matches converting
            // kilometres to miles and dropping the fraction.
            Assert.Contains("DistanceText: Distance:62 mi", shown);
            Assert.Contains("CrashesText: Crashes:3", shown);
            // A click at (480, 300) shares the score. With leaderboards off, the same click must
            // not share.
            Assert.Contains("Share Score", play.Run("mouse 480 300", "down", "frames 1", "up", "frames 1"));
            PlayerPrefs.SetString("Leaderboards", "False");
            Assert.DoesNotContain("Share Score", play.Run("down", "frames 1", "up", "frames 1"));
        }
    }
}
