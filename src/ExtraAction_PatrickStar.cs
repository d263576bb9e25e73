/*
 * Keeps one diamond tally shared by all instances in a static field, and resets a positive tally
 * to zero on each frame while the quest manager reports the quest finished.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.EventSystems;


public class ExtraAction_PatrickStar : MonoBehaviour
{
    [Tooltip("钻石计数")]
    public static int DiamondCount;

    void Update()
    {
        if (QuestEventManager.Instance != null && QuestEventManager.Instance.QuestFinish)
        {
            if (DiamondCount > 0)
            {
                DiamondCount = 0;
            }
        }
    }
}
