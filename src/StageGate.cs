/*
 * Shows a gate's stage number text and tints its glass sprite, either at once from a StageRule or
 * with a half-second fade to a given colour.
 */
using UnityEngine;
using System.Collections;

public class StageGate : MonoBehaviour
{
    public TextMesh textMesh;
    public int stageNum;

    [SerializeField] private SpriteRenderer glassSprite;
    [SerializeField] private Color[] ruleColors; // StageRule の順

    public void SpriteColorSet(StageRule rule)
    {
        // A StageRule value beyond the five colours that Scenes supplies throws
        // IndexOutOfRangeException.
        glassSprite.color = ruleColors[(int)rule];
    }

    public void GlassSpriteColorChengeStart(Color color)
    {
        StartCoroutine(GlassSpriteColorChenge(color, 0.5f));
    }

    private IEnumerator GlassSpriteColorChenge(Color color, float timeMax)
    {
        Color from = glassSprite.color;
        float time = 0f;
        while (time < timeMax)
        {
            time += Time.deltaTime;
            glassSprite.color = Color.Lerp(from, color, time / timeMax);
            yield return null;
        }
        // Sets the exact target colour, since time / timeMax on the last step need not land on 1.
        glassSprite.color = color;
    }
}
