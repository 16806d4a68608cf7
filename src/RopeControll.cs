/*
 * Slides two ring objects along fixed paths, the big one from BigUp to BigDown and the small one
 * from SmallDown to SmallUp, each at speed units per second. When a ring arrives it snaps back to
 * its start point and its clock restarts, so each one moves in a single direction on a loop.
 * Nothing moves while the game manager reports the game is not running.
 */
using UnityEngine;

public class RopeControll : MonoBehaviour {

    public GameObject pierscienSmall;
    public GameObject pierscienBig;
    public Transform BigUp;
    public Transform BigDown;
    public Transform SmallUp;
    public Transform SmallDown;

    public float speed = 5;


    private float startTimeBig;
    private float journeyLengthBig;

    private float startTimeSmall;
    private float journeyLengthSmall;


    // Use this for initialization
    void Start () {

        pierscienBig.transform.position = BigUp.transform.position;
        startTimeBig = Time.time;
        journeyLengthBig = Vector3.Distance(BigUp.transform.position, BigDown.transform.position);


        pierscienSmall.transform.position = SmallDown.transform.position;
        startTimeSmall = Time.time;
        journeyLengthSmall = Vector3.Distance(SmallDown.transform.position, SmallUp.transform.position);
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (!Singleton.GameManager.IsGameRunning)
        {
            return;
        }

        // Progress comes from the time since the last restart; e.g. a 10-unit path at speed 5
        // takes 2 seconds.
        float distCoveredBig = (Time.time - startTimeBig) * speed;
        float fracJourneyBig = distCoveredBig / journeyLengthBig;
        pierscienBig.transform.position = Vector3.Lerp(BigUp.transform.position, BigDown.transform.position, fracJourneyBig);

        // Vector3.Lerp clamps the fraction to 1, so the ring sits exactly on the end point once it
        // arrives, and this test then restarts it.
        if (pierscienBig.transform.position == BigDown.transform.position)
        {
            pierscienBig.transform.position = BigUp.transform.position;
            startTimeBig = Time.time;
        }

        float distCoveredSmall = (Time.time - startTimeSmall) * speed;
        float fracJourneySmall = distCoveredSmall / journeyLengthSmall;
        pierscienSmall.transform.position = Vector3.Lerp(SmallDown.transform.position, SmallUp.transform.position, fracJourneySmall);

        if (pierscienSmall.transform.position == SmallUp.transform.position)
        {
            pierscienSmall.transform.position = SmallDown.transform.position;
            startTimeSmall = Time.time;
        }

    }
}
