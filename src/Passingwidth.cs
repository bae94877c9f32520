/*
 * At Start, stretches a wall piece from the edge of the central gap out to courseEdge, on the side
 * chosen by the sign of its x.
 */
using UnityEngine;

public class Passingwidth : MonoBehaviour
{
    public float height;
    public float width;

    [SerializeField] private float courseEdge = 7.5f;

    void Start()
    {
        // 中央に width の通路を空けて端まで埋める
        float s = Mathf.Sign(transform.position.x);
        float size = courseEdge - width / 2;
        transform.localScale = new Vector3(size, transform.localScale.y, height);
        Vector3 p = transform.position;
        // With width 3, size is 6 and x is ±4.5, so the piece spans from 1.5 to 7.5.
        transform.position = new Vector3(s * (width / 2 + size / 2), p.y, p.z);
    }
}
