/*
 * Pairs a tutorial state with its hand-place object, set in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class GameTutorialStateToHand
{
    public TutorialPlayController.TutorialState state;
    public GameObject handPlace;
}
