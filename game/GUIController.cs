/*
 * Drives the on-screen controls for a train that runs along a spline. Each frame, Update shows or
 * hides the canvases, keeps the speed slider's range, dead zone and colours in step with the
 * selected engine, and moves the train's speed toward the slider value through timed coroutines.
 * Keyboard keys are read every frame and controller buttons about every 0.1 seconds. Both route to
 * the same public actions the on-screen buttons call, which mostly forward to TrainController. The
 * camera view is a cycle held in Train.TrainCameraIndex, and the weather state lives in
 * RenderSettings and WeatherText, which ToggleWeather reads back to choose the next state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GUIController : MonoBehaviour {
 
    /// <summary>
    /// Cached in Start from LanguageManager.Instance; every label lookup goes through it, so
    /// methods that set text need Start to have run first.
    /// </summary>
    LanguageManager thisLanguageManager;
    /// <summary>
    /// Count of pending TurnGUIOff timers; Update starts a new one only while this is zero, and the
    /// coroutine raises it before its first wait.
    /// </summary>
    int  GUIOffCount = 0;
    /// <summary>
    /// Set by any user input in Update; a pending hide timer reads it after its wait, and if it is
    /// set the overlay stays on. TurnGUIOff clears it when a timer starts, so only input during the
    /// wait keeps the overlay up.
    /// </summary>
    bool IngoreGUIOff = false;
    /// <summary>
    /// True while SliderFaster or SliderSlower is waiting, so Update starts no second speed step
    /// until the current one ends.
    /// </summary>
    bool Waiting = false;
    /// <summary>
    /// Slider value saved by StopTrain and Breaks, truncated to int, so StartTrain and a second
    /// Breaks call can return to that speed.
    /// </summary>
    int  StopSpeed = 0;
    bool BreakesAdjusted = false;
    /// <summary>
    /// Set by Breaks when it zeroes the slider on a moving train. While set, Update stops the wheel
    /// animations each frame and SliderSlower steps at its shortest delay. Update clears it as soon
    /// as the slider leaves zero.
    /// </summary>
    public bool BreaksOn = false;
    GameObject SunLight;
    /// <summary>
    /// Read from the "Slider" preference in Start; it decides whether Update shows the slider or
    /// the speed button.
    /// </summary>
    bool SliderEnabled;

    public TrainController Train;
    public bool GUIOn = false;
    public GameObject MyCanvas;
    public GameObject MyCanvasNew;
    public GameObject MyCanvasShared;
    public Material dayMaterial;
    public Material nightMaterial;
    public Material rainMaterial;
    public Transform Rain;
    /// <summary>
    /// Start replaces both water arrays with the objects tagged WaterDay and WaterNight, so entries
    /// set in the inspector are discarded.
    /// </summary>
    public GameObject[] DayTimeWater;
    public GameObject[] NightTimeWater;
    public GameObject[] RainObjects;
    public Color FogDayColor;
    public Color FogNightColor;
    public Light[] SpotLights;
    public Text WeatherText;
    public Text LightsText;
    public Text CameraText;
    public Text CarsText;
    public Text EngineText;
    public Text MenuText;
    public Slider SpeedSlider;
    public GameObject WeatherButton;
    public GameObject CarsButton;
    public GameObject ButtonSpeed;
    /// <summary>
    /// All Image components under the slider, gathered once in Start; Update tints every one except
    /// the one named "Handle".
    /// </summary>
    Image[]  images;
    float Goodvalue = 3.0f;
    /// <summary>
    /// True while SlowCaptureController waits, so controller buttons are polled about every 0.1
    /// seconds instead of every frame.
    /// </summary>
    bool ControllerWaiting = false;
    /// <summary>
    /// Start overwrites all three slider colours with fixed values, so values set in the inspector
    /// do not last past Start.
    /// </summary>
    public Color32 SliderPositiveColor;
    public Color32 SliderNegativeColor;
    public Color32 SliderNeutralColor;
    public GameObject[] Wipers;
    public Text CurrentTime;

    // Use this for initialization
    void Start() {  
        // Cached first because every label set below, and ChangeCamera, read from it.
        thisLanguageManager = LanguageManager.Instance;
        GUIOn = true;
        ShowInterface();
        // May be null in a scene with no object tagged SunLight; Night and Day check for that.
        SunLight = GameObject.FindGameObjectWithTag("SunLight");
        DayTimeWater = GameObject.FindGameObjectsWithTag("WaterDay");
        NightTimeWater = GameObject.FindGameObjectsWithTag("WaterNight");
        WeatherText.text = thisLanguageManager.GetTextValue("MobileGUI.Day");
        CameraText.text = thisLanguageManager.GetTextValue("MobileGUI.Outside");
        CarsText.text = thisLanguageManager.GetTextValue("MobileGUI.Cars");
        EngineText.text = thisLanguageManager.GetTextValue("MobileGUI.Engine");
        MenuText.text = thisLanguageManager.GetTextValue("MobileGUI.Menu");
        LightsText.text = thisLanguageManager.GetTextValue("MobileGUI.Lights");

        // Starting in the subway forces the cab view. With index 0, ChangeCamera sets the Inside
        // label, turns on the cab view and leaves the index at 1. In the KidsScene level it first
        // moves to 1 and shows that view instead.
        if (Train.Subway) {
            Train.TrainCameraIndex = 0;
            ChangeCamera();
        }

        images = SpeedSlider.gameObject.GetComponentsInChildren<Image>();

        SliderEnabled = true;
        // Only a stored string of exactly "False" disables the slider; any other value leaves it
        // enabled.
        if (PlayerPrefs.GetString("Slider") != null) {
            if (PlayerPrefs.GetString("Slider") == "False") {
                SliderEnabled = false;
            } else {
                SliderEnabled = true;
            }
        }

        if (SliderEnabled == true) {
            // StartStopped is honoured only with the slider on. Zeroing the slider makes Update
            // steer the speed toward zero rather than toward the slider's scene value.
            if (PlayerPrefs.HasKey("StartStopped")) {
                if (PlayerPrefs.GetString("StartStopped") == "True") {
                    SpeedSlider.value = 0;
                }
            }
        }
         
        SliderPositiveColor = new Color32(7, 179, 149, 255);
        SliderNegativeColor = new Color32(236, 104, 115, 255);
        SliderNeutralColor = new Color32(145, 161, 184, 255);

        // Rain props and wipers start hidden; Update shows them again only while the Rain object
        // is active outside the subway.
        foreach (GameObject gobject in RainObjects) {
            gobject.SetActive(false);
        }

        foreach (GameObject gobject in Wipers) {
            gobject.SetActive(false);
        }

    }

    /// <summary>
    /// A stored NewInterface of 1, or no key at all, selects the new canvas, and any other stored
    /// number selects the old one. The shared canvas is enabled in all three cases.
    /// </summary>
    void ShowInterface() {
        if (PlayerPrefs.HasKey("NewInterface")) {
            if (PlayerPrefs.GetInt("NewInterface") == 1) {
                MyCanvasNew.GetComponent<Canvas>().enabled = true;
                MyCanvasShared.GetComponent<Canvas>().enabled = true;
                MyCanvas.GetComponent<Canvas>().enabled = false;
            } else {
                MyCanvas.GetComponent<Canvas>().enabled = true;
                MyCanvasShared.GetComponent<Canvas>().enabled = true;
                MyCanvasNew.GetComponent<Canvas>().enabled = false;
            }
        } else {
            MyCanvasNew.GetComponent<Canvas>().enabled = true;
            MyCanvasShared.GetComponent<Canvas>().enabled = true;
            MyCanvas.GetComponent<Canvas>().enabled = false;
        }
    }

    void Awake() {

    }

    // Update is called once per frame
    void Update() {
        // The clock label is rewritten every frame from the local system time.
        CurrentTime.text = System.DateTime.Now.ToLongTimeString();

        // While the brakes are on, the wheel animations are stopped on every frame, not just once.
        if (BreaksOn) {
            Train.StopWheelAnimations();
        }

        // Inside the subway the rain visuals are hidden each frame but the Rain object itself
        // stays active. Leaving the subway therefore brings the props and wipers back without
        // another weather change.
        if (Train.Subway == true) {
            if (Rain.gameObject.activeInHierarchy == true) {
                
                foreach (GameObject gobject in RainObjects) {
                    gobject.SetActive(false);
                }

                foreach (GameObject gobject in Wipers) {
                    gobject.SetActive(false);
                }
            }

        } else {
            if (Rain.gameObject.activeInHierarchy == true) {
                foreach (GameObject gobject in RainObjects) {
                    gobject.SetActive(true);
                }

                foreach (GameObject gobject in Wipers) {
                    gobject.SetActive(true);
                }
            }
        }

        // The slider and the speed button are exclusive. Any non-zero slider value releases the
        // brakes set by Breaks.
        if (SliderEnabled == true) {
            SpeedSlider.gameObject.SetActive(true);
            ButtonSpeed.gameObject.SetActive(false);
            if (SpeedSlider.value != 0) { 
                BreaksOn = false;
            }
        } else {
            ButtonSpeed.gameObject.SetActive(true);
            SpeedSlider.gameObject.SetActive(false);
        }
        // GUI Off
        if (GUIOn == true) {
            // Starts the five-second hide timer whenever the overlay is on and no timer is
            // pending.
            if (GUIOffCount < 1) {
                StartCoroutine(TurnGUIOff());
            }
        }

        // Slider
        float SliderMin = Train.TrainInformation.TrainInformation[Train.SelectedEngine].CurvyTopSpeed * -1;
        // The range is symmetric around zero and comes from the selected engine's CurvyTopSpeed.
        // For example, a top speed of 40 gives -40 to 40, where negative values are negative
        // spline speeds.
        SpeedSlider.minValue = SliderMin;
        float SliderMax = Train.TrainInformation.TrainInformation[Train.SelectedEngine].CurvyTopSpeed;
        SpeedSlider.maxValue = SliderMax;
        
        // Dead zone: slider values within 2 of zero snap to 0. For example, 1.5 and -2.0 become 0,
        // while 2.5 stays.
        if (SpeedSlider.value <= 2.0f && SpeedSlider.value > 0.0f) {
            SpeedSlider.value = 0;
        }

        if (SpeedSlider.value >= -2.0f && SpeedSlider.value < 0.0f) {
            SpeedSlider.value = 0;
        }

        // The track images are tinted by the sign of the slider value: neutral at zero, positive
        // above it, negative below it.
        foreach (Image image in images) {
            if (image.name != "Handle") {
                if (SpeedSlider.value == 0) {
                    image.color = SliderNeutralColor;
                }

                if (SpeedSlider.value > 0) {
                    image.color = SliderPositiveColor;
                }

                if (SpeedSlider.value < 0) {
                    image.color = SliderNegativeColor;
                }
            }
        }

        // Only while the slider is visible, each frame with no step pending starts one coroutine.
        // It waits, then makes a single GoFaster or GoSlower call, so the speed approaches the
        // slider value in TrainController-sized steps.
        if (SpeedSlider.gameObject.activeInHierarchy == true) {
            if (Train.SplineCurvy.Speed < SpeedSlider.value) {
                if (Waiting == false) {
                    StartCoroutine(SliderFaster());
                }
            } else {
                if (Train.SplineCurvy.Speed > SpeedSlider.value) {
                    if (Waiting == false) {
                        StartCoroutine(SliderSlower());
                    }
                }
            }
        }
            
        // Subway
        if (Train.SubwayStart != null) {
            // Runs only in scenes with a SubwayStart marker, and SubwayExit is read as well, so
            // both markers must be set.
            float DistanceSubwayStart = Vector3.Distance(Train.transform.position, Train.SubwayStart.position);
            float DistanceSubwayExit = Vector3.Distance(Train.transform.position, Train.SubwayExit.position);

            // Each switch runs once, on the frame the train comes within 10 of the marker.
            if (Train.SplineCurvy.Speed >= 0) {
                // Moving forward, the start marker is the way in and the exit marker the way out.
                // Entering sets index 0, so ChangeCamera shows the cab view. Leaving sets index 6,
                // so it shows the outside view and wraps to 0.
                if (DistanceSubwayStart <= 10 && !Train.Subway) {
                    Train.Subway = true;
                    Train.TrainCameraIndex = 0;
                    ChangeCamera();
                } else {
                    if (DistanceSubwayExit <= 10 && Train.Subway) {
                        Train.Subway = false;
                        Train.TrainCameraIndex = 6;
                        ChangeCamera();
                    }
                }
            } else {
                // With negative speed the markers swap roles: the exit marker is the way in and
                // the start marker the way out.
                if (DistanceSubwayExit <= 10 && !Train.Subway) {
                    Train.Subway = true;
                    Train.TrainCameraIndex = 0;
                    ChangeCamera();
                } else {
                    if (DistanceSubwayStart <= 10 && Train.Subway) {
                        Train.Subway = false;
                        Train.TrainCameraIndex = 6;
                        ChangeCamera();
                    }
                }
            }

        } else {
            // In scenes without markers but with the Subway flag set, an index outside the allowed
            // set (0, 4, 5, or 1 with car 31, 32 or 2) is stepped forward until it is allowed,
            // wrapping past 6 to 0. For example, 3 becomes 4, and 6 wraps to 0.
            if (Train.TrainCameraIndex != 4 && Train.TrainCameraIndex != 0 && Train.TrainCameraIndex != 5) {
                if (Train.TrainCameraIndex == 1 && (Train.CarIndex == 31 || Train.CarIndex == 32 || Train.CarIndex == 2)) {
                    // do nothing
                } else {
                    if (Train.Subway == true) {
                        do {
                            Train.TrainCameraIndex++;
                            if (Train.TrainCameraIndex > 6) {
                                Train.TrainCameraIndex = 0;
                            }
                        } while (Train.TrainCameraIndex != 4 && Train.TrainCameraIndex != 0 && Train.TrainCameraIndex != 5 && (Train.TrainCameraIndex != 1 || (Train.CarIndex != 31 && Train.CarIndex != 32 && Train.CarIndex != 2)));
                    }
                }
            }
        }

        // GUI on
        if (Input.GetMouseButtonDown(0)) {
            // A click or any axis above 0.1 counts as input: it cancels the pending hide and shows
            // the overlay. Only positive axis values count, so moving left or down alone does not.
            IngoreGUIOff = true;
            GUIOn = true;
          
        } else if (Input.GetAxis("Mouse X") > 0.1f) {
            IngoreGUIOff = true;
            GUIOn = true;
          
        } else if (Input.GetAxis("Mouse Y") > 0.1f) {
            IngoreGUIOff = true;
            GUIOn = true;
          
        } else if (Input.GetAxis("Horizontal") > 0.1f) {
            IngoreGUIOff = true;
            GUIOn = true;

        } else if (Input.GetAxis("Vertical") > 0.1f) {
            IngoreGUIOff = true;
            GUIOn = true;
        }

        // While on, the canvases are re-chosen from the preference every frame; otherwise all
        // three are hidden.
        if (GUIOn == true) {
            ShowInterface();
        } else {
            MyCanvas.GetComponent<Canvas>().enabled = false;
            MyCanvasNew.GetComponent<Canvas>().enabled = false;
            MyCanvasShared.GetComponent<Canvas>().enabled = false;
        }

        // nightmode
        if (Input.GetKeyDown(KeyCode.N)) {
            // N swaps only between the day and night skies; with the rain sky showing it does
            // nothing.
            if (RenderSettings.skybox == dayMaterial) {
                Night();
            } else if (RenderSettings.skybox == nightMaterial) {
                Day();
            }
        }

        // wheather car colors etc
        if (Train.Subway == true) {
            // Weather and car buttons are hidden in the subway, where ToggleWeather also does
            // nothing.
            WeatherButton.SetActive(false);
            CarsButton.SetActive(false);
        } else {
            WeatherButton.SetActive(true);
            CarsButton.SetActive(true);
        }
        
        CaptureKeyboard();

        // Controller polling is throttled here; the keyboard is read every frame above.
        if (ControllerWaiting == false) {
            StartCoroutine(SlowCaptureController());
        }
    }

    /// <summary>
    /// The flag is cleared before reading the buttons, so the next frame can start the following
    /// wait. A held button therefore repeats roughly every 0.1 seconds.
    /// </summary>
    IEnumerator SlowCaptureController() {
        ControllerWaiting = true;
        yield return new WaitForSeconds(0.1f);
        ControllerWaiting = false;
        CaptureController();
    }

    /// <summary>
    /// GetButton reports held state rather than a press, so each action repeats on every polling
    /// cycle while its button is held.
    /// </summary>
    void CaptureController() {
        // Engine
        if (Input.GetButton("Fire1")) {
            ChangeEngine();
        }

        // Cars
        if (Input.GetButton("Fire2")) {
            ChangeCars();
        }

        // Horn
        if (Input.GetButton("Fire3")) {
            PlayHorn();
        }

        // Bell
        if (Input.GetButton("Fire4")) {
            PlayBell();
        }

        // Slower
        if (Input.GetButton("Fire5")) {
            Train.GoSlower();
            // The slider is set to the new speed so the follow logic in Update does not pull the
            // speed back to the old slider value.
            SpeedSlider.value = Train.SplineCurvy.Speed;
        }

        // Faster
        if (Input.GetButton("Fire6")) {
            Train.GoFaster();
            SpeedSlider.value = Train.SplineCurvy.Speed;

        }

        // Back
        if (Input.GetButton("Fire7")) {
            BackToMenu();
        }

        // Brakes
        if (Input.GetButton("Fire9")) {
            Breaks();
        }

        // Camera
        if (Input.GetAxis("Vertical3") > 0.5f) {
            ChangeCamera();
        }

        // Weather
        if (Input.GetAxis("Vertical3") < -0.5f) {
            ToggleWeather();
        }

        // Lights
        if (Input.GetAxis("Horizontal3") < -0.5f) {
            ToggleLights();
        }

    }

    /// <summary>
    /// Escape is checked on its own first. The remaining keys form one else-if chain, so only the
    /// first matching key in it acts in a frame.
    /// </summary>
    void CaptureKeyboard() {

        // ESC
        if (Input.GetKeyDown(KeyCode.Escape)) {
            BackToMenu();
        }

        // Space
        if (Input.GetKeyDown("space")) {
            // Space stops a moving train and restarts a stopped one at the speed StopTrain saved.
            if (Train.SplineCurvy.Speed != 0) {
                StopTrain();
            } else {
                StartTrain();
            }

        } else if (Input.GetKeyDown(KeyCode.Escape)) {
            if (Train.SplineCurvy.Speed != 0) {
                StopTrain();
            } else {
                StartTrain();
            }

        } else if (Input.GetKeyDown("1")) {
            
        } else if (Input.GetKeyDown("2")) {
            
        } else if (Input.GetKeyDown(KeyCode.M)) {
            BackToMenu();
            
        } else if (Input.GetKeyDown("3")) {
            
        } else if (Input.GetKeyDown(KeyCode.LeftControl)) {
            PlayHorn();
            
        } else if (Input.GetKeyDown(KeyCode.RightControl)) {
            PlayHorn();
            
        } else if (Input.GetKeyDown(KeyCode.A)) {
            // A and D each make two speed steps per press and then copy the resulting speed into
            // the slider.
            Train.GoSlower();
            Train.GoSlower();
            SpeedSlider.value = Train.SplineCurvy.Speed;

        } else if (Input.GetKeyDown(KeyCode.D)) {
            Train.GoFaster();
            Train.GoFaster();
            SpeedSlider.value = Train.SplineCurvy.Speed;

        } else if (Input.GetKeyDown(KeyCode.UpArrow)) {
            // Up, W, S and Down all cycle the engine the same way.
            ChangeEngine();

        } else if (Input.GetKeyDown(KeyCode.W)) {
            ChangeEngine();

        } else if (Input.GetKeyDown(KeyCode.S)) {
            ChangeEngine();

        } else if (Input.GetKeyDown(KeyCode.DownArrow)) {
            ChangeEngine();

        } else if (Input.GetKeyDown(KeyCode.B)) {
            PlayBell();

        } else if (Input.GetKeyDown(KeyCode.C)) {
            ChangeCars();

        }
    }

    /// <summary>
    /// The delay is speed divided by slider value, clamped to 0.2–0.6 seconds, so steps are quick
    /// far from the target and slower near it. For example, speed 10 toward 40 gives 0.25 s, and
    /// speed 30 gives 0.75, capped to 0.6. Speed 0 gives 0, raised to 0.2. A ratio below -0.6,
    /// including the negative infinity from a zero slider value, becomes 0.6.
    /// </summary>
    IEnumerator SliderFaster() {
        Waiting = true;
        float cycle = Train.SplineCurvy.Speed / SpeedSlider.value;
        if (cycle > 0.6f || cycle < -0.6f) {
            cycle = 0.6f;
        }

        if (cycle < 0.2f) {
            cycle = 0.2f;
        }
        yield return new WaitForSeconds(cycle);
        Train.GoFaster();
        Waiting = false;
    }

    /// <summary>
    /// Same delay rule as SliderFaster: speed 20 toward 10 gives 2.0, capped to 0.6. With the
    /// brakes on, the delay is forced to 0.2 so braking uses the fastest steps.
    /// </summary>
    IEnumerator SliderSlower() {
        Waiting = true;
        float cycle = Train.SplineCurvy.Speed / SpeedSlider.value;
       
        if (cycle > 0.6f || cycle < -0.6f) {
            cycle = 0.6f;
        }
        
        if (cycle < 0.2f) {
            cycle = 0.2f;
        }

        if (BreaksOn == true) {
            cycle = 0.2f;
        }
        yield return new WaitForSeconds(cycle);
        Train.GoSlower();
        Waiting = false;
    }

    // menu
    public void BackToMenu() {
        Train.BackToMenu();
    }

    // horn
    public void PlayHorn() {
        Train.PlayHorn();
    }

    // bell
    public void PlayBell() {
        Train.PlayBell();
    }

    // engine
    public void ChangeEngine() {
        // In the subway, the cabs and the station and front cameras are hidden before the swap.
        // The level named Subway uses its own engine change. The index is then forced to 0 so the
        // cab view follows; outside the subway it is forced to 6 so the outside view follows.
        if (Train.Subway == true) {
            Train.HideCabs();
            Train.StationCamera1.gameObject.SetActive(false);
            Train.FrontCamera.gameObject.SetActive(false);
          
            if (Application.loadedLevelName == "Subway") {
                Train.ChangeEnginesSubway();
            } else {
                Train.ChangeEngines();
            }

            Train.TrainCameraIndex = 0;
            ChangeCamera();
        } else {
            Train.ChangeEngines();
            Train.TrainCameraIndex = 6;
            ChangeCamera();
        }

        // At night the lights tagged TrainLight, which the tag search also finds on the new
        // engine, are switched on.
        if (RenderSettings.skybox == nightMaterial) {
            TurnOnLights();
        }

    }

    /// <summary>
    /// Saves the slider value truncated toward zero (23.7 becomes 23, -23.7 becomes -23) for
    /// StartTrain. It then starts a TrainController coroutine that moves against the current
    /// speed's sign; at zero speed nothing starts. The guard flag is set and cleared within this
    /// one call.
    /// </summary>
    public void StopTrain() {
        if (BreakesAdjusted == true) {
            return;
        }
        StopSpeed = (int)SpeedSlider.value;
        BreakesAdjusted = true;
        if (Train.SplineCurvy.Speed > 0) {
            StartCoroutine(Train.SlowerWait());
        } else {
            if (Train.SplineCurvy.Speed < 0) {
                StartCoroutine(Train.FasterWait());
            }
        }
        BreakesAdjusted = false;
    }

    /// <summary>
    /// Moves toward the saved StopSpeed by its sign: positive uses FasterWait and negative uses
    /// SlowerWait. A saved 0 starts nothing.
    /// </summary>
    public void StartTrain() {

        if (BreakesAdjusted == true) {
            return;
        }
        BreakesAdjusted = true;
        if (StopSpeed > 0) {
            StartCoroutine(Train.FasterWait(StopSpeed));
        } else {
            if (StopSpeed < 0) {
                StartCoroutine(Train.SlowerWait(StopSpeed));
            }
        }

        BreakesAdjusted = false;
    }

    /// <summary>
    /// With the slider shown, braking only moves the slider, and Update does the slowing. A moving
    /// train saves its speed, sets BreaksOn and zeroes the slider. A stopped train gets the saved
    /// speed back in the slider, which Update then follows. Without the slider, the train's own
    /// stop and start are called directly.
    /// </summary>
    public void Breaks() {
        if (SpeedSlider.gameObject.activeInHierarchy == true) {
            if (Train.SplineCurvy.Speed != 0) {
                StopSpeed = (int)SpeedSlider.value;
                BreaksOn = true;
                SpeedSlider.value = 0;
                Train.MySoundManager[Train.SelectedEngine].PlayBreaks();
                
            } else {
                SpeedSlider.value = StopSpeed;
                BreaksOn = false;
            }
        } else {
            if (Train.SplineCurvy.Speed != 0) {
                Train.MySoundManager[Train.SelectedEngine].PlayBreaks();
                Train.StopTrain();
                
            } else {
                Train.StartTrain();
            }
        }
    }

    // wagons
    public void ChangeCars() {
        Train.ChangeCars();
    }

    /// <summary>
    /// The null checks let this run before Start has cached the language manager. Index 0 means the
    /// next ChangeCamera call shows the cab view.
    /// </summary>
    public void ResetCamera() {
        Train.TrainCameraIndex = 0;

        if (CameraText != null && thisLanguageManager != null) {
            CameraText.text = thisLanguageManager.GetTextValue("MobileGUI.Outside");
        }
        Train.ToggleInsiteCabView(false);
        Train.TrainCameraIndex = 0;
    }

    // camera
    public void ChangeCamera() {
        // The index names the view to show now; each branch shows its view and advances the index.
        // In the subway, an index outside 0, 4, 6, or 1 with car 31, 32 or 2 is first stepped
        // forward, wrapping past 6. For example, 2 becomes 3 then 4, which shows the front camera.
        if (Train.TrainCameraIndex != 4 && Train.TrainCameraIndex != 0 && Train.TrainCameraIndex != 6) {
            if (Train.TrainCameraIndex == 1 && (Train.CarIndex == 31 || Train.CarIndex == 32 || Train.CarIndex == 2)) {
                // do nothing
            } else {
                if (Train.Subway == true) {
                    do {
                        Train.TrainCameraIndex++;
                        if (Train.TrainCameraIndex > 6) {
                            Train.TrainCameraIndex = 0;
                        }
                    } while (Train.TrainCameraIndex != 4 && Train.TrainCameraIndex != 0 && Train.TrainCameraIndex != 6 && (Train.TrainCameraIndex != 1 || (Train.CarIndex != 31 && Train.CarIndex != 32 && Train.CarIndex != 2)));
                }
            }
        }

        // KidsScene skips views 0, 2 and 5 by one step, so 0 becomes 1, 2 becomes 3 and 5 becomes
        // 6.
        if (Train.TrainCameraIndex == 0 || Train.TrainCameraIndex == 2 || Train.TrainCameraIndex == 5) { 
            if (Application.loadedLevelName == "KidsScene") {
                Train.TrainCameraIndex += 1;
            }
        }

        // City skips the top camera by moving index 5 to 6.
        if (Application.loadedLevelName == "City") {
            if (Train.TrainCameraIndex == 5) {
                Train.TrainCameraIndex += 1;
            }
        }

        // Outside the subway the full cycle is inside cab, coach or rear, rear, ground, front,
        // top, outside, then back to 0.
        if (Train.TrainCameraIndex == 0) {
            CameraText.text = thisLanguageManager.GetTextValue("MobileGUI.Inside");
            Train.ToggleInsiteCabView(true);
            Train.TrainCameraIndex += 1;
        } else if (Train.TrainCameraIndex == 1) {
            // Cars in this list get a coach view at index 1. Other cars skip straight to the rear
            // view and leave the index at 3, so one call covers both steps.
            if (Train.CarIndex == 2 || 
                Train.CarIndex == 0 || 
                Train.CarIndex == 3 || 
                Train.CarIndex == 4 || 
                Train.CarIndex == 6 || 
                Train.CarIndex == 4 || 
                Train.CarIndex == 7 || 
                Train.CarIndex == 18 || 
                Train.CarIndex == 5 || 
                Train.CarIndex == 22 || 
                Train.CarIndex == 23 || 
                Train.CarIndex == 29 ||
                Train.CarIndex == 31 || 
                Train.CarIndex == 32 || 
                Train.CarIndex == 34 || 
                Train.CarIndex == 35 ||
                Train.CarIndex == 36 ||
                Train.CarIndex == 37 || 
                Train.CarIndex == 39) {
                CameraText.text = thisLanguageManager.GetTextValue("MobileGUI.CoachView");
                // This list is tested first, so cars named in both lists (4, 23, 29) take this
                // branch and get ToggleCoachCabView(false).
                if (Train.CarIndex == 0 || Train.CarIndex == 3 || Train.CarIndex == 4 || Train.CarIndex == 6 || Train.CarIndex == 22 || Train.CarIndex == 23 || Train.CarIndex == 29) {
                    Train.ToggleCoachCabView(false);
                    
                } else if (Train.CarIndex == 2 || Train.CarIndex == 4 || Train.CarIndex == 7 || Train.CarIndex == 18 || Train.CarIndex == 5 || Train.CarIndex == 23 || Train.CarIndex == 29 || Train.CarIndex == 31 || Train.CarIndex == 32 || Train.CarIndex == 34 || Train.CarIndex == 35 || Train.CarIndex == 36 || Train.CarIndex == 37 || Train.CarIndex == 39) {
                    // For car 39 the second coach view is used only when the Santa Fe wagon camera
                    // is active. Otherwise the method returns before the index advances, so the
                    // next call stays at index 1 and tests that camera again.
                    if (Train.CarIndex == 39) {
                        if (Train.CameraWagonSantaFe.gameObject.activeInHierarchy == true) {
                            Train.ToggleCoachCabView2();
                        } else {
                            Train.ToggleCoachCabView(true);
                            return;
                        }
                    } else {
                        Train.ToggleCoachCabView(true);
                    }
                }
                
                Train.TrainCameraIndex += 1;
            } else {
                Train.TrainCameraIndex++;
                CameraText.text = thisLanguageManager.GetTextValue("MobileGUI.Rear");
                Train.ToggleRearView();
                Train.TrainCameraIndex += 1;
            }

        } else if (Train.TrainCameraIndex == 2) {
            CameraText.text = thisLanguageManager.GetTextValue("MobileGUI.Rear");
            Train.ToggleRearView();
            Train.TrainCameraIndex += 1;
        } else if (Train.TrainCameraIndex == 3) {
            CameraText.text = thisLanguageManager.GetTextValue("MobileGUI.Ground");
            Train.ToggleGroundView();
            Train.TrainCameraIndex += 1;
        } else if (Train.TrainCameraIndex == 4) {
            CameraText.text = thisLanguageManager.GetTextValue("MobileGUI.FrontCamera");
            Train.FrontCameraView();
            Train.TrainCameraIndex += 1;
        } else if (Train.TrainCameraIndex == 5) {
            CameraText.text = thisLanguageManager.GetTextValue("MobileGUI.TopCamera");
            Train.TopCameraView();
            Train.TrainCameraIndex += 1;
        } else if (Train.TrainCameraIndex == 6) {
            // Index 6 wraps the cycle to 0. In the subway it hides the cabs and shows the station
            // camera; elsewhere it shows the outside view with the cab view off.
            if (Train.Subway == true) {
                Train.HideCabs();
                CameraText.text = thisLanguageManager.GetTextValue("MobileGUI.StationCamera");
                Train.StationCamera1.gameObject.SetActive(true);
                Train.TrainCameraIndex = 0;
            } else {
                CameraText.text = thisLanguageManager.GetTextValue("MobileGUI.Outside");
                Train.ToggleInsiteCabView(false);
                Train.TrainCameraIndex = 0;
            }
        }
    }

    // weather [day / night]

    public void ToggleWeather() {
        // Cycles through four states read back from the sky and the label. Day sky with the Day
        // label goes to the rain sky with fog and the Rain label. The Rain label without the night
        // sky goes to Night. The night sky without the Rain label goes to night with rain.
        // Anything else, such as night with rain, goes back to the day sky. In the subway it does
        // nothing.
        if (Train.Subway == false) {
            if (RenderSettings.skybox == dayMaterial && WeatherText.text == thisLanguageManager.GetTextValue("MobileGUI.Day")) {
                Debug.Log("RainOn 1");
                Day();
                RainOn();
            } else if (WeatherText.text == thisLanguageManager.GetTextValue("MobileGUI.Rain") && RenderSettings.skybox != nightMaterial) {
                Debug.Log("RainOff 1");
                Night();
                RainOff();
            } else if (RenderSettings.skybox == nightMaterial && WeatherText.text != thisLanguageManager.GetTextValue("MobileGUI.Rain")) {
                Debug.Log("RainOn 2");
                Night();
                RainOn();
            } else {
                Debug.Log("RainOff 2");
                Day();
                RainOff();
            }
        }
    }

    /// <summary>
    /// Must run after Day or Night in ToggleWeather: those set WeatherText to Day or Night, and
    /// this replaces it with Rain, which ToggleWeather tests next time.
    /// </summary>
    void RainOn() {
        Rain.gameObject.SetActive(true);
        WeatherText.text = thisLanguageManager.GetTextValue("MobileGUI.Rain");
        foreach (GameObject gobject in RainObjects) {          
            gobject.SetActive(true);
        }

        foreach (GameObject gobject in Wipers) {
            gobject.SetActive(true);
        }

        PlayerPrefs.SetString("Rain", "True");
    }

    /// <summary>
    /// Leaves WeatherText alone, so it keeps the Day or Night label set just before.
    /// </summary>
    void RainOff() {
        Rain.gameObject.SetActive(false);
        PlayerPrefs.SetString("Rain", "False");

        foreach (GameObject gobject in RainObjects) {
            gobject.SetActive(false);
        }

        foreach (GameObject gobject in Wipers) {
            gobject.SetActive(false);
        }
    }

    /// <summary>
    /// Null entries in SpotLights are skipped.
    /// </summary>
    public void SpotLightsOn() {
        foreach (Light spotlight in SpotLights) {
            if (spotlight != null) {
                spotlight.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Fog colour and distance change here but RenderSettings.fog does not. Fog shows at night only
    /// if it was already on, as it is after the rain sky.
    /// </summary>
    void Night() {
        RenderSettings.skybox = nightMaterial;
        RenderSettings.fogColor = FogNightColor;
        RenderSettings.fogEndDistance = 100.0f;
        if (SunLight != null) {
            SunLight.SetActive(false);
        }

        SpotLightsOn();

        foreach (GameObject gobject in NightTimeWater) {
            gobject.GetComponent<Renderer>().enabled = true;
        }

        foreach (GameObject gobject in DayTimeWater) {
            gobject.GetComponent<Renderer>().enabled = false;
        }

        WeatherText.text = thisLanguageManager.GetTextValue("MobileGUI.Night");
        PlayerPrefs.SetString("Night", "True");
        // Train lights are found by tag on each call, so lights on a newly changed engine are
        // included.
        GameObject[] MultipleLights = GameObject.FindGameObjectsWithTag("TrainLight");
        foreach (GameObject light in MultipleLights) {
            light.GetComponent<Light>().enabled = true;
        }

    }

    void Day() {
        // Called while the day sky shows, as ToggleWeather does before RainOn, it brings the rain sky.
        if (RenderSettings.skybox == dayMaterial) {
            RenderSettings.skybox = rainMaterial;
            RenderSettings.fog = true;
            RenderSettings.fogColor = FogDayColor;
            RenderSettings.fogEndDistance = 300.0f;
        
        } else {
            // From any other sky, night or rain, this restores the day sky and turns fog off.
            RenderSettings.skybox = dayMaterial;
            RenderSettings.fog = false;
        }

        // Sun on, spotlights off, day water shown, night water hidden and train lights off,
        // whichever sky was chosen above.
        if (SunLight != null) {
            SunLight.SetActive(true);
        }

        foreach (Light spotlight in SpotLights) {
            if (spotlight != null) {
                spotlight.gameObject.SetActive(false);
            }
        }

        foreach (GameObject gobject in NightTimeWater) {
            gobject.GetComponent<Renderer>().enabled = false;
        }

        foreach (GameObject gobject in DayTimeWater) {
            gobject.GetComponent<Renderer>().enabled = true;
        }

        PlayerPrefs.SetString("Night", "False");
        WeatherText.text = thisLanguageManager.GetTextValue("MobileGUI.Day");

        GameObject[] MultipleLights = GameObject.FindGameObjectsWithTag("TrainLight");
        foreach (GameObject light in MultipleLights) {
            light.GetComponent<Light>().enabled = false;
        }
    }

    // GUI off

    public IEnumerator TurnGUIOff() {
        // Clears the input flag, waits five seconds, and hides the overlay only if no input set
        // the flag during the wait. The count goes up before the wait and down after it, so Update
        // starts no second timer meanwhile.
        if (GUIOn == true) {
            IngoreGUIOff = false;
            GUIOffCount++;
            yield return new WaitForSeconds(5.0f);
            if (IngoreGUIOff == false) {
                GUIOn = false;
            }
            GUIOffCount--;
        }
    }

    // toggle lights

    public void ToggleLights() {
        // Each light is flipped on its own, so lights in mixed states stay mixed, each the other
        // way round.
        LightsText.text = thisLanguageManager.GetTextValue("MobileGUI.Lights");
        GameObject[] MultipleLights = GameObject.FindGameObjectsWithTag("TrainLight");
        foreach (GameObject light in MultipleLights) {
            light.GetComponent<Light>().enabled = !light.GetComponent<Light>().enabled;
        }
    }

    /// <summary>
    /// Used by ChangeEngine at night; it switches on every light tagged TrainLight regardless of
    /// its current state.
    /// </summary>
    public void TurnOnLights() {
        LightsText.text = thisLanguageManager.GetTextValue("MobileGUI.Lights");
        GameObject[] MultipleLights = GameObject.FindGameObjectsWithTag("TrainLight");
        foreach (GameObject light in MultipleLights) {
            light.GetComponent<Light>().enabled = true;
        }
    }

    /// <summary>
    /// Sets only the skybox; fog, sun, water, lights and WeatherText keep their current state.
    /// </summary>
    public void Main() {
        RenderSettings.skybox = dayMaterial;
    }
}
