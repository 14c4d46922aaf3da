/*
 * Places a label for its parent object on a map plane at height -493.7, converting world positions
 * through AttackAILabelPool.ChangToMapLocalPos plus a fixed offset. Labels with need_no_Disappear
 * sit on their target while the player is within range. Otherwise they are pinned about 158 units
 * from the player toward the target. getPositon stops static labels from being placed again, while
 * need_Move labels follow their target each frame.
 */
using UnityEngine;

public class ShowTaskLabel : MonoBehaviour {
    public bool need_no_Disappear;
    public bool need_Move;
    public bool IsInArea;
    public bool getPositon;

	private Vector3 Toffset = new Vector3(1000,-100,20);
    /// <summary>
    /// Squared distance, so the range is 160 units.
    /// </summary>
    private int AreaDistanceSQR = 25600;
    private Vector3 LastPosint = new Vector3(0,0,0);
    void GetPosition()
    {
		Vector3 tempVector =	AttackAILabelPool.instance.ChangToMapLocalPos(transform.parent.position) + Toffset;
        transform.position = new Vector3(tempVector.x, -493.7f, tempVector.z);
    }
    void Start()
    {
        GetPosition();
    }

    void Jundge()
    {
        if (PlayerController.instance == null)
            return;
        if (ToolFunction.SqrDistance(transform.parent.position, PlayerController.instance.transform.position) < AreaDistanceSQR)
        {
            IsInArea = true;
        }
        else
        {
            IsInArea = false;
        }
    }
    void LateUpdate()
    {
        if (need_no_Disappear)
        {
            // With no player there is no edge to pin to, so the label stays on its target.
            if (IsInArea || PlayerController.instance == null)
            {
                if (!getPositon && AttackAILabelPool.instance != null)
                {
                    GetPosition();
                    if (need_Move)
                        getPositon = false;
                    else
                        getPositon = true;
                }
            }
            else
            {
                if (need_Move)
                {
                    GetPosition();
                }
                // The y of 1 is part of the normalization, so the horizontal offset is a little
                // under 158. It points from the target toward the player and is subtracted, which
                // steps from the player toward the target.
                LastPosint = new Vector3(transform.parent.position.x - PlayerController.instance.transform.position.x, 1f, transform.parent.position.z - PlayerController.instance.transform.position.z).normalized * -158;
                Vector3 tempnpos = new Vector3(PlayerController.instance.transform.position.x - LastPosint.x, -493.7f, PlayerController.instance.transform.position.z - LastPosint.z);
                Vector3 tempMapPos = AttackAILabelPool.instance.ChangToMapLocalPos(tempnpos) + Toffset;
                transform.position = new Vector3(tempMapPos.x, -493.7f, tempMapPos.z);
                getPositon = false;
            }
            // Updated after placement, so a change of area takes effect on the next frame.
            Jundge();
        }
        else
        {
            if (!getPositon && AttackAILabelPool.instance != null)
            {
                GetPosition();
                if (need_Move)
                    getPositon = false;
                else
                    getPositon = true;
            }
        }
    }
}
