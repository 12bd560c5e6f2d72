using UnityEngine;

//Spacing of a double engine behind the train, used to move coupling positions
public class CartSpacer : MonoBehaviour
{
    public float Distance;
    public float InitDistanceOffset;
}
