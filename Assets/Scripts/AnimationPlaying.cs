/*
 * Leans a model left or right by steering input. Start sets up the "LEFT" and "RIGHT" animation
 * states, and each Update smooths the agent's horizontal input and scrubs both states by it.
 */
using UnityEngine;

public class AnimationPlaying : MonoBehaviour
{
    private AnimationState leanLeft;
    private AnimationState leanRight;
    private float inputSteer;
    private bool gameStarted = false;
    private bool gameEnd = false;
    private bool playerDone = false;
    public float inputHorizontal;
    void Start()

    {
        leanLeft = GetComponent<Animation>() ["LEFT"];
        leanRight = GetComponent<Animation>() ["RIGHT"];
        // Layer 10 with additive blending and full weight stacks the lean over lower-layer
        // animations.
        leanLeft.layer = 10;
        leanRight.layer = 10;
        leanLeft.blendMode = AnimationBlendMode.Additive;
        leanRight.blendMode = AnimationBlendMode.Additive;
        leanLeft.wrapMode = WrapMode.ClampForever;
        leanRight.wrapMode = WrapMode.ClampForever;
        leanRight.enabled=true;
        leanLeft.enabled=true;
        leanRight.weight=1;
        leanLeft.weight=1;
    }

    // Update is called once per frame
    void Update()
    {
        // Eases toward twice the input, so an input of 0.5 already aims at full lean; the result
        // is clamped to between -1 and 1.
        inputSteer = Mathf.Lerp(inputSteer, GamePlay.agent.inputHorizontal*2f, 10 * Time.deltaTime);
        if (inputSteer > 1)
        {
            inputSteer = 1;
        }
        if (inputSteer < -1)
        {
            inputSteer = -1;
        }
        // A steer of -0.4 sets LEFT to 0.4 and RIGHT to -0.4.
        leanLeft.normalizedTime=-inputSteer;
        leanRight.normalizedTime=inputSteer;
    }
}
