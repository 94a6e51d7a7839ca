/*
 * Runs an interactive concert: each button press picks an instrument mode, restarts the guitar
 * animator and plays a clip chosen from the held direction or at random. Update looks up the
 * MasonInput object by tag until it is found, then reads the Accept, Slap, Dodge and Jump buttons;
 * holding Run turns Accept into a solo and Slap into the gong. PlayAudio first reads the direction
 * into concertFacing, then dispatches on currentMode, and every play advances dropletCounter,
 * which activates the four droplet objects at 30, 60, 90 and 120 plays.
 */
using UnityEngine;

public class ConcertControl_Script : MonoBehaviour
{
	public GameObject returnSprite;
	public GameObject guitShiftSprite;
	public GameObject guitArrowSprite;
	public GameObject gongSprite;
	public GameObject drumSprite;
	public GameObject singSprite;
	public GameObject keysSprite;

	/// <summary>
	/// Only ever grows, and each threshold is compared with ==, so each droplet activates once, at
	/// its exact count.
	/// </summary>
	int dropletCounter;
	int dropletThreshold_1 = 30;
	public GameObject dropletNPC_1;
	int dropletThreshold_2 = 60;
	public GameObject dropletNPC_2;
	int dropletThreshold_3 = 90;
	public GameObject dropletNPC_3;
	int dropletThreshold_4 = 120;
	public GameObject dropletNPC_4;



	public Animator guitarAnim;
	public Animator dedusAnim;
	public Animator somsAnim;
	public Animator pongAnim;

	public AudioSource guitarSource1;
	public AudioSource guitarSource2;
	public AudioSource guitarSource3;

	public AudioSource drumSource;
	public AudioSource gongSource;
	public AudioSource singSource;
	public AudioSource singSource2;
	public AudioSource singSource3;
	public AudioSource synthSource;

	/// <summary>
	/// Numeric keypad layout: 8 is up, 2 down, 4 left, 6 right, corners follow the keypad, and 0
	/// means no direction.
	/// </summary>
	int concertFacing;
	int currentMode;


	private int hRaw;
	private int vRaw;
	private int inputQuantity;

	public float guitarVolume;

	// Guitar Audio Clips
	public AudioClip guitar1Clip;
	public AudioClip guitar2Clip;

	public AudioClip strum0_A;
	public AudioClip strum0_B;
	public AudioClip strum1_A;
	public AudioClip strum1_B;
	public AudioClip strum2_A;
	public AudioClip strum2_B;
	public AudioClip strum3_A;
	public AudioClip strum3_B;
	public AudioClip strum4_A;
	public AudioClip strum4_B;
	public AudioClip strum5_A;
	public AudioClip strum5_B;
	public AudioClip strum6_A;
	public AudioClip strum6_B;
	public AudioClip strum7_A;
	public AudioClip strum7_B;
	public AudioClip strum8_A;
	public AudioClip strum8_B;
	public AudioClip strum9_A;
	public AudioClip strum9_B;

	public AudioClip solo1_A;
	public AudioClip solo1_B;
	public AudioClip solo2;
	public AudioClip solo3;
	public AudioClip solo4;
	public AudioClip solo5;
	public AudioClip solo6;
	public AudioClip solo7;
	public AudioClip solo8;
	public AudioClip solo9;
	public AudioClip solo0;

	// Drummer
	public AudioClip drumClip1;
	public AudioClip drumClip2;
	public AudioClip drumClip3;
	public AudioClip drumClip4;

	// Gong
	public AudioClip gongClip1;

	// Synthesizer
	public AudioClip synthClip0;
	public AudioClip synthClip1;
	public AudioClip synthClip2;
	public AudioClip synthClip3;
	public AudioClip synthClip4;
	public AudioClip synthClip5;
	public AudioClip synthClip6;
	public AudioClip synthClip7;

	// Vocals
	public AudioClip singClip0;
	public AudioClip singClip1;
	public AudioClip singClip2;
	public AudioClip singClip3;
	public AudioClip singClip4;
	public AudioClip singClip5;
	public AudioClip singClip6;
	public AudioClip singClip7;
	public AudioClip singClip8;
	public AudioClip singClip9;
	public AudioClip singClip10;
	public AudioClip singClip11;
	public AudioClip singClip12;
	AudioClip currentSingClip;
	int singTimer;
	int singTimeLimit = 10;

	/// <summary>
	/// Rotates through 0, 1 and 2 so that consecutive vocals play on different sources and do not
	/// restart one another.
	/// </summary>
	public int singSourceAlternatorInt;


	int drumRandomNumber;
	int synthRandomNumber;
	int singRandomNumber;

	float guitarPitch;







	MasonInput myMasonInput;




	void OnEnable()
	{
		// The lookup can fail here; Update keeps retrying while the reference is null.
		if (GameObject.FindGameObjectWithTag ("MasonInputGO_Tag") != null) {
			myMasonInput = GameObject.FindGameObjectWithTag ("MasonInputGO_Tag").GetComponent <MasonInput>();
		}

		
		// Every prompt sprite is shown again each time this component is enabled.
		returnSprite.SetActive (true);
		guitShiftSprite.SetActive(true);
		guitArrowSprite.SetActive(true);
		gongSprite.SetActive(true);
		drumSprite.SetActive(true);
		singSprite.SetActive(true);
		keysSprite.SetActive(true);

	}

	void OnDisable()
	{
		CancelInvoke();
	}





	void SetFacing()
	{
		// Reads raw axis values; any pair outside -1..1 falls through to the log and keeps the
		// previous facing.
		hRaw = myMasonInput.HorizontalAxisInt;
		vRaw = myMasonInput.VerticalAxisInt;

		if (hRaw == 0 && vRaw == 0)
		{
			concertFacing = 0;
		}
		else if (hRaw == 0 && vRaw == -1)
		{
			// Any held direction hides the arrow prompt, e.g. right and up gives facing 9.
			guitArrowSprite.SetActive(false);
			concertFacing = 2;
		}
		else if (hRaw == -1 && vRaw == -1)
		{
			guitArrowSprite.SetActive(false);
			concertFacing = 1;
		}
		else if (hRaw == -1 && vRaw == 0)
		{
			guitArrowSprite.SetActive(false);
			concertFacing = 4;
		}
		else if (hRaw == -1 && vRaw == 1)
		{
			guitArrowSprite.SetActive(false);
			concertFacing = 7;
		}
		else if (hRaw == 0 && vRaw == 1)
		{
			guitArrowSprite.SetActive(false);
			concertFacing = 8;
		}
		else if (hRaw == 1 && vRaw == 1)
		{
			guitArrowSprite.SetActive(false);
			concertFacing = 9;
		}
		else if (hRaw == 1 && vRaw == 0)
		{
			guitArrowSprite.SetActive(false);
			concertFacing = 6;
		}
		else if (hRaw == 1 && vRaw == -1)
		{
			guitArrowSprite.SetActive(false);
			concertFacing = 3;
		}
		else
		{
			Debug.Log("setConcertFacingFailed");
		}

	}
		


	void FixedUpdate()
	{
		// Counts physics steps since the last vocal and stops at singTimeLimit.
		if(singTimer < singTimeLimit)
		{
			singTimer ++;
		}
	}



	void Update ()
    {
		if (myMasonInput == null) {
			if (GameObject.FindGameObjectWithTag ("MasonInputGO_Tag") != null) {
				myMasonInput = GameObject.FindGameObjectWithTag ("MasonInputGO_Tag").GetComponent <MasonInput>();
			}
		} 
		else 
		{
			// Sets back to idle
			if (currentMode != 0)
			{
				// The mode returns to idle once the guitar animation has passed its end and is not
				// transitioning.
				if (guitarAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && !guitarAnim.IsInTransition(0))
				{
					currentMode = 0;
				}
			}

			if (currentMode == 0) 
			{
				guitarAnim.SetFloat("ModeNumber", 0);
			}


			// Each button is checked on its own, so several presses in one frame each play a
			// sound.
			if (myMasonInput.GetButtonDown ("Accept")) 
			{
				returnSprite.SetActive (false);
				if (myMasonInput.GetButton ("Run")) 
				{
					guitShiftSprite.SetActive (false);
					currentMode = 2;
					guitarAnim.SetFloat ("ModeNumber", 2);
					guitarAnim.Play ("New State", -1, 0f);
					PlayAudio ();
				} 
				else 
				{
					currentMode = 1;
					guitarAnim.SetFloat ("ModeNumber", 1);
					guitarAnim.Play ("New State", -1, 0f);
					PlayAudio();
				}
			}

			if (myMasonInput.GetButtonDown ("Slap"))
			{
				if (myMasonInput.GetButton ("Run")) 
				{
					gongSprite.SetActive(false);
					currentMode = 4;
					// Gong and drum share animator mode 3 but keep different currentMode values,
					// which picks the audio.
					guitarAnim.SetFloat ("ModeNumber", 3);
					guitarAnim.Play ("New State", -1, 0f);
					PlayAudio();
				} 
				else 
				{
					drumSprite.SetActive(false);
					currentMode = 3;
					guitarAnim.SetFloat ("ModeNumber", 3);
					guitarAnim.Play ("New State", -1, 0f);
					PlayAudio();
				}
			}

			if (myMasonInput.GetButtonDown ("Dodge"))
			{
				// Vocals are rate-limited: a press is ignored until singTimer reaches 10 physics
				// steps, and accepting one resets it to 0.
				if (singTimer >= singTimeLimit) {
					singTimer = 0;
					singSprite.SetActive(false);
					currentMode = 5;
					guitarAnim.SetFloat ("ModeNumber", 4);
					guitarAnim.Play ("New State", -1, 0f);
					PlayAudio ();
				}
			}

			if (myMasonInput.GetButtonDown ("Jump"))
			{
				keysSprite.SetActive(false);
				currentMode = 6;
				guitarAnim.SetFloat ("ModeNumber", 5);
				guitarAnim.Play ("New State", -1, 0f);
				PlayAudio();
			}

		}
	}




	void SetSingClip()
	{
		DropletNPC_Function ();

		// The integer Range excludes 13, so values 0 to 12 each pick one of the thirteen vocal
		// clips.
		singRandomNumber = Random.Range (0, 13);

		if (singRandomNumber == 0) 
		{
			currentSingClip = singClip0;
		}

		if (singRandomNumber == 1) 
		{
			currentSingClip = singClip1;
		}

		if (singRandomNumber == 2) 
		{
			currentSingClip = singClip2;
		}

		if (singRandomNumber == 3) 
		{
			currentSingClip = singClip3;
		}

		if (singRandomNumber == 4) 
		{
			currentSingClip = singClip4;
		}

		if (singRandomNumber == 5) 
		{
			currentSingClip = singClip5;
		}

		if (singRandomNumber == 6) 
		{
			currentSingClip = singClip6;
		}

		if (singRandomNumber == 7) 
		{
			currentSingClip = singClip7;
		}

		if (singRandomNumber == 8) 
		{
			currentSingClip = singClip8;
		}

		if (singRandomNumber == 9) 
		{
			currentSingClip = singClip9;
		}

		if (singRandomNumber == 10) 
		{
			currentSingClip = singClip10;
		}

		if (singRandomNumber == 11) 
		{
			currentSingClip = singClip11;
		}

		if (singRandomNumber == 12) 
		{
			currentSingClip = singClip12;
		}

		if (singSourceAlternatorInt == 0) 
		{
			// Each vocal gets a random pitch between 0.8 and 1.05.
			singSource.pitch = (Random.Range (0.8f, 1.05f));
			singSourceAlternatorInt++;
			singSource.clip = currentSingClip;
			singSource.Play ();
		}
		else if (singSourceAlternatorInt == 1) 
		{
			singSource2.pitch = (Random.Range (0.8f, 1.05f));
			singSourceAlternatorInt++;
			singSource2.clip = currentSingClip;
			singSource2.Play ();
		}
		else if (singSourceAlternatorInt == 2) 
		{
			singSource3.pitch = (Random.Range (0.8f, 1.05f));
			singSourceAlternatorInt = 0;
			singSource3.clip = currentSingClip;
			singSource3.Play ();
		}
	}


	void SetSynthClip()
	{
		DropletNPC_Function ();

		// The upper bound 6 is excluded, so 1 to 5 map to synthClip0 through synthClip4.
		synthRandomNumber = Random.Range(1, 6);

		if (synthRandomNumber == 1) 
		{
			synthSource.clip = synthClip0;
		}

		if (synthRandomNumber == 2) {
			synthSource.clip = synthClip1;
		}

		if (synthRandomNumber == 3) {
			synthSource.clip = synthClip2;
		}

		if (synthRandomNumber == 4) {
			synthSource.clip = synthClip3;
		}

		if (synthRandomNumber == 5) {
			synthSource.clip = synthClip4;
		}

		synthSource.pitch = (Random.Range(1f, 1.25f));

		synthSource.Play();
	}



	void SetDrumClip()
	{
		DropletNPC_Function ();

		// Values 1 to 4 each pair a drum clip with the matching drummer animation state.
		drumRandomNumber = Random.Range(1, 5);

		if (drumRandomNumber == 1) 
		{
			drumSource.clip = drumClip1;
			dedusAnim.Play ("ConcertDedus_Drum1_Clip", -1, 0);
		}

		if (drumRandomNumber == 2) 
		{
			drumSource.clip = drumClip2;
			dedusAnim.Play ("ConcertDedus_Drum2_Clip", -1, 0);
		}

		if (drumRandomNumber == 3) 
		{
			drumSource.clip = drumClip3;
			dedusAnim.Play ("ConcertDedus_Drum3_Clip", -1, 0);
		}

		if (drumRandomNumber == 4) 
		{
			drumSource.clip = drumClip4;
			dedusAnim.Play ("ConcertDedus_Drum4_Clip", -1, 0);
		}


		drumSource.Play();
	}

	void SetStrumClip()
	{
		DropletNPC_Function ();

		if (concertFacing == 0)
		{
			guitarSource1.clip = strum0_A;
			guitarSource2.clip = strum0_B;
		}

		if (concertFacing == 1)
		{
			guitarSource1.clip = strum1_A;
			guitarSource2.clip = strum1_B;
		}

		if (concertFacing == 2)
		{
			guitarSource1.clip = strum2_A;
			guitarSource2.clip = strum2_B;
		}

		if (concertFacing == 3)
		{
			guitarSource1.clip = strum3_A;
			guitarSource2.clip = strum3_B;
		}

		if (concertFacing == 4)
		{
			guitarSource1.clip = strum4_A;
			guitarSource2.clip = strum4_B;
		}

		if (concertFacing == 5)
		{
			guitarSource1.clip = strum5_A;
			guitarSource2.clip = strum5_B;
		}

		if (concertFacing == 6)
		{
			guitarSource1.clip = strum6_A;
			guitarSource2.clip = strum6_B;
		}

		if (concertFacing == 7)
		{
			guitarSource1.clip = strum7_A;
			guitarSource2.clip = strum7_B;
		}

		if (concertFacing == 8)
		{
			guitarSource1.clip = strum8_A;
			guitarSource2.clip = strum8_B;
		}

		if (concertFacing == 9)
		{
			guitarSource1.clip = strum9_A;
			guitarSource2.clip = strum9_B;
		}

		guitarSource2.Play ();
	}

	void SetSoloClip()
	{
		DropletNPC_Function ();

		// Solo clips do not follow digit order: facing 0 plays solo6, 2 plays solo0 and 6 plays
		// solo2; the other digits match their clip number.
		if (concertFacing == 0)
		{
			guitarSource3.clip = solo6;
		}

		if (concertFacing == 1)
		{
			guitarSource3.clip = solo1_B;
		}

		if (concertFacing == 2)
		{
			guitarSource3.clip = solo0;
		}

		if (concertFacing == 3)
		{
			guitarSource3.clip = solo3;
		}

		if (concertFacing == 4)
		{
			guitarSource3.clip = solo4;
		}

		if (concertFacing == 5)
		{
			guitarSource3.clip = solo5;
		}

		if (concertFacing == 6)
		{
			guitarSource3.clip = solo2;
		}

		if (concertFacing == 7)
		{
			guitarSource3.clip = solo7;
		}

		if (concertFacing == 8)
		{
			guitarSource3.clip = solo8;
		}

		if (concertFacing == 9)
		{
			guitarSource3.clip = solo9;
		}

		guitarSource3.Play();
	}

	void PlayAudio()
	{
		// Facing is refreshed before every play, including drum, gong, vocal and synth presses.
		SetFacing ();


		if (currentMode == 1)
		{
			SetStrumClip ();
		}

		if (currentMode == 2)
		{
			SetSoloClip ();
		}

		if (currentMode == 3)
		{
			SetDrumClip ();
		}

		if (currentMode == 4)
		{
			// The gong has no separate setter, so it counts its droplet play and starts its
			// animation inline.
			DropletNPC_Function ();
			dedusAnim.Play ("ConcertDedus_Gong_Clip", -1, 0);
			gongSource.clip = gongClip1;
			gongSource.Play();
		}

		if (currentMode == 5)
		{
			// The singer animation starts before SetSingClip picks and plays the vocal.
			somsAnim.Play ("ConcertSomsnosa_Sing_Clip", -1, 0);
			SetSingClip ();
		}

		if (currentMode == 6)
		{
			pongAnim.Play ("ConcertPongorma_Playing_Clip", -1, 0);
			SetSynthClip ();
		}

	}

	void DropletNPC_Function()
	{
		dropletCounter ++;

		// Example: the 30th play activates dropletNPC_1 and the 60th activates dropletNPC_2.
		if (dropletCounter == dropletThreshold_1) 
		{
			dropletNPC_1.SetActive (true);
		}

		if (dropletCounter == dropletThreshold_2) 
		{
			dropletNPC_2.SetActive (true);
		}

		if (dropletCounter == dropletThreshold_3) 
		{
			dropletNPC_3.SetActive (true);
		}

		if (dropletCounter == dropletThreshold_4) 
		{
			dropletNPC_4.SetActive (true);
		}
	}



}
