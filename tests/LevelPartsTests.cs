// The level's components and the older spline cart.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.DrivingTests;

namespace Tests
{
    /// <summary>
    /// Each test starts a level through the Level helper or a Play host, drives it with text
    /// commands, and then reads scene objects, PlayerPrefs and achievement state directly. Text
    /// assertions check the string that Run returns.
    /// </summary>
    public class LevelPartsTests
    {
        [Fact]
        public void SteamFollowsTheDirection()
        {
            Play play = Level("Desert", "Slider", "False");
            // A negative walker speed has to turn every steam object to 180 degrees from identity,
            // and a positive speed has to bring it back to 0, each within a tolerance of 1 degree.
            // One frame after each speed change is enough for the turn to show.
            play.Run("set TrainController.SelectedEngine 11", "call GUIController.ChangeEngine", "set SplineWalkerCon.Speed -5", "frames 1");
            // Assert.All passes on an empty array, so these checks also pass if nothing tagged
            // Steam exists.
            Assert.All(GameObject.FindGameObjectsWithTag("Steam"), s => Assert.Equal(180, Quaternion.Angle(Quaternion.identity, s.transform.rotation), 1));
            play.Run("set SplineWalkerCon.Speed 5", "frames 1");
            Assert.All(GameObject.FindGameObjectsWithTag("Steam"), s => Assert.Equal(0, Quaternion.Angle(Quaternion.identity, s.transform.rotation), 1));
        }

        [Fact]
        public void FireboxOpensFromTheCabAndEarnsFireManThenFireMaster()
        {
            Play play = Level("Desert");
            // Engine 24 is selected and the camera is switched into the cab. The mouse is then
            // parked at the centre of the 1920×1080 screen so that the click lands on the firebox.
            play.Run("set TrainController.SelectedEngine 24", "call GUIController.ChangeEngine", "call GUIController.ChangeCamera", "mouse 960 540");
            LNERA4OpenFurnace furnace = play.Find<LNERA4OpenFurnace>();
            Assert.False(AchievementStatus.isAchievementEarned("Fire Man"));
            // A single click and two seconds of waiting let the door turn past 90 degrees, show
            // the first coal particle object and award the first achievement. The returned text
            // must mention Click.
            Assert.Contains("Click", play.Run("down", "frames 1", "up", "wait 2"));
            Assert.True(furnace.doorsOpen);
            Assert.True(furnace.rot >= 90);
            Assert.True(furnace.psCoals[0].activeSelf);
            Assert.True(AchievementStatus.isAchievementEarned("Fire Man"));
            Assert.Equal(1, AchievementStatus.FireBoxCount);
            // The expected count of 10 after 19 clicks in all means that only every second click
            // counts. The first click opened the doors, so the count rises on each opening: 1 + 18
            // / 2 = 10.
            for (int i = 0; i < 18; i++)
                play.Run("down", "frames 1", "up", "frames 1");
            Assert.Equal(10, AchievementStatus.FireBoxCount);
            Assert.True(AchievementStatus.isAchievementEarned("Fire Master"));
        }

        [Fact]
        public void ArrowKeysAndSwipesSwitchTheCabViews()
        {
            Play play = Level("Desert");
            SwipeHandler swipe = play.Find<SwipeHandler>();
            // The left arrow swaps the front camera for the left one, and the right arrow brings
            // the front camera back.
            play.Run("key LeftArrow", "frames 1");
            Assert.True(swipe.CameraLeft.gameObject.activeSelf);
            Assert.False(swipe.CameraFront.gameObject.activeSelf);
            play.Run("key RightArrow", "frames 1");
            Assert.True(swipe.CameraFront.gameObject.activeSelf);
            // A mostly horizontal drag with delta (-100, 10) is taken as a swipe that shows both
            // the right camera and the right cab.
            play.Run("touch 1 Began 500 500 0 0", "frames 1", "touch 1 Moved 400 510 -100 10", "frames 1");
            Assert.True(swipe.CameraRight.gameObject.activeSelf);
            Assert.True(swipe.CabRight.gameObject.activeSelf);
            // A mostly vertical drag with delta (10, -100) must not change the view, so the right
            // camera stays on.
            play.Run("touch 2 Began 500 500 0 0", "frames 1", "touch 2 Moved 510 400 10 -100", "frames 1");
            Assert.True(swipe.CameraRight.gameObject.activeSelf);
        }

        [Fact]
        public void MouseLookTurnsOnlyInsideItsBand()
        {
            Play play = Level("Desert");
            Transform look = play.Find<MouseLook>().transform;
            // With the cursor at the centre, one frame of full horizontal axis turns the look
            // transform 15 degrees. A touch delta of -15 then adds another 15, for 30 in all.
            play.Run("mouse 960 540", "axis Horizontal 1", "frames 1", "axis Horizontal 0");
            Assert.Equal(15, Quaternion.Angle(Quaternion.identity, look.localRotation), 2);
            play.Run("touch 1 Moved 960 540 -15 0", "frames 1");
            Assert.Equal(30, Quaternion.Angle(Quaternion.identity, look.localRotation), 2);
            // The cursor at y 100 lies outside the band where looking is allowed, so vertical
            // input leaves the angle at 30.
            play.Run("mouse 960 100", "axis Vertical 1", "frames 1", "axis Vertical 0");
            Assert.Equal(30, Quaternion.Angle(Quaternion.identity, look.localRotation), 2);
            // The test expects -370 to wrap by one full turn to -10, which is inside [-360, 360].
            // It also expects 100 to be clamped down to the upper bound of 60.
            Assert.Equal(-10, MouseLook.ClampAngle(-370, -360, 360));
            Assert.Equal(60, MouseLook.ClampAngle(100, -60, 60));
        }

        [Fact]
        public void TrackWidthCullingAndTheFollowedTrack()
        {
            Play play = Level("Desert");
            TrainController train = play.Find<TrainController>();
            SplinePathMeshBuilder track = play.Find<SplinePathMeshBuilder>();
            // The track cap width starts at 1.435 and changes to 1.676 once engine 10 is selected,
            // so the track mesh follows the chosen engine.
            Assert.Equal(1.435f, track.CapWidth);
            play.Run("set TrainController.SelectedEngine 10", "call GUIController.ChangeEngine", "frames 1");
            Assert.Equal(1.676f, track.CapWidth);
            TrackCull cull = play.Find<TrackCull>();
            // Near the start, only the first and last tracks render. At distance 1000 the pattern
            // flips, so that only the middle two render.
            Assert.Equal(new[] { true, false, false, true }, cull.Tracks.Select(t => t.GetComponent<Renderer>().enabled));
            play.Run("set SplineWalkerCon.Distance 1000", "frames 1");
            Assert.Equal(new[] { false, true, true, false }, cull.Tracks.Select(t => t.GetComponent<Renderer>().enabled));
            // From distance 290, toolbar button 1 and two seconds of waiting move the train onto
            // the siding spline. Every walker that TrackControl holds is then tagged UpperTrack.
            play.Run("set SplineWalkerCon.Distance 290", "toolbar 1", "wait 2");
            Assert.Equal("SidingSpline", train.SplineCurvy.Spline.name);
            Assert.All(play.Find<TrackControl>().Walkers, w => Assert.Equal("UpperTrack", w.AdditionalTags));
        }

        [Fact]
        public void QualityIsAppliedToCameraTerrainAndSettings()
        {
            // Very Low maps to quality index 0, a far clip of 350 and a basemap distance of 60,
            // and QualityCull is left with no children. Changing the pref and calling
            // UpdateQualitySettings applies index 4 and a far clip of 800 without reloading the
            // scene.
            Play play = Level("KidsScene", "PerformanceLevel", "Very Low");
            Assert.Equal(0, QualitySettings.GetQualityLevel());
            Assert.Equal(350, Camera.main.farClipPlane);
            Assert.Equal(60, Terrain.activeTerrain.basemapDistance);
            Assert.Equal(0, play.Find<QualityCull>().transform.childCount);
            PlayerPrefs.SetString("PerformanceLevel", "Very High");
            play.Run("call SceneManager.UpdateQualitySettings");
            Assert.Equal(4, QualitySettings.GetQualityLevel());
            Assert.Equal(800, Camera.main.farClipPlane);
        }

        /// <summary>
        /// These rows show that the tree count depends on both the level and the memory. Low keeps
        /// no trees, and Medium keeps 3 only with 8192 MB; with 1024 MB it keeps none.
        /// </summary>
        [Theory]
        [InlineData("Low", 8192, 1, 0)]
        [InlineData("Medium", 1024, 2, 0)]
        [InlineData("Medium", 8192, 2, 3)]
        [InlineData("High", 8192, 3, 3)]
        public void QualityCullKeepsTreesOnStrongerSettings(string level, int memory, int quality, int trees)
        {
            // Starting in the menu lets the pref and the memory value be set before Desert loads
            // and reads them.
            Play play = new Play("Menu3d");
            PlayerPrefs.SetString("PerformanceLevel", level);
            play.Run("set SystemInfo.systemMemorySize " + memory, "load Desert");
            Assert.Equal(quality, QualitySettings.GetQualityLevel());
            Assert.Equal(trees, Host.SceneObjects.First(g => g.name == "Trees").transform.childCount);
        }

        [Fact]
        public void SceneryHolidaySignalCrossingSpawnerAndWalker()
        {
            Play play = Level("Desert");
            DateTime now = DateTime.Now;
            // The expected value comes from the real clock. The tree must be active in December
            // and on the first three days of January, and inactive otherwise.
            Assert.Equal(now.Month == 12 || (now.Month == 1 && now.Day < 4), play.Find<HolidayController>().ChristmasTree.activeSelf);
            SignalSwitcher signal = play.Find<SignalSwitcher>();
            // The signal is still red at 9.9 seconds and has turned green 10 seconds later.
            play.Run("wait 9.9");
            Assert.True(signal.SignalRed.gameObject.activeSelf);
            play.Run("wait 10");
            Assert.True(signal.SignalGreen.gameObject.activeSelf);
            Assert.False(signal.SignalRed.gameObject.activeSelf);

            RailCrossing crossing = play.Find<RailCrossing>();
            // At distance 960 the bell sounds and the arm plays its lowering animation. At 1100 it
            // plays the raising animation and the audio stops.
            Assert.Contains("Sound: CrossingBell", play.Run("set SplineWalkerCon.Distance 960", "frames 1"));
            Assert.Equal("RailCrossingDown", crossing.Arm.GetComponent<Animation>().playing);
            play.Run("set SplineWalkerCon.Distance 1100", "frames 1");
            Assert.Equal("RailCrossingUp", crossing.Arm.GetComponent<Animation>().playing);
            Assert.False(crossing.GetComponent<AudioSource>().isPlaying);

            ObjectSpawner spawner = play.Find<ObjectSpawner>();
            // The spawner's first child must be a spawned Cow clone.
            Assert.Equal("Cow(Clone)", spawner.transform.GetChild(0).name);
            WanderingAI walker = play.Find<WanderingAI>();
            Assert.NotEqual(new Vector3(-50, 0, 300), walker.transform.position);
            // It turns again within each 1.5 seconds.
            Quaternion heading = walker.transform.rotation;
            // A wait of 1.6 seconds covers one full turn period, so the heading must change by
            // more than 89 degrees.
            play.Run("wait 1.6");
            Assert.True(Quaternion.Angle(heading, walker.transform.rotation) > 89);
        }

        [Fact]
        public void FlagCanvasMeshesAndOverlay()
        {
            Play play = Level("Desert");
            // The canvas must render through the main camera.
            Assert.Equal(new Vector3(6.5f, 0, 7), play.Find<FlagOffset>().transform.position);
            Assert.Same(Camera.main, play.Find<UICamera>().MyCanvas.worldCamera);
            MeshMerger fence = play.Find<MeshMerger>();
            SkinnedMeshRenderer skin = fence.GetComponent<SkinnedMeshRenderer>();
            // Twelve vertices with triangle indexes 0 to 11 in order means that no vertex is
            // shared, so the merged fence is four separate triangles. The last vertex is weighted
            // to bone 3 of the 4 bones.
            Assert.Equal(12, skin.sharedMesh.vertices.Length);
            Assert.Equal(Enumerable.Range(0, 12), skin.sharedMesh.triangles);
            Assert.Equal(3, skin.sharedMesh.boneWeights[11].boneIndex0);
            Assert.Equal(4, skin.bones.Length);
            // The merged skinned renderer must be the object's Renderer. The source child's
            // MeshRenderer is switched off so that it is not drawn twice.
            Assert.Same(skin, fence.GetComponent<Renderer>());
            Assert.False(fence.transform.GetChild(0).GetComponent<MeshRenderer>().enabled);
            // ResizeTexture must stretch the GUI texture to cover the full 1920×1080 screen.
            Assert.Equal(new Rect(0, 0, 1920, 1080), play.Find<ResizeTexture>().GetComponent<GUITexture>().pixelInset);
        }

        [Fact]
        public void OlderCartsKeepTheirGapsBehindTheEngine()
        {
            Play play = Level("Desert");
            TrainController train = play.Find<TrainController>();
            // First throws if no scene object has that name, so a renamed cart fails here rather
            // than at a later assertion.
            CartController car1 = Host.SceneObjects.First(g => g.name == "OldCart").GetComponent<CartController>();
            CartController car6 = Host.SceneObjects.First(g => g.name == "OldCart6").GetComponent<CartController>();
            Assert.Equal(new Vector3(-3, 0, 140), car1.transform.position);
            foreach (int speed in new[] { 10, 20 })
            {
                // For each slider value the spline speed must equal the slider after 15 seconds.
                // Each cart's distance to the engine must stay in the same band at both speeds:
                // about 10.5–11.1 for the first cart and 7.5–8.1 for the sixth.
                play.Run("set Slider.value " + speed, "wait 15");
                Assert.Equal(speed, train.SplineCurvy.Speed);
                Assert.InRange(Vector3.Distance(car1.transform.position, train.transform.position), 10.5f, 11.1f);
                Assert.InRange(Vector3.Distance(car6.transform.position, train.transform.position), 7.5f, 8.1f);
            }
        }

        [Fact]
        public void OlderCartsStayOffForLowMemoryAndOppositeTrainsOn()
        {
            Play play = Level("Desert", "OppositeTrain", "False");
            // Reloading with 512 MB turns off the sixth old cart but not the first. At 8192 MB,
            // with oncoming trains on, the opposite cart and the sixth cart are both active.
            play.Run("set SystemInfo.systemMemorySize 512", "load Desert");
            Assert.False(Host.SceneObjects.First(g => g.name == "OldCart6").activeSelf);
            Assert.True(Host.SceneObjects.First(g => g.name == "OldCart").activeSelf);
            PlayerPrefs.SetString("OppositeTrain", "True");
            play.Run("set SystemInfo.systemMemorySize 8192", "load Desert");
            Assert.True(Host.SceneObjects.First(g => g.name == "OldOppositeCart").activeSelf);
            Assert.True(Host.SceneObjects.First(g => g.name == "OldCart6").activeSelf);
        }
    }
}
