/*
 * Optionally emits a particle burst at start, then destroys its object after destroyTime seconds,
 * unless the game manager's resulting flag is set at that moment, in which case the object stays.
 */
using UnityEngine;

public class DestroyObjecter : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem particleSystem;
    [SerializeField]
    private float destroyTime;

    [SerializeField]
    private int Emit;
    

    // Use this for initialization
    void Start()
    {
        if(Emit > 0)
        {
            particleSystem.Emit(Emit);
        }
        Invoke("destroy",destroyTime);
    }


    void destroy()
    {
        if (MyGameManager.gameManager.resulting == false)
        {
            
            Destroy(this.gameObject);
        }
    }
}
