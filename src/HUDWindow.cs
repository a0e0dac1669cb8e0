/*
 * HUD window that finds the spells panel as the parent of the ShoesSpell object. It hides the
 * panel at start and shows it through ShowPowerUps, and the window itself also hides at start when
 * HideOnStart is set.
 */
using UnityEngine;

public class HUDWindow : CommonWindowController {

    private GameObject spellsHUDPanel;

    // Use this for initialization
    void Start()
    {
        Debug.Log(FindObjectOfType<ShoesSpell>());

        spellsHUDPanel = FindObjectOfType<ShoesSpell>().transform.parent.gameObject;
        spellsHUDPanel.SetActive(false);

        if (HideOnStart)
            HideWindowWithoutTimeScale();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void HidePowerUps()
    {
        spellsHUDPanel.SetActive(false);
    }

    public void ShowPowerUps()
    {
        spellsHUDPanel.SetActive(true);
    }
}
