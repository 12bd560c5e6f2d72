/*
 * Moves the player's train, or a mirrored opposite train, along the waypoints under SplineParent
 * through a SplineInterpolator it adds to itself, and runs the controls, cameras, sounds and car
 * sets around it. Start snaps the engine to StartPosition, feeds the sorted waypoints to the
 * interpolator and starts it. The interpolator's SpeedCount is the shared speed: GoFaster and
 * GoSlower change it on the engine and on each CartController; the speed display, the engine sound
 * and the animation speed read it; and the brake coroutines step it to zero and back.
 * ChangeEngines advances SelectedEngine, picks a matching car set through CarIndex and ChangeCars,
 * and resets the views, which ToggleInsiteCabView, HideCabs and FrontCameraView switch. Update
 * reads keys and the City tunnel markers and OnGUI draws the touch buttons; an opposite train
 * skips both and only copies its OppositeEngine's engine choice.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[AddComponentMenu("Splines/Spline Controller")]
public class TrainController : MonoBehaviour
{


    /// <summary>
    /// Parent of the waypoint transforms. Its descendants, sorted by name, become the track, and
    /// DisableTransforms deactivates it four seconds after Start.
    /// </summary>
    public GameObject SplineParent;

    public float Duration = 10f;

    public bool AutoStart = true;

    public bool AutoClose = true;

    /// <summary>
    /// Only the first four entries are read, by SpawnPassenger, so the array needs at least four.
    /// </summary>
    public Transform[] StationTriggers;

    /// <summary>
    /// Chooses kph or mph in the speed display. Start overwrites it from the "Metric" preference
    /// and uses true when that preference has never been stored.
    /// </summary>
    public bool Metric = true;

    /// <summary>
    /// Update switches the City train into subway mode within 10 units of SubwayStart, and back out
    /// within 10 units of SubwayExit.
    /// </summary>
    public Transform SubwayStart;

    public Transform SubwayExit;

    /// <summary>
    /// GoFaster and GoSlower call entries 0 to 5, and Carts[3].isSpawned gates the speed keys, the
    /// speed buttons and the brake, so the array needs six cars.
    /// </summary>
    public CartController[] Carts;

    /// <summary>
    /// Indexed by SelectedEngine. ChangeEngines deactivates entries 0 to 23 and then activates the
    /// selected one, so the array needs 24 entries.
    /// </summary>
    public Transform[] Engines;

    /// <summary>
    /// Each car set below holds six cars. ChangeCars turns all fifteen sets off and then turns on
    /// the set chosen by CarIndex.
    /// </summary>
    public Transform[] RussianCoachesBlue;

    public Transform[] RussianCoachesGreen;

    public Transform[] RussianCoachesYellow;

    public Transform[] RussianCoachesRed;

    public Transform[] AmtrakCoaches;

    public Transform[] TubeStock1973;

    public Transform[] PathPA5;

    public Transform[] UnionPacificBoxCars;

    public Transform[] CPRailBoxCars;

    public Transform[] AutoRackCars;

    public Transform[] TreeRackCars;

    public Transform[] PendolinoCoaches;

    public Transform[] Subways;

    public Transform[] FreightCars;

    public Transform[] FreightCarsBNSF;

    /// <summary>
    /// GetTenderActive reports whether either tender is shown. ChangeEngines shows Tender for
    /// engines 2, 6 and 17 and TenderGreen for engine 12.
    /// </summary>
    public Transform Tender;

    public Transform TenderGreen;

    /// <summary>
    /// Outside view. HideCabs turns it back on unless Subway is set, and the cab and front views
    /// turn it off.
    /// </summary>
    public Camera CameraMain;

    /// <summary>
    /// Each camera and cab pair below is the inside view of one engine. ToggleInsiteCabView picks
    /// the pair by SelectedEngine, HideCabs switches the views off, and IncreaseViewDistance sets
    /// their far planes.
    /// </summary>
    public Camera CameraDash9;
    public Transform CabDash9;

    public Camera CameraTEP70;

    public Camera CameraTE7;

    public Camera CameraC36;

    public Camera CameraHudsonNY;

    public Camera CameraEP1;

    public Camera CameraF9;

    public Transform CabF9;

    public Camera CameraP42;

    public Transform CabP42;

    public Camera CameraES44DC;

    public Transform CabES44DC;

    public Camera CameraSD7;

    public Transform CabSD7;

    public Camera CameraTGM3;

    public Transform CabTGM3;

    public Camera Camera1973TubeStock;

    public Transform Cab1973TubeStock;

    public Camera CameraR142;

    public Transform CabR142;

    public Camera CameraPathPA5;

    public Transform CabPathPA5;

    public Camera CameraCHS4;

    public Transform CabCHS4;

    public Camera Camera390;

    public Transform Cab390;

    public Camera CameraALCORSC3;

    public Transform CabALCORSC3;

    public int Score;

    public Camera CameraSD70;

    public Transform CabSD70;

    public Camera CameraGP30;

    public Transform CabGP30;

    public Camera CameraGP38;

    public Transform CabGP38;

    public Camera CameraSD40;

    public Transform CabSD40;


    public Camera CameraSteam480;

    public Transform CabSteam480;

    public Camera CameraHudson;

    public Transform CabHudson;

    public Camera CameraFlyingScotsman;

    public Transform CabFlyingScotsman;

    /// <summary>
    /// The station cameras are checked for null in ToggleInsiteCabView, FrontCameraView,
    /// ChangeEngines, IncreaseViewDistance and the key 1 handling. Key 3 acts only when both are
    /// set.
    /// </summary>
    public Camera StationCamera1;

    public Camera StationCamera2;
    /// <summary>
    /// Front view toggled by FrontCameraView and key 2. It is used without a null check, so it must
    /// be assigned.
    /// </summary>
    public Camera FrontCamera;

    //Image for speaker
    public Texture Speaker;

    //Image for faster
    public Texture Faster;

    //Image for slower
    public Texture Slower;

    //Image for stop
    public Texture Stop;

    //Image for go
    public Texture Go;

    //Image for exit
    public Texture Exit;

    //Image for engine
    public Texture Engine;

    //Image for about
    public Texture About;

    //Image for bell
    public Texture Bell;

    //Name of Each Engine
    public string[] EngineNames;

    /// <summary>
    /// Marks the train that runs the other way. Its waypoints are reversed, it is deactivated
    /// unless the "OppositeTrain" preference is "True", and it draws no GUI and reads no keys.
    /// </summary>
    public bool IsOppositeTrain;

    /// <summary>
    /// StopTrainAnimations and StartTrainAnimations address entries 0 to 41, so 42 objects with an
    /// Animation are required. AdjustAnimationSpeed walks however many entries there are.
    /// </summary>
    public GameObject[] TrainAnimations;

    /// <summary>
    /// HideCabs deactivates every active descendant of CabTextures. Under AllCabs it deactivates
    /// only the leaf descendants, so the grouping objects stay active.
    /// </summary>
    public Transform CabTextures;

    public Transform AllCabs;

    /// <summary>
    /// Index into Engines and EngineNames, 0 to 23. ChangeEngines adds one before showing an
    /// engine, so a caller that wants engine n sets n − 1 first, as Start and ChangeEnginesSubway
    /// do.
    /// </summary>
    public int SelectedEngine = 9;

    /// <summary>
    /// Start puts the engine at this position and rotation before the interpolator is added.
    /// </summary>
    public Transform StartPosition;

    private float Speed = 17f;

    private float TurnRate = 30f;

    /// <summary>
    /// Set while a StopTrain or StartTrain coroutine runs. Each coroutine exits at once while it is
    /// set, so only one brake change runs at a time.
    /// </summary>
    private bool BreakesAdjusted;

    private float LastSample;
    public AudioClip SteamHornSound;

    public AudioClip HornSound;

    public AudioClip IdleSound;

    public AudioClip SteamIdleSound;

    public AudioClip TrainSound;

    public AudioClip SteamTrainSound;

    public AudioClip BellSound;

    public AudioClip SubwayMedium;

    public AudioClip SubwayFast;

    public AudioClip SubwayBreak;

    public AudioClip SubwayIdle;

    /// <summary>
    /// Added in Start. Its SpeedCount is the train speed shared with the carts, the GUI, the sound
    /// and the animations, and its mState string "Loop" means the train is running.
    /// </summary>
    private SplineInterpolator mSplineInterp;

    private Transform[] mTransforms;

    private bool Mobile = true;

    /// <summary>
    /// Speed that StopTrain saves for StartTrain to return to. It starts at 5, so StartTrain run
    /// before any StopTrain accelerates to a count of 5.
    /// </summary>
    private int StopSpeed = 5;

    private bool AboutEnabled;

    private bool TrainInfoEnabled;

    private bool InstructionsEnabled;

    /// <summary>
    /// Set by ChangeEngines so that the next PlayEngineSound skips its same-clip checks and picks a
    /// clip for the new engine.
    /// </summary>
    private bool EngineChanged;

    /// <summary>
    /// Current car set, 0 to 14, which ChangeCars increments before using it. CartController reads
    /// it and shrinks the gap behind the engine on curves when it is 7.
    /// </summary>
    public int CarIndex = 9;

    /// <summary>
    /// Set in Start on systems with under 513 MB of memory. ChangeCars then leaves the sixth car of
    /// the coach sets switched off.
    /// </summary>
    private bool LowMemory;

    /// <summary>
    /// True in the Subway level and while the City train is inside the tunnel. It keeps the main
    /// camera off in HideCabs and ToggleInsiteCabView, and it switches MobileGUI to the
    /// camera-cycle layout.
    /// </summary>
    public bool Subway;

    /// <summary>
    /// Player's train whose SelectedEngine an opposite train copies in Update.
    /// </summary>
    public TrainController OppositeEngine;

    /// <summary>
    /// Draws the track in the editor as lines between consecutive sorted waypoints. With fewer than
    /// two waypoints there is nothing to draw.
    /// </summary>
    void OnDrawGizmos()
    {
        Transform[] ts = GetTransforms();
        if (ts == null || ts.Length < 2)
            return;

        Vector3 start = ts[0].position;
        for (int i = 1; i <= ts.Length - 1; i++)
        {
            Vector3 end = ts[i].position;

            // Red brightness grows with segment length: a 0.25-unit segment gives 0.5, and any
            // segment of 0.5 units or longer gives 1 or more.
            float perc = (end - start).magnitude * 2;
            Gizmos.color = new Color(perc, 0, 0, 1);
            Gizmos.DrawLine(start, end);

            start = end;
        }
    }

    public void Start()
    {
        // Resets the stored day or night choice to day on every load. The Subway level sets it
        // back to "True" below, and SceneManager reads this preference to restore the mode.
        PlayerPrefs.SetString("Night", "False");
        // An opposite train runs only when the "OppositeTrain" preference is exactly "True".
        // Otherwise its waypoints and the train itself are deactivated and the rest of Start is
        // skipped.
        if (PlayerPrefs.GetString("OppositeTrain") != "True" && IsOppositeTrain)
        {
            SplineParent.gameObject.SetActive(false);
            this.gameObject.SetActive(false);
        }
        else
        {
            // Any stored value other than "True" gives imperial units.
            if (PlayerPrefs.HasKey("Metric"))
            {
                if (PlayerPrefs.GetString("Metric") == "True")
                    Metric = true;
                else
                    Metric = false;
            }
            else
                Metric = true;
            if (SystemInfo.systemMemorySize < 513)
                LowMemory = true;
            // The engine is placed at StartPosition before the interpolator is added and started.
            transform.position = StartPosition.position;
            transform.rotation = StartPosition.rotation;
            // Added at runtime so that FollowSpline can feed it the waypoints. GetTransforms must
            // run while SplineParent is still active, because GetComponentsInChildren returns only
            // active objects.
            mSplineInterp =
                (SplineInterpolator)this.gameObject.AddComponent(typeof(SplineInterpolator));
            mTransforms = GetTransforms();
            // The coroutine waits four seconds before hiding SplineParent. By then FollowSpline
            // has already copied the positions and rotations into the interpolator.
            StartCoroutine(DisableTransforms());
            FollowSpline();
            if (Application.loadedLevelName == "Subway")
            {
                Subway = true;
                PlayerPrefs.SetString("Night", "True");
                // Set one below engine 13 because ChangeEngines adds one. In the Subway level 13
                // is not skipped, and ChangeEngines gives engine 13 a CarIndex of 1, which
                // ChangeCars turns into set 2, the Subways cars.
                SelectedEngine = 12;
                ChangeEngines();
                // Only the player's train switches straight into the cab of engine 13, whose
                // camera and cab are the R142 pair.
                if (!IsOppositeTrain)
                {
                    CameraMain.gameObject.SetActive(false);
                    CameraR142.gameObject.SetActive(true);
                    CabR142.gameObject.SetActive(true);
                }
            }
            else
                Subway = false;
        }
    }

    /// <summary>
    /// Copies each waypoint's position and rotation into the interpolator in array order, which is
    /// the name order produced by GetTransforms.
    /// </summary>
    public void SetupSplineInterpolator(SplineInterpolator interp, Transform[] trans)
    {
        for (int i = 0; i < trans.Length; i++)
        {
            interp.AddPoint(trans[i].position, trans[i].rotation);
        }
        return;
    }

    /// <summary>
    /// True when the engine is within 10 units of any of the first four station triggers, stands
    /// still with a SpeedCount of 0, and shows none of the three freight or box-car sets, judged by
    /// the first car of each set.
    /// </summary>
    public bool SpawnPassenger()
    {
        float distance1 = Vector3.Distance(transform.position, StationTriggers[0].position);
        float distance2 = Vector3.Distance(transform.position, StationTriggers[1].position);
        float distance3 = Vector3.Distance(transform.position, StationTriggers[2].position);
        float distance4 = Vector3.Distance(transform.position, StationTriggers[3].position);
        if ((distance1 <= 10 || distance2 <= 10 || distance3 <= 10 || distance4 <= 10) &&
            !FreightCars[0].gameObject.activeInHierarchy && !UnionPacificBoxCars[0].gameObject.activeInHierarchy
            && !CPRailBoxCars[0].gameObject.activeInHierarchy && mSplineInterp.SpeedCount == 0)
            return true;
        else
            return false;
    }
    
    /// <summary>
    /// Returns the interpolator's SpeedCount. CartController multiplies it by 5/2 to get the target
    /// count for each car.
    /// </summary>
    public int GetSpeed()
    {
        return mSplineInterp.SpeedCount;
    }

    /// <summary>
    /// CartController widens the gap behind the engine by 3.6 to 3.9 units while this is true.
    /// </summary>
    public bool GetTenderActive()
    {
        if (Tender.gameObject.activeInHierarchy || TenderGreen.gameObject.activeInHierarchy)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Ties each animation's playback speed to SpeedCount. A count of 4 gives 0.5, a count of 8
    /// gives normal speed, and a negative count gives a negative speed, which plays the animation
    /// backward.
    /// </summary>
    public void AdjustAnimationSpeed()
    {
        try
        {
            for (int i = 0; i < TrainAnimations.Length; i++)
            {
                // Enumerating an Animation component yields its AnimationStates, so every clip on
                // each object is adjusted.
                foreach (AnimationState state in TrainAnimations[i].animation)
                {
                    state.speed = mSplineInterp.SpeedCount / 8.0f;
                }
            }
        }
        catch (UnityException e)
        {
            // A Unity exception abandons the remaining objects for this frame without logging.
            // Update calls this again on the next frame.
            return;
        }

    }

    /// <summary>
    /// Builds the waypoint list from every descendant of SplineParent except SplineParent itself,
    /// sorted by name through NameComparer and reversed for the opposite train. Without a
    /// SplineParent it returns null.
    /// </summary>
    public Transform[] GetTransforms()
    {
        if (SplineParent != null)
        {
            ArrayList children = new ArrayList();

            Component[] trans = SplineParent.GetComponentsInChildren(typeof(Transform));
            int numChildren = 0;
            foreach (Transform t in trans)
            {
                if (t != SplineParent.transform)
                {
                    children.Add(t);
                    numChildren++;
                }
            }

            children.Sort(new NameComparer());
            if (IsOppositeTrain)
                children.Reverse();

            Transform[] transformList = new Transform[numChildren];
            // ToArray replaces the array that was sized with numChildren with one of the same
            // length.
            transformList = (Transform[])children.ToArray(typeof(Transform));
            return transformList;
        }
        else
            return null;
    }

    /// <summary>
    /// Hides the waypoint objects four seconds after Start. Without a SplineParent the coroutine
    /// ends at once.
    /// </summary>
    public IEnumerator DisableTransforms()
    {
        if (SplineParent != null)
        {
            yield return new WaitForSeconds(4);
            SplineParent.SetActive(false);
        }
    }

    /// <summary>
    /// Needs mTransforms from GetTransforms. With no waypoints the interpolator is never started.
    /// </summary>
    public void FollowSpline()
    {
        if (mTransforms.Length > 0)
        {
            SetupSplineInterpolator(mSplineInterp, mTransforms);
            // The engine uses this two-argument overload. CartController uses the overload that
            // also takes the follower and the car number.
            mSplineInterp.StartInterpolation(true, false);
        }
    }

    /// <summary>
    /// Draws a centred box half the screen wide and two thirds of its height, with a Close button
    /// across its lower edge that toggles the box off. At 1024×768 the box is 512×512 at (256,
    /// 128), and the button sits at (457, 610).
    /// </summary>
    public void TrainDescription()
    {
        if (IsOppositeTrain)
            return;
        // The descriptions moved to TrainInfo.TrainDescription(int).
        string Description = null;

        int width = Screen.width / 2;
        float height = Screen.height / 1.5f;
        GUI.Box(new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height), Description);
        if (GUI.Button(new Rect((Screen.width / 2) - 55, (Screen.height / 2) + (height / 2) - 30, 110, 25), "Close"))
            TrainInfoEnabled = !TrainInfoEnabled;
    }

    /// <summary>
    /// Raises the speed of the engine and then of each of the first six cars. The sound is chosen
    /// after the first four cars, once the engine's SpeedCount has already changed. A Unity
    /// exception stops the remaining calls without a message.
    /// </summary>
    public void GoFaster()
    {
        try
        {
            mSplineInterp.Faster();
            Carts[0].Faster();
            Carts[1].Faster();
            Carts[2].Faster();
            Carts[3].Faster();
            PlayEngineSound();
            Carts[4].Faster();
            Carts[5].Faster();
        }
        catch (UnityException e)
        {
            return;
        }

    }

    /// <summary>
    /// Lowers the speed in the same order as GoFaster, with the sound chosen at the same point and
    /// Unity exceptions handled the same way.
    /// </summary>
    public void GoSlower()
    {
        try
        {
            mSplineInterp.Slower();
            Carts[0].Slower();
            Carts[1].Slower();
            Carts[2].Slower();
            Carts[3].Slower();
            PlayEngineSound();
            Carts[4].Slower();
            Carts[5].Slower();
        }
        catch (UnityException e)
        {
            return;
        }
    }
    /// <summary>
    /// Shows the key list in a centred box half the screen wide and 1/1.6 of its height. Close
    /// hides the box by clearing InstructionsEnabled.
    /// </summary>
    public void ShowInstructions()
    {
        int width = Screen.width / 2;
        float height = Screen.height / 1.6f;
        string Instructions = null;
        Instructions =
        "Key Bindings: \n\n" +
        "Throttle Inc+: D\n Throttle Dec-: A\n Change Engine: W/S/ Up/Down Arrow Keys\n" +
        " Change Cars: C\n Cab View: 1 \n Cab View Left/Right: Left/Right Arrow\n Front View: 2\n Station View 3\n Toggle Lights: Alt\n Engine Info: I\n ";
        Instructions +=
        "Break On/Off: Space/Esc\n Horn: Control\n Bell: B\n Toggle Night/Day: N\n Main Menu: M";

        GUI.Box(new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height), Instructions);
        if (GUI.Button(new Rect((Screen.width / 2) - 55, (Screen.height / 2) + (height / 2) - 30, 110, 25), "Close"))
            InstructionsEnabled = false;
    }

    /// <summary>
    /// Desktop layout. It draws the engine name and speed at the top centre and Instructions and
    /// Menu buttons in the top corners, and Menu loads scene index 0.
    /// </summary>
    public void StandAloneGUI()
    {
        if (IsOppositeTrain)
            return;
        int width = (Screen.width - 20) / 6;
        int height = 50;

        // Mph holds SpeedCount times 4 and is shown as kph. A count of 10 gives 40 kph, or
        // (int)(40 × 0.621371) = 24 mph when Metric is off.
        int Mph = mSplineInterp.SpeedCount * 4;
        string Speed = " Speed: " + Mph + " kph";
        // Any interpolator state other than "Loop", such as "Stopped", is shown as zero, whatever
        // SpeedCount holds.
        if (mSplineInterp.mState != "Loop")
        {
            if (Metric)
                Speed = " Speed:0 kph";
            else
                Speed = " Speed:0 mph";
        }
        else
        {
            if (!Metric)
            {
                Mph = (int)(Mph * 0.621371f);
                Speed = " Speed:" + Mph + " mph";
            }
        }
        // EngineNames is indexed by SelectedEngine, so it needs an entry for each engine from 0 to
        // 23.
        GUI.TextArea(new Rect(Screen.width / 2 - 110, 0, 220, 20),
            EngineNames[SelectedEngine] + Speed);
        if (TrainInfoEnabled)
            TrainDescription();
        GUI.DrawTexture(new Rect(0, 5, height, height - 7), Engine, ScaleMode.ScaleToFit, true, 0);

        if (GUI.Button(new Rect(0, 0, width, height), "Instructions"))
            InstructionsEnabled = !InstructionsEnabled;

        if (InstructionsEnabled)
        {
            ShowInstructions();
        }
        GUI.DrawTexture(new Rect(Screen.width - width, 5, height, height - 7), Exit, ScaleMode.ScaleToFit, true, 0);
        if (GUI.Button(new Rect(Screen.width - width, 0, width, height), "Menu"))
            Application.LoadLevel(0);
    }

    /// <summary>
    /// Touch layout used by OnGUI, laid on a grid of sixths of the screen less 20 pixels. At
    /// 800×620 each cell is 130×100, the Faster, Slower and brake buttons start at y 100, 200 and
    /// 300, and the horn and bell buttons are 65 pixels wide at the right edge, at y 150 and 300.
    /// </summary>
    public void MobileGUI()
    {
        if (IsOppositeTrain)
            return;
        int width = (Screen.width - 20) / 6;
        int height = (Screen.height - 20) / 6;

        int Mph = mSplineInterp.SpeedCount * 4;
        string Speed = " Speed: " + Mph + " kph";
        if (mSplineInterp.mState != "Loop")
        {
            if (Metric)
                Speed = " Speed:0 kph";
            else
                Speed = " Speed:0 mph";
        }
        else
        {
            if (!Metric)
            {
                Mph = (int)(Mph * 0.621371f);
                Speed = " Speed:" + Mph + " mph";
            }
        }

        GUI.DrawTexture(new Rect(0, 10, 20, 20), About, ScaleMode.ScaleToFit, true, 0);
        // The top-left button shows the engine name and speed, and clicking it toggles the
        // description box.
        if (GUI.Button(new Rect(0, 0, 210, 40), EngineNames[SelectedEngine] + Speed))
            TrainInfoEnabled = !TrainInfoEnabled;

        if (TrainInfoEnabled)
            TrainDescription();

        //Faster
        GUI.DrawTexture(new Rect(0, height * 2 - (height / 2 + 20), 40, 40), Faster, ScaleMode.ScaleToFit, true, 0);
        // Speed changes wait until Carts[3] has spawned, so the cars are in place before any of
        // them is sped up.
        if (GUI.Button(new Rect(0, height, 110, height), "    Faster"))
            if (Carts[3].isSpawned())
                GoFaster();
         
        //Slower
        GUI.DrawTexture(new Rect(0, height * 3 - (height / 2 + 20), 40, 40), Slower, ScaleMode.ScaleToFit, true, 0);
        if (GUI.Button(new Rect(0, height * 2, 110, height), "    Slower"))
            if (Carts[3].isSpawned())
                GoSlower();


        GUI.DrawTexture(new Rect(0, height * 4 - (height / 2 + 20), 40, 40), Engine, ScaleMode.ScaleToFit, true, 0);
        // The label shows the brake state. While the train moves it reads "Brake Off" and clicking
        // starts StopTrain; while it stands it reads "Brake On" and clicking starts StartTrain.
        if (mSplineInterp.SpeedCount != 0)
        {
            if (GUI.Button(new Rect(0, height * 3, 110, height), "        Brake Off"))
                StartCoroutine(StopTrain());
        }
        else
        {
            if (GUI.Button(new Rect(0, height * 3, 110, height), "        Brake On"))
                StartCoroutine(StartTrain());
        }

        GUI.DrawTexture(new Rect(Screen.width - width / 2, height * 2 - height / 2, width / 2, height), Speaker, ScaleMode.ScaleToFit, true, 0);
        if (GUI.Button(new Rect(Screen.width - width / 2, height * 2 - height / 2, width / 2, height), ""))
            PlayHorn();

        GUI.DrawTexture(new Rect(Screen.width - width / 2, height * 3, width / 2, height), Bell, ScaleMode.ScaleToFit, true, 0);
        if (GUI.Button(new Rect(Screen.width - width / 2, height * 3, width / 2, height), ""))
            PlayBell();
        // In subway mode the bottom-left button cycles the views, and its label names the view now
        // shown.
        if (Subway)
        {
            // This runs on every GUI pass, so the main camera cannot stay on in subway mode.
            if (CameraMain != null)
                CameraMain.gameObject.SetActive(false);
            if (Application.loadedLevelName == "Subway")
            {

                // Subway-level cycle: cab view, then front camera, then station 1, then station 2,
                // then the cab view again. Each click hides the cabs first, so only the new view
                // is active.
                if (!StationCamera1.gameObject.activeInHierarchy &&
                     !StationCamera2.gameObject.activeInHierarchy && !FrontCamera.gameObject.activeInHierarchy)
                {
                    GUI.DrawTexture(new Rect(0, Screen.height - (height / 2 + 20), 40, 40), Engine, ScaleMode.ScaleToFit, true, 0);
                    if (GUI.Button(new Rect(0, Screen.height - height, width, height), "  Train Camera"))
                    {
                        HideCabs();
                        StationCamera2.gameObject.SetActive(false);
                        StationCamera1.gameObject.SetActive(false);
                        FrontCamera.gameObject.SetActive(true);
                    }
                }
                else if (FrontCamera.gameObject.activeInHierarchy)
                {
                    GUI.DrawTexture(new Rect(0, Screen.height - (height / 2 + 20), 40, 40), Engine, ScaleMode.ScaleToFit, true, 0);
                    if (GUI.Button(new Rect(0, Screen.height - height, width, height), "  Front Camera"))
                    {
                        HideCabs();
                        FrontCamera.gameObject.SetActive(false);
                        StationCamera1.gameObject.SetActive(true);
                        StationCamera2.gameObject.SetActive(false);
                    }
                }
                else if (StationCamera1.gameObject.activeInHierarchy)
                {
                    GUI.DrawTexture(new Rect(0, Screen.height - (height / 2 + 20), 40, 40), Engine, ScaleMode.ScaleToFit, true, 0);
                    if (GUI.Button(new Rect(0, Screen.height - height, width, height), "  Station 1 Camera"))
                    {
                        HideCabs();
                        StationCamera1.gameObject.SetActive(false);
                        FrontCamera.gameObject.SetActive(false);
                        StationCamera2.gameObject.SetActive(true);
                    }
                }
                else if (StationCamera2.gameObject.activeInHierarchy)
                {
                    GUI.DrawTexture(new Rect(0, Screen.height - (height / 2 + 20), 40, 40), Engine, ScaleMode.ScaleToFit, true, 0);
                    if (GUI.Button(new Rect(0, Screen.height - height, width, height), "  Station 2 Camera"))
                    {
                        HideCabs();
                        StationCamera1.gameObject.SetActive(false);
                        StationCamera2.gameObject.SetActive(false);
                        FrontCamera.gameObject.SetActive(false);
                        ToggleInsiteCabView(true);
                    }
                }

            }
            else
            {
                // City tunnel cycle, which leaves out the second station camera: cab view, then
                // front camera, then station 1, then the cab view again.
                if (!FrontCamera.gameObject.activeInHierarchy && !StationCamera1.gameObject.activeInHierarchy)
                {
                    GUI.DrawTexture(new Rect(0, Screen.height - (height / 2 + 20), 40, 40), Engine, ScaleMode.ScaleToFit, true, 0);
                    if (GUI.Button(new Rect(0, Screen.height - height, width, height), "  Train Camera"))
                    {
                        HideCabs();
                        StationCamera1.gameObject.SetActive(false);
                        FrontCamera.gameObject.SetActive(true);
                    }
                }
                else if (FrontCamera.gameObject.activeInHierarchy)
                {
                    GUI.DrawTexture(new Rect(0, Screen.height - (height / 2 + 20), 40, 40), Engine, ScaleMode.ScaleToFit, true, 0);
                    if (GUI.Button(new Rect(0, Screen.height - height, width, height), "  Front Camera"))
                    {
                        HideCabs();
                        FrontCamera.gameObject.SetActive(false);
                        StationCamera1.gameObject.SetActive(true);
                    }
                }
                else if (StationCamera1.gameObject.activeInHierarchy)
                {
                    GUI.DrawTexture(new Rect(0, Screen.height - (height / 2 + 20), 40, 40), Engine, ScaleMode.ScaleToFit, true, 0);
                    if (GUI.Button(new Rect(0, Screen.height - height, width, height), "  Station Camera"))
                    {
                        HideCabs();
                        FrontCamera.gameObject.SetActive(false);
                        StationCamera1.gameObject.SetActive(false);
                        ToggleInsiteCabView(true);
                    }

                }
            }
            GUI.DrawTexture(new Rect(width, Screen.height - (height / 2 + 20), 40, 40), Engine, ScaleMode.ScaleToFit, true, 0);
            // In the Subway level only the three subway engines are cycled. Elsewhere any engine
            // can come next, and the view then moves into its cab.
            if (GUI.Button(new Rect(width, Screen.height - height, width, height), "Engine"))
            {
                HideCabs();
                StationCamera1.gameObject.SetActive(false);
                StationCamera2.gameObject.SetActive(false);
                FrontCamera.gameObject.SetActive(false);
                if (Application.loadedLevelName == "Subway")
                    ChangeEnginesSubway();
                else
                {
                    ChangeEngines();
                    ToggleInsiteCabView(true);
                }
            }


        }
        else
        {
            // Outside subway mode the bottom row offers Engine, Cars and a view toggle. The
            // toggle's label depends on whether the main camera is active.
            GUI.DrawTexture(new Rect(width, Screen.height - (height / 2 + 20), 40, 40), Engine, ScaleMode.ScaleToFit, true, 0);
            if (GUI.Button(new Rect(width, Screen.height - height, width, height), "Engine"))
                ChangeEngines();

            GUI.DrawTexture(new Rect(width * 2, Screen.height - (height / 2 + 20), 40, 40), Engine, ScaleMode.ScaleToFit, true, 0);
            if (GUI.Button(new Rect(width * 2, Screen.height - height, width, height), "Cars"))
                ChangeCars();

            if (CameraMain.gameObject.activeInHierarchy)
            {
                GUI.DrawTexture(new Rect(0, Screen.height - (height / 2 + 20), 40, 40), Engine, ScaleMode.ScaleToFit, true, 0);
                if (GUI.Button(new Rect(0, Screen.height - height, width, height), "Inside"))
                    ToggleInsiteCabView(true);
            }
            else
            {
                GUI.DrawTexture(new Rect(0, Screen.height - (height / 2 + 20), 40, 40), Engine, ScaleMode.ScaleToFit, true, 0);
                if (GUI.Button(new Rect(0, Screen.height - height, width, height), "Outside"))
                    ToggleInsiteCabView(false);
            }

        }

        GUI.DrawTexture(new Rect(Screen.width - width, Screen.height - (height / 2 + 20), 40, 40), Exit, ScaleMode.ScaleToFit, true, 0);
        // Loads scene index 0.
        if (GUI.Button(new Rect(Screen.width - width, Screen.height - height, width, height), "Menu"))
            Application.LoadLevel(0);
    }

    /// <summary>
    /// Cycles the subway engines 13 → 19 → 20 → 13 and opens the new cab. Each value set here is
    /// one below the engine wanted, because ChangeEngines adds one: 18 becomes 19, 19 becomes 20
    /// and 12 becomes 13. The cab turned on matches that engine in ToggleInsiteCabView. For any
    /// other SelectedEngine the cabs are only hidden.
    /// </summary>
    public void ChangeEnginesSubway()
    {
        HideCabs();
        if (SelectedEngine == 13)
        {
            SelectedEngine = 18;
            ChangeEngines();
            Camera1973TubeStock.gameObject.SetActive(true);
            Cab1973TubeStock.gameObject.SetActive(true);
        }
        else if (SelectedEngine == 19)
        {
            SelectedEngine = 19;
            ChangeEngines();
            CameraPathPA5.gameObject.SetActive(true);
            CabPathPA5.gameObject.SetActive(true);
        }
        else if (SelectedEngine == 20)
        {
            SelectedEngine = 12;
            ChangeEngines();
            CameraR142.gameObject.SetActive(true);
            CabR142.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Switches both station cameras off, then either returns to the outside view or turns the main
    /// camera off and enables the camera for SelectedEngine, and for most engines the cab model
    /// too. Every value from 0 to 23 has a branch.
    /// </summary>
    public void ToggleInsiteCabView(bool inside)
    {
        if (StationCamera2 != null)
            StationCamera2.gameObject.SetActive(false);

        if (StationCamera1 != null)
            StationCamera1.gameObject.SetActive(false);

        if (!inside)
        {
            HideCabs();
            if (!Subway)
                CameraMain.gameObject.SetActive(true);
        }
        else
        {
            CameraMain.gameObject.SetActive(false);
            if (SelectedEngine == 7)
                CameraTEP70.gameObject.SetActive(true);
            else if (SelectedEngine == 14)
                CameraTE7.gameObject.SetActive(true);
            else if (SelectedEngine == 1)
                CameraC36.gameObject.SetActive(true);
            else if (SelectedEngine == 10)
            {
                CameraDash9.gameObject.SetActive(true);
                CabDash9.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 17)
                CameraHudsonNY.gameObject.SetActive(true);
            else if (SelectedEngine == 6)
            {
                CabHudson.gameObject.SetActive(true);
                CameraHudson.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 8)
                CameraEP1.gameObject.SetActive(true);
            else if (SelectedEngine == 9)
            {
                CabSD70.gameObject.SetActive(true);
                CameraSD70.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 15)
            {
                CabGP30.gameObject.SetActive(true);
                CameraGP30.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 0)
            {
                CameraF9.gameObject.SetActive(true);
                CabF9.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 16)
            {
                CameraP42.gameObject.SetActive(true);
                CabP42.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 11)
            {
                CameraGP38.gameObject.SetActive(true);
                CabGP38.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 13)
            {
                CameraR142.gameObject.SetActive(true);
                CabR142.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 5)
            {
                CameraSD40.gameObject.SetActive(true);
                CabSD40.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 2)
            {
                CameraSteam480.gameObject.SetActive(true);
                CabSteam480.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 12)
            {
                CameraFlyingScotsman.gameObject.SetActive(true);
                CabFlyingScotsman.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 18)
            {
                Camera390.gameObject.SetActive(true);
                Cab390.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 19)
            {
                Camera1973TubeStock.gameObject.SetActive(true);
                Cab1973TubeStock.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 20)
            {
                CameraPathPA5.gameObject.SetActive(true);
                CabPathPA5.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 4)
            {
                CameraTGM3.gameObject.SetActive(true);
                CabTGM3.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 3)
            {
                CameraCHS4.gameObject.SetActive(true);
                CabCHS4.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 21)
            {
                CameraALCORSC3.gameObject.SetActive(true);
                CabALCORSC3.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 22)
            {
                CameraSD7.gameObject.SetActive(true);
                CabSD7.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 23)
            {
                CameraES44DC.gameObject.SetActive(true);
                CabES44DC.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Only the touch layout is drawn.
    /// </summary>
    public void OnGUI()
    {
        MobileGUI();
    }

    /// <summary>
    /// Brakes by stepping SpeedCount toward zero every 0.4 seconds, after saving it in StopSpeed so
    /// that StartTrain can return to it. The brake sound's volume scale is twice the size of the
    /// speed, so a count of 6 or of −6 plays it at 12.
    /// </summary>
    public IEnumerator StopTrain()
    {
        // Exits when a brake change is already running or when Carts[3] has not spawned yet.
        if (BreakesAdjusted)
            yield break;
        if (!Carts[3].isSpawned())
            yield break;
        StopSpeed = mSplineInterp.SpeedCount;
        BreakesAdjusted = true;
        if (StopSpeed > 0)
            audio.PlayOneShot(SubwayBreak, StopSpeed * 2);
        else
            audio.PlayOneShot(SubwayBreak, (float)-StopSpeed*2);
        // A positive count is lowered with GoSlower. A negative count, where the train runs
        // backward, is raised with GoFaster until it reaches or passes zero.
        if (mSplineInterp.SpeedCount > 0)
        {
            while (mSplineInterp.SpeedCount > 0)
            {
                GoSlower();
                yield return new WaitForSeconds(.4f);
            }
        }
        else if (mSplineInterp.SpeedCount < 0)
        {
            while (mSplineInterp.SpeedCount < 0)
            {
                GoFaster();
                yield return new WaitForSeconds(.4f);
            }
        }
        BreakesAdjusted = false;
    }

    /// <summary>
    /// Accelerates back to StopSpeed in 0.4-second steps, in whichever direction the saved speed
    /// had. With StopSpeed 0 neither loop runs.
    /// </summary>
    public IEnumerator StartTrain()
    {
        if (BreakesAdjusted)
            yield break;
        BreakesAdjusted = true;
        if (StopSpeed > 0)
        {
            while (mSplineInterp.SpeedCount < StopSpeed)
            {
                GoFaster();
                yield return new WaitForSeconds(.4f);
            }
        }
        else if (StopSpeed < 0)
        {
            while (mSplineInterp.SpeedCount > StopSpeed)
            {
                GoSlower();
                yield return new WaitForSeconds(.4f);
            }
        }
        BreakesAdjusted = false;
    }

    /// <summary>
    /// Toggles between the front camera and the main camera after hiding the cabs. In subway mode a
    /// front camera that is already on stays on, because the main camera is kept off there.
    /// </summary>
    public void FrontCameraView()
    {
        HideCabs();
        ToggleInsiteCabView(false);
        if (StationCamera2 != null)
            StationCamera2.gameObject.SetActive(false);
        if (StationCamera1 != null)
            StationCamera1.gameObject.SetActive(false);
        if (Subway && FrontCamera.gameObject.activeInHierarchy)
            return;
        if (FrontCamera.gameObject.activeInHierarchy)
        {
            if (CameraMain != null)
                CameraMain.gameObject.SetActive(true);
            FrontCamera.gameObject.SetActive(false);
        }
        else
        {
            if (CameraMain != null)
                CameraMain.gameObject.SetActive(false);
            FrontCamera.gameObject.SetActive(true);
        }
    }

    public void Update()
    {
        // An opposite train only copies the player's engine. Setting one below the target lets
        // ChangeEngines' increment land on it: a player on engine 10 makes this train set 9 and
        // show 10. It then returns, so it reads no keys and no tunnel markers.
        if (IsOppositeTrain)
        {//Special case for the opposite train
            if (OppositeEngine.SelectedEngine != SelectedEngine)
            {
                SelectedEngine = OppositeEngine.SelectedEngine - 1;
                ChangeEngines();
            }
            return;
        }
        // In the City level each marker switches subway mode once per pass. The Subway flag stops
        // the 10-unit check from firing again on the following frames.
        if (Application.loadedLevelName == "City")
        {
            float distance4 = Vector3.Distance(transform.position, SubwayStart.position);
            float distance5 = Vector3.Distance(transform.position, SubwayExit.position);
            if (distance4 <= 10 && !Subway)
            {
                Subway = true;
                mSplineInterp.SetSubway(true);
                ToggleInsiteCabView(true);

            }
            if (distance5 <= 10 && Subway)
            {
                Subway = false;
                mSplineInterp.SetSubway(false);
                ToggleInsiteCabView(false);
            }

        }
        // Only one key is handled per frame, in the order of this else chain.
        if (Input.GetKeyDown("space"))
        {
            if (mSplineInterp.SpeedCount != 0)
                StartCoroutine(StopTrain());
            else
                StartCoroutine(StartTrain());
        }
        else if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (mSplineInterp.SpeedCount != 0)
                StartCoroutine(StopTrain());
            else
                StartCoroutine(StartTrain());
        }
        else if (Input.GetKeyDown("1"))
        {
            // Key 1 switches the front and station views off, then toggles between outside and
            // cab. In subway mode it always chooses the cab.
            if (StationCamera2 != null)
                StationCamera2.gameObject.SetActive(false);
            if (StationCamera1 != null)
                StationCamera1.gameObject.SetActive(false);
            FrontCamera.gameObject.SetActive(false);
            if (CameraMain.gameObject.activeInHierarchy)
                ToggleInsiteCabView(true);
            else if (Subway)
                ToggleInsiteCabView(true);
            else
                ToggleInsiteCabView(false);
        }
        else if (Input.GetKeyDown("2"))
        {
            FrontCameraView(); 
        }
        else if (Input.GetKeyDown(KeyCode.M))
            Application.LoadLevel(0);
        else if (Input.GetKeyDown("3"))
        {
            // Key 3 needs both station cameras and alternates between them, starting with station
            // 1.
            if (StationCamera2 != null && StationCamera1 != null)
            {
                HideCabs();
                if (CameraMain != null)
                    CameraMain.gameObject.SetActive(false);
                FrontCamera.gameObject.SetActive(false);
                if (StationCamera1.gameObject.activeInHierarchy)
                {
                    StationCamera2.gameObject.SetActive(true);
                    StationCamera1.gameObject.SetActive(false);
                }
                else
                {
                    StationCamera1.gameObject.SetActive(true);
                    StationCamera2.gameObject.SetActive(false);
                }
            }
        }
        else if (Input.GetKeyDown(KeyCode.I))
            TrainInfoEnabled = !TrainInfoEnabled;
        else if (Input.GetKeyDown(KeyCode.LeftControl))
            PlayHorn();
        else if (Input.GetKeyDown(KeyCode.RightControl))
            PlayHorn();
        else if (Input.GetKeyDown("a"))
        {
            // The speed keys wait for Carts[3] to spawn, as the touch buttons do.
            if (Carts[3].isSpawned())
                GoSlower();
        }
        else if (Input.GetKeyDown("d"))
        {
            if (Carts[3].isSpawned())
                GoFaster();
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow))
            if (Application.loadedLevelName == "Subway")
                ChangeEnginesSubway();
            else
                ChangeEngines();
        else if (Input.GetKeyDown("w"))
            if (Application.loadedLevelName == "Subway")
                ChangeEnginesSubway();
            else
                ChangeEngines();
        else if (Input.GetKeyDown("s"))
            if (Application.loadedLevelName == "Subway")
                ChangeEnginesSubway();
            else
                ChangeEngines();
        else if (Input.GetKeyDown(KeyCode.DownArrow))
            if (Application.loadedLevelName == "Subway")
                ChangeEnginesSubway();
            else
                ChangeEngines();
        else if (Input.GetKeyDown("b"))
            PlayBell();
        else if (Input.GetKeyDown("c"))
            ChangeCars();
        // Runs on every frame for the player's train, after the key handling.
        AdjustAnimationSpeed();
    }

    public void PlayBell()
    {
        // Plays at volume scale 10 on the engine's AudioSource, the same scale as the horn.
        audio.PlayOneShot(BellSound, 10);
    }

    /// <summary>
    /// Moves to the next of the fifteen car sets, wrapping from 14 to 0. It switches every car of
    /// every set off and then the six cars of the chosen set on. The order is: 0 blue coaches, 1
    /// freight, 2 Subways, 3 red, 4 green, 5 Amtrak, 6 yellow, 7 Pendolino, 8 1973 tube stock, 9
    /// Union Pacific, 10 CP Rail, 11 PathPA5, 12 BNSF, 13 auto racks, 14 tree racks.
    /// </summary>
    public void ChangeCars()
    {
        CarIndex++;
        if (CarIndex > 14)
            CarIndex = 0;
        FreightCars[0].gameObject.SetActive(false);
        FreightCars[1].gameObject.SetActive(false);
        FreightCars[2].gameObject.SetActive(false);
        FreightCars[3].gameObject.SetActive(false);
        FreightCars[4].gameObject.SetActive(false);
        FreightCars[5].gameObject.SetActive(false);

        RussianCoachesBlue[0].gameObject.SetActive(false);
        RussianCoachesBlue[1].gameObject.SetActive(false);
        RussianCoachesBlue[2].gameObject.SetActive(false);
        RussianCoachesBlue[3].gameObject.SetActive(false);
        RussianCoachesBlue[4].gameObject.SetActive(false);
        RussianCoachesBlue[5].gameObject.SetActive(false);

        RussianCoachesGreen[0].gameObject.SetActive(false);
        RussianCoachesGreen[1].gameObject.SetActive(false);
        RussianCoachesGreen[2].gameObject.SetActive(false);
        RussianCoachesGreen[3].gameObject.SetActive(false);
        RussianCoachesGreen[4].gameObject.SetActive(false);
        RussianCoachesGreen[5].gameObject.SetActive(false);

        RussianCoachesYellow[0].gameObject.SetActive(false);
        RussianCoachesYellow[1].gameObject.SetActive(false);
        RussianCoachesYellow[2].gameObject.SetActive(false);
        RussianCoachesYellow[3].gameObject.SetActive(false);
        RussianCoachesYellow[4].gameObject.SetActive(false);
        RussianCoachesYellow[5].gameObject.SetActive(false);

        RussianCoachesRed[0].gameObject.SetActive(false);
        RussianCoachesRed[1].gameObject.SetActive(false);
        RussianCoachesRed[2].gameObject.SetActive(false);
        RussianCoachesRed[3].gameObject.SetActive(false);
        RussianCoachesRed[4].gameObject.SetActive(false);
        RussianCoachesRed[5].gameObject.SetActive(false);

        AmtrakCoaches[0].gameObject.SetActive(false);
        AmtrakCoaches[1].gameObject.SetActive(false);
        AmtrakCoaches[2].gameObject.SetActive(false);
        AmtrakCoaches[3].gameObject.SetActive(false);
        AmtrakCoaches[4].gameObject.SetActive(false);
        AmtrakCoaches[5].gameObject.SetActive(false);

        Subways[0].gameObject.SetActive(false);
        Subways[1].gameObject.SetActive(false);
        Subways[2].gameObject.SetActive(false);
        Subways[3].gameObject.SetActive(false);
        Subways[4].gameObject.SetActive(false);
        Subways[5].gameObject.SetActive(false);

        TubeStock1973[0].gameObject.SetActive(false);
        TubeStock1973[1].gameObject.SetActive(false);
        TubeStock1973[2].gameObject.SetActive(false);
        TubeStock1973[3].gameObject.SetActive(false);
        TubeStock1973[4].gameObject.SetActive(false);
        TubeStock1973[5].gameObject.SetActive(false);

        PendolinoCoaches[0].gameObject.SetActive(false);
        PendolinoCoaches[1].gameObject.SetActive(false);
        PendolinoCoaches[2].gameObject.SetActive(false);
        PendolinoCoaches[3].gameObject.SetActive(false);
        PendolinoCoaches[4].gameObject.SetActive(false);
        PendolinoCoaches[5].gameObject.SetActive(false);

        UnionPacificBoxCars[0].gameObject.SetActive(false);
        UnionPacificBoxCars[1].gameObject.SetActive(false);
        UnionPacificBoxCars[2].gameObject.SetActive(false);
        UnionPacificBoxCars[3].gameObject.SetActive(false);
        UnionPacificBoxCars[4].gameObject.SetActive(false);
        UnionPacificBoxCars[5].gameObject.SetActive(false);

        CPRailBoxCars[0].gameObject.SetActive(false);
        CPRailBoxCars[1].gameObject.SetActive(false);
        CPRailBoxCars[2].gameObject.SetActive(false);
        CPRailBoxCars[3].gameObject.SetActive(false);
        CPRailBoxCars[4].gameObject.SetActive(false);
        CPRailBoxCars[5].gameObject.SetActive(false);

        PathPA5[0].gameObject.SetActive(false);
        PathPA5[1].gameObject.SetActive(false);
        PathPA5[2].gameObject.SetActive(false);
        PathPA5[3].gameObject.SetActive(false);
        PathPA5[4].gameObject.SetActive(false);
        PathPA5[5].gameObject.SetActive(false);

        FreightCarsBNSF[0].gameObject.SetActive(false);
        FreightCarsBNSF[1].gameObject.SetActive(false);
        FreightCarsBNSF[2].gameObject.SetActive(false);
        FreightCarsBNSF[3].gameObject.SetActive(false);
        FreightCarsBNSF[4].gameObject.SetActive(false);
        FreightCarsBNSF[5].gameObject.SetActive(false);

        AutoRackCars[0].gameObject.SetActive(false);
        AutoRackCars[1].gameObject.SetActive(false);
        AutoRackCars[2].gameObject.SetActive(false);
        AutoRackCars[3].gameObject.SetActive(false);
        AutoRackCars[4].gameObject.SetActive(false);
        AutoRackCars[5].gameObject.SetActive(false);

        TreeRackCars[0].gameObject.SetActive(false);
        TreeRackCars[1].gameObject.SetActive(false);
        TreeRackCars[2].gameObject.SetActive(false);
        TreeRackCars[3].gameObject.SetActive(false);
        TreeRackCars[4].gameObject.SetActive(false);
        TreeRackCars[5].gameObject.SetActive(false);

        if (CarIndex == 0)
        {
            RussianCoachesBlue[0].gameObject.SetActive(true);
            RussianCoachesBlue[1].gameObject.SetActive(true);
            RussianCoachesBlue[2].gameObject.SetActive(true);
            RussianCoachesBlue[3].gameObject.SetActive(true);
            RussianCoachesBlue[4].gameObject.SetActive(true);
            // With LowMemory set, the sixth car of sets 0, 3, 4, 5 and 6 stays off.
            if (!LowMemory)
                RussianCoachesBlue[5].gameObject.SetActive(true);
        }
        else if (CarIndex == 1)
        {
            FreightCars[0].gameObject.SetActive(true);
            FreightCars[1].gameObject.SetActive(true);
            FreightCars[2].gameObject.SetActive(true);
            FreightCars[3].gameObject.SetActive(true);
            FreightCars[4].gameObject.SetActive(true);
            FreightCars[5].gameObject.SetActive(true);
        }
        else if (CarIndex == 2)
        {
            Subways[0].gameObject.SetActive(true);
            Subways[1].gameObject.SetActive(true);
            Subways[2].gameObject.SetActive(true);
            Subways[3].gameObject.SetActive(true);
            Subways[4].gameObject.SetActive(true);
            Subways[5].gameObject.SetActive(true);
        }
        else if (CarIndex == 3)
        {
            RussianCoachesRed[0].gameObject.SetActive(true);
            RussianCoachesRed[1].gameObject.SetActive(true);
            RussianCoachesRed[2].gameObject.SetActive(true);
            RussianCoachesRed[3].gameObject.SetActive(true);
            RussianCoachesRed[4].gameObject.SetActive(true);
            if (!LowMemory)
                RussianCoachesRed[5].gameObject.SetActive(true);
        }
        else if (CarIndex == 4)
        {
            RussianCoachesGreen[0].gameObject.SetActive(true);
            RussianCoachesGreen[1].gameObject.SetActive(true);
            RussianCoachesGreen[2].gameObject.SetActive(true);
            RussianCoachesGreen[3].gameObject.SetActive(true);
            RussianCoachesGreen[4].gameObject.SetActive(true);
            if (!LowMemory)
                RussianCoachesGreen[5].gameObject.SetActive(true);
        }
        else if (CarIndex == 5)
        {
            AmtrakCoaches[0].gameObject.SetActive(true);
            AmtrakCoaches[1].gameObject.SetActive(true);
            AmtrakCoaches[2].gameObject.SetActive(true);
            AmtrakCoaches[3].gameObject.SetActive(true);
            AmtrakCoaches[4].gameObject.SetActive(true);
            if (!LowMemory)
                AmtrakCoaches[5].gameObject.SetActive(true);
        }
        else if (CarIndex == 6)
        {
            RussianCoachesYellow[0].gameObject.SetActive(true);
            RussianCoachesYellow[1].gameObject.SetActive(true);
            RussianCoachesYellow[2].gameObject.SetActive(true);
            RussianCoachesYellow[3].gameObject.SetActive(true);
            RussianCoachesYellow[4].gameObject.SetActive(true);
            if (!LowMemory)
                RussianCoachesYellow[5].gameObject.SetActive(true);
        }
        else if (CarIndex == 7)
        {
            PendolinoCoaches[0].gameObject.SetActive(true);
            PendolinoCoaches[1].gameObject.SetActive(true);
            PendolinoCoaches[2].gameObject.SetActive(true);
            PendolinoCoaches[3].gameObject.SetActive(true);
            PendolinoCoaches[4].gameObject.SetActive(true);
            PendolinoCoaches[5].gameObject.SetActive(true);
        }
        else if (CarIndex == 8)
        {
            TubeStock1973[0].gameObject.SetActive(true);
            TubeStock1973[1].gameObject.SetActive(true);
            TubeStock1973[2].gameObject.SetActive(true);
            TubeStock1973[3].gameObject.SetActive(true);
            TubeStock1973[4].gameObject.SetActive(true);
            TubeStock1973[5].gameObject.SetActive(true);
        }
        else if (CarIndex == 9)
        {
            UnionPacificBoxCars[0].gameObject.SetActive(true);
            UnionPacificBoxCars[1].gameObject.SetActive(true);
            UnionPacificBoxCars[2].gameObject.SetActive(true);
            UnionPacificBoxCars[3].gameObject.SetActive(true);
            UnionPacificBoxCars[4].gameObject.SetActive(true);
            UnionPacificBoxCars[5].gameObject.SetActive(true);
        }
        else if (CarIndex == 10)
        {
            CPRailBoxCars[0].gameObject.SetActive(true);
            CPRailBoxCars[1].gameObject.SetActive(true);
            CPRailBoxCars[2].gameObject.SetActive(true);
            CPRailBoxCars[3].gameObject.SetActive(true);
            CPRailBoxCars[4].gameObject.SetActive(true);
            CPRailBoxCars[5].gameObject.SetActive(true);
        }
        else if (CarIndex == 11)
        {
            PathPA5[0].gameObject.SetActive(true);
            PathPA5[1].gameObject.SetActive(true);
            PathPA5[2].gameObject.SetActive(true);
            PathPA5[3].gameObject.SetActive(true);
            PathPA5[4].gameObject.SetActive(true);
            PathPA5[5].gameObject.SetActive(true);
        }
        else if (CarIndex == 12)
        {
            FreightCarsBNSF[0].gameObject.SetActive(true);
            FreightCarsBNSF[1].gameObject.SetActive(true);
            FreightCarsBNSF[2].gameObject.SetActive(true);
            FreightCarsBNSF[3].gameObject.SetActive(true);
            FreightCarsBNSF[4].gameObject.SetActive(true);
            FreightCarsBNSF[5].gameObject.SetActive(true);
        }
        else if (CarIndex == 13)
        {
            AutoRackCars[0].gameObject.SetActive(true);
            AutoRackCars[1].gameObject.SetActive(true);
            AutoRackCars[2].gameObject.SetActive(true);
            AutoRackCars[3].gameObject.SetActive(true);
            AutoRackCars[4].gameObject.SetActive(true);
            AutoRackCars[5].gameObject.SetActive(true);
        }
        else if (CarIndex == 14)
        {
            TreeRackCars[0].gameObject.SetActive(true);
            TreeRackCars[1].gameObject.SetActive(true);
            TreeRackCars[2].gameObject.SetActive(true);
            TreeRackCars[3].gameObject.SetActive(true);
            TreeRackCars[4].gameObject.SetActive(true);
            TreeRackCars[5].gameObject.SetActive(true);
        }
        // Releases assets that the hidden sets no longer use.
        Cleanup();
    }

    /// <summary>
    /// Sets a 600-unit far clip plane on the front camera, the station cameras and every cab
    /// camera. The opposite train returns without changing anything.
    /// </summary>
    public void IncreaseViewDistance()
    {
        if (IsOppositeTrain)
            return;
        FrontCamera.farClipPlane = 600;
        if (StationCamera1 != null)
            StationCamera1.farClipPlane = 600;
        if (StationCamera2 != null)
            StationCamera2.farClipPlane = 600;
        CameraTEP70.farClipPlane = 600;
        CameraTE7.farClipPlane = 600;
        CameraC36.farClipPlane = 600;
        CameraHudsonNY.farClipPlane = 600;
        CameraEP1.farClipPlane = 600;
        CameraDash9.farClipPlane = 600;
        CameraTEP70.farClipPlane = 600;
        CameraTE7.farClipPlane = 600;
        CameraC36.farClipPlane = 600;
        CameraDash9.farClipPlane = 600;
        CameraHudsonNY.farClipPlane = 600;
        CameraHudson.farClipPlane = 600;
        CameraEP1.farClipPlane = 600;
        CameraSD70.farClipPlane = 600;
        CameraGP30.farClipPlane = 600;
        CameraF9.farClipPlane = 600;
        CameraP42.farClipPlane = 600;
        CameraGP38.farClipPlane = 600;
        CameraR142.farClipPlane = 600;
        CameraSD40.farClipPlane = 600;
        CameraSteam480.farClipPlane = 600;
        CameraFlyingScotsman.farClipPlane = 600;
        Camera390.farClipPlane = 600;
        Camera1973TubeStock.farClipPlane = 600;
        CameraPathPA5.farClipPlane = 600;
        CameraTGM3.farClipPlane = 600;
        CameraCHS4.farClipPlane = 600;
        CameraALCORSC3.farClipPlane = 600;
        CameraSD7.farClipPlane = 600;
        CameraES44DC.farClipPlane = 600;
    }

    /// <summary>
    /// Switches every cab view off and, outside subway mode, turns the main camera back on. The
    /// cameras named here are turned off directly. The rest are found under CabTextures, where
    /// every active descendant goes off, and under AllCabs, where only the leaves go off. A Unity
    /// exception is logged and ends the pass.
    /// </summary>
    public void HideCabs()
    {
        try
        {
            CameraTEP70.gameObject.SetActive(false);
            CameraTE7.gameObject.SetActive(false);
            CameraC36.gameObject.SetActive(false);
            CameraHudsonNY.gameObject.SetActive(false);
            CameraEP1.gameObject.SetActive(false);
            CameraDash9.gameObject.SetActive(false);
            CabDash9.gameObject.SetActive(false);
            if (!Subway)
                CameraMain.gameObject.SetActive(true);
            // GetComponentsInChildren returns only active objects here, so objects that are
            // already hidden are skipped.
            Component[] trans = CabTextures.GetComponentsInChildren(typeof(Transform));
            foreach (Transform t in trans)
            {
                if (t != CabTextures.transform)
                    t.gameObject.SetActive(false);
            }
            trans = AllCabs.GetComponentsInChildren(typeof(Transform));
            foreach (Transform t in trans)
            {
                if (t != AllCabs.transform && t.childCount==0)
                    t.gameObject.SetActive(false);
            }
        }
        catch (UnityException e)
        {
            Debug.Log(e);
        }
    }

    /// <summary>
    /// Unloads unused assets and forces a garbage collection. It is called after each car change
    /// and each engine change.
    /// </summary>
    public void Cleanup()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// Shows the next engine. Everything tied to an engine is switched off, SelectedEngine
    /// advances, and then the tender, car set, sound and model follow the new index.
    /// </summary>
    public void ChangeEngines()
    {
        Engines[0].gameObject.SetActive(false);
        Engines[1].gameObject.SetActive(false);
        Engines[2].gameObject.SetActive(false);
        Engines[3].gameObject.SetActive(false);
        Engines[4].gameObject.SetActive(false);
        Engines[5].gameObject.SetActive(false);
        Engines[6].gameObject.SetActive(false);
        Engines[7].gameObject.SetActive(false);
        Engines[8].gameObject.SetActive(false);
        Engines[9].gameObject.SetActive(false);
        Engines[10].gameObject.SetActive(false);
        Engines[11].gameObject.SetActive(false);
        Engines[12].gameObject.SetActive(false);
        Engines[13].gameObject.SetActive(false);
        Engines[14].gameObject.SetActive(false);
        Engines[15].gameObject.SetActive(false);
        Engines[16].gameObject.SetActive(false);
        Engines[17].gameObject.SetActive(false);
        Engines[18].gameObject.SetActive(false);
        Engines[19].gameObject.SetActive(false);
        Engines[20].gameObject.SetActive(false);
        Engines[21].gameObject.SetActive(false);
        Engines[22].gameObject.SetActive(false);
        Engines[23].gameObject.SetActive(false);
        
        // In the Subway level's subway mode the cabs are left as they are, so the current cab
        // stays visible. Everywhere else they are hidden.
        if (!Subway || Application.loadedLevelName == "City")
            HideCabs();
        if (StationCamera2 != null)
            StationCamera2.gameObject.SetActive(false);
        if (StationCamera1 != null)
            StationCamera1.gameObject.SetActive(false);
        FrontCamera.gameObject.SetActive(false);
        Tender.gameObject.SetActive(false);
        TenderGreen.gameObject.SetActive(false);
        // Advances with two kinds of skip. Outside the City, AirportRun and Subway levels, engines
        // 13 and 19 are stepped over (13 → 14, 19 → 20). Past 23 the index wraps to 0 and is then
        // moved to 1, so a wrap lands on engine 1.
        SelectedEngine++;
        if (SelectedEngine == 13 || SelectedEngine == 19)
            if (Application.loadedLevelName != "City" && Application.loadedLevelName != "AirportRun"
                && Application.loadedLevelName != "Subway")
                SelectedEngine++;
        if (SelectedEngine > 23)
            SelectedEngine = 0;
        if (SelectedEngine == 0)
            SelectedEngine++;
        // Engines 2, 6 and 17 pull Tender, and engine 12 pulls TenderGreen.
        if (SelectedEngine == 17 || SelectedEngine == 2 || SelectedEngine == 6)
            Tender.gameObject.SetActive(true);
        else if (SelectedEngine == 12)
            TenderGreen.gameObject.SetActive(true);
        // CarIndex is set one below the car set wanted, because ChangeCars increments it first.
        // Engine 13 gets 1, which ChangeCars turns into set 2, the Subways cars; any other engine
        // arriving with 1 moves to 2 and shows set 3. For example, engine 9 sets 8 and shows set
        // 9, engine 17 sets 14 and wraps to set 0, and engines 6 and 8 keep the previous index and
        // step it by one.
        if (SelectedEngine == 13)
            CarIndex = 1;
        else if (CarIndex == 1)
            CarIndex++;
        if (SelectedEngine == 16)
            CarIndex = 4;
        else if (SelectedEngine == 15)
            CarIndex = 9;
        else if (SelectedEngine == 9)
            CarIndex = 8;
        else if (SelectedEngine == 10)
            CarIndex = 0;
        else if (SelectedEngine == 0)
            CarIndex = 3;
        else if (SelectedEngine == 17)
            CarIndex = 14;
        else if (SelectedEngine == 11)
            CarIndex = 9;
        else if (SelectedEngine == 14)
            CarIndex = 14;
        else if (SelectedEngine == 4)
            CarIndex = 0;
        else if (SelectedEngine == 2)
            CarIndex = 13;
        else if (SelectedEngine == 1)
            CarIndex = 0;
        else if (SelectedEngine == 3)
            CarIndex = 2;
        else if (SelectedEngine == 7)
            CarIndex = 2;
        else if (SelectedEngine == 5)
            CarIndex = 11;
        else if (SelectedEngine == 12)
            CarIndex = 3;
        else if (SelectedEngine == 18)
            CarIndex = 6;
        else if (SelectedEngine == 19)
            CarIndex = 7;
        else if (SelectedEngine == 20)
            CarIndex = 10;
        else if (SelectedEngine == 21)
            CarIndex = 12;
        else if (SelectedEngine == 22)
            CarIndex = 11;
        else if (SelectedEngine == 23)
            CarIndex = 11;
        ChangeCars();
        // EngineChanged makes PlayEngineSound bypass its same-clip checks, so a clip for the new
        // engine is chosen.
        EngineChanged = true;
        PlayEngineSound();
        // The selected engine model is turned on only after its cars and sound have been set.
        Engines[SelectedEngine].gameObject.SetActive(true);
        // With SpeedCount 0 the animations of the newly shown models are stopped.
        if(mSplineInterp.SpeedCount==0)
            StopTrainAnimations();
        Cleanup();
    }

    /// <summary>
    /// Stops the Animation on entries 0 to 41. StartTrainAnimations plays the same 42 entries.
    /// </summary>
    public void StopTrainAnimations()
    {
        TrainAnimations[0].animation.Stop();
        TrainAnimations[1].animation.Stop();
        TrainAnimations[2].animation.Stop();
        TrainAnimations[3].animation.Stop();
        TrainAnimations[4].animation.Stop();
        TrainAnimations[5].animation.Stop();
        TrainAnimations[6].animation.Stop();
        TrainAnimations[7].animation.Stop();
        TrainAnimations[8].animation.Stop();
        TrainAnimations[9].animation.Stop();
        TrainAnimations[10].animation.Stop();
        TrainAnimations[11].animation.Stop();
        TrainAnimations[12].animation.Stop();
        TrainAnimations[13].animation.Stop();
        TrainAnimations[14].animation.Stop();
        TrainAnimations[15].animation.Stop();
        TrainAnimations[16].animation.Stop();
        TrainAnimations[17].animation.Stop();
        TrainAnimations[18].animation.Stop();
        TrainAnimations[19].animation.Stop();
        TrainAnimations[20].animation.Stop();
        TrainAnimations[21].animation.Stop();
        TrainAnimations[22].animation.Stop();
        TrainAnimations[23].animation.Stop();
        TrainAnimations[24].animation.Stop();
        TrainAnimations[25].animation.Stop();
        TrainAnimations[26].animation.Stop();
        TrainAnimations[27].animation.Stop();
        TrainAnimations[28].animation.Stop();
        TrainAnimations[29].animation.Stop();
        TrainAnimations[30].animation.Stop();
        TrainAnimations[31].animation.Stop();
        TrainAnimations[32].animation.Stop();
        TrainAnimations[33].animation.Stop();
        TrainAnimations[34].animation.Stop();
        TrainAnimations[35].animation.Stop();
        TrainAnimations[36].animation.Stop();
        TrainAnimations[37].animation.Stop();
        TrainAnimations[38].animation.Stop();
        TrainAnimations[39].animation.Stop();
        TrainAnimations[40].animation.Stop();
        TrainAnimations[41].animation.Stop();
    }

    public void StartTrainAnimations()
    {
        TrainAnimations[0].animation.Play();
        TrainAnimations[1].animation.Play();
        TrainAnimations[2].animation.Play();
        TrainAnimations[3].animation.Play();
        TrainAnimations[4].animation.Play();
        TrainAnimations[5].animation.Play();
        TrainAnimations[6].animation.Play();
        TrainAnimations[7].animation.Play();
        TrainAnimations[8].animation.Play();
        TrainAnimations[9].animation.Play();
        TrainAnimations[10].animation.Play();
        TrainAnimations[11].animation.Play();
        TrainAnimations[12].animation.Play();
        TrainAnimations[13].animation.Play();
        TrainAnimations[14].animation.Play();
        TrainAnimations[15].animation.Play();
        TrainAnimations[16].animation.Play();
        TrainAnimations[17].animation.Play();
        TrainAnimations[18].animation.Play();
        TrainAnimations[19].animation.Play();
        TrainAnimations[20].animation.Play();
        TrainAnimations[21].animation.Play();
        TrainAnimations[22].animation.Play();
        TrainAnimations[23].animation.Play();
        TrainAnimations[24].animation.Play();
        TrainAnimations[25].animation.Play();
        TrainAnimations[26].animation.Play();
        TrainAnimations[27].animation.Play();
        TrainAnimations[28].animation.Play();
        TrainAnimations[29].animation.Play();
        TrainAnimations[30].animation.Play();
        TrainAnimations[31].animation.Play();
        TrainAnimations[32].animation.Play();
        TrainAnimations[33].animation.Play();
        TrainAnimations[34].animation.Play();
        TrainAnimations[35].animation.Play();
        TrainAnimations[36].animation.Play();
        TrainAnimations[37].animation.Play();
        TrainAnimations[38].animation.Play();
        TrainAnimations[39].animation.Play();
        TrainAnimations[40].animation.Play();
        TrainAnimations[41].animation.Play();
    }

    /// <summary>
    /// Picks the engine clip from SpeedCount and the engine family: steam engines 2, 6, 12 and 17,
    /// the subway-style engines 3, 8, 13, 18, 19 and 20, and all the rest. A moving train starts
    /// the animations and a standing train stops them.
    /// </summary>
    public void PlayEngineSound()
    {
        // For counts beyond ±2, a subway clip that already matches the speed band is left playing
        // unless the engine was just changed. For example, a count of 5 with SubwayMedium already
        // set returns here.
        if (mSplineInterp.SpeedCount > 2 || mSplineInterp.SpeedCount < -2)
        {
            if (!EngineChanged)
            {
                if ((mSplineInterp.SpeedCount < 9 && mSplineInterp.SpeedCount > -9) && audio.clip == SubwayMedium)
                    return;
                if ((mSplineInterp.SpeedCount >= 9 || mSplineInterp.SpeedCount <= -9) && audio.clip == SubwayFast)
                    return;
            }
        }
        EngineChanged = false;
        if (mSplineInterp.SpeedCount != 0)
        {
            if (SelectedEngine == 2 || SelectedEngine == 6 || SelectedEngine == 12 || SelectedEngine == 17)
            {
                // Returning early when the right clip is already set also skips
                // StartTrainAnimations.
                if (audio.clip == SteamTrainSound)
                    return;
                audio.volume = 1;
                audio.clip = SteamTrainSound;
                audio.Play();
            }
            else if (SelectedEngine == 13 || SelectedEngine == 18 || SelectedEngine == 3 || SelectedEngine == 19
                || SelectedEngine == 20 || SelectedEngine == 8)
            {
                // Subway-style clips play at volume 0.1 and switch at a count of 9: a count of 5
                // or −5 uses SubwayMedium, and a count of 9 or −12 uses SubwayFast.
                this.audio.volume = .1f;
                if (mSplineInterp.SpeedCount < 9 && mSplineInterp.SpeedCount > -9)
                {
                    if (audio.clip == SubwayMedium)
                        return;
                    audio.clip = SubwayMedium;
                    audio.Play();
                }
                else
                {
                    if (audio.clip == SubwayFast)
                        return;
                    audio.clip = SubwayFast;
                    audio.Play();
                }
            }
            else
            {
                if (audio.clip == TrainSound)
                    return;
                audio.volume = 1;
                audio.clip = TrainSound;
                audio.Play();
            }
            StartTrainAnimations();
        }
        else
        {
            // When the train stands, the idle clip for its family is set at volume 0.8 and
            // restarted on every call.
            if (SelectedEngine == 2 || SelectedEngine == 6 || SelectedEngine == 12 || SelectedEngine == 17)
            {
                audio.volume = .8f;
                audio.clip = SteamIdleSound;
                audio.Play();
            }
            else if (SelectedEngine == 13 || SelectedEngine == 18 || SelectedEngine == 3 || SelectedEngine == 8
                || SelectedEngine == 19 || SelectedEngine == 20)
            {
                this.audio.volume = .8f;
                audio.clip = SubwayIdle;
                audio.Play();
            }
            else
            {
                audio.volume = .8f;
                audio.clip = IdleSound;
                audio.Play();
            }
            StopTrainAnimations();
        }
    }

    public void PlayHorn()
    {
        // Steam engines use the steam horn. Both horns play at volume scale 10 on the engine's
        // AudioSource.
        if (SelectedEngine == 2 || SelectedEngine == 6 || SelectedEngine == 12 || SelectedEngine == 17)
            audio.PlayOneShot(SteamHornSound, 10);
        else
            audio.PlayOneShot(HornSound, 10);
    }

    public void Main()
    {

    }

}
