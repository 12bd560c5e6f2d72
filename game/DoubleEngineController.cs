using UnityEngine;

//Second engine option, one double engine per engine, each with its cart spacer
public class DoubleEngineController : MonoBehaviour
{
    public bool DoubleEngineEnabled;
    public GameObject[] DoubleEngines;
}
