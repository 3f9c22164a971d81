using UnityEngine;


[System.Serializable]
public class SliderController : MonoBehaviour
{
	public sliderTypeEnum sliderType = sliderTypeEnum.MUSIC_VOLUME;
	private GAMESTATE gameState = null;
	private float sfxVolume;
	public Camera theCamera; //Set to the main camera in the inspector
	private bool dragging = false; //To track if this is a drag operation.
	private Transform thumb; //Set in awake
	private Transform colorBar; //Set in awake
	public AudioClip soundFX; //The audio clip containing the sound effect to play.
	private GameObject bgMusic;

	public virtual void Awake ()
	{
		//Get a reference to the game state.
		GameObject gameStateObject = GameObject.Find ("__GAMESTATE");
		gameState = gameStateObject.GetComponent (typeof (GAMESTATE)) as GAMESTATE;
		//Find the child objects.
		thumb = transform.Find ("slider thumb");
		colorBar = transform.Find ("slider color");
		//Set the current volume.
		sfxVolume = GAMESTATE.SFXVOLUME;
		
		bgMusic = GameObject.FindWithTag("bgMusic");
	}

	public virtual void Start ()
	{
		//Set the slider with the correct value.
		setSliderValue();
	}

	public virtual void Update ()
	{
		//If the mouse button is pressed, see if it is over the appropriate collider.
		if (Input.GetMouseButtonDown (0)) {
			RaycastHit hit = new RaycastHit ();
			Transform objHit = null;
			
			// Capture the camera ray	
			Ray ray = theCamera.ScreenPointToRay (Input.mousePosition);				
			// Initiate the ray of 10 units long
			if (Physics.Raycast (ray, out hit, 10)) {
				objHit = hit.collider.gameObject.transform;
				//Only move the slider thumb if the drag started on the thumb itself (good user experience).
				if (objHit == thumb)
					dragging = true;
			}
		}
		//If we are dragging, move the thumb to the cursor position, recalculate the value, update the color and the volume.
		if (dragging) {
			Vector3 newPosition = theCamera.ScreenToWorldPoint (Input.mousePosition);
			updatePosition (newPosition.x);
			// Thumb local x runs 0..5, so x * 2 / 10 maps it to a volume of 0..1; e.g. x = 2.5
			// gives 0.5.
			float amount = thumb.localPosition.x * 2 / 10;
			updateColor (amount);
			updateVolume (amount);
		}
		//If the mouse button is released, stop dragging and do any applicable post-processing.
		if (Input.GetMouseButtonUp (0) && dragging) {
			// Only the effects slider plays a demo, and only on release, so a drag plays it once.
			if (sliderType.ToString() == "SOUND_VOLUME") //If we just changed sfx, play the demo sound.
				playSoundFX ();
			dragging = false;
		}		
	}

	public virtual void playSoundFX ()
	{
		// Reads the stored volume, which updateVolume has already set during the drag.
		float volume = GAMESTATE.SFXVOLUME;
		gameObject.audio.clip = soundFX;
		gameObject.audio.volume = volume;
		gameObject.audio.Play ();
	}

	public virtual void setSliderValue ()
	{
		float volume = 0;
		switch (sliderType.ToString()) {
		case "MUSIC_VOLUME":
				volume = GAMESTATE.MUSICVOLUME;
				break;
		case "SOUND_VOLUME":
				volume = GAMESTATE.SFXVOLUME;
				break;
		}
		// Inverse of the drag mapping: a volume of 0.4 puts the thumb at local x 2.0.
		setStartPosition (volume * 5); //slider position is equal to the volume * 5.
		updateColor (volume);
		updateVolume (volume);
	}

	public virtual void Main ()
	{
	}

	public virtual void updatePosition (float newPosition)
	{
		Vector3 thumbPosition = thumb.position;
		thumbPosition.x = newPosition;
		thumb.position = thumbPosition;
		// Clamp after moving in world space, because the 0..5 limits hold in the slider's local
		// space.
		if (thumb.localPosition.x < 0) {//slider stop point on left >= 0.
			Vector3 localPosition = thumb.localPosition;
			localPosition.x = 0;
			thumb.localPosition = localPosition;
		}
		if (thumb.localPosition.x > 5) {//slider stop point on right <= 5.
			Vector3 localPosition = thumb.localPosition;
			localPosition.x = 5;
			thumb.localPosition = localPosition;
		}
	}

	public virtual void setStartPosition (float newPosition)
	{
		Vector3 localPosition = thumb.localPosition;
		localPosition.x = newPosition;
		thumb.localPosition = localPosition;
	}

	public virtual void updateColor (float amount)
	{
		// Volume 0..1 becomes a texture offset of -0.5..0.5, sliding the colour texture; e.g. 0.8
		// gives 0.3.
		float offset = amount - 0.5f;
		colorBar.renderer.material.mainTextureOffset = new Vector2 (offset, 0);
	}

	public virtual void updateVolume (float amount)
	{
		string type = sliderType.ToString ();
		switch (type) {
		case "MUSIC_VOLUME":
			GAMESTATE.MUSICVOLUME = amount;
			// Music is applied at once to the tagged background object; this needs an object
			// tagged "bgMusic" to exist.
			bgMusic.audio.volume = amount;
			break;
		case "SOUND_VOLUME":
			GAMESTATE.SFXVOLUME = amount;
			break;
		}
	}
}
