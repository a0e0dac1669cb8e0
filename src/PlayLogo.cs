/*
 * Hides its parent object, then has the scene's first LogoController switch to the baked logo.
 */
using UnityEngine;

public class PlayLogo : MonoBehaviour
{
	public void ChangeToBakedLogo()
	{
		transform.parent.gameObject.SetActive(false);
		FindObjectOfType<LogoController>().ChangeToBakedLogo();
	}
}
