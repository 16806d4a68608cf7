/*
 * Moves one player each frame with the input device it was assigned, turns it to face its motion,
 * and lets it shove nearby players with a button press. Input is ignored until SetNewControls has
 * assigned a control index, while the game is not running, and while blockThisPlayer is set.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    public Animator anim;
    public SpriteRenderer headSprite;
    bool init;

    Rigidbody2D playerRigidbody;
    public bool blockThisPlayer;
    public float ForceMultipier = 3;
    public int ControlerInCharge = -1;

    // Use this for initialization
    void Start()
    {
        playerRigidbody = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {

        if (Singleton.GameManager.IsGameRunning && init && !blockThisPlayer)
        {                     

            float moveHorizontal = 0;
            float moveVertical = 0;

            // Indexes above the connected joystick count read the keyboard: with 2 joysticks,
            // index 3 reads keys and index 2 reads joypad 2.
            if (ControlerInCharge > Input.GetJoystickNames().Length)
            {
                moveHorizontal = ControlHelper.GetHorizontalKeyboardValue(ControlerInCharge);
                moveVertical = ControlHelper.GetVerticalKeyboardValue(ControlerInCharge);
            }
            else
            {
                moveHorizontal = ControlHelper.GetHorizontalJoypadValue(ControlerInCharge);
                moveVertical = ControlHelper.GetVerticalJoypadValue(ControlerInCharge);
            }

            anim.SetFloat("Speed", Mathf.Max( Mathf.Abs( moveHorizontal), Mathf.Abs(moveVertical) ));            
            // Both attack flags are cleared every frame and set again only by a hit in this frame.
            anim.SetBool("AttackRight", false);
            anim.SetBool("AttackLeft", false);
            // Dividing by ForceMultipier (default 3) turns a full stick push of 1 into an impulse
            // of about 0.33 every frame.
            moveHorizontal = moveHorizontal / ForceMultipier;
            moveVertical = moveVertical / ForceMultipier;

            Vector2 move = new Vector2(moveHorizontal, moveVertical);     


            playerRigidbody.AddForce(move, ForceMode2D.Impulse);

            if (moveHorizontal != 0 || moveVertical != 0)
                playerRigidbody.rotation = -Mathf.Atan2(moveHorizontal, moveVertical) * 180 / Mathf.PI;

            // Fires on button 0 of the matching joystick or on the digit key with the same number,
            // e.g. index 2 uses Alpha2.
            if (Input.GetKeyDown("joystick " + ControlerInCharge + " button 0") || Input.GetKeyDown(KeyCode.Alpha0 + ControlerInCharge))
            {
                // Two parallel 1-unit rays start 0.4 units to each side and run along the facing
                // direction, hitting only the PLAYERS layer; a player crossed by both rays
                // receives both pushes.
                RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position - transform.right * 0.4f, transform.up, 1f, 1 << LayerMask.NameToLayer("PLAYERS"));

                for (int i = 0; i < hits.Length; i++)
                {

                    // The layer mask also matches this player's own collider, so it is skipped
                    // here.
                    if (hits[i].collider.gameObject != gameObject)
                    {
                        Debug.DrawRay((Vector2)(transform.position - transform.right * 0.4f), transform.up, Color.white, 0.5f);

                        Vector2 targetDir = hits[i].transform.position - transform.position;

                        // The direction is not normalized, so the push grows with distance: a
                        // target 0.8 units away gets an impulse of 4.8.
                        hits[i].collider.GetComponent<Rigidbody2D>().AddForce(targetDir * 6, ForceMode2D.Impulse);

                        SoundManager.PlayCappedSFX(SoundManager.LoadFromGroup("hurt"), "hurt", float.MaxValue, float.MaxValue, Vector3.zero);

                        anim.SetBool("AttackLeft", true);

                    }


                }

                RaycastHit2D[] hits2 = Physics2D.RaycastAll(transform.position + transform.right * 0.4f, transform.up, 1f, 1 << LayerMask.NameToLayer("PLAYERS"));

                for (int i = 0; i < hits2.Length; i++)
                {
                    if (hits2[i].collider.gameObject != gameObject)
                    {
                        Debug.DrawRay((Vector2)(transform.position + transform.right * 0.4f), transform.up, Color.white, 0.5f);

                        Vector2 targetDir = hits2[i].transform.position - transform.position;


                        hits2[i].collider.GetComponent<Rigidbody2D>().AddForce(targetDir * 6, ForceMode2D.Impulse);

                        SoundManager.PlayCappedSFX(SoundManager.LoadFromGroup("hurt"), "hurt", float.MaxValue, float.MaxValue, Vector3.zero);

                        anim.SetBool("AttackRight", true);
                    }

                }

            }

        }
    }


    public void SetNewControls(int controlIndex)
    {

        // Also sets init, which Update requires before it reads any input.
        ControlerInCharge = controlIndex;
        init = true;
    }

    public void ReplaceHead(Sprite headRef)
    {
        headSprite.sprite = headRef;
    }
}
