/*
 * Provides stadium services through a static current instance. At start it loads Game.scene
 * additively. It can show a smoothed frame-time readout, swap terrain grass and panel textures
 * from resources, spawn a pair of confetti effects, and play background or end audio through its
 * AudioSource.
 */
using Bitverse.Unity.Gui;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StadiumController : MonoBehaviour 
{
    public static StadiumController current;
    public Text fps;
    public Terrain terrain;
    public GameObject confettiObj;
    public AudioClip clipBackground;
    public AudioClip clipEnd;
    float _deltaTime;

    GameObject _conf1,_conf2;


    //-- override

    void Awake()
    {
        current = this;
    }

    void Start()
    {
        fps.enabled = false;
        if (Game.scene!=null && Game.scene!=string.Empty) {
            SceneManager.LoadScene(Game.scene,LoadSceneMode.Additive);
        }
    }

    void Update()
    {
        if (fps.enabled) {
            ShowFps();
        }
    }

    void ShowFps()
    {
        // This is a moving average with weight 0.1: from 0.02, a 0.03 frame gives 0.021, which
        // shows as 21 ms and about 48 fps.
        _deltaTime += (Time.deltaTime - _deltaTime) * 0.1f;
        float msec = _deltaTime * 1000.0f;
        float fpsV = 1.0f / _deltaTime;
        fps.text = string.Format("{0:0.0} ms {1:0.} fps", msec, fpsV);
    }

    //-- met


    public void SetGrassTexture(int skinId1,int skinId2)
    {
        SplatPrototype[] textures = terrain.terrainData.splatPrototypes;
        // Only the first two splat layers are replaced. The array is assigned back and refreshed
        // so the terrain shows the new textures.
        textures[0].texture = DataFile.LoadResTexture("textures/grass_1_"+skinId1) as Texture2D;
        textures[1].texture = DataFile.LoadResTexture("textures/grass_2_"+skinId2) as Texture2D;
        terrain.terrainData.splatPrototypes = textures;
        terrain.terrainData.RefreshPrototypes();
        terrain.Flush();
    }

    public void SetAdvPanelTexture(int panelId,string textureFile)
    {
        // Panels are found by the child name "panel0" plus the id, so id 3 looks for "panel03".
        transform.Find("panel0"+panelId).GetComponent<Renderer>().material.mainTexture = DataFile.LoadResTexture("textures/"+textureFile);
    }

    public void StartConfetti()
    {
        // Any existing confetti is destroyed first, so repeated calls keep at most two.
        DestroyConfetti();
        GameObject go1 = Instantiate(confettiObj);
        GameObject go2 = Instantiate(confettiObj);
        // The two copies sit at x = 57, mirrored across z = 0.
        go1.transform.position = new Vector3(57f,0.2f,5.3f);
        go2.transform.position = new Vector3(57f,0.2f,-5.3f);
        _conf1 = go1;
        _conf2 = go2;
    }

    public void DestroyConfetti()
    {
        if (_conf1!=null) Destroy(_conf1);
        if (_conf2!=null) Destroy(_conf2);
        _conf1 = null;
        _conf2 = null;
    }

    public void PlayBGSound()
    {
        GetComponent<AudioSource>().clip = clipBackground;
        GetComponent<AudioSource>().loop = true;
        GetComponent<AudioSource>().Play();
    }

    public void PlayEndSound()
    {
        GetComponent<AudioSource>().clip = clipEnd;
        GetComponent<AudioSource>().loop = false;
        GetComponent<AudioSource>().Play();
    }

}
