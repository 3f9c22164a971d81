/*
 * UpdateGUI sets the power-up icons from the PlayerController's flags and writes the atomic count
 * and the GAMESTATE continues as text. It does nothing until Start has found a PlayerController.
 */
using UnityEngine;

public class PowerUpsGuiController : MonoBehaviour {
	private PlayerController playerController;
	public GameObject capeIcon;
	public GameObject shoesIcon;
	public GameObject glovesIcon;
	public GameObject gogglesIcon;
	public TextMesh googleNumText;
	public GameObject continuesIcon;
	public TextMesh continuesNumText;
	
	private  int googleNum;
	
	void Start () {
		playerController = FindObjectOfType(typeof(PlayerController)) as PlayerController;
	}
	
	public void UpdateGUI () {
		if(!playerController) return;
		
		if(playerController.PUcanFly)
			capeIcon.active = true;
		else
			capeIcon.active = false;
		
		if(playerController.PUcanDoubleJump)
			shoesIcon.active = true;
		else
			shoesIcon.active = false;
		
		if(playerController.PUisMagnetic)
			glovesIcon.active = true;
		else
			glovesIcon.active = false;
		
		if(playerController.PUisAtomic) {
			gogglesIcon.active = true;
			googleNumText.text = playerController.PUAtomicNum.ToString();
		} else {
			gogglesIcon.active = false;
			googleNumText.text = string.Empty;
		}
		
		// The continues icon and text are optional. With zero continues they are hidden and
		// blanked; with 2 continues, for example, the icon shows and the text reads "2".
		if(GAMESTATE.CONTINUES == 0) {
			if(continuesIcon)
				continuesIcon.active = false;
			if(continuesNumText)
				continuesNumText.text = string.Empty;
		} else {
			if(continuesIcon)
				continuesIcon.active = true;
			if(continuesNumText)
				continuesNumText.text = GAMESTATE.CONTINUES.ToString();
		}
		
	}
	
	void Main () {
		
	}
}
