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
            Steams = GameObject.FindGameObjectsWithTag("Steam");
            if(MyTrainController.GetSpeed() < 0){
                foreach(GameObject SteamObj in Steams){
                    if(SteamObj.transform.rotation.y != 180){
                        SteamObj.transform.rotation = new Quaternion(SteamObj.transform.rotation.x, 180, SteamObj.transform.rotation.z, SteamObj.transform.rotation.w);
                    }
                }
            }
            else if (MyTrainController.GetSpeed() >= 0){
                foreach(GameObject SteamObj in Steams){
                    if(SteamObj.transform.rotation.y != 0){
                        SteamObj.transform.rotation = new Quaternion(SteamObj.transform.rotation.x, 0, SteamObj.transform.rotation.z, SteamObj.transform.rotation.w);
                    }
                }
            }
        }
        

    }
}
