using UnityEngine;

//Information of one engine set in the scene: name, top speed, track width, steam and coupling distances
public class EngineInfo : MonoBehaviour
{
    public string EngineName;
    public float CurvyTopSpeed;
    public float TrackWidth;
    public bool Steam;
    public float FrontCouplingDistance;
    public float BackCoupleDistance;
}
