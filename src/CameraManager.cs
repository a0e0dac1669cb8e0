/*
 * Drives the intro scene as one shared controller whose public methods switch characters, fog,
 * textures and props through the other intro singletons. Start marks the intro as shown, captures
 * the objects tagged IntroDirty and IntroClean, and hides the clean set. When TouchToEndIntro is
 * set, Start also switches off colliders. HideDirtyItems later swaps the dirty set for the clean
 * one, and EndIntro or SwitchToNextCamera leave for the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraManager : MonoBehaviour {

	private static CameraManager _Instance;

	public bool TouchToEndIntro;

	private GameObject[] itemsDirty;
	private GameObject[] itemsClean;
	private int currentId;

    private bool alreadyLoading;

	public static CameraManager Instance{
		get
        {
			if(_Instance == null)
            {
				_Instance = FindObjectOfType<CameraManager>();
			}
			return _Instance;
		}
	}

	private void Awake()
    {
		if(_Instance == null)
        {
			_Instance = this;
		}
		else if(this != _Instance)
        {
			// A second manager destroys its whole GameObject, so the first one stays the only
			// instance.
			Destroy(this.gameObject);
		}
	}


    private void Start () {
        LevelManager.SetShowIntro();

        // FindGameObjectsWithTag returns only active objects, so clean items must start active to
        // be captured here before DisableCleanItems hides them. Every later Enable or Disable call
        // reuses these arrays.
        itemsDirty = GameObject.FindGameObjectsWithTag("IntroDirty");
		itemsClean = GameObject.FindGameObjectsWithTag ("IntroClean");

		DisableCleanItems ();

		if( TouchToEndIntro ){
			DebugHelper.Log ("Wyłączam obiekty");
			BoxCollider[] bcArray = FindObjectsOfType<BoxCollider> ();
			DebugHelper.Log ("bcArray: " + bcArray.Length);

			foreach (BoxCollider d in bcArray) {
				d.enabled = false;
			}

            // This second pass covers every Collider type on active objects, BoxColliders
            // included.
            Collider[] cArray = FindObjectsOfType<Collider>();
            DebugHelper.Log("bcArray: " + cArray.Length);

            foreach (Collider d in cArray)
            {
                d.enabled = false;
            }

        }
    }


    private void Update () {
    }


	public void EndIntro(){

		// alreadyLoading makes any second call do nothing, so the level is requested only once.
		if ( TouchToEndIntro && !alreadyLoading ) {
			Debug.Log (">> wczytuję scenę");

            alreadyLoading = true;
			LevelManager.ResetShowIntro();

			LevelManager.LoadLevel( LevelManager.MainMenu );

		}

	}

    void LoadMainMenu()
    {
		StartCoroutine(LoadMainMenuIEnum());
    }

	IEnumerator LoadMainMenuIEnum()
    {
		AsyncOperation async = SceneManager.LoadSceneAsync("MainMenu", LoadSceneMode.Single);
		
		// Yields one frame at a time until the asynchronous load of "MainMenu" completes.
		while (!async.isDone)
        {
			yield return null;
		}
	}


    public void GoToMainMenuScene()
    {
		LoadMainMenu ();
    }

    public void DisableDirtyItems(){
		foreach (GameObject d in itemsDirty)
			d.SetActive (false);
	}


    public void DisableCleanItems(){
		foreach (GameObject d in itemsClean)
			d.SetActive (false);
	}


    public void EnableCleanItems(){
		foreach (GameObject d in itemsClean)
			d.SetActive (true);
	}

    public void SwitchToNextCamera(){
		
		// Unlike EndIntro, this path ignores TouchToEndIntro and loads "MainMenu" by name through
		// the coroutine.
		GoToMainMenuScene ();
	}

    public void QuasimodoSiadWestchnienie(){
        QuasimodoIntro.Instance.SiadWestchnienieEvent();
    }

    public void CleaningRestaurant(){
		FranekMycieIntro.Instance.ShowFranek ();
		QuasimodoZamiataIntro.Instance.ShowQuasi ();
	}

	public void HideCharactersNExtToTable(){
		DraculaIntro.Instance.Znika ();
		FranekIntro.Instance.gameObject.SetActive( false );
		QuasimodoIntro.Instance.gameObject.SetActive ( false );
	}

	public void HideDirtyItems(){
        QuasimodoIntro.Instance.gameObject.SetActive(false);
		FranekIntro.Instance.gameObject.SetActive ( false );
		FranekMycieIntro.Instance.HideFranek ();
		QuasimodoZamiataIntro.Instance.HideQuasi ();

		DraculaTabletIntro.Instance.ShowDracula ();

		// Dirty items are hidden before clean ones are shown, using the arrays filled in Start.
		DisableDirtyItems ();
		EnableCleanItems ();

		TrumnaIntro.Instance.MoveToCleanPosition ();
	}

	public void SetupSceneOnIntroStart(){
		QuasimodoZamiataIntro.Instance.HideQuasi ();
	}

	public void EnableFog(){
		CleaningFogIntro.Instance.EnableFog ();
	}
	public void DisableFog(){
		CleaningFogIntro.Instance.DisableFog ();
	}


	public void DraculaTablet(){
		DraculaTabletIntro.Instance.animator.SetTrigger ("PlayTablet");
	}

	public void DraculaTabletPatrzy(){
        DraculaTabletIntro.Instance.gameObject.SetActive(false);
	}

	public void TestTexture(){
		DraculaTabletIntro.Instance.ChangeTexture ();
	}


	public void PlayAudio(){
		MusicIntro.Instance.PlayAudio ();
	}
}
