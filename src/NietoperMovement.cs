/*
 * Flies the object through the MidMarkerPoints markers in order, lerping 0.4 seconds per leg, then
 * hands over to the Dracula sequence. After the last leg it shows the fog, calls NonInteractButton
 * on the DraculaSpell, schedules ShowDracula 0.7 seconds later and deactivates itself. The again
 * flag set there makes the next FixedUpdate after reactivation jump back to the first marker and
 * restart the flight.
 */
using System.Collections.Generic;
using UnityEngine;
[RequireComponent(typeof(CharacterController))]
public class NietoperMovement : MonoBehaviour
{

    bool startAnimation;
    Vector3 _targetPosition;
    public GameObject fog;
    public DraculaSpellController drakula;
    int index;
    bool again;
    public List<GameObject> MidMarkerPoints = new List<GameObject>();
    float timeTakenDuringLerp = 0.4f;
    float timeStartedLerp;
    CharacterController controller;
    Vector3 startPosition;

    void Start()
    {
        again = false;
        this.startAnimation = true;
        _targetPosition = MidMarkerPoints[0].transform.position;
    }

    public void StartDraculaAnimation()
    {
        this.startAnimation = true;
    }

    void FixedUpdate()
    {
        if (again)
        {
            this.startAnimation = true;
            again = false;
            base.gameObject.transform.position = MidMarkerPoints[0].transform.position;
            _targetPosition = MidMarkerPoints[0].transform.position;
        }
        if (startAnimation)
        {
            Vector2 currentPosition = new Vector2(transform.position.x,transform.position.z);
            Vector2 targetPosition = new Vector2(_targetPosition.x,_targetPosition.z);
            // Arrival is checked in the x-z plane within 0.2 units; markers 0 to 8 are visited, so
            // the list needs at least nine entries.
            if (Vector2.Distance(currentPosition,targetPosition) < 0.2f && index < 9)
            {

                index = index + 1;
                timeStartedLerp = Time.time;
                startPosition = transform.position;
                // Later targets keep the current height, so the flight stays level at the starting
                // y.
                if (index < 9)
                    _targetPosition = new Vector3(MidMarkerPoints[index].transform.position.x, base.gameObject.transform.position.y, MidMarkerPoints[index].transform.position.z);
                this.startAnimation = true;
            }
            Quaternion newLookRotation = Quaternion.LookRotation(_targetPosition - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, newLookRotation, 15 * Time.deltaTime);

            Move();
            // On reaching marker 8, index becomes 9 above, and because both positions were sampled
            // before Move, this check ends the flight in the same step.
            if (Vector2.Distance(currentPosition, targetPosition) < 0.2f && index == 9)
            {
                this.startAnimation = false;
                fog.SetActive(true);
                index = 0;
                again = true;
                _targetPosition = MidMarkerPoints[0].transform.position;
                base.gameObject.transform.position = MidMarkerPoints[0].transform.position;
                drakula.draculaSpell.GetComponent<DraculaSpell>().NonInteractButton();
                Invoke("ShowDracula", 0.7f);
                base.gameObject.SetActive(false);

            }
        }


    }

    private void Move()
    {
        float timeSinceStarted = Time.time - timeStartedLerp;
        float percentageComplete = timeSinceStarted / timeTakenDuringLerp;

        // Vector3.Lerp clamps its factor to 0..1, so 0.4 s after timeStartedLerp the object sits
        // exactly on the target until the next leg starts.
        transform.position = Vector3.Lerp(startPosition, _targetPosition, percentageComplete);
    }

    private void ShowDracula()
    {
        drakula.gameObject.SetActive(true);
        drakula.ShowDracula();
        fog.SetActive(false);
    }
}
