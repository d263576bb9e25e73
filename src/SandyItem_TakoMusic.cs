/*
 * Using the item starts music on the shared tentacle animation unit, and it refuses while music is
 * already playing. Otherwise it resets the prepare timer, loops the same named animation on track
 * 0 of the main and shadow skeletons, and sets the play phase and stop count. The unit is taken
 * from the singleton in Start, and again in Update if it was missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SandyItem_TakoMusic : SandyItem
{
    public Animation_SquidwardTentacles TakoAniUnit;

    public override bool Cmd_ItemUsing()
    {
        if (TakoAniUnit.StartPlayMusic)
        {
            return false;
        }

        TakoAniUnit.Play_PrepareTimer = 0f;

        TakoAniUnit.StartPlayMusic = true;
        TakoAniUnit.CurrectSpine.AnimationState.SetAnimation(0, "吹笛", true);
        TakoAniUnit.ShadowSpine.AnimationState.SetAnimation(0, "吹笛", true);
        TakoAniUnit.PlayPhase = 2;
        TakoAniUnit.StopNeedCount = 1;

        return true;
    }

    // Start is called before the first frame update
    void Start()
    {
        TakoAniUnit = Animation_SquidwardTentacles.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        // This covers a singleton that only appears after this item's Start has run.
        if (TakoAniUnit == null && Animation_SquidwardTentacles.Instance != null)
        {
            TakoAniUnit = Animation_SquidwardTentacles.Instance;
        }
    }
}
