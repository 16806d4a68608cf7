using UnityEngine;

public class RotatingLights : MonoBehaviour
{
    public GameObject light1;
    public GameObject light2;
    Vector3 rotation = new Vector3(4,0,0);

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        if (Singleton.GameManager.IsGameRunning)
        {
            light1.transform.Rotate(rotation);
            light2.transform.Rotate(rotation);
        }

    }
}
