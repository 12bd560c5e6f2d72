// Driving a train in a level.
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class DrivingTests
    {
        // A level reached after the menu has written its defaults.
        public static Play Level(string scene, params string[] prefs)
        {
            Play play = new Play("Menu3d");
            // prefs holds name and value pairs. They are written as strings after the menu's
            // defaults, so they replace them. An odd count throws when the loop reads one past the
            // end.
            for (int i = 0; i < prefs.Length; i += 2)
                PlayerPrefs.SetString(prefs[i], prefs[i + 1]);
            play.Run("load " + scene);
            return play;
        }

        [Fact]
        public void LevelStartAppliesTheSavedChoices()
        {
            Play play = new Play("Menu3d");
            // These values are set after the menu loads and before the level, which reads them
            // when it starts.
            PlayerPrefs.SetInt("SelectedEngine", 11);
            PlayerPrefs.SetString("StartStopped", "True");
            PlayerPrefs.SetInt("Score", 5);
            PlayerPrefs.SetInt("Crashes", 2);
            PlayerPrefs.SetInt("DistanceTraveled", 7);
            PlayerPrefs.SetInt("NewInterface", 0);
            string shown = play.Run("load EnglishCountry", "show");
            TrainController train = play.Find<TrainController>();
            // A saved 11 starts as engine 12, the same step ChangeEngine takes from 11, and engine
            // 9's object stays inactive.
            Assert.Equal(12, train.SelectedEngine);
            Assert.True(train.Engines[12].gameObject.activeSelf);
            Assert.False(train.Engines[9].gameObject.activeSelf);
            // StartStopped True leaves the train, every cart and the slider at 0.
            Assert.Equal(0, train.SplineCurvy.Speed);
            Assert.All(train.Carts, c => Assert.Equal(0, c.Speed));
            Assert.Equal(0, play.Find<GUIController>().SpeedSlider.value);
            // Score, crashes and distance come back from the saved values, compared to one
            // decimal.
            Assert.Equal(5, TrainController.Score, 1);
            Assert.Equal(2, TrainController.Crashes);
            Assert.Equal(7, TrainController.DistanceTraveled, 1);
            // Without RealSpeed, every engine's top speed is 40.
            Assert.All(train.TrainInformation.TrainInformation, e => Assert.Equal(40, e.CurvyTopSpeed));
            GUIController gui = play.Find<GUIController>();
            // NewInterface 0 enables the older canvas and disables the new one.
            Assert.True(gui.MyCanvas.GetComponent<Canvas>().enabled);
            Assert.False(gui.MyCanvasNew.GetComponent<Canvas>().enabled);
            Assert.Contains("WeatherText: Day", shown);
            Assert.Contains("CameraText: Outside", shown);
        }

        [Fact]
        public void RealSpeedKeepsEachEnginesTopSpeed()
        {
            Play play = Level("Desert", "RealSpeed", "True");
            // With RealSpeed True, engine 27 keeps its own top speed of 75.
            Assert.Equal(75, play.Find<TrainInfo>().TrainInformation[27].CurvyTopSpeed);
        }

        [Fact]
        public void SubwayStartsInTheCabAtNight()
        {
            Play play = new Play("Menu3d");
            // Engine 47 in the Subway level starts underground, at night and in the CTA cab, with
            // the main camera off and the weather button hidden.
            PlayerPrefs.SetInt("SelectedEngine", 47);
            play.Run("load Subway");
            TrainController train = play.Find<TrainController>();
            Assert.True(train.Subway);
            Assert.Equal("True", PlayerPrefs.GetString("Night"));
            Assert.False(train.CameraMain.gameObject.activeSelf);
            Assert.True(train.CameraCTA.gameObject.activeSelf);
            Assert.True(train.InsideCab);
            Assert.False(play.Find<GUIController>().WeatherButton.activeSelf);
        }

        [Fact]
        public void KidsSceneDrivesAToyEngineWithItsCoaches()
        {
            Play play = Level("KidsScene");
            TrainController train = play.Find<TrainController>();
            // The kids level picks engine 32 and car set 24, shows its coaches and hides the
            // bottom steam.
            Assert.Equal(32, train.SelectedEngine);
            Assert.Equal(24, train.CarIndex);
            Assert.True(train.ThomasCoaches[0].gameObject.activeSelf);
            Assert.False(train.BottomSteam.gameObject.activeSelf);
        }

        [Fact]
        public void SpeedFromKeysButtonsAndController()
        {
            Play play = Level("Desert", "Slider", "False");
            TrainController train = play.Find<TrainController>();
            // From the starting speed of 10, D adds 1 and plays the Diesel Low sound.
            Assert.Contains("Sound: Diesel Low", play.Run("key D", "frames 1"));
            Assert.Equal(11, train.SplineCurvy.Speed);
            // The A key and GoSlower together take off 1.5. A short Fire6 press then adds 0.5,
            // bringing engine and carts back to 10.
            play.Run("key A", "frames 1", "call TrainController.GoSlower");
            Assert.Equal(9.5f, train.SplineCurvy.Speed);
            play.Run("hold Fire6", "wait 0.12", "release Fire6", "frames 6");
            Assert.Equal(10, train.SplineCurvy.Speed);
            Assert.All(train.Carts, c => Assert.Equal(10, c.Speed));
            Assert.True(train.TrainAnimations[0].GetComponent<Animation>().isPlaying);
            // The speed stops at 40 going forward and at -40 in reverse, however many steps are
            // asked for.
            for (int i = 0; i < 70; i++)
                play.Run("call TrainController.GoFaster");
            Assert.Equal(40, train.SplineCurvy.Speed);
            for (int i = 0; i < 200; i++)
                play.Run("call TrainController.GoSlower");
            Assert.Equal(-40, train.SplineCurvy.Speed);
        }

        [Fact]
        public void RealSpeedCapsAtTheEnginesTopSpeed()
        {
            Play play = Level("Desert", "Slider", "False", "RealSpeed", "True");
            for (int i = 0; i < 100; i++)
                play.Run("call TrainController.GoFaster");
            // With RealSpeed, the same steps stop at 28 for Desert's starting engine.
            Assert.Equal(28, play.Find<TrainController>().SplineCurvy.Speed);
        }

        [Fact]
        public void SliderDrivesTheTrainToItsValue()
        {
            Play play = Level("Desert");
            TrainController train = play.Find<TrainController>();
            // The slider sets a target that the speed reaches within eight seconds.
            play.Run("set Slider.value 14", "wait 8");
            Assert.Equal(14, train.SplineCurvy.Speed);
            UnityEngine.UI.Slider slider = play.Find<GUIController>().SpeedSlider;
            // The slider bar is drawn teal, 7, 179, 149, and its child 2 white.
            Assert.Equal((Color)new Color32(7, 179, 149, 255), slider.GetComponent<UnityEngine.UI.Image>().color);
            Assert.Equal(Color.white, slider.transform.GetChild(2).GetComponent<UnityEngine.UI.Image>().color);
            // A slider value of 1 brings the train to 0 with the idle sound and stops the first
            // train animation.
            Assert.Contains("Sound: Diesel Idle", play.Run("set Slider.value 1", "wait 20"));
            Assert.Equal(0, train.SplineCurvy.Speed);
            Assert.False(train.TrainAnimations[0].GetComponent<Animation>().isPlaying);
            // Negative slider values run the train in reverse.
            play.Run("set Slider.value -12", "wait 3");
            Assert.True(train.SplineCurvy.Speed < 0);
        }

        [Fact]
        public void BreaksStopWithSparksAndResume()
        {
            Play play = Level("Desert");
            TrainController train = play.Find<TrainController>();
            // Braking plays its sound at once and shows sparks. Within six seconds the train stops
            // and the sparks hide. A Fire9 press brings it back to 10 within twelve seconds.
            Assert.Contains("Sound: Breaks", play.Run("call GUIController.Breaks", "frames 1"));
            Assert.True(play.Find<SparksController>().Sparks[0].activeSelf);
            play.Run("wait 6");
            Assert.Equal(0, train.SplineCurvy.Speed);
            Assert.False(play.Find<SparksController>().Sparks[0].activeSelf);
            play.Run("hold Fire9", "wait 0.12", "release Fire9", "wait 12");
            Assert.Equal(10, train.SplineCurvy.Speed);
        }

        [Fact]
        public void SpaceStopsAndStartsTheTrain()
        {
            Play play = Level("Desert", "Slider", "False");
            TrainController train = play.Find<TrainController>();
            // Space and Breaks each toggle between stopping at 0 and going back to 10.
            play.Run("key Space", "wait 6");
            Assert.Equal(0, train.SplineCurvy.Speed);
            play.Run("key Space", "wait 6");
            Assert.Equal(10, train.SplineCurvy.Speed);
            play.Run("call GUIController.Breaks", "wait 6");
            Assert.Equal(0, train.SplineCurvy.Speed);
            play.Run("call GUIController.Breaks", "wait 6");
            Assert.Equal(10, train.SplineCurvy.Speed);
        }

        [Fact]
        public void ChangeEngineShowsItsTenderCarsAndTheOncomingTrainFollows()
        {
            Play play = Level("Desert");
            TrainController train = play.Find<TrainController>();
            // Engine 12 shows its green tender, car set 22 with the green wagons, and the oncoming
            // train switches to the same engine.
            play.Run("set TrainController.SelectedEngine 11", "call GUIController.ChangeEngine", "frames 1");
            Assert.Equal(12, train.SelectedEngine);
            Assert.True(train.TenderGreen.gameObject.activeSelf);
            Assert.True(train.GetTenderActive());
            Assert.Equal(22, train.CarIndex);
            Assert.True(train.WagonGreen[0].gameObject.activeSelf);
            TrainController oncoming = Host.SceneObjects.Select(g => g.GetComponent<TrainController>()).First(t => t && t.IsOppositeTrain);
            Assert.Equal(12, oncoming.SelectedEngine);
            Assert.True(oncoming.Engines[12].gameObject.activeSelf);
            // UpArrow steps to engine 13, which has no tender.
            play.Run("key UpArrow", "frames 1");
            Assert.Equal(13, train.SelectedEngine);
            Assert.False(train.GetTenderActive());
        }

        /// <summary>
        /// Desert skips 32 to 37 and 40, and wraps from 55 to 0. The kids scene skips 38 and 39 and
        /// wraps from 40 back to 32.
        /// </summary>
        [Theory]
        [InlineData("Desert", 31, 38)]
        [InlineData("Desert", 39, 41)]
        [InlineData("Desert", 55, 0)]
        [InlineData("KidsScene", 37, 40)]
        [InlineData("KidsScene", 40, 32)]
        public void EnginesCycleWithTheirSkipsAndKidsRange(string scene, int from, int to)
        {
            Play play = Level(scene);
            play.Run("set TrainController.SelectedEngine " + from, "call GUIController.ChangeEngine");
            Assert.Equal(to, play.Find<TrainController>().SelectedEngine);
        }

        [Fact]
        public void ChangingEngineCapsTheSpeedBelowTheNewTop()
        {
            Play play = Level("Desert", "Slider", "False", "RealSpeed", "True");
            TrainController train = play.Find<TrainController>();
            // At speed 30 with RealSpeed, changing from engine 28 leaves the speed at 11.
            play.Run("set SplineWalkerCon.Speed 30", "set TrainController.SelectedEngine 28", "call GUIController.ChangeEngine");
            Assert.Equal(11, train.SplineCurvy.Speed);
        }

        [Fact]
        public void SubwayEnginesCycleTheirCabs()
        {
            Play play = Level("Subway");
            TrainController train = play.Find<TrainController>();
            // Subway engines step from 13 to 19 and wrap from 48 to 13, each switching to its own
            // cab camera.
            play.Run("set TrainController.SelectedEngine 13", "call GUIController.ChangeEngine");
            Assert.Equal(19, train.SelectedEngine);
            Assert.True(train.Camera1995TubeStock.gameObject.activeSelf);
            play.Run("set TrainController.SelectedEngine 48", "call GUIController.ChangeEngine");
            Assert.Equal(13, train.SelectedEngine);
            Assert.True(train.CameraR160.gameObject.activeSelf);
        }

        [Fact]
        public void CarSetsCycleAndOneShows()
        {
            Play play = Level("Desert");
            TrainController train = play.Find<TrainController>();
            // From the starting set, ChangeCars gives set 10 with the CP Rail box cars; the C key
            // moves on to PathPA5.
            play.Run("call GUIController.ChangeCars");
            Assert.Equal(10, train.CarIndex);
            Assert.True(train.CPRailBoxCars[0].gameObject.activeSelf);
            Assert.False(train.UnionPacificBoxCars[0].gameObject.activeSelf);
            play.Run("key C", "frames 1");
            Assert.True(train.PathPA5[0].gameObject.activeSelf);
            Assert.False(train.CPRailBoxCars[0].gameObject.activeSelf);
            // Every public Transform array of TrainController except CartTransforms and Engines is
            // treated as a car set. Through 41 more changes, exactly one set has its first car
            // active.
            string[] others = { "CartTransforms", "Engines" };
            var sets = typeof(TrainController).GetFields().Where(f => f.FieldType == typeof(Transform[]) && !others.Contains(f.Name));
            for (int i = 0; i < 41; i++)
            {
                play.Run("call GUIController.ChangeCars");
                Assert.Single(sets, f => ((Transform[])f.GetValue(train))[0].gameObject.activeSelf);
            }
        }

        /// <summary>
        /// Desert goes from 23 to 26 and from 25 to 27, and wraps from 40 to 0. The kids scene
        /// alternates between 24 and 25.
        /// </summary>
        [Theory]
        [InlineData("Desert", 23, 26)]
        [InlineData("Desert", 25, 27)]
        [InlineData("Desert", 40, 0)]
        [InlineData("KidsScene", 24, 25)]
        [InlineData("KidsScene", 25, 24)]
        public void CarSetsSkipTheKidsAndRegioSets(string scene, int from, int to)
        {
            Play play = Level(scene);
            play.Run("set TrainController.CarIndex " + from, "call GUIController.ChangeCars");
            Assert.Equal(to, play.Find<TrainController>().CarIndex);
        }

        [Fact]
        public void CamerasCycleWithTheirTexts()
        {
            Play play = Level("EnglishCountry");
            TrainController train = play.Find<TrainController>();
            // Each press moves one view along this order, and the seventh press comes back to
            // Outside.
            string[] views = { "Inside", "Coach", "Rear", "Ground", "Front", "Top", "Outside" };
            foreach (string view in views)
            {
                Assert.Contains("CameraText: " + view, play.Run("call GUIController.ChangeCamera", "frames 1", "show"));
                if (view == "Inside")
                {
                    // Inside, this engine uses the Flying Scotsman cab, sound 12 drops to 0.4 and
                    // every driver is hidden. Back outside the volume is 1 and driver 0 shows.
                    Assert.True(train.InsideCab);
                    Assert.True(train.CameraFlyingScotsman.gameObject.activeSelf);
                    Assert.Equal(0.4f, train.MySoundManager[12].MyAudioSource.volume);
                    Assert.All(play.Find<DriverController>().DriverModels, d => Assert.False(d.activeSelf));
                }
                if (view == "Coach")
                    Assert.True(train.CameraWagonGreen.gameObject.activeSelf);
            }
            Assert.False(train.InsideCab);
            Assert.True(train.CameraMain.gameObject.activeSelf);
            Assert.Equal(1f, train.MySoundManager[12].MyAudioSource.volume);
            Assert.True(play.Find<DriverController>().DriverModels[0].activeSelf);
            // ResetCamera returns to index 0, outside the cab.
            play.Run("call GUIController.ChangeCamera", "call GUIController.ResetCamera");
            Assert.Equal(0, train.TrainCameraIndex);
            Assert.False(train.InsideCab);
        }

        [Fact]
        public void FreightTrainsSkipTheCoachViewAndCitySkipsTheTopView()
        {
            Play play = Level("City");
            // In City, two presses reach Rear without a Coach view, and three more reach Outside
            // without a Top view.
            Assert.Contains("CameraText: Rear", play.Run("call GUIController.ChangeCamera", "call GUIController.ChangeCamera", "show"));
            Assert.Contains("CameraText: Outside", play.Run("call GUIController.ChangeCamera", "call GUIController.ChangeCamera", "call GUIController.ChangeCamera", "show"));
        }

        [Fact]
        public void SubwayCamerasEndAtTheStation()
        {
            Play play = Level("Subway");
            TrainController train = play.Find<TrainController>();
            // In Subway, index 6 moves to station camera 1 and resets the index to 0.
            play.Run("set TrainController.TrainCameraIndex 6", "call GUIController.ChangeCamera");
            Assert.True(train.StationCamera1.gameObject.activeSelf);
            Assert.Equal(0, train.TrainCameraIndex);
        }

        [Fact]
        public void WeatherCyclesAndLightsFlip()
        {
            Play play = Level("Desert");
            GUIController gui = play.Find<GUIController>();
            // Weather cycles Day, Rain, Night, rain at night, then Day. Rain sets the rain skybox,
            // the rain effect, the wipers and its pref. Night sets the night skybox, turns the
            // train light on and the day water off.
            play.Run("call GUIController.ToggleWeather", "frames 1");
            Assert.Same(gui.rainMaterial, RenderSettings.skybox);
            Assert.True(gui.Rain.gameObject.activeSelf);
            Assert.True(gui.Wipers[0].activeSelf);
            Assert.Equal("True", PlayerPrefs.GetString("Rain"));
            play.Run("call GUIController.ToggleWeather", "frames 1");
            Assert.Same(gui.nightMaterial, RenderSettings.skybox);
            Assert.False(gui.Rain.gameObject.activeSelf);
            Assert.Equal("True", PlayerPrefs.GetString("Night"));
            Assert.True(GameObject.FindGameObjectWithTag("TrainLight").GetComponent<Light>().enabled);
            Assert.False(GameObject.FindGameObjectWithTag("WaterDay").GetComponent<Renderer>().enabled);
            Assert.Contains("WeatherText: Rain", play.Run("call GUIController.ToggleWeather", "frames 1", "show"));
            Assert.Same(gui.nightMaterial, RenderSettings.skybox);
            Assert.Contains("WeatherText: Day", play.Run("call GUIController.ToggleWeather", "frames 1", "show"));
            Assert.Same(gui.dayMaterial, RenderSettings.skybox);
            Assert.False(gui.Rain.gameObject.activeSelf);
            // The N key toggles straight between night and day.
            Assert.Contains("WeatherText: Night", play.Run("key N", "frames 1", "show"));
            Assert.Contains("WeatherText: Day", play.Run("key N", "frames 1", "show"));
            Assert.Same(gui.dayMaterial, RenderSettings.skybox);
            // In daylight ToggleLights turns the train light on, and the Horizontal3 axis at -1
            // turns it off.
            play.Run("call GUIController.ToggleLights");
            Assert.True(GameObject.FindGameObjectWithTag("TrainLight").GetComponent<Light>().enabled);
            play.Run("axis Horizontal3 -1", "wait 0.12", "axis Horizontal3 0");
            Assert.False(GameObject.FindGameObjectWithTag("TrainLight").GetComponent<Light>().enabled);
        }

        [Fact]
        public void HornAndBellFromButtonsKeysAndController()
        {
            Play play = Level("Desert");
            // Horn and bell each sound from a button, a key (LeftControl, B) and a controller
            // button (Fire3, Fire4).
            Assert.Contains("Sound: Diesel Horn", play.Run("call GUIController.PlayHorn"));
            Assert.Contains("Sound: Bell", play.Run("call GUIController.PlayBell"));
            Assert.Contains("Sound: Diesel Horn", play.Run("key LeftControl", "frames 1"));
            Assert.Contains("Sound: Bell", play.Run("key B", "frames 1"));
            Assert.Contains("Sound: Diesel Horn", play.Run("hold Fire3", "wait 0.12", "release Fire3"));
            Assert.Contains("Sound: Bell", play.Run("hold Fire4", "wait 0.12", "release Fire4"));
        }

        [Fact]
        public void InterfaceHidesAfterFiveSecondsAndReturnsOnInput()
        {
            Play play = Level("Desert");
            Canvas canvas = play.Find<GUIController>().MyCanvasNew.GetComponent<Canvas>();
            // The new canvas hides after five seconds without input: it is shown at 4.5 and gone
            // at 5.5. A click, the Vertical axis or mouse movement each bring it back for another
            // five seconds.
            play.Run("wait 4.5");
            Assert.True(canvas.enabled);
            play.Run("wait 1");
            Assert.False(canvas.enabled);
            play.Run("mouse 100 100", "down", "frames 1", "up");
            Assert.True(canvas.enabled);
            play.Run("wait 6");
            Assert.False(canvas.enabled);
            play.Run("axis Vertical 1", "frames 1", "axis Vertical 0");
            Assert.True(canvas.enabled);
            play.Run("wait 6");
            Assert.False(canvas.enabled);
            play.Run("axis Mouse X 0.5", "frames 1", "axis Mouse X 0");
            Assert.True(canvas.enabled);
        }

        [Fact]
        public void ScoreAndDistanceGrowAndAreSavedOnTheWayBack()
        {
            Play play = Level("Desert", "Slider", "False", "OppositeTrain", "False");
            // Sixty seconds at speed 20 with no oncoming train add 2 to both distance and score.
            play.Run("set SplineWalkerCon.Speed 20", "wait 60");
            Assert.Equal(2, TrainController.DistanceTraveled, 1);
            Assert.Equal(2, TrainController.Score, 1);
            // M leaves through AdScene, saving both as ints and resetting LevelRequested to 0; the
            // next frame loads Menu3d.
            Assert.Contains("Scene: AdScene", play.Run("key M", "frames 1"));
            Assert.Equal(2, PlayerPrefs.GetInt("DistanceTraveled"));
            Assert.Equal(2, PlayerPrefs.GetInt("Score"));
            Assert.Equal(0, PlayerPrefs.GetInt("LevelRequested"));
            Assert.Contains("Scene: Menu3d", play.Run("frames 1"));
        }

        [Fact]
        public void SubwayTunnelSwitchesTheCamera()
        {
            Play play = Level("Subway");
            TrainController train = play.Find<TrainController>();
            // At distance 1495 the train is out of the tunnel: above ground, with the weather
            // button and the outside camera. Back at 497 it is underground again and in the cab.
            play.Run("set SplineWalkerCon.Distance 1495", "frames 1");
            Assert.False(train.Subway);
            Assert.True(play.Find<GUIController>().WeatherButton.activeSelf);
            Assert.Contains("CameraText: Outside", play.Run("show"));
            play.Run("set SplineWalkerCon.Distance 497", "frames 1");
            Assert.True(train.Subway);
            Assert.True(train.InsideCab);
        }
    }
}
