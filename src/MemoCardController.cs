/*
 * Runs one memory card. Start gets the audio source, wires the button click and fetches the card's
 * painting from MemoTextureManager. A click on a hidden card swaps in the painting, keeps the old
 * cover sprite and reports the card to the manager. HideCard restores that cover. RestartGame
 * fetches a new painting and shows the manager's current cover.
 */
using UnityEngine;
using UnityEngine.UI;

public class MemoCardController : MonoBehaviour {

	public bool HasPainting;

	private Sprite coverCopy;
	private Sprite spritePainting;

	[SerializeField]
	private AudioClip obracanieKarty;
	private AudioSource audioSource;

	private bool hiddenFront = true;

	public string SpriteName {
		get {
			if(spritePainting != null) {
				return spritePainting.name;
			}

			return string.Empty;
		}
	}

	public bool HiddenFront {
		get {
			return hiddenFront;
		}
		private set {
			hiddenFront = value;
		}
	}

	void Start () {
		audioSource = GetComponent<AudioSource>();

		GetComponent<Button>().onClick.AddListener(()=> {
			CardClick();
		});

		spritePainting = MemoTextureManager.Instance.GetSpritePainting(gameObject);
		HasPainting = true;
	}

	public void CardClick() {
		Debug.Log("CAAARD CLICK");

		//ZAKRYCIE
		if(HiddenFront && !MemoGameController.Instance.gamePaused && !MemoTextureManager.Instance.CanCoverAnotherPair()) {
			PlayObracanieSound();

			MemoTextureManager.Instance.StopAllCoroutines();
			MemoTextureManager.Instance.HideCard();
		}

		//ODKRYCIE
		if(HiddenFront && !MemoGameController.Instance.gamePaused) {
			PlayObracanieSound();

			// The cover is saved before the swap so that HideCard can put it back.
			coverCopy = GetComponent<Image>().sprite;
			GetComponent<Image>().sprite = spritePainting;

			HiddenFront = false;

			MemoTextureManager.Instance.ShowCard(gameObject);
		}
	}

	public void HideCard() {
		Debug.Log(gameObject);
		GetComponent<Image>().sprite = coverCopy;
		coverCopy = null;

		HiddenFront = true;
	}

	public void PlayAnimation() {
		GetComponent<Animation>().Play();
	}

	private void PlayObracanieSound() {
		audioSource.PlayOneShot(obracanieKarty);
	}

	public void Deactivate() {
		gameObject.SetActive(false);
	}

	public void RestartGame() {
		gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		spritePainting = MemoTextureManager.Instance.GetSpritePainting(gameObject);
		HasPainting = true; 
		HiddenFront = true;
		// The card gets the manager's current cover, not coverCopy, so a cover change between
		// games takes effect.
		GetComponent<Image>().sprite = MemoTextureManager.Instance.CurrentCover;
		gameObject.SetActive(true);
	}
}
