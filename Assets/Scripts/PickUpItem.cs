using UnityEngine;

/// <summary>
/// Roadside pickup group placed on the looping track in the same way as opponents.
/// </summary>
public class PickUpItem : Vehicle
{
    public override void OnStart()
    {

    }
    public override void OnUpdate()
    {
        // Uses the same lap-seam placement as Opponent, so pickups line up across the wrap.
        if (GamePlay.agent.lapArch.position.z < 300f && GamePlay.agent.lapArch.position.z > 0f && whetherOnBorder())
        {
            float num2 = GamePlay.agent.lapLength - currDistance;
            if (num2 < 300f)
            {
                base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, GamePlay.agent.lapArch.position.z - (GamePlay.agent.lapLength - currDistance));
            }
            if (num2 > GamePlay.agent.lapLength - 300f)
            {
                base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, GamePlay.agent.lapArch.position.z + currDistance);
            }
        }
        else
        {
            base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, currDistance - GamePlay.player.currDistance);
        }
        // Once more than 200 units behind, every child and its collider is re-enabled. This runs
        // on every frame while it stays there, so collected pickups reappear on the next lap.
        if (base.transform.position.z < -200f)
        {
            for (int i = 0; i < base.transform.childCount; i++)
            {
                base.transform.GetChild(i).gameObject.SetActive(true);
                if (base.transform.GetChild(i).GetComponent<BoxCollider>() != null)
                {
                    base.transform.GetChild(i).GetComponent<BoxCollider>().enabled = true;
                }
            }
        }
    }

    private bool whetherOnBorder()
    {
        float num = GamePlay.agent.lapLength - currDistance;
        if (num > GamePlay.agent.lapLength - 300f || num < 300f)
        {
            return true;
        }
        return false;
    }
}
