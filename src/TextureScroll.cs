using UnityEngine;

public class TextureScroll : MonoBehaviour
{
    public float speed = 0.5f;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Singleton.GameManager.IsGameRunning)
        {
            Vector2 offset = new Vector2(Time.time * speed, 0);
            GetComponent<Renderer>().material.mainTextureOffset = offset;
        }

    }
}
