/*
 * Keeps an item group placed on the track by the same lap-distance-to-z mapping the opponents use.
 * Once the group is more than 200 units behind the player, it re-activates every child and enables
 * each child's box collider.
 */
using UnityEngine;

public class PickUpItem : Vehicle
{
    public override void OnStart()
    {

    }
    public override void OnUpdate()
    {
        // Within 300 of either lap end, while the lap arch is 0 to 300 ahead, z is measured from
        // the arch; elsewhere it is the lap-distance gap to the player.
        if (GamePlay.agent.lapArch.position.z < 300f && GamePlay.agent.lapArch.position.z > 0f && whetherOnBorder())
        {
            float lapRemaining = GamePlay.agent.lapLength - currDistance;
            if (lapRemaining < 300f)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, GamePlay.agent.lapArch.position.z - (GamePlay.agent.lapLength - currDistance));
            }
            if (lapRemaining > GamePlay.agent.lapLength - 300f)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, GamePlay.agent.lapArch.position.z + currDistance);
            }
        }
        else
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, currDistance - GamePlay.player.currDistance);
        }
        if (transform.position.z < -200f)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(true);
                if (transform.GetChild(i).GetComponent<BoxCollider>() != null)
                {
                    transform.GetChild(i).GetComponent<BoxCollider>().enabled = true;
                }
            }
        }
    }

    private bool whetherOnBorder()
    {
        float lapRemaining = GamePlay.agent.lapLength - currDistance;
        if (lapRemaining > GamePlay.agent.lapLength - 300f || lapRemaining < 300f)
        {
            return true;
        }
        return false;
    }
}
