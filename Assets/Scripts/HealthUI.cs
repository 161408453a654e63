/*
 * Shows the agent's health as the fill of this object's Image, measured against the health it had
 * at Start, and switches to the alert color once the fill drops below 60%.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthUI : MonoBehaviour
{

    float actualHealth;
    Image _image;
    public Color _color;
    Color _initialColor;
    void Start()
    {
        actualHealth = GamePlay.agent.health;
        _image = GetComponent<Image>();
        _initialColor = _image.color;
    }
    void Update()
    {
        _image.fillAmount = GamePlay.agent.health / actualHealth;

        // Neither branch changes the color at exactly 0.6, so the last color stays.
        if (_image.fillAmount < 0.6f)
        {
            if (_image.color != _color)
            {
                _image.color = _color;
            }
        }
        else
        {
            if (_image.fillAmount > 0.6f)
            {
                if (_image.color != _initialColor)
                {
                    _image.color = _initialColor;
                }
            }
        }
    }
}
