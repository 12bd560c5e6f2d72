// Passengers, coupling, shunting, track end, oncoming train and railway crane.
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.DrivingTests;

namespace Tests
{
    /// <summary>
    /// Every Run call in these tests also asserts that no exception was recorded and that nothing
    /// printed contained "Error: ", so a command that fails makes the test fail at that call.
    /// Statics such as TrainController.Score and Crashes are read directly, which holds together
    /// only because the assembly attribute in Play.cs turns off parallel test runs.
    /// </summary>
    public class StationTests
    {
        // The Amtrak P42 with its coaches, stopped at the first station.
        static Play StoppedAtStation(params string[] prefs)
        {
            // The caller's preference strings are appended after these pairs, so a test can add
            // more settings without losing the slider and oncoming-train ones.
            Play play = Level("Desert", new[] { "Slider", "False", "OppositeTrain", "False" }.Concat(prefs).ToArray());
            // Engine 15 is selected and then applied through ChangeEngine, and the train is parked
            // at distance 600 with speed 0. The door test finds the door button shown there, so
            // 600 lies at a station. "frames 1" lets one frame run so these changes take effect
            // before the caller looks.
            play.Run("set TrainController.SelectedEngine 15", "call GUIController.ChangeEngine", "set SplineWalkerCon.Distance 600", "set SplineWalkerCon.Speed 0", "frames 1");
            return play;
        }

        // The Desert train taking the siding into its two shunting cars, after the given wait.
        static Play IntoTheSidingCars(string seconds, out ShuntingController[] cars)
        {
            Play play = Level("Desert", "Slider", "False");
            // The cars are collected before any waiting. Where(c => c) relies on Unity's bool
            // conversion of a Component to drop scene objects that have no ShuntingController. The
            // order comes from Host.SceneObjects, and the tests treat cars[0] as the car nearest
            // the engine, with cars[1] 12 further on.
            cars = Host.SceneObjects.Select(g => g.GetComponent<ShuntingController>()).Where(c => c).ToArray();
            // The seconds string is appended straight to "wait". Callers pass "30" to stop before
            // the siding's end and "39" to arrive just short of the stopper.
            play.Run("toolbar 1", "set SplineWalkerCon.Distance 280", "wait " + seconds);
            return play;
        }

        /// <summary>
        /// The count is a snapshot of every scene object whose name starts with "Passenger" at the
        /// moment of the call.
        /// </summary>
        static int Passengers() { return Host.SceneObjects.Count(g => g.name.StartsWith("Passenger")); }

        [Fact]
        public void OpenDoorsAtAStationLetPassengersOnAndTenEarnAPoint()
        {
            Play play = StoppedAtStation();
            TrainController train = play.Find<TrainController>();
            Assert.True(train.DoorOpenButton.gameObject.activeSelf);
            play.Run("call TrainController.ToggleDoorOpen", "frames 1");
            // While the doors are open, the button shows the close sprite.
            Assert.Same(train.DoorCloseSprite, train.DoorOpenButton.image.sprite);
            Assert.True(GameObject.FindGameObjectWithTag("DoorBlocker").GetComponent<Renderer>().enabled);
            Assert.False(play.Find<PassengerSpawn>().Doors[0].gameObject.activeSelf);
            play.Run("wait 5");
            // Passengers board gradually: 2 to 5 after 5 seconds, then more than 10 after 35
            // seconds in all.
            Assert.InRange(Passengers(), 2, 5);
            play.Run("wait 30");
            Assert.True(Passengers() > 10);
            Assert.True(TrainController.GotPassengerScore);
            // The last argument is a precision of one decimal place, so this check is about a
            // score of exactly one point.
            Assert.Equal(1, TrainController.Score, 1);
            // Starting to move again closes the doors and hides the button.
            play.Run("set SplineWalkerCon.Speed 5", "frames 1");
            Assert.False(train.DoorOpen);
            Assert.False(train.DoorOpenButton.gameObject.activeSelf);
        }

        [Fact]
        public void NoPassengersAwayFromStationsOrWithFreightCars()
        {
            Play play = StoppedAtStation();
            // At distance 1000 the train is away from any station, so opening the doors brings no
            // one.
            play.Run("set SplineWalkerCon.Distance 1000", "call TrainController.ToggleDoorOpen", "wait 5");
            Assert.Equal(0, Passengers());
            // With car index 8 applied, IsPassengerTrain is false, and the door button is hidden.
            play.Run("call GUIController.ChangeCars", "set TrainController.CarIndex 8", "call GUIController.ChangeCars", "frames 1");
            Assert.False(play.Find<TrainController>().IsPassengerTrain());
            Assert.False(play.Find<TrainController>().DoorOpenButton.gameObject.activeSelf);
        }

        [Theory]
        [InlineData("decoupled")]
        [InlineData("double engine")]
        [InlineData("tender")]
        public void NoPassengersWhileDecoupledWithADoubleEngineOrATender(string reason)
        {
            Play play = StoppedAtStation();
            if (reason == "decoupled")
                play.Run("call CoupleController.ToggleCouple");
            if (reason == "double engine")
                play.Run("set DoubleEngineController.DoubleEngineEnabled true");
            if (reason == "tender")
                play.Find<TrainController>().TenderGreen.gameObject.SetActive(true);
            play.Run("call TrainController.ToggleDoorOpen", "wait 5");
            Assert.Equal(0, Passengers());
            // Unlike the open-door test, the door blocker stays hidden when boarding is refused.
            Assert.False(GameObject.FindGameObjectWithTag("DoorBlocker").GetComponent<Renderer>().enabled);
        }

        [Fact]
        public void CouplingTogglesWithSpriteAndSound()
        {
            Play play = Level("Desert");
            CoupleController couple = play.Find<CoupleController>();
            // Run returns only the text printed by these commands, so the sound shows up as a
            // "Sound: Couple" line.
            Assert.Contains("Sound: Couple", play.Run("call CoupleController.ToggleCouple", "frames 1"));
            Assert.False(couple.IsCoupled);
            Assert.Same(couple.DeCoupleSprite, couple.CoupleButton.image.sprite);
            play.Run("call CoupleController.ToggleCouple", "frames 1");
            Assert.Same(couple.CoupleSprite, couple.CoupleButton.image.sprite);
            // BackCouple sets the back coupling and clears the front one, while the button stays
            // visible.
            play.Run("call CoupleController.BackCouple");
            Assert.True(couple.IsBackCoupled);
            Assert.False(couple.IsCoupled);
            Assert.True(couple.CoupleButton.gameObject.activeSelf);
            // Each Level call builds a fresh scene. In Subway and KidsScene the couple button is
            // hidden.
            Assert.False(Level("Subway").Find<CoupleController>().CoupleButton.gameObject.activeSelf);
            Assert.False(Level("KidsScene").Find<CoupleController>().CoupleButton.gameObject.activeSelf);
        }

        [Fact]
        public void ShuntingCarsCoupleFollowAndStayWhenDecoupled()
        {
            Play play = IntoTheSidingCars("30", out ShuntingController[] cars);
            TrainController train = play.Find<TrainController>();
            Assert.Equal("SidingSpline", train.SplineCurvy.Spline.name);
            Assert.True(cars[0].BackCoupledToTrain);
            Assert.True(train.Shunting);
            // After 30 seconds the first car sits 13.4 ahead of the engine and the second 12
            // beyond that, checked to one decimal.
            Assert.Equal(train.SplineCurvy.Distance + 13.4f, cars[0].MyWalker.Distance, 1);
            Assert.Equal(cars[0].MyWalker.Distance + 12, cars[1].MyWalker.Distance, 1);
            // Backing at speed -5 for 2 seconds keeps the 13.4 gap, so the coupled car follows in
            // reverse.
            play.Run("set SplineWalkerCon.Speed -5", "wait 2");
            Assert.Equal(train.SplineCurvy.Distance + 13.4f, cars[0].MyWalker.Distance, 1);
            play.Run("call CoupleController.ToggleCouple", "wait 4");
            Assert.False(cars[0].BackCoupledToTrain);
            Assert.Equal(0, cars[0].MyWalker.Speed);
            // After decoupling, the car stops while the engine keeps backing away. The gap grows
            // from 13.4 to more than 30 within the 4 seconds.
            Assert.True(cars[0].MyWalker.Distance - train.SplineCurvy.Distance > 30);
        }

        [Fact]
        public void TheCarBehindCouplesToTheTrainsBackAndFollows()
        {
            Play play = Level("Desert", "Slider", "False");
            TrainController train = play.Find<TrainController>();
            ShuntingController car = Host.SceneObjects.First(g => g.name == "ShuntingCar2").GetComponent<ShuntingController>();
            // Backing at -10, the engine reaches the car between the seventh and the eighth
            // second.
            play.Run("set SplineWalkerCon.Speed -10", "wait 7");
            Assert.False(car.FrontCoupledToTrain);
            play.Run("wait 1");
            Assert.True(car.FrontCoupledToTrain);
            // After one stopped frame the train drives forward, and the car keeps the same speed
            // 11.7 behind the engine.
            play.Run("set SplineWalkerCon.Speed 0", "frames 1", "set SplineWalkerCon.Speed 10", "wait 5");
            Assert.Equal(10, car.MyWalker.Speed);
            Assert.Equal(train.SplineCurvy.Distance - 11.7f, car.MyWalker.Distance, 1);
            play.Run("call CoupleController.ToggleCouple", "wait 3");
            Assert.False(car.FrontCoupledToTrain);
            Assert.Equal(0, car.MyWalker.Speed);
            Assert.True(train.SplineCurvy.Distance - car.MyWalker.Distance > 30);
        }

        [Theory]
        [InlineData(9, false, false, 0)]
        [InlineData(9, true, false, 9)]
        [InlineData(12, false, true, 5.1f)]
        [InlineData(31, true, true, 20)]
        [InlineData(9, false, true, 8.8f)]
        public void CouplingDistancesGrowWithADoubleEngineOrATender(int engine, bool doubleEngine, bool tender, float distance)
        {
            Play play = Level("Desert");
            TrainController train = play.Find<TrainController>();
            train.SelectedEngine = engine;
            train.Tender.gameObject.SetActive(tender);
            play.Find<DoubleEngineController>().DoubleEngineEnabled = doubleEngine;
            Assert.Equal(distance, play.Find<ShuntingController>().AdjustBackCoupleDistance(), 3);
        }

        [Fact]
        public void TheTrackEndCrashesCountsAndBacksOff()
        {
            Play play = Level("Desert", "Slider", "False");
            TrainController train = play.Find<TrainController>();
            // Distance 1985 is just short of the track end. Within one second "Crash" is printed,
            // the count goes to 1 and the engine rebounds with negative speed.
            Assert.Contains("Crash", play.Run("set SplineWalkerCon.Distance 1985", "wait 1"));
            Assert.Equal(1, TrainController.Crashes);
            Assert.True(train.SplineCurvy.Speed < 0);
            play.Run("wait 3");
            // After the rebound the train comes to rest and both crash flags are cleared.
            Assert.Equal(0, train.SplineCurvy.Speed);
            Assert.False(play.Find<CrashHandler>().Crashed);
            Assert.False(TrainController.Crashed);
            // Driving forward into the end again adds a second crash, so the counter accumulates
            // over repeated crashes.
            play.Run("set SplineWalkerCon.Speed 10", "wait 3");
            Assert.Equal(2, TrainController.Crashes);
        }

        [Fact]
        public void WithDerailmentsOffTheTrainOnlyStops()
        {
            // With CrashesEnabled off, hitting the end counts nothing and only stops the train.
            Play play = Level("Desert", "Slider", "False", "CrashesEnabled", "False");
            TrainController train = play.Find<TrainController>();
            play.Run("set SplineWalkerCon.Distance 1985", "wait 2");
            Assert.Equal(0, TrainController.Crashes);
            Assert.Equal(0, train.SplineCurvy.Speed);
            // The handler stays in its crashed state until the train reverses.
            Assert.True(play.Find<CrashHandler>().Crashed);
            play.Run("set SplineWalkerCon.Speed -10", "wait 2");
            Assert.False(play.Find<CrashHandler>().Crashed);
        }

        [Fact]
        public void ShuntingCarsPushedToTheSidingsEndCrashThroughItsStopper()
        {
            // Nine seconds more than the coupling test, the pushed cars have not yet reached the
            // stopper. The crash comes in the next half second.
            Play play = IntoTheSidingCars("39", out ShuntingController[] cars);
            TrainController train = play.Find<TrainController>();
            Assert.True(cars[0].BackCoupledToTrain);
            Assert.Equal(0, TrainController.Crashes);
            Assert.Contains("Crash", play.Run("wait 0.5"));
            Assert.Equal(1, TrainController.Crashes);
            // The siding's end is 30 ahead of the engine, beyond the pushed cars.
            Assert.True(Vector3.Distance(train.transform.position, new Vector3(20, 0, 700)) > 25);
            Assert.True(train.SplineCurvy.Speed < 0);
            play.Run("wait 3");
            Assert.Equal(0, train.SplineCurvy.Speed);
            // The cars stay coupled through the crash and the rebound.
            Assert.True(cars[0].BackCoupledToTrain);
        }

        [Fact]
        public void OncomingTrainStopsAtAStationAndRestartsAfterAMinute()
        {
            Play play = Level("Desert");
            play.Run("set TrainController.SelectedEngine 15", "call GUIController.ChangeEngine", "frames 1");
            TrainController oncoming = play.Find<OppositeTrainController>().OppositeTrain;
            // Choosing engine 15 gives the oncoming train engine 16.
            Assert.Equal(16, oncoming.SelectedEngine);
            // By 36 seconds the oncoming train has stopped at a station. It is still stopped 45
            // seconds later, and it is moving at speed 10 after 10 seconds more.
            play.Run("wait 36");
            Assert.Equal(0, oncoming.SplineCurvy.Speed);
            Assert.True(play.Find<OppositeTrainController>().Stopped);
            play.Run("wait 45");
            Assert.Equal(0, oncoming.SplineCurvy.Speed);
            play.Run("wait 10");
            Assert.Equal(10, oncoming.SplineCurvy.Speed);
            // A new level with OppositeTrain off keeps that train's object inactive.
            Level("Desert", "OppositeTrain", "False");
            Assert.False(Host.SceneObjects.First(g => g.name == "OppositeTrain").activeSelf);
        }

        [Fact]
        public void CraneLoadsThreeCratesThenUnloadsEachScoring()
        {
            Play play = Level("Desert", "Slider", "False", "OppositeTrain", "False");
            RailwayCrane crane = play.Find<RailwayCrane>();
            // Car index 29 with the train at rest shows the crane button but not the track toggle.
            play.Run("set TrainController.CarIndex 29", "call GUIController.ChangeCars", "set SplineWalkerCon.Speed 0", "frames 1");
            Assert.True(crane.CraneButton.activeSelf);
            Assert.False(crane.ToggleTrackButton.activeSelf);
            for (int i = 0; i < 3; i++)
                play.Run("call RailwayCrane.RotateCrane", "wait 2.2", "call RailwayCrane.RotateCrane", "wait 2.2");
            Assert.Equal(3, crane.CrateCount);
            Assert.Equal(3, GameObject.FindGameObjectsWithTag("trainCargo").Length);
            Assert.Equal(3, TrainController.Score, 1);
            // After the third crate the crane no longer loads, so the next round unloads.
            Assert.False(crane.Load);
            // A 0.12-second push on Horizontal3 between the rotations unloads one crate, which
            // adds one point.
            play.Run("call RailwayCrane.RotateCrane", "wait 2.2", "call RailwayCrane.RotateCrane", "wait 2.2", "axis Horizontal3 1", "wait 0.12", "axis Horizontal3 0", "wait 2.2");
            Assert.Equal(2, crane.CrateCount);
            Assert.Equal(4, TrainController.Score, 1);
            // Once the train moves, the crane button is hidden.
            play.Run("set SplineWalkerCon.Speed 5", "frames 1");
            Assert.False(crane.CraneButton.activeSelf);
        }
    }
}
