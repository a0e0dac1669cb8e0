/*
 * Sets up the main menu camera when the scene loads. Awake runs CheckIntro only in a scene named
 * "MainMenu", and CheckIntro picks one of three paths from LevelManager's ShowIntro and ShowLevels
 * flags. Skipping the intro starts the menu music, hands over to NextCameraUI, hides the Dracula
 * figure and fades out MusicIntro. Showing levels only hides the figure, and showing the intro
 * clears the flag and starts DraculaIntro's look-up.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraEventManager : MonoBehaviour {

	[SerializeField]
	GameObject MainMenu;

    [SerializeField]
    GameObject draculaToDisable;

    [SerializeField]
    GameObject BackgroundMusicMainMenu;

	[SerializeField]
	GameObject NextCameraUI;

	private void Awake(){
		if( SceneManager.GetActiveScene().name.Equals("MainMenu") ){
			CheckIntro ();
		}
	}

	private void Start () {
		Cursor.visible = true;
	}


	private void Update () {

	}


    public void DisableDraculaNextToSign(){
        draculaToDisable.SetActive(false);
    }


	public void CheckIntro(){
		Debug.Log("CZY POKAZAC INTRO? " + LevelManager.ShowIntro);
		// Restores normal time before any branch runs, so every path plays at normal speed.
		Time.timeScale = 1f;

		if( !LevelManager.ShowIntro ){
			Debug.Log("NIE POKAZUJ INTRO");

			if( !BackgroundMusicMainMenu.GetComponent<AudioSource>().isPlaying )
				BackgroundMusicMainMenu.GetComponent<AudioSource>().Play ();

            DebugHelper.Log("CameraMainMenu.Start");
			// Deactivating this object does not stop CheckIntro, so the calls after this one still
			// run.
			SwitchActiveCamera();
            DisableDraculaNextToSign();

            if (MusicIntro.Instance != null)
                MusicIntro.Instance.StopAudio();
		}
		else if( LevelManager.ShowLevels ){
			Debug.Log("NIE POKAZUJ INTRO I POKAZ LVL");
            DisableDraculaNextToSign();
		}
		else if( SceneManager.GetActiveScene().name.Equals(LevelManager.MainMenu) && LevelManager.ShowIntro && !LevelManager.ShowLevels ){
			Debug.Log("POKAZ INTRO");
			LevelManager.ResetShowIntro();

            FindObjectOfType<DraculaIntro>().DraculaLookUp();
		}
	}


	public void SwitchActiveCamera(){
		NextCameraUI.SetActive( true );
		gameObject.SetActive ( false );
	}

}
