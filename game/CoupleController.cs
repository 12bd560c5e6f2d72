/*
 * Keeps a coupled or uncoupled flag behind a button. Each frame the button sprite follows the
 * flag, and toggling or back-coupling changes the flag and plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoupleController : MonoBehaviour {

	public bool IsCoupled = true ;
	public Sprite CoupleSprite ;
	public Sprite DeCoupleSprite ;
	
	public bool IsBackCoupled ;


	public Button CoupleButton ;
	public AudioSource CouplekSoundSource ;
	// Use this for initialization
	void Start () {
		// Hides the couple button in the Subway and KidsScene levels.
		if(Application.loadedLevelName == "Subway" || Application.loadedLevelName == "KidsScene") {
			CoupleButton.gameObject.SetActive(false) ;
		}
	}



	// Update is called once per frame
	void Update () {
		if(IsCoupled) {
			CoupleButton.image.sprite = CoupleSprite ;
		}else{
			CoupleButton.image.sprite = DeCoupleSprite ;
		}
	}

	public void PlayCoupleSound(){
		CouplekSoundSource.Play() ;
	}

	public void ToggleCouple(){
		IsCoupled = !IsCoupled ;
		IsBackCoupled = false ;
		PlayCoupleSound() ;
	}

	/// <summary>
	/// Always leaves the state uncoupled, unlike ToggleCouple, and marks it as back-coupled.
	/// </summary>
	public void BackCouple(){
		IsCoupled = false ;
		IsBackCoupled = true ;
		PlayCoupleSound() ;
	}
}
