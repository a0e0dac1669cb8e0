/*
 * Plays the Dracula spell sequence. ShowDracula plays two sound clips. EndSpell applies the spell
 * and shows fog, then hides the fog and this object after half a second.
 */
using UnityEngine;

public class DraculaSpellController : MonoBehaviour {
	public GameObject fog;
	public AudioClip rzucaCzarOdpedzajacy;
	public AudioClip okrzykDraculi;
	public DraculaSpell draculaSpell;
	
	[SerializeField]
	private Animator draculaAnimator;
	
	// Use this for initialization
	void Start () {
		fog.SetActive(false);
	}
	
	public void ShowDracula(){
		PlaySounds();
	}
	
	public void EndSpell(){
		draculaSpell.UseSpell();
		fog.SetActive(true);
		// Invoke finds HideDracula by its name as a string, so renaming that method silently stops
		// the hide.
		Invoke("HideDracula",0.5f);
	}
	
	private void HideDracula(){
		fog.SetActive(false);
		this.gameObject.SetActive(false); 
	}
	
	public void PlayClapingSounds(){
	
	}
	
	private void PlaySounds(){
	SFXAudio sfxAudio = this.GetComponent<SFXAudio>();
		sfxAudio.PlaySound(okrzykDraculi);
		sfxAudio.PlaySound(rzucaCzarOdpedzajacy);
	}
}
