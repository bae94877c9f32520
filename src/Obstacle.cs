/*
 * At Start, gives an obstacle the material of its tag's colour; LerpMaterialAlpha fades its
 * _TintColor alpha to zero over half a second.
 */
using UnityEngine;
using System.Collections;

public class Obstacle : MonoBehaviour
{
    public bool notSetMaterial;

    [SerializeField] private Material redMaterial;
    [SerializeField] private Material blueMaterial;

    void Start()
    {
        if (notSetMaterial) return;
        // タグの色のマテリアル
        GetComponent<MeshRenderer>().material = tag == "Red" ? redMaterial : blueMaterial;
    }

    public void LerpMaterialAlpha()
    {
        StartCoroutine(MaterialAlphaLerp(0.5f));
    }

    private IEnumerator MaterialAlphaLerp(float timeMax)
    {
        // Reading material gives this renderer its own copy, so the fade leaves other obstacles
        // that share the material unchanged.
        Material mat = GetComponent<MeshRenderer>().material;
        Color color = mat.GetColor("_TintColor");
        float time = 0f;
        while (time < timeMax)
        {
            time += Time.deltaTime;
            // For example, at 0.25 of 0.5 seconds the alpha is halfway between its start value and
            // 0.
            mat.SetColor("_TintColor", new Color(color.r, color.g, color.b, Mathf.Lerp(color.a, 0f, time / timeMax)));
            yield return null;
        }
    }
}
