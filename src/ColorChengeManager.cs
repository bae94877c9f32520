/*
 * Keeps one persistent color manager that recolors the shared ball, trail, zone and death-effect
 * assets for a red ball and a blue ball. ColorChengeCall picks a pair of colors from the colors
 * array and passes it to SetColor. SetColor writes the pair into the assets at index 0 (red) and
 * index 1 (blue). Other scripts read the static instance and its invisible flag.
 */
using UnityEngine;


public class ColorChengeManager : MonoBehaviour {

    private static bool created = false;
    public static ColorChengeManager colorChengeManager;


    public Color nowColorRed;
    public Color nowColorBlue;

    [SerializeField] private Material[] ballMaterial;
    [SerializeField] private Material[] ballTrailMaterial;
    [SerializeField] private Material[] zoneMaterial;
    [SerializeField] private Color[] colors;

    [SerializeField] private ParticleSystem[] ballDeathEffect;

    public bool invisible;// 赤の時に青に当たっても死なない

    void Awake()
    {
        // The first instance survives scene loads and becomes the static instance; any later copy
        // destroys itself.
        if (!created)
        {
            DontDestroyOnLoad(this.gameObject);
            created = true;
            colorChengeManager = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// 呼び出し
    /// </summary>
    /// <param name="num">色</param>
    public void ColorChengeCall(int num)
    {
        // Palette n uses colors[2n] and colors[2n+1], so 2 selects colors[4] and colors[5]. Any
        // other number keeps the current pair but still reapplies it.
        if (num == 0)
        {
            nowColorRed = colors[0];
            nowColorBlue = colors[1];
        }
        else if (num == 1)
        {
            nowColorRed = colors[2];
            nowColorBlue = colors[3];
        }else if (num == 2)
        {
            nowColorRed = colors[4];
            nowColorBlue = colors[5];
        }else if (num == 3)
        {
            nowColorRed = colors[6];
            nowColorBlue = colors[7];
        }
        SetColor(nowColorRed, nowColorBlue);
    }

    /// <summary>
    /// ボールのエフェクトの発光するオブジェクトと
    /// パーティクルの色を設定する
    /// </summary>
    /// <param name="set1">赤ボール色</param>
    /// <param name="set2">青ボール色</param>
    public void SetColor(Color set1, Color set2)
    {
        EmissionMaterialColorSet(ballMaterial[0],set1);
        EmissionMaterialColorSet(ballMaterial[1],set2);
       
        // Trails take the colors through the _TintColor property rather than emission.
        ballTrailMaterial[0].SetColor("_TintColor", set1);
        ballTrailMaterial[1].SetColor("_TintColor", set2);


        // Zones reuse the ball colors at quarter opacity.
        Color zone1 = set1;
        zone1.a = 0.25f;

        Color zone2 = set2;
        zone2.a = 0.25f;

        zoneMaterial[0].SetColor("_TintColor", zone1);
        zoneMaterial[1].SetColor("_TintColor", zone2);

        ballDeathEffect[0].startColor = set1;
        ballDeathEffect[1].startColor = set2;
    }


    private void EmissionMaterialColorSet(Material material,Color set)
    {
        material.SetColor("_Color", set);
        // Turns emission on for the material before setting its emission color.
        material.EnableKeyword("_EMISSION");
        material.SetColor("_EmissionColor", set);
    }
    // Use this for initialization
    void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
