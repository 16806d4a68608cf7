/*
 * Switches a loading screen between a progress view and a "press any key" view, and in the latter
 * tells ScenesManager about the first key press.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreenScript : MonoBehaviour
{
    public Text progressText;
    public Text pressButtonText;
    public Text loadingText;
    /// <summary>
    /// Set by WaitForPressMode and cleared by ProgressMode; Update only watches for keys while it
    /// is true.
    /// </summary>
    public bool WaitForKeyPress = false;

    private void Start()
    {
        progressText.text = "0%";
    }

    public void SetProgressText(string progress)
    {        
        progressText.text = progress;
    }

    public void WaitForPressMode()
    {
        WaitForKeyPress = true;
        pressButtonText.gameObject.SetActive(true);
        progressText.gameObject.SetActive(false);
        loadingText.gameObject.SetActive(false);
    }

    public void ProgressMode()
    {
        WaitForKeyPress = false;
        pressButtonText.gameObject.SetActive(false);
        progressText.gameObject.SetActive(true);
        loadingText.gameObject.SetActive(true);
    }

    private void Update()
    {
        if (WaitForKeyPress == true)
        {
            if (Input.anyKeyDown == true)
            {
                // Leaving wait mode before notifying clears WaitForKeyPress, so one press is
                // reported only once even if more keys follow.
                ProgressMode();
                Singleton.ScenesManager.FirstLodingScreenKeyPress();
            }
        }
    }
}
