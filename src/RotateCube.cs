/*
 * While the game is running, pushes this object's Rigidbody2D each frame by the Horizontal and
 * Vertical axes times ForceMultipier; full right with the default of 2 adds a force of (2, 0).
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RotateCube : MonoBehaviour
{
    public float ForceMultipier = 2;
    void Start()
    { }
    void Update()
    {
        if (Singleton.GameManager.IsGameRunning)
        {
            float h = Input.GetAxis("Horizontal");
            float v = Input.GetAxis("Vertical");
            h = h * ForceMultipier;
            v = v * ForceMultipier;
            this.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(h, v));
        }
        
    }
}
