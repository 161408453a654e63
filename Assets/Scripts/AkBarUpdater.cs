/*
 * Records the RectTransform's starting scale, anchored position and size in Start, and stores
 * itself in a static field.
 */
using UnityEngine;

public class AkBarUpdater : MonoBehaviour
{
    public int number = 0;
    RectTransform rectTransform;
    Vector3 ActualScale = new Vector3(1f, 1f, 1f);
    Vector2 ActualPosition = new Vector2(0f, 0f);
    Vector2 ActualSize = new Vector2(0f, 0f);
    private static AkBarUpdater agent;
    void Start()
    {
        // Each Start overwrites the static reference, so only the most recently started bar is
        // held.
        AkBarUpdater.agent = this;
        rectTransform = this.transform as RectTransform;
        ActualScale = rectTransform.localScale;
        ActualPosition = rectTransform.anchoredPosition;
        ActualSize = rectTransform.sizeDelta;
    }

    void Update()
    {
        switch (number)
        {
            default:
                break;
        }
    }
}
