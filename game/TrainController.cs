/*
 * Moves one train along a spline. It is either the player's train or an AI copy that exists only
 * when the OppositeTrain preference is "True". Speed is held on SplineCurvy: GoFaster and GoSlower
 * step it by 0.5 and copy it to the tender and every cart, and each step also refreshes the engine
 * sound, the wheel and smoke animations and the bottom steam. ChangeEngines and ChangeCars move
 * through indexes shared by large parallel tables (Engines, TrainInformation, MySoundManager and
 * the car arrays) and leave only the chosen objects active. The camera methods switch between cab,
 * rear, ground, front and top views, and all of them reset through HideCabs. Score, crashes and
 * distance are static: Start loads them, FixedUpdate adds to them and BackToMenu saves them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using AssemblyCSharp;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

[AddComponentMenu("Splines/Spline Controller"), System.Serializable]
//Main class for changing trains, adjusting speeds, increasing views, setting cameras, managed animations and effects
public class TrainController : MonoBehaviour
{
    /// <summary>
    /// Filled once in Start by FindStationTriggers with every object tagged StationSpawnTrigger.
    /// SpawnPassenger measures this train's distance to each of them.
    /// </summary>
    public GameObject[] StationTriggers;
    /// <summary>
    /// Index shared by Engines, TrainInformation.TrainInformation and MySoundManager, so those
    /// tables must line up entry for entry. ChangeEngines adds one before it shows an engine, so a
    /// caller that wants engine N sets N-1 first. A stored 9, for example, ends up showing engine
    /// 10.
    /// </summary>
    public int SelectedEngine = 9;

    /// <summary>
    /// The engine's own walker. Its Speed is the master value that GoFaster and GoSlower change and
    /// then copy to TenderController and to every cart. Its Distance is the point CartSpacer
    /// measures the tender and the cars from.
    /// </summary>
    public SplineWalkerDistance SplineCurvy;
    public Camera[] TrainCameras;
    public int TrainCameraIndex;
    public Transform SubwayStart;
    public Transform SubwayExit;
    public Transform BottomSteam;
    public Transform Rain;

    /// <summary>
    /// Parallel with CartTransforms: entry i of each array belongs to the same car. CartSpacer
    /// always reads the first six entries of both, and a seventh and eighth only when
    /// CartTransforms is that long.
    /// </summary>
    public SplineWalkerDistance[] Carts;
    public Transform[] CartTransforms;
    /// <summary>
    /// Walker for the tender slot behind the engine. It is kept at the engine's speed and, while
    /// any tender object is active, CartSpacer places it just behind the engine.
    /// </summary>
    public SplineWalkerDistance TenderController;
    public Transform TenderTransform;

    //Audio
    public AudioSource audioBreak;
    public AudioClip SteamHornSound, HornSound, SteamIdleSound, EMD1, EMD2, EMD3, EMD4, EMD5, EMD6, SteamTrainSound, BellSound, SubwayMedium, SubwayFast, SubwayBreak, SubwayIdle, SteamLow, SteamMedium, SteamFast, SteamVeryFast;

    //Transforms
    public Transform[] Engines;
    /// <summary>
    /// Each car array is one consist that ChangeCars shows or hides as a whole for a single
    /// CarIndex value. IsPassengerTrain reads only element 0 of the freight-type arrays, so those
    /// arrays must not be empty.
    /// </summary>
    public Transform[] RussianCoachesBlue, RussianCoachesGreen, RussianCoachesYellow, RussianCoachesRed, RussianCoachesIndian, Crane;
    public Transform[] WagonGreen, WagonYellow, WagonBlue, AmtrakCoaches, TubeStock1973, PathPA5, UnionPacificBoxCars, CPRailBoxCars, AutoRackCars, TreeRackCars;
    public Transform[] OilCars, FlatCars, OreCars, TGVCars, BoxCarsRed, WhiteTankCars, FlatBedTractors;
    public Transform[] PendolinoCoaches, Subways, FreightCars, FreightCarsBNSF, ThomasCoaches, KidsCrane, RegioPanther, X72500, X73500, Metrovagonmash, CTA5000, BombardierTalent, ICC225, AcelaExpress, SP4449Cars, CSXCars, SantaFeCars, DoubleStackCars;
    public Transform EmdF9B, EmdF9BUP, TenderGreen, TenderMalard, TenderNYCHudson, TenderChallenger, TenderBaldwin, TenderNorthern;
    public Transform Tender, ToyTenderBlue,  ToyTenderRed,  ToyTenderGreen, TenderJClass484, TenderMogul, TenderSP4449;
    /// <summary>
    /// Objects carrying legacy Animation components for wheels, pistons and smoke.
    /// AdjustAnimationSpeed ties their state speeds to the train speed, PlayEngineSound plays or
    /// stops them, and every entry needs an Animation component.
    /// </summary>
    public GameObject[] TrainAnimations;
    public Transform TE7Body;
    
    //Cameras
    public Camera CameraMain, CameraMalard, CameraDash9;
    public Transform CabDash9, HoodDash9;
    public Camera CameraTEP70, CameraTE7, CameraC36, CameraHudsonNY, CameraEP1, CameraGE70, Camera060, Camera460, CameraPrussianT18, CameraRear, CameraWagonGreen, CameraWagonYellow, CameraWagonMetro, CameraWagonBlue, CameraWagonCTA,CameraWagonBombardierTalent, CameraWagonICC225, CameraWagonAcela, CameraWagonSP4449, CameraWagonR160;
    public Camera CameraWagonSantaFe, CameraWagonSantaFe2;
    public Camera Camera484, CameraSteamJ464, CameraX72500, CameraX73500, CameraWDP4, CameraWAP7, CameraBombardierTalent, CameraICC225, CameraAcela, CameraSP4449, CameraGEAC4400CW;
    public Camera  CameraSantaFeE1, CameraF9;
    public Transform CabF9, CabF9UP;
    public Camera CameraRegioPanter;
    public Transform CabRegioPanter, RegioPanterHood;
    public Camera CameraP42;
    public Transform CabP42, HoodP42;
    public Camera CameraES44DC;
    public Transform CabES44DC, HoodES44DC;
    public Camera CameraALCOC420;
    public Transform CabALCOC420, HoodALCOC420;
    public Camera CameraSD7;
    public Transform CabSD7;
    public Camera CameraTGM3, Camera1995TubeStock, CameraR160;
    public Transform CabR160, TrainR160;
    public Camera CameraPathPA5;
    public Transform CabPathPA5, HoodPathPA5;
    public Camera CameraCHS4;
    public Transform CabCHS4, CHS4Hood;
    public Camera Camera390;
    public Transform Cab390, Hood390;
    public Camera CameraALCORSC3;
    public Transform CabALCORSC3;
    public Camera CameraSD70;
    public Transform CabSD70, HoodSD70;
    public Camera CameraGP30;
    public Transform CabGP30, CabGP30Train;
    public Camera CameraGP38;
    public Transform CabGP38, HoodGP38;
    public Camera CameraSD40;
    public Transform CabSD40, CabSD40Train;
    public Camera CameraSteam444;
    public Transform CabGG1, HoodGG1;
    public Camera CameraGG1, CameraMetrovagonmash, CameraCTA, CameraChallenger;
    public Transform CabChallenger;
    public Camera CameraFlyingScotsman;
    public Transform CabFlyingScotsman, HoodFlyingScotsman;
    public Camera CameraTGV;
    public Transform CabTGV;
    public Camera CameraMogul;
    public Camera StationCamera1, GroundCamera, FrontCamera, TopCamera;
    public Camera CameraCoachPoland;
    public Transform CabCoachPoland, CabCoachModern;
    public Transform CabTextures, AllCabs;

    //Train information, accepts parameters for change engines, reverseish cars, toy trains
    public TrainInfo TrainInformation;
    public int TotalPoints;
    /// <summary>
    /// True on the AI train. That train skips analytics, scoring, camera control and the door
    /// buttons. In Update it copies the player's engine, and SpawnPassenger uses a per-scene radius
    /// for it.
    /// </summary>
    public bool IsOppositeTrain;
    /// <summary>
    /// Indexed by SelectedEngine like Engines. The horn, bell, brakes, engine sound and the muffled
    /// state for cab views all go through the current engine's entry.
    /// </summary>
    public SoundManager[] MySoundManager;


    /// <summary>
    /// Busy flag for StopTrain and StartTrain: while it is true both return at once, so a repeated
    /// press does not start a second ramp. SlowerBreaksWait and FasterWait clear it when their
    /// loops end.
    /// </summary>
    public bool BreakesAdjusted;
    private float LastSample = 0f;

    private Transform[] mTransforms;

    /// <summary>
    /// Whole-number speed recorded by StopTrain and used by StartTrain as the speed to climb back
    /// to. It starts at 5, so calling StartTrain before any stop accelerates to 5.
    /// </summary>
    private int StopSpeed = 5;
    private bool AboutEnabled;

    /// <summary>
    /// Static, so the player and AI instances share one score and one distance. Start loads them
    /// from PlayerPrefs, FixedUpdate adds to them, and BackToMenu stores them as whole numbers.
    /// </summary>
    public static float DistanceTraveled, Score = 0;
    public static int Crashes;
    public static bool GotPassengerScore, Crashed;

    /// <summary>
    /// Selects the car set for ChangeCars, which increments it before it chooses. ChangeEngines
    /// presets it per engine so the following ChangeCars lands on that engine's default cars.
    /// ToggleCoachCabView also reads it to pick the coach camera.
    /// </summary>
    public int CarIndex = 9;
    /// <summary>
    /// Set by Start from the scene name. While it is true, HideCabs leaves CameraMain off, and
    /// ChangeEngines and ChangeCars skip the cab reset unless the scene is City.
    /// </summary>
    public bool Subway;

    /// <summary>
    /// One-time bonus flags. The first wrap of the engine list and the first wrap of the car list
    /// each add one point to Score, and later wraps add nothing for the life of this component.
    /// </summary>
    private bool EngineScoreEarned, CarScoreEarned;

    /// <summary>
    /// Start assigns the TrainController found on the object tagged Player. The AI train copies its
    /// SelectedEngine in Update and reads its TrainInformation for bottom steam and, when needed,
    /// for sound data.
    /// </summary>
    public TrainController OppositeEngine;

    /// <summary>
    /// Set only in Start. When it is false, Start caps every engine at 40 and GoFaster and GoSlower
    /// use fixed limits of ±40. When it is true they use each engine's own CurvyTopSpeed.
    /// </summary>
    private bool RealSpeed;

    //Special changes for sdsix and 7gey
    public Transform ACLOS3Hood, SD7Hood;

    /// <summary>
    /// Passenger door state. SpawnPassenger requires it on the player train, and
    /// ToggleInterfaceButtons forces it back to closed whenever the train is moving.
    /// </summary>
    public bool DoorOpen;
    public bool InsideCab, Shunting;
    public Sprite DoorOpenSprite, DoorCloseSprite;
    public Button DoorOpenButton, DoorOpenButtonOld;

    //On Start adjust train speeds per the scene, changes also for subway and kids scenes
    public void Awake()
    {
        // Turns off Unity's OnGUI layout pass for this component.
        useGUILayout = false;
    }

    public void Start()
    {
        // When the StartStopped preference is "True", the player's engine, tender and carts begin
        // at zero speed. The AI train keeps the speeds set in the scene.
        if (PlayerPrefs.HasKey("StartStopped") && !IsOppositeTrain)
        {
            if (PlayerPrefs.GetString("StartStopped") == "True")
            {
                // All three speeds are zeroed together because GoFaster and GoSlower later copy
                // the engine speed to the others; zeroing only the engine would leave the cars
                // moving until the first step.
                SplineCurvy.Speed = 0;
                TenderController.Speed = 0;
                foreach (SplineWalkerDistance C in Carts)
                {
                    C.Speed = 0;
                }
            }
        }
        // The AI train exists only when OppositeTrain is "True". Otherwise it deactivates its own
        // GameObject and returns, so none of its setup runs and its Update and FixedUpdate are
        // never called.
        if (PlayerPrefs.GetString("OppositeTrain") != "True" && IsOppositeTrain)
        {
            gameObject.SetActive(false);
            return;
        }

        if (!IsOppositeTrain)
        {
            //Track level starts in analytics
            Scene scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
            // Only the player train sends the StartLevel event, so each scene load reports one
            // event carrying the active scene's name.
            Analytics.CustomEvent("StartLevel", new Dictionary<string, object>
            {
                { "Scene", scene.name}
            });
        }

        // Night and Rain are reset to "False" on every scene start, even on the AI train. The
        // Subway branch further down then sets Night back to "True".
        PlayerPrefs.SetString("Night", "False");
        PlayerPrefs.SetString("Rain", "False");
        PlayerPrefs.Save();

        // A saved engine is restored through ChangeEngines, which adds one before showing it, so a
        // saved N shows N+1 unless the skip rules move it. Without a saved value, only
        // EnglishCountry changes the engine: 11 becomes engine 12.
        if (PlayerPrefs.HasKey("SelectedEngine"))
        {
            SelectedEngine = PlayerPrefs.GetInt("SelectedEngine");
            ChangeEngines();
        }
        else
        {
            if (Application.loadedLevelName == "EnglishCountry")
            {
                SelectedEngine = 11;
                ChangeEngines();
            }
        }

        // Runs after the engine is chosen, so the sound manager of the final SelectedEngine is the
        // one used. On the AI train it returns at once.
        PlayEngineSound();
        
        //Find spawn objects
        RealSpeed = false;
        // Triggers are collected once here; a station object created after Start is not found
        // unless FindStationTriggers is called again.
        FindStationTriggers();
        //Detect opposite engine from above engine so right side does not mirror change
        OppositeEngine = GameObject.FindGameObjectWithTag("Player").GetComponent<TrainController>();

        //Real speed enables curvy top speed max
        if (!IsOppositeTrain)
        {
            // If the key is missing or holds anything other than "True", RealSpeed stays false.
            if (PlayerPrefs.HasKey("RealSpeed") && PlayerPrefs.GetString("RealSpeed") == "True")
            {
                RealSpeed = true;
            }

            if (!RealSpeed)
            {
                // This overwrites the shared TrainInfo entries, so every later limit and clamp in
                // ChangeEngines, GoFaster, GoSlower and PlayEngineSound uses 40. It runs after the
                // ChangeEngines calls above, so those calls still clamped against the stored top
                // speeds.
                foreach (EngineInfo EI in TrainInformation.TrainInformation)
                {
                    EI.CurvyTopSpeed = 40;
                }
            }
        }

        //Change trains for sceneaz subway, kids, freight figures
        if (Application.loadedLevelName == "KidsScene")
        {
            // KidsScene overrides any saved engine. 31 plus ChangeEngines' increment shows engine
            // 32, which is the first engine of the KidsScene cycle.
            SelectedEngine = 31;
            ChangeEngines();
        }

        if (Application.loadedLevelName == "Subway")
        {
            // Besides the night setting, this flag keeps CameraMain off in HideCabs and suppresses
            // the cab reset in ChangeEngines and ChangeCars for the rest of the scene.
            Subway = true;
            PlayerPrefs.SetString("Night", "True");
            PlayerPrefs.Save();
            // The player starts inside the R160 cab: its camera and cab model are on, its outer
            // train model is off and CameraMain is off. This is the same state ToggleInsiteCabView
            // sets for engine 13.
            if (!IsOppositeTrain)
            {
                CameraMain.gameObject.SetActive(false);
                CameraR160.gameObject.SetActive(true);
                CabR160.gameObject.SetActive(true);
                TrainR160.gameObject.SetActive(false);
            }
        }
        else
        {
            Subway = false;
        }

        // Gives the player's auxiliary cameras a far clip of 600 once at start. The AI train skips
        // this.
        IncreaseViewDistance();

        //Load previous scoore for distance, earned point and crash earns
        if (PlayerPrefs.HasKey("Score"))
        {
            // PlayerPrefs holds whole numbers here, so any fraction earned in an earlier session
            // was dropped when BackToMenu saved it.
            Score = PlayerPrefs.GetInt("Score");
        }
        else
        {
            Score = 0;
        }

        if (PlayerPrefs.HasKey("Crashes"))
        {
            Crashes = PlayerPrefs.GetInt("Crashes");
        }
        else
        {
            Crashes = 0;
        }

        if (PlayerPrefs.HasKey("DistanceTraveled"))
        {
            DistanceTraveled = PlayerPrefs.GetInt("DistanceTraveled");
        }
        else
        {
            DistanceTraveled = 0;
        }

    }

    //Find any and all stations on scene to spawn passengers only at stations, station minimum distance adjusted per opposite engine for bigger detection
    public void FindStationTriggers()
    {
        // Replaces the array each call. If no object carries the tag, the array is empty and
        // SpawnPassenger returns false.
        StationTriggers = GameObject.FindGameObjectsWithTag("StationSpawnTrigger");
    }

    //Stop the train by adjusting speeds and break sounds
    public void StopTrain()
    {
        if (BreakesAdjusted)
        {
            //dont break sounds if mid break
            return;
        }
        // The cast truncates toward zero: 12.5 is remembered as 12 and -7.5 as -7. StartTrain
        // later ramps back to this value.
        StopSpeed = (int)SplineCurvy.Speed;
        BreakesAdjusted = true;
        if (!OppositeEngine)
        {
            MySoundManager[SelectedEngine].PlayBreaks();
        }
        Debug.Log("Stop Train");
        // The braking coroutine clears BreakesAdjusted once the train stands.
        if (SplineCurvy.Speed > 0)
            StartCoroutine(SlowerBreaksWait());
        else if (SplineCurvy.Speed < 0)
            StartCoroutine(FasterWait());
    }

    //Start the train by adjusting speeds and restarting engine sounds
    public void StartTrain()
    {
        if (BreakesAdjusted)
        {
            //dont try again mid starting train
            return;
        }
        BreakesAdjusted = true;

        // Ramps back toward StopSpeed. From standstill, FasterWait(12) adds 0.5 every 0.25 s: 24
        // steps, about 6 s. A negative StopSpeed uses SlowerWait instead. StartCoroutine returns
        // at the first yield, so the flag below is cleared while the ramp is still running.
        if (StopSpeed > 0)
            StartCoroutine(FasterWait(StopSpeed));
        else if (StopSpeed < 0)
            StartCoroutine(SlowerWait(StopSpeed));

        BreakesAdjusted = false;
        
    }

    //Detection when to stop sounds
    public IEnumerator SlowerBreaksWait()
    {
        // Each pass waits before it steps, so braking takes effect 0.2 s after the press. The loop
        // ends once speed is 0 or less; from any multiple of 0.5 it lands exactly on 0. Then the
        // busy flag is cleared.
        while (SplineCurvy.Speed > 0)
        {
            yield return new WaitForSeconds(.2f);
            GoSlower();
        }
        BreakesAdjusted = false;
    }

    /// <summary>
    /// Lowers speed by 0.5 every 0.25 s until it is at or below Target. StartTrain uses it for
    /// reverse starts; Target -7 from 0 takes 14 steps. It does not touch BreakesAdjusted.
    /// </summary>
    public IEnumerator SlowerWait(float Target = 0)
    {
        while (SplineCurvy.Speed > Target)
        {
            yield return new WaitForSeconds(.25f);
            GoSlower();
        }
    }

    //Detection when to stop sounds
    public IEnumerator FasterWait(float Target = 0)
    {
        // Raises speed by 0.5 every 0.25 s until it reaches Target, then clears BreakesAdjusted.
        // With the default Target of 0 it stops a reversing train; with a positive Target it
        // restarts a forward one.
        while (SplineCurvy.Speed < Target)
        {
            yield return new WaitForSeconds(.25f);
            GoFaster();
        }
        BreakesAdjusted = false;
    }

    //If passenger trains only show door open/close buttons when stopped
    public void ToggleInterfaceButtons()
    {
        // Update calls this every frame on the player train. A freight consist hides both door
        // buttons no matter the speed.
        if (!IsPassengerTrain())
        {
            DoorOpenButton.gameObject.SetActive(false);
            DoorOpenButtonOld.gameObject.SetActive(false);
        }
        else
        {
            // The check is for exact zero, so a leftover speed such as 0.2 keeps the buttons
            // hidden.
            if (SplineCurvy.Speed == 0)
            {
                DoorOpenButton.gameObject.SetActive(true);
                DoorOpenButtonOld.gameObject.SetActive(true);
            }
            else
            {
                // Moving closes the doors and resets both buttons to the open sprite, so every
                // stop begins with the doors closed.
                DoorOpen = false;
                DoorOpenButton.image.sprite = DoorOpenSprite;
                DoorOpenButtonOld.image.sprite = DoorOpenSprite;
                DoorOpenButton.gameObject.SetActive(false);
                DoorOpenButtonOld.gameObject.SetActive(false);
            }
        }
    }

    //Toggle door open and close button and sprites
    public void ToggleDoorOpen()
    {
        // The sprite shows the next action: closed doors show the open sprite and open doors show
        // the close sprite. Both button variants are kept in step.
        DoorOpen = !DoorOpen;
        Debug.Log("Door Open: " + DoorOpen);
        if (!DoorOpen)
        {
            DoorOpenButton.image.sprite = DoorOpenSprite;
            DoorOpenButtonOld.image.sprite = DoorOpenSprite;
        }
        else
        {
            DoorOpenButton.image.sprite = DoorCloseSprite;
            DoorOpenButtonOld.image.sprite = DoorCloseSprite;
        }
    }

    //Check only passenger cars
    public bool IsPassengerTrain()
    {
        // A train counts as a passenger train unless element 0 of one of these freight arrays is
        // active. ChangeCars shows whole arrays, so the first element stands for the set.
        if (FreightCars[0].gameObject.activeInHierarchy)
            return false;
        if (UnionPacificBoxCars[0].gameObject.activeInHierarchy)
            return false;
        if (TreeRackCars[0].gameObject.activeInHierarchy)
            return false;
        if (FlatCars[0].gameObject.activeInHierarchy)
            return false;
        if (AutoRackCars[0].gameObject.activeInHierarchy)
            return false;
        if (BoxCarsRed[0].gameObject.activeInHierarchy)
            return false;
        if (FreightCars[0].gameObject.activeInHierarchy)
            return false;
        if (WhiteTankCars[0].gameObject.activeInHierarchy)
            return false;
        if (OilCars[0].gameObject.activeInHierarchy)
            return false;
        if (FlatBedTractors[0].gameObject.activeInHierarchy)
            return false;
        if (Crane[0].gameObject.activeInHierarchy)
            return false;
        if (OreCars[0].gameObject.activeInHierarchy)
            return false;
        if (FreightCarsBNSF[0].gameObject.activeInHierarchy)
            return false;
        if (CPRailBoxCars[0].gameObject.activeInHierarchy)
            return false;
        if (CSXCars[0].gameObject.activeInHierarchy)
            return false;
        if (DoubleStackCars[0].gameObject.activeInHierarchy)
            return false;

        // The engine itself is not checked, so any engine with no freight set active counts as a
        // passenger train.
        return true;
    }

    //To be passenger car, must be stopped, passenger train, doors open, and within a station platform
    public bool SpawnPassenger()
    {
        // The AI train need not be stopped or have its doors open. It needs only a passenger
        // consist and a station trigger within range.
        if (!IsOppositeTrain && SplineCurvy.Speed != 0) //On my train, speed must be 0
        {
            return false;
        }
        if (!IsPassengerTrain())
        {
            return false;
        }
        if (!DoorOpen && !IsOppositeTrain) //Doors open needs to be on
        {
            return false;
        }
        // The player train uses a radius of 80 units. The AI train uses a per-scene radius that
        // defaults to 5; EnglishCountry's 0 matches only a trigger at exactly the same position.
        float MinDistance = 80; //Spawn passenger distance adjusted per scene
        if (IsOppositeTrain)
        {
            if (Application.loadedLevelName == "FarmLand")
            {
                MinDistance = 5;
            }
            else if (Application.loadedLevelName == "AirportRun")
            {
                MinDistance = 10;
            }
            else if (Application.loadedLevelName == "Subway")
            {
                MinDistance = 4;
            }
            else if (Application.loadedLevelName == "MountainTrail")
            {
                MinDistance = 15;
            }
            else if (Application.loadedLevelName == "EnglishCountry")
            {
                MinDistance = 0;
            }
            else if (Application.loadedLevelName == "IndianScene")
            {
                MinDistance = 30;
            }
            else if (Application.loadedLevelName == "MountainTrail")
            {
                MinDistance = 0;
            }
            else
            {
                MinDistance = 5;
            }
        }

        // The first trigger within range returns true. With no triggers, or none close enough, the
        // result is false. A trigger 79.9 units from the player train qualifies; one at 80.1 does
        // not.
        if (StationTriggers.Length > 0)
        {
            foreach(GameObject SpawnTrigger in StationTriggers)
            {
                float Distance = Vector3.Distance(transform.position, SpawnTrigger.transform.position);
                if (Distance <= MinDistance)
                {
                    return true;
                }
            }
        }
        return false;
    }

    //Return speed for AI opposite engine npc spawning
    public int GetSpeed()
    {
        // Truncated toward zero, so 0.5 reports 0 and -0.5 also reports 0.
        return (int)SplineCurvy.Speed;
    }

    //Check if tender car active to move along 
    public bool GetTenderActive()
    {
        // Checks the same tender objects that ChangeEngines turns off before it may turn one back
        // on. CartSpacer uses the result to decide whether cart 0 follows a tender or the engine
        // itself.
        if (TenderNorthern.gameObject.activeInHierarchy)
            return true;
        if (Tender.gameObject.activeInHierarchy)
            return true;
        if (TenderGreen.gameObject.activeInHierarchy)
            return true;
        if (TenderBaldwin.gameObject.activeInHierarchy)
            return true;
        if (EmdF9B.gameObject.activeInHierarchy)
            return true;
        if (TenderMalard.gameObject.activeInHierarchy)
            return true;
        if (TenderNYCHudson.gameObject.activeInHierarchy)
            return true;
        if (TenderChallenger.gameObject.activeInHierarchy)
            return true;
        if (ToyTenderBlue.gameObject.activeInHierarchy)
            return true;
        if (ToyTenderRed.gameObject.activeInHierarchy)
            return true;
        if (TenderJClass484.gameObject.activeInHierarchy)
            return true;
        if (ToyTenderGreen.gameObject.activeInHierarchy)
            return true;
        if (EmdF9BUP.gameObject.activeInHierarchy)
            return true;
        if (TenderMogul.gameObject.activeInHierarchy)
            return true;
        if (TenderSP4449.gameObject.activeInHierarchy)
            return true;
        return false;
    }

    //For high speeds animations slower, on actual speeds animation speeds adjust per scene. Wheels spin without this monitoring
    public void StopWheelAnimations()
    {
        // Engine 53 drives its wheels with Animator components instead. Speed 0 freezes them: on
        // the gear clip when moving forward, otherwise on gearReverse.
        if (SelectedEngine == 53)
        {
            Animator[] ChildAnimators = Engines[53].gameObject.GetComponentsInChildren<Animator> ();
            foreach (Animator MyAnimators in ChildAnimators)
            {
                if (SplineCurvy.Speed > 0)
                {
                    MyAnimators.Play("gear");
                    MyAnimators.speed = 0;
                }
                else
                {
                    MyAnimators.Play("gearReverse");
                    MyAnimators.speed = 0;
                }
            }
        }

        // Only these eleven engine indexes have legacy wheel animations. For every other engine
        // the pass over TrainAnimations is skipped.
        if (SelectedEngine != 12 && SelectedEngine != 17 && SelectedEngine != 2 && SelectedEngine != 30 && SelectedEngine != 6 && SelectedEngine != 25 && SelectedEngine != 28 && SelectedEngine != 29 && SelectedEngine != 31 && SelectedEngine != 41 && SelectedEngine != 46)
        {
            //New engines dont animate wheels
            return;
        }
        foreach (GameObject MyAnimation in TrainAnimations)
        {
            // Setting a state's speed to 0 pauses it where it is, so motion resumes from the same
            // frame when AdjustAnimationSpeed raises it again.
            foreach (AnimationState MyState in MyAnimation.GetComponent<Animation>())
            {
                MyState.speed = 0;
            }
        }
    }

    //Adjust wheel speeds, animations, and animators
    public void AdjustAnimationSpeed()
    {
        // Runs every frame from Update. The clip choice carries the direction and the speed is the
        // magnitude divided by 5: speed 10 plays gear at 2, and speed -10 plays gearReverse at 2.
        if (SelectedEngine == 53)
        {
            Animator[] ChildAnimators = Engines[53].gameObject.GetComponentsInChildren<Animator>();
            foreach (Animator MyAnimators in ChildAnimators)
            {
                if (SplineCurvy.Speed > 0)
                {
                    MyAnimators.Play("gear");
                    MyAnimators.speed = SplineCurvy.Speed / 5.0f;
                }
                else
                {
                    MyAnimators.Play("gearReverse");
                    MyAnimators.speed = -SplineCurvy.Speed / 5.0f;
                }
            }
        }

        if (SelectedEngine != 12 && SelectedEngine != 17 && SelectedEngine != 2 && SelectedEngine != 30 && SelectedEngine != 6 && SelectedEngine != 25 && SelectedEngine != 28 && SelectedEngine != 29 && SelectedEngine !=31 && SelectedEngine != 41 && SelectedEngine != 46)
        {
            //Engines with no wheels animation dont execute animation code
            return;
        }
        foreach(GameObject MyAnimation in TrainAnimations)
        {
            foreach (AnimationState MyState in MyAnimation.GetComponent<Animation>())
            {
                // The state speed keeps the sign, so reversing plays the clips backward. The
                // divisor depends on the engine: 3 for 41, 2 for 31 and 46, 1.4 for the rest. At
                // speed 14, engine 12 plays at 10 and engine 41 at about 4.7.
                if (SelectedEngine == 41)
                {
                    MyState.speed = SplineCurvy.Speed / 3.0f;
                }
                else if (SelectedEngine == 31)
                {
                    MyState.speed = SplineCurvy.Speed / 2.0f;
                }
                else if (SelectedEngine == 46)
                {
                    MyState.speed = SplineCurvy.Speed / 2.0f;
                }
                else
                {
                    MyState.speed = SplineCurvy.Speed / 1.4f;
                }
            }
        }
    }

    //Set current cart distance less the previous target car distance using minimum distance as an isolation
    public void CartDistance(Transform t1, Transform t2, SplineWalkerDistance c, SplineWalkerDistance t, float max)
    {
        // Places the follower behind the leader along the spline at a distance of max minus 0.15.
        // With max 7.7 the follower sits 7.55 units behind the leader's Distance.
        c.Distance = t.Distance - (max - 0.15f);
    }

    //Adjust distance per cart per engine using modded max distances to reposition the speeds and distances and keep train from looking scattered. Different distances for tenders per engine
    public void CartSpacer()
    {
        // Spacing is skipped while the engine's Distance is under 100, which leaves the cars where
        // their walkers put them.
        if (SplineCurvy.Distance < 100)
        {
            return;
        }
        float max = 0f;
        // With a tender, the tender sits 8.65 behind the engine and cart 0 follows the tender by
        // an engine-specific gap. For engine 31, cart 0 is 11.35 behind the tender. Without a
        // tender, cart 0 sits 8.65 behind the engine.
        if (GetTenderActive())
        {
            max = 8.8f;
            CartDistance(transform, TenderTransform, TenderController, SplineCurvy, max);
            if (SelectedEngine == 24)
                max = 9.9f;
            else if (SelectedEngine == 42)
                max = 9.9f;
            else if (SelectedEngine == 25)
                max = 5.4f;
            else if (SelectedEngine == 12)
                max = 5.2f;
            else if (SelectedEngine == 17)
                max = 8.4f;
            else if (SelectedEngine == 28)
                max = 9.8f;
            else if (SelectedEngine == 30)
                max = 2f;
            else if (SelectedEngine == 31)
                max = 11.5f;
            else if (SelectedEngine == 33)
                max = 3.1f;
            else if (SelectedEngine == 34)
                max = 2.8f;
            else if (SelectedEngine == 35)
                max = 3.1f;
            else if (SelectedEngine == 41)
                max = 8.2f;
            else if (SelectedEngine == 46)
                max = 1.5f;
            else
                max = 4.1f;
            CartDistance(TenderTransform, CartTransforms[0], Carts[0], TenderController, max);
        }
        else
        {
            max = 8.8f;
            CartDistance(transform, CartTransforms[0], Carts[0], SplineCurvy, max);
        }

        // Engine 43 uses 5 between cart 0 and cart 1, which puts them 4.85 apart; every other
        // engine uses 7.7, or 7.55 apart. Each cart is placed from the one before it, so this
        // order matters: a cart placed before its leader would use the leader's old distance.
        if (SelectedEngine == 43)
            CartDistance(CartTransforms[0], CartTransforms[1], Carts[1], Carts[0], 5f);
        else
            CartDistance(CartTransforms[0], CartTransforms[1], Carts[1], Carts[0], 7.7f);

        CartDistance(CartTransforms[1], CartTransforms[2], Carts[2], Carts[1], 7.7f);
        CartDistance(CartTransforms[2], CartTransforms[3], Carts[3], Carts[2], 7.7f);
        CartDistance(CartTransforms[3], CartTransforms[4], Carts[4], Carts[3], 7.7f);
        CartDistance(CartTransforms[4], CartTransforms[5], Carts[5], Carts[4], 7.7f);
        // Carts 6 and 7 are spaced only when CartTransforms is long enough. Carts must be at least
        // that long too, because both arrays are indexed together.
        if (CartTransforms.Length > 6)
            CartDistance(CartTransforms[5], CartTransforms[6], Carts[6], Carts[5], 7.7f);
        if (CartTransforms.Length > 7)
            CartDistance(CartTransforms[6], CartTransforms[7], Carts[7], Carts[6], 7.7f);
    }

    //Go faster button, monitors rear view cameras, spacing, and engine sounds
    public void GoFaster()
    {
        // The limit is 40 unless RealSpeed is on, in which case it is the engine's CurvyTopSpeed.
        // Speed rises only while it is below the limit, so from 39.5 it reaches 40 and then stops.
        float Top = 40;
        if (RealSpeed && TrainInformation != null)
        {
            Top = TrainInformation.TrainInformation[SelectedEngine].CurvyTopSpeed;
        }
        if (SplineCurvy.Speed < Top)
        {
            SplineCurvy.Speed += .5f;
            // The tender and every cart copy the engine speed at each step so the consist moves as
            // one; CartSpacer then corrects their gaps every frame.
            TenderController.Speed = SplineCurvy.Speed;
            foreach (SplineWalkerDistance C in Carts)
            {
                C.Speed = SplineCurvy.Speed;
            }
            // Sound and animations follow the new speed, and bottom steam switches around the ±6
            // threshold.
            PlayEngineSound();
            RegulateBottomSteam();
        }
    }

    // Slow down with speed 0.5f
    public void GoSlower()
    {
        // Uses the same 0.5 step as GoFaster; the braking coroutines call this form.
        GoSlower(.5f);
    }
    //Go Slower button, monitor camera distance, spacing, and engine sounds
    public void GoSlower(float amount)
    {
        // The reverse limit mirrors the forward one: -40, or minus CurvyTopSpeed when RealSpeed is
        // on. A step is skipped once speed is at or below it.
        float Bottom = -40;
        if (RealSpeed && TrainInformation != null)
        {
            Bottom = TrainInformation.TrainInformation[SelectedEngine].CurvyTopSpeed * -1;
        }

        if (SplineCurvy.Speed > Bottom)
        {
            SplineCurvy.Speed -= amount;
            TenderController.Speed = SplineCurvy.Speed;
            foreach (SplineWalkerDistance C in Carts)
            {
                C.Speed = SplineCurvy.Speed;
            }
            PlayEngineSound();
            RegulateBottomSteam();
        }
    }


    //Rear camera view, eliminate old cameras if on, hide train cabs on current engine
    public void ToggleRearView()
    {
        // HideCabs turns CameraMain back on outside Subway, so it has to run before the rear
        // camera is enabled and the main camera is switched off.
        if (StationCamera1 != null)
        {
            StationCamera1.gameObject.SetActive(false);
        }
        HideCabs();
        CameraRear.gameObject.SetActive(true);
        CameraMain.gameObject.SetActive(false);
    }

    //Camera view change for ground trains while disabling others currently cameras
    public void ToggleGroundView()
    {
        // Same order as ToggleRearView, this time for the ground camera.
        if (StationCamera1 != null)
        {
            StationCamera1.gameObject.SetActive(false);
        }
        HideCabs();
        GroundCamera.gameObject.SetActive(true);
        CameraMain.gameObject.SetActive(false);
    }

    //Coach train cabs detection for view changes. woks with desert lake santa fe cars
    public void ToggleCoachCabView2()
    {
        // For Santa Fe cars (CarIndex 39) this shows the second coach camera. For any other car,
        // only the main camera is switched off after HideCabs.
        HideCabs();
        if (CarIndex == 39)
        {
            CameraWagonSantaFe.gameObject.SetActive(false);
            CameraWagonSantaFe2.gameObject.SetActive(true);
        }
        CameraMain.gameObject.SetActive(false);
    }

    //Check for passenger coaches for car cab view
    public void ToggleCoachCabView(bool Modern)
    {
        if (StationCamera1 != null)
        {
            StationCamera1.gameObject.SetActive(false);
        }
        HideCabs();
        // Cars with a dedicated coach camera use it. Any other CarIndex falls back to the Poland
        // coach camera with the classic cab when Modern is false, or the modern cab when it is
        // true.
        if (CarIndex == 22)
        {
            CameraWagonGreen.gameObject.SetActive(true);
        }
        else if (CarIndex == 29)
        {
            CameraWagonBlue.gameObject.SetActive(true);
        }
        else if (CarIndex == 23)
        {
            CameraWagonYellow.gameObject.SetActive(true);
        }
        else if (CarIndex == 31)
        {
            CameraWagonMetro.gameObject.SetActive(true);
        }
        else if (CarIndex == 32)
        {
            CameraWagonCTA.gameObject.SetActive(true);
        }
        else if (CarIndex == 34)
        {
            CameraWagonBombardierTalent.gameObject.SetActive(true);
        }
        else if (CarIndex == 35)
        {
            CameraWagonICC225.gameObject.SetActive(true);
        }
        else if (CarIndex == 36)
        {
            CameraWagonAcela.gameObject.SetActive(true);
        }
        else if (CarIndex == 2)
        {
            CameraWagonR160.gameObject.SetActive(true);
        }
        else if (CarIndex == 37)
        {
            CameraWagonSP4449.gameObject.SetActive(true);
        }
        else if (CarIndex == 39)
        {
            CameraWagonSantaFe.gameObject.SetActive(true);
        }
        else
        {
            CameraCoachPoland.gameObject.SetActive(true);
            if (!Modern)
            {
                CabCoachPoland.gameObject.SetActive(true);
            }
            else
            {
                CabCoachModern.gameObject.SetActive(true);
            }
        }
        CameraMain.gameObject.SetActive(false);
    }

    //Change Subway trains for subway scene only
    public void ChangeEnginesSubway()
    {
        // Subway cycle, with ChangeEngines adding one each time: 13 → 18+1 = 19, 19 → 20, 20 →
        // 46+1 = 47, 47 → 48, 48 → 12+1 = 13. Each branch then turns on the same cab camera that
        // ToggleInsiteCabView uses for the resulting engine. Any other value leaves everything
        // unchanged.
        if (SelectedEngine == 13)
        {
            SelectedEngine = 18;
            ChangeEngines();
            Camera1995TubeStock.gameObject.SetActive(true);
        }
        else if (SelectedEngine == 19)
        {
            SelectedEngine = 19;
            ChangeEngines();
            CameraPathPA5.gameObject.SetActive(true);
            CabPathPA5.gameObject.SetActive(true);
            HoodPathPA5.GetComponent<Renderer>().enabled = false;
        }
        else if (SelectedEngine == 20)
        {
            SelectedEngine = 46;
            ChangeEngines();
            CameraMetrovagonmash.gameObject.SetActive(true);
        }
        else if (SelectedEngine == 47)
        {
            SelectedEngine = 47;
            ChangeEngines();
            CameraCTA.gameObject.SetActive(true);
        }
        else if (SelectedEngine == 48)
        {
            SelectedEngine = 12;
            ChangeEngines();
            CameraR160.gameObject.SetActive(true);
            CabR160.gameObject.SetActive(true);
            TrainR160.gameObject.SetActive(false);
        }
    }

    //Cab view sof trains and engines, swithc which cabs when changing trains to illuminate old cabs and turn off sounds on inside sok
    public void ToggleInsiteCabView(bool inside)
    {
        // Muffling is set on the current engine's sound manager, and InsideCab records which view
        // is active.
        if(inside)
        {
            MySoundManager[SelectedEngine].Muffled = true;
            InsideCab = true;
        }
        else
        {
            MySoundManager[SelectedEngine].Muffled = false;
            InsideCab = false;
        }
        if (StationCamera1 != null)
        {
            StationCamera1.gameObject.SetActive(false);
        }
        // HideCabs resets every cab camera, cab model and hood first, so only the one view chosen
        // below is on afterward.
        HideCabs();
        if (!inside)
        {
            HideCabs();
            if (!Subway)
            {
                // In Subway no outside camera is switched back on here.
                CameraMain.gameObject.SetActive(true);
            }
        }
        else
        {
            CameraMain.gameObject.SetActive(false);
            // Each engine maps to its own cab camera. Several also show a cab model and hide an
            // exterior hood or body object, or only its renderer. HideCabs restores each of these
            // pieces.
            if (SelectedEngine == 7) {
                CameraTEP70.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 43) {
                CameraX72500.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 44) {
                CameraX73500.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 30) {
                Camera460.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 31)
            {
                Camera484.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 38)
            {
                CameraRegioPanter.gameObject.SetActive(true);
                CabRegioPanter.gameObject.SetActive(true);
                RegioPanterHood.GetComponent<Renderer>().enabled = false;
            }
            else if (SelectedEngine == 39)
            {
                CameraGG1.gameObject.SetActive(true);
                CabGG1.gameObject.SetActive(true);
                HoodGG1.gameObject.SetActive(false);
            }
            else if (SelectedEngine == 24)
            {
                // Engines 24 and 42 share CameraF9 but show different cab models.
                CameraF9.gameObject.SetActive(true);
                CabF9.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 42)
            {
                CameraF9.gameObject.SetActive(true);
                CabF9UP.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 41)
            {
                CameraSteamJ464.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 14)
            {
                CameraTE7.gameObject.SetActive(true);
                TE7Body.gameObject.SetActive(false);
            }
            else if (SelectedEngine == 1)
            {
                CameraC36.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 10)
            {
                CameraDash9.gameObject.SetActive(true);
                CabDash9.gameObject.SetActive(true);
                HoodDash9.GetComponent<Renderer>().enabled = false;
            }
            else if (SelectedEngine == 17)
            {
                CameraHudsonNY.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 6)
            {
                CameraPrussianT18.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 8)
            {
                CameraEP1.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 9)
            {
                CabSD70.gameObject.SetActive(true);
                CameraSD70.gameObject.SetActive(true);
                HoodSD70.gameObject.SetActive(false);
            }
            else if (SelectedEngine == 15)
            {
                CabGP30.gameObject.SetActive(true);
                CameraGP30.gameObject.SetActive(true);
                CabGP30Train.gameObject.SetActive(false);
            }
            else if (SelectedEngine == 0)
            {
                CameraGE70.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 16)
            {
                CameraP42.gameObject.SetActive(true);
                CabP42.gameObject.SetActive(true);
                HoodP42.gameObject.SetActive(false);
            }
            else if (SelectedEngine == 13)
            {
                CameraR160.gameObject.SetActive(true);
                CabR160.gameObject.SetActive(true);
                TrainR160.gameObject.SetActive(false);
            }
            else if (SelectedEngine == 5)
            {
                CameraSD40.gameObject.SetActive(true);
                CabSD40.gameObject.SetActive(true);
                CabSD40Train.gameObject.SetActive(false);
            }
            else if (SelectedEngine == 2)
            {
                CameraSteam444.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 12)
            {
                CameraFlyingScotsman.gameObject.SetActive(true);
                CabFlyingScotsman.gameObject.SetActive(true);
                HoodFlyingScotsman.gameObject.SetActive(false);
            }
            else if (SelectedEngine == 18)
            {
                Camera390.gameObject.SetActive(true);
                Cab390.gameObject.SetActive(true);
                Hood390.gameObject.SetActive(false);
            }
            else if (SelectedEngine == 19)
            {
                Camera1995TubeStock.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 20)
            {
                CameraPathPA5.gameObject.SetActive(true);
                CabPathPA5.gameObject.SetActive(true);
                HoodPathPA5.GetComponent<Renderer>().enabled = false;
            }
            else if (SelectedEngine == 4)
            {
                CameraTGM3.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 3)
            {
                CameraCHS4.gameObject.SetActive(true);
                CabCHS4.gameObject.SetActive(true);
                CHS4Hood.gameObject.SetActive(false);
            }
            else if (SelectedEngine == 21)
            {
                CameraALCORSC3.gameObject.SetActive(true);
                CabALCORSC3.gameObject.SetActive(true);
                ACLOS3Hood.gameObject.SetActive(false);
            }
            else if (SelectedEngine == 22)
            {
                CameraSD7.gameObject.SetActive(true);
                CabSD7.gameObject.SetActive(true);
                SD7Hood.gameObject.SetActive(false);
            }
            else if (SelectedEngine == 23)
            {
                CameraES44DC.gameObject.SetActive(true);
                CabES44DC.gameObject.SetActive(true);
                HoodES44DC.gameObject.SetActive(false);
            }
            else if (SelectedEngine == 25)
            {
                CameraMalard.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 26)
            {
                CameraALCOC420.gameObject.SetActive(true);
                CabALCOC420.gameObject.SetActive(true);
                HoodALCOC420.gameObject.SetActive(false);
            }
            else if (SelectedEngine == 27)
            {
                CameraTGV.gameObject.SetActive(true);
                CabTGV.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 28)
            {
                CameraChallenger.gameObject.SetActive(true);
                CabChallenger.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 29)
            {
                Camera060.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 45)
            {
                CameraGP38.gameObject.SetActive(true);
                CabGP38.gameObject.SetActive(true);
                HoodGP38.gameObject.SetActive(false);
            }
            else if (SelectedEngine == 11)
            {
                CameraWDP4.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 46)
            {
                CameraMogul.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 47)
            {
                CameraMetrovagonmash.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 48)
            {
                CameraCTA.gameObject.SetActive(true);
            }
            else if(SelectedEngine == 49)
            {
                CameraWAP7.gameObject.SetActive(true);
            }
            else if(SelectedEngine == 50)
            {
                CameraBombardierTalent.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 51)
            {
                CameraICC225.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 52)
            {
                CameraAcela.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 53)
            {
                CameraSP4449.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 54)
            {
                CameraGEAC4400CW.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 55)
            {
                CameraSantaFeE1.gameObject.SetActive(true);
            }
        }
    }

    //Menu back from level button, set score values gathered
    public void BackToMenu()
    {
        // Only whole numbers are stored: a Score of 12.9 is saved as 12. LevelRequested is set to
        // 0 before the scene with build index 13 is loaded.
        PlayerPrefs.SetInt("Score", (int)Score);
        PlayerPrefs.SetInt("DistanceTraveled", (int)DistanceTraveled);
        PlayerPrefs.SetInt("Crashes", Crashes);
        PlayerPrefs.SetInt("LevelRequested", 0);
        PlayerPrefs.Save();
        Application.LoadLevel(13);
    }

    //Top camera view for birds eye scenes
    public void TopCameraView()
    {
        if (!IsOppositeTrain)
        {
            // Player only. ToggleInsiteCabView(false), run after HideCabs, also unmutes the engine
            // sound and clears InsideCab; then the main camera is switched off for the top view.
            HideCabs();
            ToggleInsiteCabView(false);
            if (StationCamera1 != null)
            {
                StationCamera1.gameObject.SetActive(false);
            }
            if (CameraMain != null)
            {
                CameraMain.gameObject.SetActive(false);
            }
            TopCamera.gameObject.SetActive(true);
        }
    }

    //Front camera view on long trains off until ready to toggle, headlights off and on outside
    public void FrontCameraView()
    {
        if (!IsOppositeTrain)
        {
            // Starts from the outside view with sound unmuted, the same way TopCameraView does.
            HideCabs();
            ToggleInsiteCabView(false);
            if (StationCamera1 != null)
            {
                StationCamera1.gameObject.SetActive(false);
            }
            if (!(Subway && FrontCamera.gameObject.activeInHierarchy))
            {
                if (FrontCamera.gameObject.activeInHierarchy)
            {
                if (CameraMain != null)
                {
                    CameraMain.gameObject.SetActive(true);
                }
                FrontCamera.gameObject.SetActive(false);
            }
                else
                {
                    if (CameraMain != null)
                    {
                        CameraMain.gameObject.SetActive(false);
                    }
                    FrontCamera.gameObject.SetActive(true);
                }
            }
        }
    }

    //Running preferences for distance and score
    public void FixedUpdate()
    {
            // Only the player train scores; otherwise both instances would add to the shared
            // statics.
            if (IsOppositeTrain)
                return;
            try
            {
                // Score and distance grow by the same amount, in proportion to speed and time, and
                // shrink while reversing. One second at speed 20 adds 20 × 6 × 0.000277778, about
                // 0.033, so a minute adds about 2.
                Score += (Time.deltaTime * .000277778f) * SplineCurvy.Speed * 6;
                DistanceTraveled += (Time.deltaTime * .000277778f) * SplineCurvy.Speed * 6;
            }
            catch(System.Exception e)
            {
                // An exception is only logged, so that physics step adds nothing to either total.
                Debug.Log(e.Message);
            }
    }

    //Adjust player animation speeds per speed changes, adjust opposite trains
    public void Update()
    {
            // Both instances keep their animations and car spacing current every frame.
            AdjustAnimationSpeed();
            CartSpacer();
        if (IsOppositeTrain)
        {
            if (OppositeEngine.SelectedEngine != SelectedEngine)
            {
                // Sets one less than the player's engine because ChangeEngines adds one, which
                // usually lands on the same engine. If the skip rules move it elsewhere, the
                // values differ again and the check repeats next frame.
                SelectedEngine = OppositeEngine.SelectedEngine - 1;
                ChangeEngines();
            }
        }
        else
        {
            // Player only: the door buttons follow the train's speed every frame.
            ToggleInterfaceButtons();
        }
    }

    //Play bell sound on horn button
    public void PlayBell()
    {
            // Goes through the current engine's sound manager, so MySoundManager needs an entry
            // for every reachable SelectedEngine.
            MySoundManager[SelectedEngine].PlayBell();
    }

    //override to hide cars active
    public void HideCars(Transform[] CarsHide)
    {
        // Only objects whose active state differs are switched, so already hidden cars are left
        // alone.
        for (int i = 0; i < CarsHide.Length; i++)
        {
            if (CarsHide[i].gameObject.activeInHierarchy)
                CarsHide[i].gameObject.SetActive(false);
        }
    }

    //override to show cars active
    public void ShowCars(Transform[] CarsShow)
    {
        for (int i = 0; i < CarsShow.Length; i++)
        {
            if (!CarsShow[i].gameObject.activeInHierarchy)
                CarsShow[i].gameObject.SetActive(true);
        }
    }

    //Change list of available cars, set score to cars per change
    public void ChangeCars()
    {
        // Steps to the next set. Index 26 (RegioPanther) is skipped here unless the engine is 38,
        // so 25 becomes 27 for other engines. Past 40 it wraps to 0, and the first wrap adds one
        // point.
        CarIndex++;
        if (CarIndex == 26 && SelectedEngine != 38)
        {
            CarIndex++;
        }
        if (CarIndex > 40)
        {
            CarIndex = 0;
            if (!CarScoreEarned)
            {
                CarScoreEarned = true;
                Score += 1;
            }
        }

        if(Application.loadedLevelName == "KidsScene")
        {
            // KidsScene keeps CarIndex on 24 or 25, switching between them on each call. Elsewhere
            // 24 and 25 become 26, so 23 → 24 → 26 whatever the engine.
            if(CarIndex > 25 || CarIndex < 24)
            {
                CarIndex = 24;
            }
        }
        else if (CarIndex == 24 || CarIndex == 25)
        {
            CarIndex = 26;
        }

        // Every car set is hidden before one is shown, so only the set for the new CarIndex stays
        // visible.
        Transform[] HideFreight = FreightCars;
        HideCars(HideFreight);

        Transform[] HideX72500 = X72500;
        HideCars(HideX72500);

        Transform[] HideX73500 = X73500;
        HideCars(HideX73500);

        Transform[] HidecarW8 = RussianCoachesBlue;
        HideCars(HidecarW8);

        Transform[] HideGreenRussian = RussianCoachesGreen;
        HideCars(HideGreenRussian);

        Transform[] HideYellowRussian = RussianCoachesYellow;
        HideCars(HideYellowRussian);

        Transform[] HideRedRussian = RussianCoachesRed;
        HideCars(HideRedRussian);

        Transform[] HideAmtrak = AmtrakCoaches;
        HideCars(HideAmtrak);

        Transform[] HidePend = Subways;
        HideCars(HidePend);

        Transform[] Hide1973 = TubeStock1973;
        HideCars(Hide1973);

        Transform[] HidePendino = PendolinoCoaches;
        HideCars(HidePendino);

        Transform[] HideUP = UnionPacificBoxCars;
        HideCars(HideUP);

        Transform[] HideCP = CPRailBoxCars;
        HideCars(HideCP);

        Transform[] HidePath = PathPA5;
        HideCars(HidePath);

        Transform[] HideFreightBNSF = FreightCarsBNSF;
        HideCars(HideFreightBNSF);

        Transform[] HideRackAuto = AutoRackCars;
        HideCars(HideRackAuto);

        Transform[] HideTree = TreeRackCars;
        HideCars(HideTree);

        Transform[] HideOil = OilCars;
        HideCars(HideOil);

        Transform[] HideFlat = FlatCars;
        HideCars(HideFlat);
        
        Transform[] HideCarsOre = OreCars;
        HideCars(HideCarsOre);

        Transform[] Hidecars = TGVCars;
        HideCars(Hidecars);

        Transform[] HideBoxRed = BoxCarsRed;
        HideCars(HideBoxRed);

        Transform[] HideWhite = WhiteTankCars;
        HideCars(HideWhite);

        Transform[] HideBed = FlatBedTractors;
        HideCars(HideBed);

        Transform[] HideWagonGreen = WagonGreen;
        HideCars(HideWagonGreen);

        Transform[] HideWagonYellow = WagonYellow;
        HideCars(HideWagonYellow);
        
        Transform[] HideStone =  ThomasCoaches;
        HideCars(HideStone);
        
        Transform[] HideKidsCrane = KidsCrane;
        HideCars(HideKidsCrane);
        
        Transform[] HideRegioPanther = RegioPanther;
        HideCars(HideRegioPanther);

        Transform[] HideWagonBlue = WagonBlue;
        HideCars(HideWagonBlue);

        Transform[] HideCrane = Crane;
        HideCars(HideCrane);

        Transform[] HideMetro = Metrovagonmash;
        HideCars(HideMetro);

        Transform[] HideCTA = CTA5000;
        HideCars(HideCTA);

        Transform[] HideIndian = RussianCoachesIndian;
        HideCars(HideIndian);

        Transform[] HideBombardierTalent = BombardierTalent;
        HideCars(HideBombardierTalent);

        Transform[] HideICC225 = ICC225;
        HideCars(HideICC225);

        Transform[] HideAcela = AcelaExpress;
        HideCars(HideAcela);

        Transform[] HideSP4449 = SP4449Cars;
        HideCars(HideSP4449);

        Transform[] HideCSXCars = CSXCars;
        HideCars(HideCSXCars);

        Transform[] HideSantaFeCars = SantaFeCars;
        HideCars(HideSantaFeCars);

        Transform[] HideDblStackCars = DoubleStackCars;
        HideCars(HideDblStackCars);

        // Outside Subway, and in the City scene, cab views are reset along with the cars. In other
        // Subway scenes the current cab view stays on.
        if (!Subway || Application.loadedLevelName == "City")
        {
            HideCabs();
        }


        // Each CarIndex from 0 to 40 shows one set. For example, 1 shows FreightCars, 2 Subways,
        // 24 ThomasCoaches and 40 DoubleStackCars.
        if (CarIndex == 0)
        {
            Transform[] ShowShowStation = RussianCoachesBlue;
            ShowCars(ShowShowStation);
        }
        else if (CarIndex == 1)
        {
            Transform[] HideShowBed = FreightCars;
            ShowCars(HideShowBed);

        }
        else if (CarIndex == 2)
        {
            Transform[] ShowShowAmtrak = Subways;
            ShowCars(ShowShowAmtrak);
        }
        else if (CarIndex == 3)
        {
            Transform[] ShowShowRed = RussianCoachesRed;
            ShowCars(ShowShowRed);

        }
        else if (CarIndex == 4)
        {
            Transform[] ShowShowGreen = RussianCoachesGreen;
            ShowCars(ShowShowGreen);
        }
        else if (CarIndex == 5)
        {
            Transform[] ShowShowAmt = AmtrakCoaches;
            ShowCars(ShowShowAmt);
        }
        else if (CarIndex == 6)
        {
            Transform[] ShowShowYellow = RussianCoachesYellow;
            ShowCars(ShowShowYellow);
        }
        else if (CarIndex == 7)
        {
            Transform[] ShowShowShort = PendolinoCoaches;
            ShowCars(ShowShowShort);
        }
        else if (CarIndex == 8)
        {
            Transform[] ShowShw1973 = TubeStock1973;
            ShowCars(ShowShw1973);
        }
        else if (CarIndex == 9)
        {
            Transform[] ShowsUP = UnionPacificBoxCars;
            ShowCars(ShowsUP);
        }
        else if (CarIndex == 10)
        {
            Transform[] ShowsCP = CPRailBoxCars;
            ShowCars(ShowsCP);
        }
        else if (CarIndex == 11)
        {
            Transform[] ShowsPath = PathPA5;
            ShowCars(ShowsPath);
        }
        else if (CarIndex == 12)
        {
            Transform[] ShowsBNSF = FreightCarsBNSF;
            ShowCars(ShowsBNSF);
        }
        else if (CarIndex == 13)
        {
            Transform[] ShowAuto = AutoRackCars;
            ShowCars(ShowAuto);
        }
        else if (CarIndex == 14)
        {
            Transform[] ShowTree = TreeRackCars;
            ShowCars(ShowTree);
        }
        else if (CarIndex == 15)
        {
            Transform[] ShowOil = OilCars;
            ShowCars(ShowOil);
        }
        else if (CarIndex == 16)
        {
            Transform[] ShowShowFlat = FlatCars;
            ShowCars(ShowShowFlat);
        }
        else if (CarIndex == 17)
        {
            Transform[] ShowShowOre = OreCars;
            ShowCars(ShowShowOre);
        }
        else if (CarIndex == 18)
        {
            Transform[] ShowShowTGV = TGVCars;
            ShowCars(ShowShowTGV);
        }
        else if (CarIndex == 19)
        {
            Transform[] Show2Station = BoxCarsRed;
            ShowCars(Show2Station);
        }
        else if (CarIndex == 20)
        {
            Transform[] Show20Station = WhiteTankCars;
            ShowCars(Show20Station);
        }
        else if (CarIndex == 21)
        {
            Transform[] Show21Station = FlatBedTractors;
            ShowCars(Show21Station);
        }
        else if (CarIndex == 22)
        {
            Transform[] ShowShowGreenWagon = WagonGreen;
            ShowCars(ShowShowGreenWagon);
        }
        else if (CarIndex == 23)
        {
            Transform[] ShowShowYellowWagon = WagonYellow;
            ShowCars(ShowShowYellowWagon);
        }
        else if (CarIndex == 24)
        {
            Transform[] ShowShowStone = ThomasCoaches;
            ShowCars(ShowShowStone);
        }
        else if (CarIndex == 25)
        {
            Transform[] ShowKid = KidsCrane;
            ShowCars(ShowKid);
        }
        else if (CarIndex == 26)
        {
            Transform[] ShowShowRegio = RegioPanther;
            ShowCars(ShowShowRegio);
        }
        else if (CarIndex == 27)
        {
            Transform[] Show72500Cars = X72500;
            ShowCars(Show72500Cars);
        }
        else if (CarIndex == 28)
        {
            Transform[] Show73500Cars = X73500;
            ShowCars(Show73500Cars);
        }
        else if (CarIndex == 29)
        {
            Transform[] ShowShowBlueWagon = WagonBlue;
            ShowCars(ShowShowBlueWagon);
        }
        else if (CarIndex == 30)
        {
            Transform[] ShowShowCrane = Crane;
            ShowCars(ShowShowCrane);
        }
        else if (CarIndex == 31)
        {
            Transform[] ShowShowMetro = Metrovagonmash;
            ShowCars(ShowShowMetro);
        }
        else if (CarIndex == 32)
        {
            Transform[] ShowShowCTA = CTA5000;
            ShowCars(ShowShowCTA);
        }
        else if (CarIndex == 33)
        {
            Transform[] ShowShowIndian = RussianCoachesIndian;
            ShowCars(ShowShowIndian);
        }
        else if (CarIndex == 34)
        {
            Transform[] ShowShowBombardierTalent = BombardierTalent;
            ShowCars(ShowShowBombardierTalent);
        }
        else if (CarIndex == 35)
        {
            Transform[] ShowShowICC225 = ICC225;
            ShowCars(ShowShowICC225);
        }
        else if (CarIndex == 36)
        {
            Transform[] ShowShowAcela = AcelaExpress;
            ShowCars(ShowShowAcela);
        }
        else if (CarIndex == 37)
        {
            Transform[] ShowShowSP4449 = SP4449Cars;
            ShowCars(ShowShowSP4449);
        }
        else if (CarIndex == 38)
        {
            Transform[] ShowShowCSX = CSXCars;
            ShowCars(ShowShowCSX);
        }
        else if (CarIndex == 39)
        {
            Transform[] ShowShowSantaFe = SantaFeCars;
            ShowCars(ShowShowSantaFe);
        }
        else if (CarIndex == 40)
        {
            Transform[] ShowShowDblStack = DoubleStackCars;
            ShowCars(ShowShowDblStack);
        }
    }

    //For high speed trains more distance for scenes per the train and track, increaswe far clip plane and station cameras
    public void IncreaseViewDistance()
    {
        // Player only. Each listed camera gets a far clip of 600; CameraMain is not set here.
        if (!IsOppositeTrain)
        {
            FrontCamera.farClipPlane = 600.0f;
            if (StationCamera1 != null)
            {
                StationCamera1.farClipPlane = 600.0f;
            }
            CameraTEP70.farClipPlane = 600.0f;
            CameraTE7.farClipPlane = 600.0f;
            CameraC36.farClipPlane = 600.0f;
            CameraHudsonNY.farClipPlane = 600.0f;
            CameraEP1.farClipPlane = 600.0f;
            CameraDash9.farClipPlane = 600.0f;
            CameraTEP70.farClipPlane = 600.0f;
            CameraTE7.farClipPlane = 600.0f;
            CameraC36.farClipPlane = 600.0f;
            CameraDash9.farClipPlane = 600.0f;
            CameraHudsonNY.farClipPlane = 600.0f;
            CameraChallenger.farClipPlane = 600.0f;
            CameraEP1.farClipPlane = 600.0f;
            CameraSD70.farClipPlane = 600.0f;
            CameraGP30.farClipPlane = 600.0f;
            CameraGE70.farClipPlane = 600.0f;
            CameraP42.farClipPlane = 600.0f;
            CameraGP38.farClipPlane = 600.0f;
            CameraR160.farClipPlane = 600.0f;
            CameraSD40.farClipPlane = 600.0f;
            CameraSteam444.farClipPlane = 600.0f;
            CameraFlyingScotsman.farClipPlane = 600.0f;
            Camera390.farClipPlane = 600.0f;
            Camera1995TubeStock.farClipPlane = 600.0f;
            CameraPathPA5.farClipPlane = 600.0f;
            CameraTGM3.farClipPlane = 600.0f;
            CameraCHS4.farClipPlane = 600.0f;
            CameraALCORSC3.farClipPlane = 600.0f;
            CameraSD7.farClipPlane = 600.0f;
            Camera060.farClipPlane = 600.0f;
            Camera460.farClipPlane = 600.0f;
            CameraRear.farClipPlane = 600.0f;
            CameraPrussianT18.farClipPlane = 600.0f;
            CameraX72500.farClipPlane = 600.0f;
            CameraX73500.farClipPlane = 600.0f;
            CameraWDP4.farClipPlane = 600.0f;
            Camera484.farClipPlane = 600.0f;
            CameraSteamJ464.farClipPlane = 600.0f;
            CameraWAP7.farClipPlane = 600.0f;
            CameraBombardierTalent.farClipPlane = 600.0f;
            CameraICC225.farClipPlane = 600.0f;
            CameraAcela.farClipPlane = 600.0f;
            CameraSP4449.farClipPlane = 600.0f;
            CameraGEAC4400CW.farClipPlane = 600.0f;
            CameraSantaFeE1.farClipPlane = 600.0f;
            CameraES44DC.farClipPlane = 600.0f;
        }
    }

    // Hide all cabs of engines on cameras
    public void HideCabs()
    {
        // Runs only for the player. Turns every cab camera off, turns back on each hood, body or
        // renderer that ToggleInsiteCabView hides, and turns CameraMain on outside Subway.
        if (!IsOppositeTrain)
        {

            // All steps share one try block, so a UnityException partway through is logged and the
            // remaining resets, including CameraMain, are skipped.
            try
            {
            CameraTEP70.gameObject.SetActive(false);
                CameraTE7.gameObject.SetActive(false);
                TE7Body.gameObject.SetActive(true);
                CameraC36.gameObject.SetActive(false);
                CameraHudsonNY.gameObject.SetActive(false);
                CameraEP1.gameObject.SetActive(false);
                CameraGE70.gameObject.SetActive(false);
                CameraMalard.gameObject.SetActive(false);
                CameraCoachPoland.gameObject.SetActive(false);
                Camera060.gameObject.SetActive(false);
                Camera460.gameObject.SetActive(false);
                CameraSteam444.gameObject.SetActive(false);
                CameraPrussianT18.gameObject.SetActive(false);
                CameraRear.gameObject.SetActive(false);
                CameraWagonGreen.gameObject.SetActive(false);
                CameraWagonBlue.gameObject.SetActive(false);
                CameraWagonYellow.gameObject.SetActive(false);
                GroundCamera.gameObject.SetActive(false);
                FrontCamera.gameObject.SetActive(false);
                TopCamera.gameObject.SetActive(false);
                CameraRegioPanter.gameObject.SetActive(false);
                CameraX72500.gameObject.SetActive(false);
                CameraX73500.gameObject.SetActive(false);
                CameraWDP4.gameObject.SetActive(false);
                Camera484.gameObject.SetActive(false);
                CameraSteamJ464.gameObject.SetActive(false);


                Camera1995TubeStock.gameObject.SetActive(false);

                CabSD70.gameObject.SetActive(false);
                CameraSD70.gameObject.SetActive(false);
                HoodSD70.gameObject.SetActive(true);
                CabF9.gameObject.SetActive(false);
                CabF9UP.gameObject.SetActive(false);
                CameraF9.gameObject.SetActive(false);
                Cab390.gameObject.SetActive(false);
                Camera390.gameObject.SetActive(false);
                Hood390.gameObject.SetActive(true);
                CabPathPA5.gameObject.SetActive(false);
                CameraPathPA5.gameObject.SetActive(false);
                HoodPathPA5.GetComponent<Renderer>().enabled = true;
                CabP42.gameObject.SetActive(false);
                CameraP42.gameObject.SetActive(false);
                HoodP42.gameObject.SetActive(true);
                CabR160.gameObject.SetActive(false);
                CameraR160.gameObject.SetActive(false);
                TrainR160.gameObject.SetActive(true);
                CabGP30.gameObject.SetActive(false);
                CameraGP30.gameObject.SetActive(false);
                CabGP30Train.gameObject.SetActive(true);
                CabGP38.gameObject.SetActive(false);
                CameraGP38.gameObject.SetActive(false);
                HoodGP38.gameObject.SetActive(true);
                CabSD40.gameObject.SetActive(false);
                CameraSD40.gameObject.SetActive(false);
                CabSD40Train.gameObject.SetActive(true);
                CabALCORSC3.gameObject.SetActive(false);
                CameraALCORSC3.gameObject.SetActive(false);
                ACLOS3Hood.gameObject.SetActive(true);
                CabSD7.gameObject.SetActive(false);
                CameraSD7.gameObject.SetActive(false);
                SD7Hood.gameObject.SetActive(true);
                
                CameraTGM3.gameObject.SetActive(false);

                CameraTGV.gameObject.SetActive(false);
                CabTGV.gameObject.SetActive(false);
                CameraALCOC420.gameObject.SetActive(false);
                CabALCOC420.gameObject.SetActive(false);
                HoodALCOC420.gameObject.SetActive(true);
                CameraES44DC.gameObject.SetActive(false);
                CabES44DC.gameObject.SetActive(false);
                HoodES44DC.gameObject.SetActive(true);
                CameraRegioPanter.gameObject.SetActive(false);
                CabRegioPanter.gameObject.SetActive(false);
                RegioPanterHood.GetComponent<Renderer>().enabled = true;
                CameraGG1.gameObject.SetActive(false);
                CabGG1.gameObject.SetActive(false);
                HoodGG1.gameObject.SetActive(true);
                CameraCHS4.gameObject.SetActive(false);
                CabCHS4.gameObject.SetActive(false);
                CHS4Hood.gameObject.SetActive(true);
                CameraChallenger.gameObject.SetActive(false);
                CabChallenger.gameObject.SetActive(false);
                CameraMogul.gameObject.SetActive(false);
                CameraMetrovagonmash.gameObject.SetActive(false);
                CameraWagonMetro.gameObject.SetActive(false);
                CameraCTA.gameObject.SetActive(false);
                CameraWagonCTA.gameObject.SetActive(false);
                CameraFlyingScotsman.gameObject.SetActive(false);
                CabFlyingScotsman.gameObject.SetActive(false);
                HoodFlyingScotsman.gameObject.SetActive(true);
                CameraDash9.gameObject.SetActive(false);
                HoodDash9.GetComponent<Renderer>().enabled = true;
                CabDash9.gameObject.SetActive(false);
                CameraWAP7.gameObject.SetActive(false);
                CameraBombardierTalent.gameObject.SetActive(false);
                CameraWagonBombardierTalent.gameObject.SetActive(false);
                CameraICC225.gameObject.SetActive(false);
                CameraWagonICC225.gameObject.SetActive(false);
                CameraAcela.gameObject.SetActive(false);
                CameraWagonAcela.gameObject.SetActive(false);
                CameraSP4449.gameObject.SetActive(false);
                CameraWagonSP4449.gameObject.SetActive(false);
                CameraGEAC4400CW.gameObject.SetActive(false);
                CameraWagonR160.gameObject.SetActive(false);
                CameraSantaFeE1.gameObject.SetActive(false);
                CameraWagonSantaFe.gameObject.SetActive(false);
                CameraWagonSantaFe2.gameObject.SetActive(false);
                if (!Subway)
                {
                    CameraMain.gameObject.SetActive(true);
                }

                // Turns off each active descendant of CabTextures but not CabTextures itself.
                // GetComponentsInChildren without includeInactive lists only active objects.
                Component[] CabChildren = CabTextures.GetComponentsInChildren(typeof(Transform));
                foreach (Transform t in CabChildren)
                {
                    if (t != CabTextures.transform)
                        t.gameObject.SetActive(false);
                }
                // Under AllCabs only leaf objects are turned off, so the grouping objects between
                // them and AllCabs stay active.
                CabChildren = AllCabs.GetComponentsInChildren(typeof(Transform));
                foreach (Transform t in CabChildren)
                {
                    if (t != AllCabs.transform)
                        if (t.childCount == 0)
                            t.gameObject.SetActive(false);
                }
            }
            catch (UnityException e)
            {
                Debug.Log(e);
            }
        }
    }

    //Clear resources to clean workspace when changing or loading new engines and cars
    public void Cleanup()
    {
        // UnloadUnusedAssets runs asynchronously; System.GC.Collect then forces a managed
        // collection right away.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    //Change Engines which at default 0 for no change button, rest as engines choose, then adjust cameras, sounds, and animations.
    public void ChangeEngines()
    {
        // Engines 0 to 55 are deactivated one by one, so Engines needs at least 56 entries.
        if (Engines[0].gameObject.activeInHierarchy)
            Engines[0].gameObject.SetActive(false);
        if (Engines[1].gameObject.activeInHierarchy)
            Engines[1].gameObject.SetActive(false);
        if (Engines[2].gameObject.activeInHierarchy)
            Engines[2].gameObject.SetActive(false);
        if (Engines[3].gameObject.activeInHierarchy)
            Engines[3].gameObject.SetActive(false);
        if (Engines[4].gameObject.activeInHierarchy)
            Engines[4].gameObject.SetActive(false);
        if (Engines[5].gameObject.activeInHierarchy)
            Engines[5].gameObject.SetActive(false);
        if (Engines[6].gameObject.activeInHierarchy)
            Engines[6].gameObject.SetActive(false);
        if (Engines[7].gameObject.activeInHierarchy)
            Engines[7].gameObject.SetActive(false);
        if (Engines[8].gameObject.activeInHierarchy)
            Engines[8].gameObject.SetActive(false);
        if (Engines[9].gameObject.activeInHierarchy)
            Engines[9].gameObject.SetActive(false);
        if (Engines[10].gameObject.activeInHierarchy)
            Engines[10].gameObject.SetActive(false);
        if (Engines[11].gameObject.activeInHierarchy)
            Engines[11].gameObject.SetActive(false);
        if (Engines[12].gameObject.activeInHierarchy)
            Engines[12].gameObject.SetActive(false);
        if (Engines[13].gameObject.activeInHierarchy)
            Engines[13].gameObject.SetActive(false);
        if (Engines[14].gameObject.activeInHierarchy)
            Engines[14].gameObject.SetActive(false);
        if (Engines[15].gameObject.activeInHierarchy)
            Engines[15].gameObject.SetActive(false);
        if (Engines[16].gameObject.activeInHierarchy)
            Engines[16].gameObject.SetActive(false);
        if (Engines[17].gameObject.activeInHierarchy)
            Engines[17].gameObject.SetActive(false);
        if (Engines[18].gameObject.activeInHierarchy)
            Engines[18].gameObject.SetActive(false);
        if (Engines[19].gameObject.activeInHierarchy)
            Engines[19].gameObject.SetActive(false);
        if (Engines[20].gameObject.activeInHierarchy)
            Engines[20].gameObject.SetActive(false);
        if (Engines[21].gameObject.activeInHierarchy)
            Engines[21].gameObject.SetActive(false);
        if (Engines[22].gameObject.activeInHierarchy)
            Engines[22].gameObject.SetActive(false);
        if (Engines[23].gameObject.activeInHierarchy)
            Engines[23].gameObject.SetActive(false);
        if (Engines[24].gameObject.activeInHierarchy)
            Engines[24].gameObject.SetActive(false);
        if (Engines[25].gameObject.activeInHierarchy)
            Engines[25].gameObject.SetActive(false);
        if (Engines[26].gameObject.activeInHierarchy)
            Engines[26].gameObject.SetActive(false);
        if (Engines[27].gameObject.activeInHierarchy)
            Engines[27].gameObject.SetActive(false);
        if (Engines[28].gameObject.activeInHierarchy)
            Engines[28].gameObject.SetActive(false);
        if (Engines[29].gameObject.activeInHierarchy)
            Engines[29].gameObject.SetActive(false);
        if (Engines[30].gameObject.activeInHierarchy)
            Engines[30].gameObject.SetActive(false);
        if (Engines[31].gameObject.activeInHierarchy)
            Engines[31].gameObject.SetActive(false);
        if (Engines[32].gameObject.activeInHierarchy)
            Engines[32].gameObject.SetActive(false);
        if (Engines[33].gameObject.activeInHierarchy)
            Engines[33].gameObject.SetActive(false);
        if (Engines[34].gameObject.activeInHierarchy)
            Engines[34].gameObject.SetActive(false);
        if (Engines[35].gameObject.activeInHierarchy)
            Engines[35].gameObject.SetActive(false);
        if (Engines[36].gameObject.activeInHierarchy)
            Engines[36].gameObject.SetActive(false);
        if (Engines[37].gameObject.activeInHierarchy)
            Engines[37].gameObject.SetActive(false);
        if (Engines[38].gameObject.activeInHierarchy)
            Engines[38].gameObject.SetActive(false);
        if (Engines[39].gameObject.activeInHierarchy)
            Engines[39].gameObject.SetActive(false);
        if (Engines[40].gameObject.activeInHierarchy)
            Engines[40].gameObject.SetActive(false);
        if (Engines[41].gameObject.activeInHierarchy)
            Engines[41].gameObject.SetActive(false);
        if (Engines[42].gameObject.activeInHierarchy)
            Engines[42].gameObject.SetActive(false);
        if (Engines[43].gameObject.activeInHierarchy)
            Engines[43].gameObject.SetActive(false);
        if (Engines[44].gameObject.activeInHierarchy)
            Engines[44].gameObject.SetActive(false);
        if (Engines[45].gameObject.activeInHierarchy)
            Engines[45].gameObject.SetActive(false);
        if (Engines[46].gameObject.activeInHierarchy)
            Engines[46].gameObject.SetActive(false);
        if (Engines[47].gameObject.activeInHierarchy)
            Engines[47].gameObject.SetActive(false);
        if (Engines[48].gameObject.activeInHierarchy)
            Engines[48].gameObject.SetActive(false);
        if (Engines[49].gameObject.activeInHierarchy)
            Engines[49].gameObject.SetActive(false);
        if (Engines[50].gameObject.activeInHierarchy)
            Engines[50].gameObject.SetActive(false);
        if (Engines[51].gameObject.activeInHierarchy)
            Engines[51].gameObject.SetActive(false);
        if (Engines[52].gameObject.activeInHierarchy)
            Engines[52].gameObject.SetActive(false);
        if (Engines[53].gameObject.activeInHierarchy)
            Engines[53].gameObject.SetActive(false);
        if (Engines[54].gameObject.activeInHierarchy)
            Engines[54].gameObject.SetActive(false);
        if (Engines[55].gameObject.activeInHierarchy)
            Engines[55].gameObject.SetActive(false);

        // Same Subway rule as in ChangeCars: the cab reset is skipped in Subway scenes other than
        // City.
        if (!Subway || Application.loadedLevelName == "City")
        {
            HideCabs();
        }
        // Player only: station and front cameras are closed so the new engine starts in the main
        // view.
        if (!IsOppositeTrain)
        {
            if (StationCamera1 != null)
            {
                StationCamera1.gameObject.SetActive(false);
            }
            FrontCamera.gameObject.SetActive(false);
        }
        // Every tender goes off here; at most one is turned back on below for the new engine.
        Tender.gameObject.SetActive(false);
        TenderGreen.gameObject.SetActive(false);
        EmdF9B.gameObject.SetActive(false);
        TenderMalard.gameObject.SetActive(false);
        TenderNYCHudson.gameObject.SetActive(false);
        TenderChallenger.gameObject.SetActive(false);
        TenderBaldwin.gameObject.SetActive(false);
        TenderNorthern.gameObject.SetActive(false);
        ToyTenderBlue.gameObject.SetActive(false);
        ToyTenderGreen.gameObject.SetActive(false);
        ToyTenderRed.gameObject.SetActive(false);
        TenderJClass484.gameObject.SetActive(false);
        EmdF9BUP.gameObject.SetActive(false);
        TenderMogul.gameObject.SetActive(false);
        TenderSP4449.gameObject.SetActive(false);

        // Advance to the next engine. In KidsScene the cycle is 32–37 then 40: 38, 39 and 40
        // become 40, and 41 becomes 32. Elsewhere 32–38 become 38 and 40 becomes 41, so 31 → 38
        // and 39 → 41. Past the last engine it wraps to 0 with a one-time point.
        SelectedEngine++;
        if (Application.loadedLevelName == "KidsScene")
        {
            if (SelectedEngine > 40)
            {
                SelectedEngine = 32;
            }
            if (SelectedEngine >  37)
            {
                SelectedEngine = 40;
            }
        }
        else if (SelectedEngine > Engines.Length - 1)
        {
            SelectedEngine = 0;
            if (!EngineScoreEarned)
            {
                EngineScoreEarned = true;
                Score += 1;
            }
        }
        else
        {
            if (SelectedEngine > 31 && SelectedEngine < 39)
                SelectedEngine = 38;
            else if(SelectedEngine == 40)
            {
                SelectedEngine = 41;
            }
        }

        // A train at or above the new engine's limit drops to four below it: at 40 with a limit of
        // 40, it continues at 36.
        if (SplineCurvy.Speed >= TrainInformation.TrainInformation[SelectedEngine].CurvyTopSpeed)
        {
            SplineCurvy.Speed = TrainInformation.TrainInformation[SelectedEngine].CurvyTopSpeed - 4;
        }

        // Engines with a tender show it, and most also put TenderController on the engine's
        // spline. Engine 30's tender is shown without that assignment.
        if (SelectedEngine == 2)
        {
            Tender.gameObject.SetActive(true);
            TenderController.Spline = SplineCurvy.Spline;
        }
        else if (SelectedEngine == 30)
        {
            TenderBaldwin.gameObject.SetActive(true);
        }
        else if (SelectedEngine == 31)
        {
            TenderNorthern.gameObject.SetActive(true);
            TenderController.Spline = SplineCurvy.Spline;
        }
        else if (SelectedEngine == 33)
        {
            ToyTenderGreen.gameObject.SetActive(true);
            TenderController.Spline = SplineCurvy.Spline;
        }
        else if (SelectedEngine == 34)
        {
            ToyTenderRed.gameObject.SetActive(true);
            TenderController.Spline = SplineCurvy.Spline;
        }
        else if (SelectedEngine == 35)
        {
            ToyTenderBlue.gameObject.SetActive(true);
            TenderController.Spline = SplineCurvy.Spline;
        }
        else if(SelectedEngine == 41)
        {
            TenderJClass484.gameObject.SetActive(true);
            TenderController.Spline = SplineCurvy.Spline;
        }
        else if (SelectedEngine == 42)
        {
            EmdF9BUP.gameObject.SetActive(true);
            TenderController.Spline = SplineCurvy.Spline;
        }
        else if (SelectedEngine == 12)
        {
            TenderGreen.gameObject.SetActive(true);
            TenderController.Spline = SplineCurvy.Spline;
        }
        else if (SelectedEngine == 24)
        {
            EmdF9B.gameObject.SetActive(true);
            TenderController.Spline = SplineCurvy.Spline;
        }
        else if (SelectedEngine == 25)
        {
            TenderMalard.gameObject.SetActive(true);
            TenderController.Spline = SplineCurvy.Spline;
        }
        else if (SelectedEngine == 17)
        {
            TenderNYCHudson.gameObject.SetActive(true);
            TenderController.Spline = SplineCurvy.Spline;
        }
        else if (SelectedEngine == 28)
        {
            TenderChallenger.gameObject.SetActive(true);
            TenderController.Spline = SplineCurvy.Spline;
        }
        else if (SelectedEngine == 46)
        {
            TenderMogul.gameObject.SetActive(true);
            TenderController.Spline = SplineCurvy.Spline;
        }
        else if (SelectedEngine == 53)
        {
            TenderSP4449.gameObject.SetActive(true);
            TenderController.Spline = SplineCurvy.Spline;
        }
        Debug.Log(SelectedEngine);
        // Presets CarIndex one below the engine's default set, because ChangeCars increments
        // first: engine 16 gets 4, then AmtrakCoaches (5). A value of 99 makes ChangeCars wrap to
        // 0, the blue Russian coaches, and can earn the one-time car point. Engines without a
        // branch move to the set after the current one.
        if (SelectedEngine == 16)
        {
            CarIndex = 4;
        }
        else if (SelectedEngine == 6)
        {
            CarIndex = 3;
        }
        else if (SelectedEngine == 38)
        {
            CarIndex = 25;
        }
        else if (SelectedEngine == 30)
        {
            CarIndex = 13;
        }
        else if (SelectedEngine == 31)
        {
            CarIndex = 3;
        }
        else if (SelectedEngine == 11)
        {
            CarIndex = 28;
        }
        else if (SelectedEngine == 32)
        {
            CarIndex = 23;
        }
        else if (SelectedEngine == 33)
        {
            CarIndex = 23;
        }
        else if (SelectedEngine == 34)
        {
            CarIndex = 24;
        }
        else if (SelectedEngine == 35)
        {
            CarIndex = 23;
        }
        else if (SelectedEngine == 36)
        {
            CarIndex = 23;
        }
        else if (SelectedEngine == 37)
        {
            CarIndex = 24;
        }
        else if (SelectedEngine == 15)
        {
            CarIndex = 9;
        }
        else if (SelectedEngine == 9)
        {
            CarIndex = 8;
        }
        else if (SelectedEngine == 42)
        {
            CarIndex = 8;
        }
        else if (SelectedEngine == 10)
        {
            CarIndex = 0;
        }
        else if (SelectedEngine == 0)
        {
            CarIndex = 14;
        }
        else if (SelectedEngine == 17)
        {
            CarIndex = 21;
        }
        else if (SelectedEngine == 41)
        {
            CarIndex = 2;
        }
        else if (SelectedEngine == 14)
        {
            CarIndex = 99;
        }
        else if (SelectedEngine == 4)
        {
            CarIndex = 19;
        }
        else if (SelectedEngine == 2)
        {
            CarIndex = 3;
        }
        else if (SelectedEngine == 1)
        {
            CarIndex = 18;
        }
        else if (SelectedEngine == 3)
        {
            CarIndex = 2;
        }
        else if (SelectedEngine == 7)
        {
            CarIndex = 2;
        }
        else if (SelectedEngine == 5)
        {
            CarIndex = 11;
        }
        else if (SelectedEngine == 12)
        {
            CarIndex = 21;
        }
        else if (SelectedEngine == 18)
        {
            CarIndex = 6;
        }
        else if (SelectedEngine == 19)
        {
            CarIndex = 7;
        }
        else if (SelectedEngine == 20)
        {
            CarIndex = 10;
        }
        else if (SelectedEngine == 21)
        {
            CarIndex = 20;
        }
        else if (SelectedEngine == 22)
        {
            CarIndex = 29;
        }
        else if (SelectedEngine == 23)
        {
            CarIndex = 39;
        }
        else if (SelectedEngine == 24)
        {
            CarIndex = 5;
        }
        else if (SelectedEngine == 25)
        {
            CarIndex = 99;
        }
        else if (SelectedEngine == 26)
        {
            CarIndex = 15;
        }
        else if (SelectedEngine == 27)
        {
            CarIndex = 17;
        }
        else if (SelectedEngine == 28)
        {
            CarIndex = 99;
        }
        else if (SelectedEngine == 29)
        {
            CarIndex = 22;
        }
        else if (SelectedEngine == 39)
        {
            CarIndex = 99;
        }
        else if (SelectedEngine == 43)
        {
            CarIndex = 26;
        }
        else if (SelectedEngine == 44)
        {
            CarIndex = 27;
        }
        else if (SelectedEngine == 45)
        {
            CarIndex = 9;
        }
        else if (SelectedEngine == 46)
        {
            CarIndex = 99;
        }
        else if (SelectedEngine == 47)
        {
            CarIndex = 30;
        }
        else if (SelectedEngine == 48)
        {
            CarIndex = 31;
        }
        else if (SelectedEngine == 49)
        {
            CarIndex = 32;
        }
        else if (SelectedEngine == 50)
        {
            CarIndex = 33;
        }
        else if (SelectedEngine == 51)
        {
            CarIndex = 34;
        }
        else if (SelectedEngine == 13)
        {
            CarIndex = 1;
        }
        else if (SelectedEngine == 52)
        {
            CarIndex = 35;
        }
        else if (SelectedEngine == 53)
        {
            CarIndex = 36;
        }
        else if (SelectedEngine == 54)
        {
            CarIndex = 37;
        }
        else if (SelectedEngine == 55)
        {
            CarIndex = 38;
        }

        // The new engine is shown before ChangeCars, which runs HideCabs again outside Subway.
        Engines[SelectedEngine].gameObject.SetActive(true);
        ChangeCars();
        if (!IsOppositeTrain)
        {
            // Player only: speed is kept within ±CurvyTopSpeed of the new engine, which also
            // covers reverse speeds beyond the limit.
            if (SplineCurvy.Speed > TrainInformation.TrainInformation[SelectedEngine].CurvyTopSpeed)
            {
                SplineCurvy.Speed = TrainInformation.TrainInformation[SelectedEngine].CurvyTopSpeed;
            }
            else if (SplineCurvy.Speed < TrainInformation.TrainInformation[SelectedEngine].CurvyTopSpeed * -1)
            {
                SplineCurvy.Speed = TrainInformation.TrainInformation[SelectedEngine].CurvyTopSpeed * -1;
            }
        }
        // Sound, animations and steam are refreshed for the new engine.
        PlayEngineSound();
        RegulateBottomSteam();
        // PlayEngineSound returns early on the AI train, so this call is what stops that train's
        // animations when it stands still.
        if (SplineCurvy.Speed == 0)
        {
            StopTrainAnimations();
        }
    }

    //Some engines have animations of smoke rings, pistons, wheels
    public void StopTrainAnimations()
    {
        foreach (GameObject MyAnimation in TrainAnimations)
        {
            // Stop rewinds the animations, unlike the zero speed set in StopWheelAnimations.
            MyAnimation.GetComponent<Animation>().Stop();
        }

    }

    //Some engines have animations of smoke rings, pistons, wheels
    public void StartTrainAnimations()
    {
        foreach (GameObject MyAnimation in TrainAnimations)
        {
            MyAnimation.GetComponent<Animation>().Play();
        }
    }

    // If steam engines at slow speeds effects for bottom steam, all others static
    public void RegulateBottomSteam()
    {
        // KidsScene never shows bottom steam.
        if(Application.loadedLevelName == "KidsScene")
        {
            BottomSteam.gameObject.SetActive(false);
            return;
        }
        // Steam shows only for speeds from -6 to 6 inclusive, and only for engines flagged Steam:
        // 6 shows it, 6.5 hides it.
        if (SplineCurvy.Speed > 6 || SplineCurvy.Speed < -6)
        {
            BottomSteam.gameObject.SetActive(false);
        }
        else
        {
            if (!IsOppositeTrain)
            {
                if (TrainInformation.TrainInformation[SelectedEngine].Steam)
                {
                    BottomSteam.gameObject.SetActive(true);
                }
                else
                {
                    BottomSteam.gameObject.SetActive(false);
                }
            }
            else
            {
                // The AI train takes the Steam flag from the player's TrainInformation at its own
                // engine index.
                if (OppositeEngine.TrainInformation.TrainInformation[SelectedEngine].Steam)
                {
                    BottomSteam.gameObject.SetActive(true);
                }
                else
                {
                    BottomSteam.gameObject.SetActive(false);
                }
            }
        }
    }

    //Play engine sound speed change
    public void PlayEngineSound()
    {
        // The AI train makes no engine sound and leaves its animations to ChangeEngines.
        if (IsOppositeTrain)
        {
            return;
        }
        EngineInfo EI;
        // Falls back to the player's engine table when this train has none of its own.
        if (TrainInformation != null)
        {
            EI = TrainInformation.TrainInformation[SelectedEngine];
        }
        else
        {
            EI = OppositeEngine.TrainInformation.TrainInformation[SelectedEngine];
        }

        // The sound manager gets the current signed speed and the engine's limit. The animations
        // then play while moving and stop at exactly zero.
        MySoundManager[SelectedEngine].PlayEngineSound(SplineCurvy.Speed, EI.CurvyTopSpeed);
        if (SplineCurvy.Speed == 0)
        {
            StopTrainAnimations();
        }
        else {
            StartTrainAnimations();
        }
    }

    //Play horn sound 
    public void PlayHorn()
    {
        // Goes through the current engine's sound manager, like PlayBell.
        MySoundManager[SelectedEngine].PlayHorn();
    }
}
