using UnityEngine;

/// <summary>
/// Intro figure shown washing during the cleaning sequence; hidden again on Start until ShowFranek
/// is called.
/// </summary>
public class FranekMycieIntro : MonoBehaviour {

    private static FranekMycieIntro _Instance;

    public static FranekMycieIntro Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<FranekMycieIntro>();
            }
            return _Instance;
        }
    }

    private void Awake()
    {
        if (_Instance == null)
        {
            _Instance = this;
        }
        else if (this != _Instance)
        {
            Destroy(this.gameObject);
        }
    }

    Animator animator;

	[SerializeField]
	ParticleSystem clean;

	void Start () {
		clean.gameObject.SetActive ( false );
		animator = GetComponent<Animator> ();
		gameObject.SetActive ( false );
	}

	public void ShowFranek(){
		gameObject.SetActive ( true );
	}

	/// <summary>
	/// The clean particle effect is a child, so it is moved up beside the figure and played there
	/// before the figure is deactivated.
	/// </summary>
	public void HideFranek(){
		clean.transform.SetParent ( transform.parent );
		clean.gameObject.SetActive ( true );
		clean.Play ();
		gameObject.SetActive ( false );
	}
}
