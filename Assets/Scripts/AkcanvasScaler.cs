/*
 * Rescales the direct children of this object once in Awake, so a layout built for
 * referenceResolution fits the current screen. Each child's position is multiplied by the width
 * and height ratios separately. Its scale uses ratios picked by UI_SCALE_MODE: MatchWidth uses the
 * width ratio on both axes, MatchHeight uses the height ratio on both, and the other modes use
 * each axis's own ratio.
 */
using UnityEngine;

public class AkcanvasScaler : MonoBehaviour
{
    public enum UiScaleMode { MatchWidth = 0, MatchHeight = 1, Stretch = 2, matchWidthHeight = 3 };
    public UiScaleMode UI_SCALE_MODE;
    public Vector2 referenceResolution = new Vector2(768f, 1366f);
    Vector2 sizeDelta = new Vector2(0f, 0f);
    RectTransform _rectTransform;
    float wmult;
    float hmult;
    float scaleWidthMul;
    float scaleHeightMul;

    float usedmult;
    float oldHighest;
    float oldLowest;
    float newHighest;
    float newLowest;
    float highGapPercent;
    float lowGapPercent;
    float topVar;
    float bottomVar;
    void Awake()
    {
        // For example, a 1080x1920 screen against 768x1366 gives wmult 1.40625 and hmult about
        // 1.4056.
        wmult = Screen.width / referenceResolution.x;
        hmult = Screen.height / referenceResolution.y;
        scaleWidthMul = wmult;
        scaleHeightMul = hmult;
        switch (UI_SCALE_MODE)
        {
            case UiScaleMode.MatchWidth:
                scaleHeightMul = wmult;
                break;
            case UiScaleMode.MatchHeight:
                scaleWidthMul = hmult;
                break;
            case UiScaleMode.Stretch:
                break;
            case UiScaleMode.matchWidthHeight:
                break;
            default:
                break;
        }
        // Only direct children are changed; deeper descendants follow through their parents'
        // transforms.
        for (int i = 0; i < this.transform.childCount; i++)
        {
            _rectTransform = this.transform.GetChild(i).GetComponent<RectTransform>();
            sizeDelta = new Vector2(_rectTransform.sizeDelta.x * _rectTransform.localScale.x, _rectTransform.sizeDelta.y * _rectTransform.localScale.y);

            // Position always stretches per axis, even in MatchWidth or MatchHeight.
            _rectTransform.localPosition = new Vector3(_rectTransform.localPosition.x * wmult, _rectTransform.localPosition.y * hmult, _rectTransform.localPosition.z);
            if (UI_SCALE_MODE != UiScaleMode.matchWidthHeight)
                _rectTransform.localScale = new Vector3(_rectTransform.localScale.x * scaleWidthMul, _rectTransform.localScale.y * scaleHeightMul, _rectTransform.localScale.z);
            else
                _rectTransform.localScale = new Vector3(_rectTransform.localScale.x * scaleWidthMul, _rectTransform.localScale.y * scaleHeightMul, _rectTransform.localScale.z);
        }
    }
}
