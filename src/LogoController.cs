using UnityEngine;
using DG.Tweening;

/// <summary>
/// Turns on the mobile logo at start and loads the Intro level on any touch or left mouse click.
/// ChangeToPellaRa shows PellaRa and, three seconds later, swaps it for BakedLogo.
/// </summary>
public class LogoController : MonoBehaviour {

    [SerializeField]
    private GameObject PellaRa;
    [SerializeField]
    private GameObject PlayPCLogo;
    [SerializeField]
    private GameObject PlayMobileLogo;
    public GameObject BakedLogo;

    void Start()
    {

		PlayMobileLogo.SetActive (true);

    }

    void Update()
    {

        if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
        {
            LoadIntro();
        }
    }

    public void LoadIntro() {
        LevelManager.LoadLevel(LevelManager.Intro);
    }
    public void ChangeToBakedLogo()
    {
        PellaRa.SetActive(false);
        BakedLogo.SetActive(true);
    }
    public void ChangeToPellaRa() { 
        PellaRa.SetActive(true);
        // Invoke finds the method by its name, so the string must match ChangeToBakedLogo exactly.
        Invoke("ChangeToBakedLogo",3);
    }
}
