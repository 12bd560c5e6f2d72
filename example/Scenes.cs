// The scenes, built as the engine loads them: each scene's objects and components with the inspector
// fields that matter set here; Filler fills the rest with placeholders and blank art.
using System;
using System.Collections.Generic;
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds each scene by name as GameObjects and components, wiring the inspector fields the
    /// game's scripts depend on, then lets Filler give the untouched fields placeholders. Build
    /// picks a builder: most scenes are one or a few scripts, while Level lays out a full railway
    /// level with track splines, the player train with all 56 engines and their sounds, an oncoming
    /// train, shunting cars, GUI and scenery. Custom reuses Level through LevelParts and adds the
    /// editor's items and premade tracks. Level returns StartingState as a deferred step, which
    /// Build runs only after Filler.Fill because it reads fields Filler supplies.
    /// </summary>
    public static class Scenes
    {
        // Scene names by build index, as the game loads them.
        public static readonly string[] BuildIndex =
        {
            "Menu3d", null, null, null, null, null, null, null, null, "Options", null, "TrainChooser", null, "AdScene", null, "TrackSelector"
        };

        /// <summary>
        /// Each of these names builds the same layout through Level; only "Subway" adds anything of
        /// its own, its station markers and camera.
        /// </summary>
        public static readonly string[] Levels =
        {
            "Desert", "MountainTrail", "Metro", "FarmLand", "City", "Subway", "AirportRun", "KidsScene", "EnglishCountry", "IndianScene"
        };

        // Each engine: name, top speed, steam, track width.
        static readonly string[] EngineTable =
        {
            "GE 70-Ton|25|n|1.435", "GE C36-7i|30|n|1.435", "Class G 4-8-0|25|y|1.435", "Skoda ChS4|40|n|1.52",
            "TGM3|20|n|1.435", "EMD SD40-1|33|n|1.435", "Prussian T18|25|y|1.435", "TEP70|40|n|1.52",
            "EP1|35|n|1.52", "EMD SD70M|28|n|1.435", "GE Dash 9|30|n|1.435", "WDP4|32|n|1.676",
            "Flying Scotsman|40|y|1.435", "R160|22|n|1.435", "TE7|35|n|1.52", "EMD GP30|31|n|1.435",
            "Amtrak P42|44|n|1.435", "NYC Hudson|36|y|1.435", "Class 390 Pendolino|55|n|1.435", "1995 Tube Stock|20|n|1.435",
            "PATH PA-5|22|n|1.435", "ALCO RS-3|25|n|1.435", "EMD SD7|25|n|1.435", "GE ES44DC|30|n|1.435",
            "EMD F9|26|n|1.435", "LNER A4 Mallard|50|y|1.435", "ALCO C420|28|n|1.435", "TGV|75|n|1.435",
            "Challenger|32|y|1.435", "0-6-0 Switcher|15|y|1.435", "Baldwin 4-6-0|25|y|1.435", "Northern 4-8-4|40|y|1.435",
            "Toy Engine Green|15|y|1.0", "Toy Engine Green Tender|15|y|1.0", "Toy Engine Red|15|y|1.0", "Toy Engine Blue|15|y|1.0",
            "Toy Engine Yellow|15|y|1.0", "Toy Engine Orange|15|y|1.0", "Regio Panther|40|n|1.435", "PRR GG1|50|n|1.435",
            "Toy Diesel|15|n|1.0", "J Class 4-8-4|40|y|1.435", "EMD F9 Union Pacific|26|n|1.435", "X72500|40|n|1.435",
            "X73500|40|n|1.435", "EMD GP38|31|n|1.435", "Mogul 2-6-0|28|y|1.435", "Metrovagonmash 81-717|22|n|1.52",
            "CTA 5000|22|n|1.435", "WAP-7|35|n|1.676", "Bombardier Talent|40|n|1.435", "InterCity 225|55|n|1.435",
            "Acela Express|60|n|1.435", "SP 4449|35|y|1.435", "GE AC4400CW|30|n|1.435", "Santa Fe E1|32|n|1.435",
        };

        /// <summary>
        /// Build runs a builder by name, then Filler.Fill, then the builder's deferred step if it
        /// returned one; only Level and Custom return one. An unknown name throws before anything
        /// is filled, and names must match exactly, e.g. "Menu3d" and not "Menu3D".
        /// </summary>
        public static void Build(string name)
        {
            Action afterFill = null;
            if (name == "Menu3d")
                Menu();
            else if (name == "Options")
                Script<Options>("Options");
            else if (name == "TrainChooser")
                Chooser();
            else if (name == "AdScene")
                Script<AdSceneController>("AdScene");
            else if (name == "TrackSelector")
                Script<TrackSelector>("TrackSelector");
            else if (name == "Achievements")
                Achievements();
            else if (name == "MoreInfo")
                Script<MoreInfoController>("MoreInfo");
            else if (name == "Score")
                Score();
            else if (name == "CustomEnvironment")
                afterFill = Custom();
            else if (Levels.Contains(name))
                afterFill = Level(name);
            else
                throw new ArgumentException("no scene named " + name);
            // Filler runs after the builder so it only touches fields the builder left null.
            Filler.Fill();
            // The deferred StartingState walks TrainController's Transform and Transform[] fields,
            // most of which only Filler sets; before Fill they would still be null.
            if (afterFill != null)
                afterFill();
        }

        static T Script<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

        /// <summary>
        /// Art objects come from a parameterless constructor and are only named; they carry no
        /// data.
        /// </summary>
        static T Art<T>(string name) where T : UnityEngine.Object, new()
        {
            T art = new T();
            art.name = name;
            return art;
        }

        /// <summary>
        /// SetParent with false keeps the local values, so localPosition is relative to the parent;
        /// a null parent leaves the object at the root with that as its world position.
        /// </summary>
        static GameObject Child(Transform parent, string name, Vector3 localPosition)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = localPosition;
            return go;
        }

        /// <summary>
        /// Unlike Child, the position is a world position and the object stays at the root.
        /// </summary>
        static GameObject Tagged(string name, string tag, Vector3 position)
        {
            GameObject go = new GameObject(name);
            go.tag = tag;
            go.transform.position = position;
            return go;
        }

        /// <summary>
        /// The camera sits 20 up and 30 behind its parent's origin, pitched down 30 degrees, and
        /// carries the scene's AudioListener; with a null parent these are world values.
        /// </summary>
        static Camera MainCamera(Transform parent)
        {
            GameObject go = Child(parent, "Main Camera", new Vector3(0, 20, -30));
            go.tag = "MainCamera";
            go.transform.localRotation = Quaternion.Euler(30, 0, 0);
            go.AddComponent<AudioListener>();
            return go.AddComponent<Camera>();
        }

        /// <summary>
        /// The menu gets eleven preview sprites, the same count Lengths gives
        /// Menu3D.LevelBackgrounds.
        /// </summary>
        static void Menu()
        {
            MainCamera(null);
            Menu3D menu = Script<Menu3D>("Menu");
            menu.gameObject.AddComponent<AudioSource>();
            menu.Whislte = Art<AudioClip>("Whistle");
            menu.LevelBackgrounds = Enumerable.Range(0, 11).Select(i => Art<Sprite>("Preview" + i)).ToArray();
        }

        // Every engine with its information, in engine order; all off but the default one.
        static EngineInfo[] Engines(Transform parent)
        {
            // One engine per EngineTable row, 56 in all, each a child of parent in table order, so
            // an engine's index here is its index in every array built from this one.
            EngineInfo[] engines = new EngineInfo[EngineTable.Length];
            for (int i = 0; i < engines.Length; i++)
            {
                // A row splits on '|' into name, top speed, y or n for steam, and track width;
                // e.g. "Toy Diesel|15|n|1.0" gives speed 15, no steam, width 1.0.
                string[] row = EngineTable[i].Split('|');
                GameObject go = Child(parent, row[0], Vector3.zero);
                // Index 9, the EMD SD70M, is the only engine left active.
                go.SetActive(i == 9);
                engines[i] = go.AddComponent<EngineInfo>();
                engines[i].EngineName = row[0];
                // The invariant culture reads "1.435" with a dot as decimal separator whatever the
                // machine's locale.
                engines[i].CurvyTopSpeed = float.Parse(row[1], System.Globalization.CultureInfo.InvariantCulture);
                engines[i].Steam = row[2] == "y";
                engines[i].TrackWidth = float.Parse(row[3], System.Globalization.CultureInfo.InvariantCulture);
                // Engines narrower than 1.4, the 1.0 toy engines, couple at 8 in front and 6
                // behind; all others at 12 and 10. So the Toy Diesel gets 8 and 6.
                engines[i].FrontCouplingDistance = engines[i].TrackWidth < 1.4f ? 8 : 12;
                engines[i].BackCoupleDistance = engines[i].TrackWidth < 1.4f ? 6 : 10;
            }
            return engines;
        }

        /// <summary>
        /// The chooser and TrainInfo share one set of engines under TrainInfo in the same order, so
        /// an index into Engines and into TrainInformation names the same engine.
        /// </summary>
        static void Chooser()
        {
            MainCamera(null);
            TrainInfo info = Script<TrainInfo>("TrainInfo");
            info.TrainInformation = Engines(info.transform);
            TrainChooser chooser = Script<TrainChooser>("TrainChooser");
            chooser.TrainInformation = info;
            chooser.Engines = info.TrainInformation.Select(e => e.gameObject).ToArray();
            Script<TicketManager>("Ticket");
        }

        /// <summary>
        /// The controller's six-element achievement arrays come from Filler through Lengths; the
        /// popup is the same one levels build.
        /// </summary>
        static void Achievements()
        {
            Script<AchievementController>("Achievements");
            Popup();
        }

        /// <summary>
        /// The leaderboard starts shown, with its loading background present but inactive.
        /// </summary>
        static void Score()
        {
            GoogleLeaderBoards board = Script<GoogleLeaderBoards>("Score");
            board.ShowLeaderBoards = true;
            board.ShareGUISkin = Art<GUISkin>("ShareSkin");
            board.LoadingBackground = new GameObject("LoadingBackground");
            board.LoadingBackground.SetActive(false);
        }

        /// <summary>
        /// Control points are children named CP00, CP01 and so on at the given positions; as the
        /// spline object sits at the origin, these local positions are also world positions.
        /// </summary>
        static CurvySpline Spline(string name, string tag, bool closed, params Vector3[] points)
        {
            CurvySpline spline = Tagged(name, tag, Vector3.zero).AddComponent<CurvySpline>();
            spline.Closed = closed;
            for (int i = 0; i < points.Length; i++)
                Child(spline.transform, "CP" + i.ToString("00"), points[i]).AddComponent<CurvySplineSegment>();
            return spline;
        }

        /// <summary>
        /// Closed splines make the walker loop and open ones clamp at the ends; every walker starts
        /// with "MainTrack" as its extra tag, which the shunting cars replace.
        /// </summary>
        static SplineWalkerCon Walker(string name, CurvySpline spline, float distance, float speed)
        {
            SplineWalkerCon walker = new GameObject(name).AddComponent<SplineWalkerCon>();
            walker.Spline = spline;
            walker.Distance = distance;
            walker.Speed = speed;
            walker.Clamping = spline.Closed ? CurvyClamping.Loop : CurvyClamping.Clamp;
            walker.AdditionalTags = "MainTrack";
            return walker;
        }

        // A train on a spline: its walker, tender and eight cars behind it.
        static TrainController Train(string name, CurvySpline spline, float distance, float speed, bool opposite)
        {
            // The engine's walker is built first and TrainController goes on the same object.
            SplineWalkerCon walker = Walker(name, spline, distance, speed);
            TrainController train = walker.gameObject.AddComponent<TrainController>();
            train.IsOppositeTrain = opposite;
            train.SplineCurvy = walker;
            // The tender runs 8.65 behind the engine and car i a further 7.55 × (i + 1); for an
            // engine at 150 the tender is at 141.35, car 0 at 133.8 and car 7 at 80.95.
            train.TenderController = Walker(name + "Tender", spline, distance - 8.65f, speed);
            train.TenderTransform = train.TenderController.transform;
            // Stored as SplineWalkerDistance, but each is a SplineWalkerCon made by Walker, which
            // later Cast calls rely on.
            train.Carts = Enumerable.Range(0, 8).Select(i => (SplineWalkerDistance)Walker(name + "Car" + i, spline, distance - 8.65f - 7.55f * (i + 1), speed)).ToArray();
            train.CartTransforms = train.Carts.Select(c => c.transform).ToArray();
            // Three wheel children under the engine, each with an Animation component.
            train.TrainAnimations = Enumerable.Range(0, 3).Select(i => Child(train.transform, "Wheels" + i, Vector3.zero)).ToArray();
            foreach (GameObject wheels in train.TrainAnimations)
                wheels.AddComponent<Animation>();
            return train;
        }

        /// <summary>
        /// Carries the splines, trains and camera Level builds back to Custom, which needs them
        /// after Level returns.
        /// </summary>
        class LevelParts
        {
            public TrainController Player, Opposite;
            public CurvySpline Main, Siding, OppositeLine;
            public Camera Camera;
        }

        static Action Level(string name)
        {
            // Builds a level whose parts are not needed afterwards.
            return Level(name, new LevelParts());
        }

        /// <summary>
        /// Returns StartingState for the player train, for Build to call after Filler.
        /// </summary>
        static Action Level(string name, LevelParts parts)
        {
            // The track: a main line with a siding at 300 and a stopper at its end, and a loop
            // beside it for the oncoming train.
            CurvySpline main = parts.Main = Spline("MainSpline", "MainTrack", false, Enumerable.Range(0, 21).Select(i => new Vector3(0, 0, i * 100)).ToArray());
            // The siding starts at (0, 0, 300), exactly main's fourth point (3 × 100), which the
            // next step connects to the siding's first point; it is tagged UpperTrack, not
            // MainTrack.
            CurvySpline siding = parts.Siding = Spline("SidingSpline", "UpperTrack", false, new Vector3(0, 0, 300), new Vector3(10, 0, 400), new Vector3(20, 0, 500), new Vector3(20, 0, 700));
            main.ControlPoints[3].Connection = siding.ControlPoints[0];
            // The oncoming loop is closed and runs 5 to the side of the main line from z 2000 down
            // to 0, then swings out to x -200 and back.
            CurvySpline oppositeLine = parts.OppositeLine = Spline("OppositeSpline", "MainTrack", true, new Vector3(5, 0, 2000), new Vector3(5, 0, 0), new Vector3(-200, 0, 0), new Vector3(-200, 0, 2000));

            // The player train starts 150 along the main line at speed 10, so its last car is at
            // 80.95.
            TrainController train = parts.Player = Train("Train", main, 150, 10, false);
            train.tag = "Player";
            train.gameObject.AddComponent<CoupleController>().CouplekSoundSource = Sound("CoupleSound", "Couple");
            train.gameObject.AddComponent<CrashHandler>();
            // The level's TrainInfo holds its own 56 engines as children of the train; Engines and
            // MySoundManager are built from them in the same order, giving arrays of 56 as Lengths
            // expects.
            TrainInfo info = Script<TrainInfo>("TrainInfo");
            info.TrainInformation = Engines(train.transform);
            train.TrainInformation = info;
            train.Engines = info.TrainInformation.Select(e => e.transform).ToArray();
            train.MySoundManager = info.TrainInformation.Select(e => Sounds(e)).ToArray();
            // Engine 53, the SP 4449, gets an Animator on a child named Gear.
            Child(train.Engines[53], "Gear", Vector3.zero).AddComponent<Animator>();
            // The main camera rides on the train and is also kept in LevelParts for Custom.
            Camera camera = parts.Camera = train.CameraMain = MainCamera(train.transform);
            // The firebox in the cab of the LNER A4, in front of its cab camera.
            train.CameraMalard = Child(train.Engines[25], "CameraMalard", new Vector3(0, 3, 0)).AddComponent<Camera>();
            // The A4's cab camera starts switched off.
            train.CameraMalard.gameObject.SetActive(false);
            GameObject firebox = Child(train.Engines[25], "Firebox", new Vector3(0, 3, 2));
            firebox.AddComponent<BoxCollider>();
            firebox.AddComponent<LNERA4OpenFurnace>();
            // One inactive Rain object is shared by the train and the GUI.
            GameObject rain = new GameObject("Rain");
            rain.SetActive(false);
            train.Rain = rain.transform;
            foreach (int i in new[] { 0, 1 })
            {
                // Headlights sit at x -1 and 1 (i × 2 − 1), 2 up and 6 ahead; both steam points
                // share one spot. Their tags must be set before the next loop looks for them.
                Child(train.transform, "Headlight" + i, new Vector3(i * 2 - 1, 2, 6)).tag = "TrainLight";
                Child(train.transform, "Steam" + i, new Vector3(0, 4, 4)).tag = "Steam";
            }
            // Only children tagged TrainLight get a Light, switched off; engines, camera and
            // wheels under the train are passed over.
            foreach (Transform child in train.transform)
                if (child.tag == "TrainLight")
                    child.gameObject.AddComponent<Light>().enabled = false;
            // These three fields are listed in Filler's Skip, so in every level but Subway they
            // stay null.
            if (name == "Subway")
            {
                train.SubwayStart = Tagged("SubwayStart", "Untagged", new Vector3(0, 0, 500)).transform;
                train.SubwayExit = Tagged("SubwayExit", "Untagged", new Vector3(0, 0, 1500)).transform;
                train.StationCamera1 = Tagged("StationCamera", "Untagged", new Vector3(3, 3, 600)).AddComponent<Camera>();
                train.StationCamera1.gameObject.SetActive(false);
            }

            // The GUI points at the same train and Rain as the scene, gets three canvases and
            // three sky materials, and the skybox starts on the day one.
            GUIController gui = Script<GUIController>("GUI");
            gui.Train = train;
            gui.Rain = rain.transform;
            gui.MyCanvas = Canvas("Canvas");
            gui.MyCanvasNew = Canvas("CanvasNew");
            gui.MyCanvasShared = Canvas("CanvasShared");
            gui.dayMaterial = Art<Material>("DaySky");
            gui.nightMaterial = Art<Material>("NightSky");
            gui.rainMaterial = Art<Material>("RainSky");
            RenderSettings.skybox = gui.dayMaterial;
            // The slider has Background, Fill and Handle images, runs from -40 to 40, and starts
            // at the player walker's speed, 10.
            gui.SpeedSlider = new GameObject("SpeedSlider").AddComponent<Slider>();
            foreach (string part in new[] { "Background", "Fill", "Handle" })
                Child(gui.SpeedSlider.transform, part, Vector3.zero).AddComponent<Image>();
            gui.SpeedSlider.minValue = -40;
            gui.SpeedSlider.maxValue = 40;
            gui.SpeedSlider.value = train.SplineCurvy.Speed;
            // Sun and day water are active; the night water's renderer starts off.
            Tagged("Sun", "SunLight", Vector3.zero).AddComponent<Light>();
            Tagged("WaterDay", "WaterDay", Vector3.zero).AddComponent<MeshRenderer>();
            Tagged("WaterNight", "WaterNight", Vector3.zero).AddComponent<MeshRenderer>().enabled = false;

            // Two station triggers, at z 600 and 1400, 2.5 to the side of the line.
            foreach (float z in new[] { 600f, 1400f })
                Tagged("Station", "StationSpawnTrigger", new Vector3(2.5f, 0, z));
            // Passengers spawn from the first car, with minWait 1, maxWait 3 and six prefabs made
            // through Prefab.
            PassengerSpawn passengers = train.Carts[0].gameObject.AddComponent<PassengerSpawn>();
            passengers.FirstCar = true;
            passengers.minWait = 1;
            passengers.maxWait = 3;
            passengers.PassengerPrefab = Prefab("Passenger1");
            passengers.Passenger2Prefab = Prefab("Passenger2");
            passengers.Passenger3Prefab = Prefab("Passenger3");
            passengers.Passenger4Prefab = Prefab("Passenger4");
            passengers.Passenger5Prefab = Prefab("Passenger5");
            passengers.Passenger6Prefab = Prefab("Passenger6");
            foreach (int i in new[] { 0, 1 })
            {
                // Two hidden door blockers ride on the first car.
                GameObject blocker = Child(train.Carts[0].transform, "DoorBlocker" + i, Vector3.zero);
                blocker.tag = "DoorBlocker";
                blocker.AddComponent<MeshRenderer>().enabled = false;
            }
            // One second-engine object per engine, 56 in all, each a child with a CartSpacer at
            // distance 8.
            DoubleEngineController doubleEngine = Tagged("DoubleEngine", "DoubleEngine", Vector3.zero).AddComponent<DoubleEngineController>();
            doubleEngine.DoubleEngines = Enumerable.Range(0, 56).Select(i => Child(doubleEngine.transform, "DoubleEngine" + i, Vector3.zero)).ToArray();
            foreach (GameObject second in doubleEngine.DoubleEngines)
                second.AddComponent<CartSpacer>().Distance = 8;

            // Two shunting cars waiting on the siding and one on the main line behind the train.
            var shuntingCars = new[] { (siding, 250f, "UpperTrack"), (siding, 262f, "UpperTrack"), (main, 60f, "MainTrack") };
            // The siding cars at 250 and 262 are 12 apart, one MyWidth, with couplers 6 either
            // side of centre; the main-line car at 60 sits about 21 behind the train's last car at
            // 80.95.
            for (int i = 0; i < shuntingCars.Length; i++)
            {
                // Speed 0, and the extra tag is replaced by the tag of the car's own track.
                SplineWalkerCon walker = Walker("ShuntingCar" + i, shuntingCars[i].Item1, shuntingCars[i].Item2, 0);
                walker.tag = "ShuntingCar";
                walker.AdditionalTags = shuntingCars[i].Item3;
                FlexibleCarSpacer spacer = walker.gameObject.AddComponent<FlexibleCarSpacer>();
                spacer.MyWalker = walker;
                spacer.MyWidth = 12;
                spacer.RearCoupler = Child(walker.transform, "RearCoupler", new Vector3(0, 0, -6)).transform;
                spacer.FrontCoupler = Child(walker.transform, "FrontCoupler", new Vector3(0, 0, 6)).transform;
                ShuntingController shunting = walker.gameObject.AddComponent<ShuntingController>();
                shunting.MyWalker = walker;
                shunting.MyFlexibleCarSpacer = spacer;
                shunting.FrontCoupleDistance = 1;
                // The pose is set directly from the spline at the car's start distance, facing
                // along the returned tangent.
                walker.transform.position = walker.Spline.Interpolate(walker.Distance, out Vector3 tangent);
                walker.transform.rotation = Quaternion.LookRotation(tangent);
            }
            // Stoppers at the ends of the main line and the siding.
            foreach (CurvySpline track in new[] { main, siding })
            {
                // The last control point is the line's end: z 2000 for main, (20, 0, 700) for the
                // siding.
                Transform end = track.ControlPoints[track.ControlPoints.Count - 1].transform;
                Tagged("Stopper", "Untagged", end.position).AddComponent<StopperController>().MySplinePoint = end;
            }

            // The oncoming train starts 100 along the closed loop at speed 20, flagged as the
            // opposite train.
            TrainController opposite = parts.Opposite = Train("OppositeTrain", oppositeLine, 100, 20, true);
            opposite.gameObject.AddComponent<OppositeTrainController>();

            // The crane turns up to 90 at 45; its crate prefab is tagged trainCargo with a
            // Rigidbody, while the cargo field is in Skip and starts null.
            RailwayCrane crane = Script<RailwayCrane>("Crane");
            crane.rotMaxCrane = 90;
            crane.rotSpeedCrane = 45;
            GameObject crate = Prefab("Crate");
            crate.tag = "trainCargo";
            crate.AddComponent<Rigidbody>();
            crane.cargoPrefab = crate;

            Script<SparksController>("Sparks");
            Script<SteamController>("SteamControl");
            Script<DriverController>("Drivers");
            SwipeHandler swipe = Script<SwipeHandler>("CabViews");
            swipe.CameraFront = new GameObject("CabCameraFront").AddComponent<Camera>();
            swipe.CabFront = new GameObject("CabFront").transform;
            Script<MouseLook>("CabLook");
            Script<TrackManager>("TrackMesh").gameObject.AddComponent<SplinePathMeshBuilder>();
            Script<TrackCull>("TrackCull").SplineCurvy = train.SplineCurvy;
            // Ten walkers: engine, tender and eight cars; the Cast holds because Walker made every
            // one as a SplineWalkerCon.
            Script<TrackControl>("TrackControl").Walkers = new[] { train.SplineCurvy, train.TenderController }.Concat(train.Carts).Cast<SplineWalkerCon>().ToArray();
            Script<SceneManager>("SceneManager");
            QualityCull trees = Script<QualityCull>("Trees");
            // Three tree children under the quality cull.
            foreach (int i in new[] { 0, 1, 2 })
                Child(trees.transform, "Tree" + i, Vector3.zero);
            Script<HolidayController>("Holiday");
            // The signal starts red: its green object is inactive.
            SignalSwitcher signal = Script<SignalSwitcher>("Signal");
            signal.SignalRed = new GameObject("SignalRed").transform;
            signal.SignalGreen = new GameObject("SignalGreen").transform;
            signal.SignalGreen.gameObject.SetActive(false);
            // The crossing at (8, 0, 1000) has a bell clip on its AudioSource and an Arm child
            // with an Animation.
            RailCrossing crossing = Tagged("Crossing", "Untagged", new Vector3(8, 0, 1000)).AddComponent<RailCrossing>();
            crossing.gameObject.AddComponent<AudioSource>().clip = Art<AudioClip>("CrossingBell");
            crossing.Arm = Child(crossing.transform, "Arm", Vector3.zero);
            crossing.Arm.AddComponent<Animation>();
            Script<ObjectSpawner>("Spawner").PrefabToSpawn = Prefab("Cow");
            Tagged("Wanderer", "Untagged", new Vector3(-50, 0, 300)).AddComponent<WanderingAI>();
            Script<FlagOffset>("Flag");
            Script<UICamera>("UICamera");
            MeshMerger fence = Script<MeshMerger>("Fence");
            // Set to an empty array here, so Filler leaves it alone.
            fence.meshFilters = new MeshFilter[0];
            // Four parts: posts at x 0, 4 and 8, and a last one on the fence object.
            foreach (int i in new[] { 0, 1, 2, 3 })
            {
                // The last part is on the fence itself.
                GameObject post = i < 3 ? Child(fence.transform, "Post" + i, new Vector3(i * 4, 0, 0)) : fence.gameObject;
                Mesh mesh = post.AddComponent<MeshFilter>().mesh;
                // Vertices are set before triangles, since the triangle indices 0 to 2 must refer
                // to existing vertices; the single triangle faces back.
                mesh.vertices = new[] { Vector3.zero, Vector3.up, Vector3.right };
                mesh.normals = new[] { Vector3.back, Vector3.back, Vector3.back };
                mesh.uv = new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 0) };
                mesh.triangles = new[] { 0, 1, 2 };
                post.AddComponent<MeshRenderer>().material = Art<Material>("Wood");
            }
            Script<ResizeTexture>("Overlay").gameObject.AddComponent<GUITexture>();
            Script<PositionOffset>("Offset");
            Popup();

            // The older spline cart and its track points, on a line beside the main line; the cart
            // starts at point 07, 10 behind the train, and the opposite one at point 37. Car 6
            // starts following in its Start, the others when they spawn.
            GameObject path = new GameObject("OldCartPath");
            // 45 points at x -3 and z = 50i − 210, from -210 to 1990; point 7 is at 140 and point
            // 37 at 1640.
            for (int i = 0; i < 45; i++)
                Child(path.transform, "Point" + i.ToString("00"), new Vector3(-3, 0, i * 50 - 210));
            foreach (int number in new[] { 1, 6 })
            {
                // Car 1 is named OldCart and is the only numbered cart with Delay set; car 6 is
                // OldCart6.
                CartController cart = Script<CartController>(number == 1 ? "OldCart" : "OldCart" + number);
                cart.SplineParent = path;
                cart.CarNumber = number;
                cart.Delay = number == 1;
                cart.Follower = train.transform;
                cart.Engine = train;
                cart.StartPosition = path.transform.GetChild(7);
            }
            // The oncoming cart gets no CarNumber here and also starts delayed.
            CartController oppositeCart = Script<CartController>("OldOppositeCart");
            oppositeCart.SplineParent = path;
            oppositeCart.IsOppositeTrain = true;
            oppositeCart.Delay = true;
            oppositeCart.Follower = train.transform;
            oppositeCart.Engine = train;
            oppositeCart.StartPosition = path.transform.GetChild(37);

            // The Ground object sits at (-250, 0, -250); the box centre offset brings its world
            // centre to (0, -0.5, 1000), so with size 4000 by 1 its top is at y 0 and it spans x
            // -2000 to 2000 and z -1000 to 3000, under the whole main line.
            GameObject ground = Tagged("Ground", "Ground", new Vector3(-250, 0, -250));
            BoxCollider groundBox = ground.AddComponent<BoxCollider>();
            groundBox.center = new Vector3(250, -0.5f, 1250);
            groundBox.size = new Vector3(4000, 1, 4000);
            // A small terrain: heightmap resolution 33, alphamap 64. Custom's painter finds it
            // through Terrain.activeTerrain and reads the TerrainToolkit beside it.
            TerrainData terrainData = Art<TerrainData>("TerrainData");
            terrainData.heightmapResolution = 33;
            terrainData.alphamapResolution = 64;
            ground.AddComponent<Terrain>().terrainData = terrainData;
            ground.AddComponent<TerrainToolkit>();

            // The closure keeps the player train only; the oncoming train is not put in its
            // starting state.
            return () => StartingState(train);
        }

        // The train as the scene holds it before its scripts run: only the default engine's
        // cars show, with no tender and the cabs closed.
        static void StartingState(TrainController train)
        {
            // Each Transform[] field other than Engines and CartTransforms has its objects
            // switched off, except UnionPacificBoxCars, whose objects are switched on; these
            // arrays are Filler's placeholders, two each unless Lengths says otherwise.
            foreach (System.Reflection.FieldInfo f in typeof(TrainController).GetFields())
            {
                if (f.FieldType == typeof(Transform[]) && f.Name != "Engines" && f.Name != "CartTransforms")
                    foreach (Transform car in (Transform[])f.GetValue(train))
                        car.gameObject.SetActive(f.Name == "UnionPacificBoxCars");
                // Single Transforms whose names contain Tender or start with EmdF9B or Cab are
                // switched off; TenderTransform, the tender walker from Train, is one of them.
                if (f.FieldType == typeof(Transform) && (f.Name.Contains("Tender") || f.Name.StartsWith("EmdF9B") || f.Name.StartsWith("Cab")))
                    ((Transform)f.GetValue(train)).gameObject.SetActive(false);
            }
        }

        // The achievement popup, its texts inside its box.
        static void Popup()
        {
            // The three texts are children of MessageBox, which is a child of the popup.
            AchievementMessage popup = Script<AchievementMessage>("AchievementPopup");
            popup.MessageBox = Child(popup.transform, "MessageBox", Vector3.zero);
            popup.AchievementTitle = Child(popup.MessageBox.transform, "AchievementTitle", Vector3.zero).AddComponent<Text>();
            popup.AchievementValue = Child(popup.MessageBox.transform, "AchievementValue", Vector3.zero).AddComponent<Text>();
            popup.AchievementDescription = Child(popup.MessageBox.transform, "AchievementDescription", Vector3.zero).AddComponent<Text>();
        }

        static SoundManager Sounds(EngineInfo engine)
        {
            // Steam engines get clips named "Steam Idle" and so on, diesels "Diesel Idle"; bell
            // and brake clips share names across engines, though each call makes new objects.
            string kind = engine.Steam ? "Steam " : "Diesel ";
            SoundManager sounds = engine.gameObject.AddComponent<SoundManager>();
            // The AudioSource sits on the engine's own object, beside its SoundManager.
            sounds.MyAudioSource = engine.gameObject.AddComponent<AudioSource>();
            sounds.IdleSound = Art<AudioClip>(kind + "Idle");
            sounds.LowSound = Art<AudioClip>(kind + "Low");
            sounds.MediumSound = Art<AudioClip>(kind + "Medium");
            sounds.FastSound = Art<AudioClip>(kind + "Fast");
            sounds.HornSound = Art<AudioClip>(kind + "Horn");
            sounds.BellSound = Art<AudioClip>("Bell");
            sounds.BreakSound = Art<AudioClip>("Breaks");
            return sounds;
        }

        static AudioSource Sound(string name, string clip)
        {
            AudioSource source = new GameObject(name).AddComponent<AudioSource>();
            source.clip = Art<AudioClip>(clip);
            return source;
        }

        static GameObject Canvas(string name)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<Canvas>();
            return go;
        }

        static GameObject Prefab(string name)
        {
            // Each prefab carries a MeshRenderer before Host.Prefab receives it; callers add
            // further components to the same object afterwards.
            GameObject go = new GameObject(name);
            go.AddComponent<MeshRenderer>();
            Host.Prefab(go);
            return go;
        }

        // A level with the custom environment's editor, its premade tracks and placeable objects.
        static Action Custom()
        {
            // The CustomEnvironment object exists before Level builds the level, which fills parts
            // with its trains, splines and camera.
            CustomEnvironment custom = Tagged("CustomEnvironment", "CustomEnvironment", Vector3.zero).AddComponent<CustomEnvironment>();
            LevelParts parts = new LevelParts();
            Action startingState = Level("CustomEnvironment", parts);
            TrainController train = parts.Player, opposite = parts.Opposite;

            // 61 items, the count Lengths gives CustomEnvironment.PrefabPreview; each has a 2-unit
            // collider, an Outline and a disabled ModifyPrefab whose PrefabID is its index.
            custom.EnvironmentItems = new GameObject[61];
            for (int i = 0; i < custom.EnvironmentItems.Length; i++)
            {
                GameObject item = Prefab("Item" + i);
                item.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
                item.AddComponent<cakeslice.Outline>();
                ModifyPrefab modify = item.AddComponent<ModifyPrefab>();
                modify.PrefabID = i;
                modify.enabled = false;
                custom.EnvironmentItems[i] = item;
            }
            // Ten empty undo slots.
            custom.UndoStack = new GameObject[10];
            custom.EnvironmentParentObject = new GameObject("PrefabContainer").transform;
            // Both fields hold the same transform, 200 along z.
            custom.StartingPrefabPos = custom.startingPosition = Tagged("StartingPrefabPos", "Untagged", new Vector3(0, 0, 200)).transform;
            // The follow camera goes on the level's main camera; its target is in Skip and stays
            // null.
            custom.followCamera = parts.Camera.gameObject.AddComponent<FollowCamera>();
            DistanceCull scenery = Script<DistanceCull>("Scenery");
            // Two trees 30 to the side, at z 0 and 400.
            foreach (int i in new[] { 0, 1 })
                Child(scenery.transform, "Tree" + i, new Vector3(30, 0, 400 * i));
            custom.PrefabsDistanceScripts = new[] { scenery };
            // Ten walkers each, engine, tender and cars; unlike TrackControl's array these are not
            // cast.
            custom.SplineWalkers = new[] { train.SplineCurvy, train.TenderController }.Concat(train.Carts).ToArray();
            custom.OppositeSplineWalkers = new[] { opposite.SplineCurvy, opposite.TenderController }.Concat(opposite.Carts).ToArray();

            // Track 0 is the level's own track; tracks 1 and 2 are loops.
            GameObject marker = Prefab("Marker");
            // One marker prefab is shared by every track's ModifyTrack as its mover.
            marker.AddComponent<BoxCollider>().size = new Vector3(3, 3, 3);
            marker.AddComponent<cakeslice.Outline>().enabled = false;
            marker.AddComponent<MoveTrackSegment>().MyMeshRenderer = marker.GetComponent<MeshRenderer>();
            GameObject[] tracks = new GameObject[3];
            CurvySpline[] mains = new CurvySpline[3], opposites = new CurvySpline[3];
            for (int i = 0; i < 3; i++)
            {
                tracks[i] = new GameObject("Track" + i);
                if (i == 0)
                {
                    mains[i] = parts.Main;
                    opposites[i] = parts.OppositeLine;
                    // The siding moves under Track0 and, as SetParent keeps world positions by
                    // default, stays where it was.
                    parts.Siding.transform.SetParent(tracks[i].transform);
                }
                else
                {
                    // Track 1 is a 200 square and track 2 a 400 square; the opposite loop runs 5
                    // outside it, e.g. -5 to 405 for track 2.
                    float size = 200 * i;
                    mains[i] = Spline("MainSpline" + i, "MainTrack", true, new Vector3(0, 0, 0), new Vector3(size, 0, 0), new Vector3(size, 0, size), new Vector3(0, 0, size));
                    opposites[i] = Spline("OppositeSpline" + i, "MainTrack", true, new Vector3(-5, 0, -5), new Vector3(-5, 0, size + 5), new Vector3(size + 5, 0, size + 5), new Vector3(size + 5, 0, -5));
                }
                mains[i].transform.SetParent(tracks[i].transform);
                opposites[i].transform.SetParent(tracks[i].transform);
                ModifyTrack modify = Child(tracks[i].transform, "ModifyTrack" + i, Vector3.zero).AddComponent<ModifyTrack>();
                // Track 0 gives its editor both main and siding, the others only their main loop;
                // opposite lines are never included.
                modify.Splines = i == 0 ? new[] { parts.Main, parts.Siding } : new[] { mains[i] };
                modify.MoverPrefab = marker;
            }
            custom.MainSplines = mains;
            custom.OppositeSplines = opposites;
            custom.PremadeTracks = tracks;

            TerrainPainter painter = Script<TerrainPainter>("TerrainPainter");
            // The painter takes the engine's active terrain, expected to be the Ground terrain
            // Level made, and reads the TerrainToolkit from the same object.
            painter.terrain = Terrain.activeTerrain;
            painter.myTerrainToolkit = painter.terrain.GetComponent<TerrainToolkit>();
            painter.EditTerrainEnabled = true;
            // Returns Level's step so Build still applies StartingState to the player train after
            // Filler.
            return startingState;
        }
    }
}
