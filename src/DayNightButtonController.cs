/*
 * Switches between day and night. Night shows this image with NightSprite and puts TxtrNight on
 * the window view's material. Day hides the image and uses TxtrDay. The starting mode comes from
 * GameMode.NightMode.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayNightButtonController : MonoBehaviour {
    
    public Sprite NightSprite;

    private GameObject WindowView;

    public Texture TxtrDay;
    public Texture TxtrNight;

    /// <summary>
    /// Holds the current mode for ChangeLight; Start always replaces the initial value through one
    /// of the Enable methods.
    /// </summary>
    private bool IsNight = true;

    void Start()
    {
        WindowView = ReferenceController.Instance.WindowView;

        if (GameMode.Instance.NightMode)
            EnableNightMode();
        else
            EnableDayMode();
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    public void ChangeLight()
    {
        if (IsNight)
            EnableDayMode();
        else
            EnableNightMode();
    }

    private void EnableNightMode()
    {
        GetComponent<Image>().enabled = true;
        IsNight = true;

        
        GetComponent<Image>().sprite = NightSprite;

        // When ReferenceController has no WindowView, only the image and the flag change.
        if (WindowView != null)
            WindowView.GetComponent<Renderer>().material.mainTexture = TxtrNight;
    }


    private void EnableDayMode()
    {
        GetComponent<Image>().enabled = false;
        IsNight = false;

        if (WindowView != null)
            WindowView.GetComponent<Renderer>().material.mainTexture = TxtrDay;
    }
}
