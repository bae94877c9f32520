/*
 * After an optional delay in seconds, slides the bar along x, turning back at ±edge.
 */
using UnityEngine;

public class MoveBar : MonoBehaviour
{
    public float direction = -1f;
    public float delay;

    [SerializeField] private float speed = 4f;
    [SerializeField] private float edge = 4f;

    void Update()
    {
        if (delay > 0f)
        {
            delay -= Time.deltaTime;
            return;
        }
        Vector3 p = transform.position;
        float x = p.x + direction * speed * Time.deltaTime;
        // コースの端で折り返す
        if (Mathf.Abs(x) > edge)
        {
            // With edge 4, an x of 4.1 is clamped to 4 and the direction flips, so the next frame
            // moves the bar back toward 0.
            x = Mathf.Sign(x) * edge;
            direction = -direction;
        }
        transform.position = new Vector3(x, p.y, p.z);
    }
}
