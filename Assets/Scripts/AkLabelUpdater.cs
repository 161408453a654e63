/*
 * Drives a UI Text according to number. For 1, Update sets the label to three dashes whenever it
 * shows anything else, and other values leave it untouched. It also holds a scale-pulse pair and
 * zero-padding helpers.
 */
using UnityEngine;
using UnityEngine.UI;

public class AkLabelUpdater : MonoBehaviour
{
    public int number;
    Text textComponent;
    int fadeFlag;
    Vector3 ActualScale = new Vector3(1f, 1f, 1f);
    int lowest;
    int highest;
    int timer;
    // Use this for initialization
    void Start()
    {
        textComponent = this.transform.GetComponent<Text>();
        ActualScale = this.transform.localScale;
        fadeFlag = -1;
        lowest = 100;
    }
    void Update()
    {

        switch (number)
        {
            case 1:
                if (textComponent.text != "---")
                {
                    textComponent.text = "---";
                }
                break;

            default:
                break;
        }
    }
    void scaleEffect(float scl)
    {
        // Grows to scl times the starting scale in 0.1 s; iTween then sends scaleActual to this
        // object, which stops that tween and springs back with easeOutBack.
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", (ActualScale * scl), "time", 0.1f, "easetype", iTween.EaseType.easeInSine, "oncomplete", "scaleActual", "oncompletetarget", this.gameObject));
    }

    void scaleActual()
    {
        iTween.Stop(this.gameObject);
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", ActualScale, "time", 0.1f, "easetype", iTween.EaseType.easeOutBack));
    }

    /// <summary>
    /// For example, 42: 42/10 is 4 and 42/100 is 0, so the result is "0000"+"42", which is
    /// "000042".
    /// </summary>
    string stringIn00xxxFormat(int n)
    {
        // maximum n = 999999;
        if (n / 10 == 0)
            return ("00000" + n);
        else if (n / 100 == 0)
            return ("0000" + n);
        else if (n / 1000 == 0)
            return ("000" + n);
        else if (n / 10000 == 0)
            return ("00" + n);
        else if (n / 100000 == 0)
            return ("0" + n);
        else
            return ("" + n);
    }

    /// <summary>
    /// Same test to four digits: 7 gives "0007", while 1234 stays as it is.
    /// </summary>
    string stringIn00xFormat(int n)
    {
        // maximum n = 9999;
        if (n / 10 == 0)
            return ("000" + n);
        else if (n / 100 == 0)
            return ("00" + n);
        else if (n / 1000 == 0)
            return ("0" + n);
        else
            return ("" + n);
    }

}
