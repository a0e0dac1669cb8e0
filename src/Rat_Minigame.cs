/*
 * Runs a tap-to-scare rat. A click adds a TapRat achievement occurrence, disables the collider and
 * tweens the rat to outPosition over 6 seconds. It then jumps to rightPosition and tweens back to
 * its starting spot over 2 seconds before clicks are enabled again. Awake records that starting
 * spot by moving onScenePosition onto the rat.
 */
using DG.Tweening;
using UnityEngine;

public class Rat_Minigame : MonoBehaviour
{
    public Transform outPosition;
    public Transform rightPosition;
    public Transform onScenePosition;

    private Animator animator;
    public AudioClip ratFootstep;

    private void Awake()
    {
        DOTween.Init();
        animator = GetComponent<Animator>();
        onScenePosition.position = transform.position;
    }

    void OnMouseDown()
    {
        GoOut();
    }

    void GoOut()
    {
        AchievementsController.Instance.AddAchievementOccurence("TapRat");

        transform.DOMove(outPosition.position, 6f).OnComplete(() =>
        {
            ChangePlace();
        });
        // With the collider off, OnMouseDown gets no further taps until OnScene, so one trip
        // cannot be restarted midway.
        GetComponent<BoxCollider2D>().enabled = false;
        animator.SetTrigger("onClick");
    }

    void ChangePlace()
    {
        DOTween.Kill(transform);
        transform.position = rightPosition.position;
        DOTween.Init();
        Debug.Log(rightPosition.position);
        Debug.Log(onScenePosition.position);
        transform.DOMove(onScenePosition.position, 2f).OnComplete(() =>
        {
            OnScene();
        });
    }

    void OnScene()
    {
        GetComponent<BoxCollider2D>().enabled = true;
        animator.SetTrigger("idle");
    }

    public void PlayFootstepSound()
    {
        var audioSource = GetComponent<AudioSource>();
        if (audioSource != null && ratFootstep != null)
        {
            audioSource.PlayOneShot(ratFootstep);
        }
    }
}
