/*
 * During Awake, picks the day or night lightmap texture from the global night-mode flag and
 * installs it as the scene's only lightmap. In day mode it also deactivates the object named
 * Particles_night if one exists.
 */
using UnityEngine;

public class LightMapManager : MonoBehaviour {

    public Texture2D lightmapDay;
    public Texture2D lightmapNight;
    public LightmapData lightMap;

    // Use this for initialization
    void Awake() {
        LightmapData[] lightmaps = new LightmapData[1];

        if(GameMode.Instance.NightMode) {
            LightmapData lm = new LightmapData();
            lm.lightmapFar = lightmapNight;
            lightmaps[0] = lm;
        } else {
            LightmapData ld = new LightmapData();
            ld.lightmapFar = lightmapDay;
            lightmaps[0] = ld;
            GameObject particlesNight = GameObject.Find("Particles_night");
            if(particlesNight != null) {
                particlesNight.SetActive(false);
            }
        }
        LightmapSettings.lightmaps = lightmaps;
    }

    // Update is called once per frame
    void Update() {

    }

  
}
