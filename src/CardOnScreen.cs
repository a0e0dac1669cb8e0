/*
 * Pairs a card object with whether its MemoCardController reports a painting.
 */
using UnityEngine;

[System.Serializable]
public struct CardOnScreen
{
	public GameObject Card;
	
	public bool HasPainting
	{
		get { return Card.GetComponent<MemoCardController>().HasPainting; }
	}
}
