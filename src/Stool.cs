using UnityEngine;

/// <summary>
/// Holds data for one table seat: its id, whether it is free, the seated guest, and the dish, dirty
/// dish, dirty cup and seat objects that TableController toggles.
/// </summary>
public class Stool : MonoBehaviour {
	public int StoolId;
	public bool Free;
	public GameObject Guest;
    public GameObject Diner;
    public GameObject DirtyDish;
    public GameObject DirtyCup;
    public GameObject SeatPosition;
	
}
