/*
 * Keeps one object alive across scene loads that shows or hides the remove-ads buttons with their
 * moving text background, and starts the purchase. Showing checks a stored flag first; hiding
 * turns everything off.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdsRemover : MonoBehaviour
{
    public Transform blackBg;
    public Transform removeAdsButton;
    public Transform removeAdsButtonLeft;
    public Transform movingTextBg;

    public static AdsRemover agent;

    void Awake()
    {
        // The first instance becomes agent and survives scene loads, while any later copy destroys
        // itself.
        if (agent == null)
        {
            DontDestroyOnLoad(gameObject);
            agent = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void showRemoveAdsButton()
    {
        // PlayerPrefs.GetInt returns 0 for an unset key, so the button shows until the flag is
        // stored as nonzero.
        if (PlayerPrefs.GetInt("adsRemoved") == 0)
        {
            removeAdsButton.gameObject.SetActive(true);
            movingTextBg.gameObject.SetActive(true);
        }
    }

    public void showRemoveAdsButtonLeft()
    {
        if (PlayerPrefs.GetInt("adsRemoved") == 0)
        {
            removeAdsButtonLeft.gameObject.SetActive(true);
            movingTextBg.gameObject.SetActive(true);
        }
    }

    public void hideRemoveAdsButton()
    {
        removeAdsButton.gameObject.SetActive(false);
        removeAdsButtonLeft.gameObject.SetActive(false);
        movingTextBg.gameObject.SetActive(false);
    }

    public void setMovingTextYPosition(float yPos)
    {
        // Only y changes and x is kept; the Vector2 converts to a Vector3 with z set to 0.
        movingTextBg.transform.position = new Vector2(movingTextBg.transform.position.x, yPos);
    }

    public void removeAds()
    {
        PurchaseManager.instance.BuyInAppNum(1);
        print("purchaseFlag ");
    }
}
