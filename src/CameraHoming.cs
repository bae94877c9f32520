/*
 * In each LateUpdate, after the target has moved, places the camera at the target's z plus a fixed
 * offset.
 */
using UnityEngine;

public class CameraHoming : MonoBehaviour
{
    [SerializeField]
    private Transform target;
    [SerializeField]
    private Vector3 offset;
    // Use this for initialization
    void Start()
    {

    }

    private void LateUpdate()
    {
        transform.position = new Vector3(0, 0, target.position.z) + offset;

    }
}
