/*
 * Hides this button's NotificationIcon child once, at Start, when no earned achievement is waiting
 * for its prize; the empty Update never shows it again.
 */
using UnityEngine;
using UnityEngine.UI;



public class ButtonAchievements : MonoBehaviour
{

    private Image NotificationIcon;
    void Start()
    {
        foreach (Transform child in gameObject.transform)
        {
            if (child.gameObject.name == "NotificationIcon" && !AchievementsController.Instance.HasNewAchievements())
            {
                child.gameObject.SetActive(false);
            }
        }
    }

    private void Update()
    {
    }
}
