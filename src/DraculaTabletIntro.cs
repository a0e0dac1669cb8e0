/*
 * Plays the intro's tablet animation as a frame-by-frame texture swap, plus a camera flash with
 * sound. ChangeTexture starts the sequence. Update then steps through the Polish or English
 * texture list until the index reaches the Polish list's count. The object hides itself in Start
 * and is shown through ShowDracula.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DraculaTabletIntro : MonoBehaviour {

    private static DraculaTabletIntro _Instance;

    public static DraculaTabletIntro Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<DraculaTabletIntro>();
            }
            return _Instance;
        }
    }

    private void Awake()
    {
        if (_Instance == null)
        {
            // Caching in Awake keeps Instance valid after Start hides the object, since
            // FindObjectOfType skips inactive objects.
            _Instance = this;
        }
        else if (this != _Instance)
        {
            Destroy(this.gameObject);
        }
    }

	public GameObject tablet;

	public Sprite spriteTablet;
	public List<Texture> tabletTextures;
	public List<Texture> tabletTexturesANG;

	public AudioClip starSound;
	public AudioClip photoSound;

	private bool updateTextures;
	private int currentTexture;

	private float lastChange;



	[SerializeField]
	ParticleSystem flesh;


	public Animator animator { get; private set; }

	void Start () {
		animator = GetComponent<Animator> ();
		HideDracula ();
	}

	void Update () {
		if (updateTextures) {

			// Elapsed time builds up in lastChange until it exceeds 0.1 s, then one frame is shown
			// and the timer restarts at 0. With 0.05 s frames, two updates reach exactly 0.1,
			// which doesn't pass, a third reaches 0.15, and the fourth update swaps the texture.
			if (lastChange > 0.1f) {
				lastChange = 0;

				if (currentTexture == 11 || currentTexture == 21) {
					PlayStartSound ();
				}
                if (LanguageController.language.Equals(Lang.Language.Polski))
                {
                    tablet.GetComponent<Renderer>().material.mainTexture = tabletTextures[currentTexture];
                }else
                {
                    tablet.GetComponent<Renderer>().material.mainTexture = tabletTexturesANG[currentTexture];
                }
				currentTexture++;

				// When the index reaches the Polish list's count, the sequence stops and the index
				// stays at that count.
				if (currentTexture >= tabletTextures.Count) {
					updateTextures = false;
				}
			}else{
				lastChange += Time.deltaTime;
			}
		}
	}

	void PlayStartSound(){
		AudioSource audio = GetComponent<AudioSource> ();
		audio.PlayOneShot (starSound);
	}
	void PlayPhotoSound(){
		AudioSource audio = GetComponent<AudioSource> ();
		audio.PlayOneShot (photoSound);
	}

	public void HideDracula(){
		gameObject.SetActive ( false );
	}

	public void ShowDracula(){
		gameObject.SetActive ( true );
	}

	public void ChangeTexture(){
		updateTextures = true;
	}


	public void FlashActive(){
		flesh.gameObject.SetActive (true);
		flesh.Play ();

		StartCoroutine ( DeactiveFlash () );

		PlayPhotoSound ();
	}

	IEnumerator DeactiveFlash(){

		// Hides the flash object one second after FlashActive starts it.
		yield return new WaitForSeconds (1f);
		flesh.gameObject.SetActive (false);
		StopAllCoroutines ();
	}
}
