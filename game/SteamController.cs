/*
 * Points every object tagged Steam along the train's direction of travel, but only while the
 * selected engine's TrainInformation entry has Steam set. Negative speed gives a yaw of 180 and
 * any other speed a yaw of 0.
 */
using UnityEngine;

public class SteamController : MonoBehaviour
{

    public TrainController MyTrainController;
    public GameObject[]    Steams;

    // Use this for initialization
    void Start()
    {
        Steams = GameObject.FindGameObjectsWithTag("Steam");
    }
    
    // Update is called once per frame
    void Update()
    {
        if(MyTrainController.TrainInformation.TrainInformation[MyTrainController.SelectedEngine].Steam){
            // The tag lookup is repeated each frame, so steam objects created after Start are also
            // turned.
            Steams = GameObject.FindGameObjectsWithTag("Steam");
            if(MyTrainController.GetSpeed() < 0){
                foreach(GameObject SteamObj in Steams){
                    // The yaw is written only when it differs, and the x and z angles are kept as
                    // they are.
                    if(SteamObj.transform.eulerAngles.y != 180){
                        SteamObj.transform.eulerAngles = new Vector3(SteamObj.transform.eulerAngles.x, 180, SteamObj.transform.eulerAngles.z);
                    }
                }
            }
            else if (MyTrainController.GetSpeed() >= 0){
                foreach(GameObject SteamObj in Steams){
                    if(SteamObj.transform.eulerAngles.y != 0){
                        SteamObj.transform.eulerAngles = new Vector3(SteamObj.transform.eulerAngles.x, 0, SteamObj.transform.eulerAngles.z);
                    }
                }
            }
        }
        

    }
}
