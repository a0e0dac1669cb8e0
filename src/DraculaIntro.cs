/*
 * Runs an intro character as a single scene instance, destroying duplicates in Awake, and offers
 * methods that hide the object, play a particle effect with its sound, and fire the "PatrzyGora"
 * animator trigger only when PatrzyGora is true.
 */
using UnityEngine;

public class DraculaIntro : MonoBehaviour {

    private static DraculaIntro _Instance;

    public static DraculaIntro Instance
    {
        get
        {
            if (_Instance == null)
            {
                // Lazy lookup covers access before Awake has run.
                _Instance = GameObject.FindObjectOfType<DraculaIntro>();
            }
            return _Instance;
        }
    }

    public bool PatrzyGora = false;

    void Awake()
    {
        if (_Instance == null)
        {

            _Instance = this;
        }
        else if (this != _Instance)
        {
            // Removes the whole duplicate game object, keeping the first instance.
            Destroy(gameObject);
        }
    }

    [SerializeField]
    ParticleSystem particle;

    Animator animator;

    // Use this for initialization
    void Start () {
        animator = GetComponent<Animator>();
    }

    public void Znika()
    {
        this.gameObject.SetActive(false);
    }

    public void SetParticle()
    {
        particle.Play();
        GetComponent<DraculaSoundController>().ParticleSound();
    }
    public void DraculaLookUp()
    {
        // Fetched again so this works even before Start has run.
        animator = GetComponent<Animator>();
        if (PatrzyGora == true)
        {
            animator.SetTrigger("PatrzyGora");
        }
    }
}
