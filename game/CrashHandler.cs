using UnityEngine;

//Crash at a track end: stops the train, counts the crash and backs the train off slowly when asked
public class CrashHandler : MonoBehaviour
{
    public bool Crashed;
    public bool TrackEndCrash;
    public bool GoBackAfterCrash;
    public float GoBackSpeed = -5f;
    public float BackOffDistance = 10f;

    public TrainController MyTrainController;
    public GUIController MyGUIController;

    private Vector3 CrashPosition;
    private bool GoingBack;

    void Start()
    {
        MyTrainController = GetComponent<TrainController>();
    }

    //Stop at once, with derailments on count the crash and go back
    public void DoCrash(bool Derail)
    {
        Crashed = true;
        CrashPosition = MyTrainController.transform.position;
        SetSpeed(0);
        Debug.Log("Crash");
        if (PlayerPrefs.GetString("CrashesEnabled") == "False")
        {
            return;
        }
        TrainController.Crashes++;
        TrainController.Crashed = true;
        if (GoBackAfterCrash)
        {
            GoingBack = true;
            SetSpeed(GoBackSpeed);
        }
    }

    //Once backed off the crash place stop going back and allow the next crash
    void Update()
    {
        if (!Crashed || Vector3.Distance(MyTrainController.transform.position, CrashPosition) < BackOffDistance)
        {
            return;
        }
        if (GoingBack)
        {
            GoingBack = false;
            SetSpeed(0);
        }
        Crashed = false;
        TrackEndCrash = false;
        TrainController.Crashed = false;
    }

    //Set the speed of the engine, tender and cars, and the speed slider with them
    private void SetSpeed(float Speed)
    {
        MyTrainController.SplineCurvy.Speed = Speed;
        MyTrainController.TenderController.Speed = Speed;
        foreach (SplineWalkerDistance C in MyTrainController.Carts)
        {
            C.Speed = Speed;
        }
        if (MyGUIController != null)
        {
            MyGUIController.SpeedSlider.value = Speed;
        }
    }
}
