/*
 * Applies an item's effect when its trigger collider meets the "HitZone" tag, writing into the
 * Dragon_Manager, Dragon_Action, Dragon_SpeedUpButton and CoinAni singletons. HitType picks the
 * effect. The owner's BeenActive flag stops the same item from applying twice, and Dragon_FlyUnit
 * then acts on it. A "Range" contact flags the item for removal.
 */
using UnityEngine;

public class Dragon_HitUnit : MonoBehaviour
{
    [Tooltip("此逻辑模块的拥有者，在碰到元件后执行对应的操作")]
    public Dragon_FlyUnit Owner;

    [Tooltip("元件类型\n0：得分元件  1：连击元件  2：扣血元件  3：游戏结束元件")]
    public int HitType;

    [Tooltip("元件对应的动画状态机")]
    public Animator CurrectAnimator;
    
    public AudioClip HitAudio;

    public void OnTriggerEnter2D(Collider2D collision)
    {
        // BeenActive is set before the effect, so a second HitUnit sharing this Owner sees it and
        // does nothing.
        if (collision.transform.tag == "HitZone" && Owner.BeenActive == false)
        {
            Owner.BeenActive = true;
            switch (HitType)
            {
                // Type 0 and any value outside 1–5 score. Example: Combo_Now 2 adds 3 points.
                default:
                    // 得分
                    Dragon_Manager.Instance.Score_Now += Dragon_Manager.Instance.Combo_Now + 1;
                    Dragon_Manager.Instance.DragonAnimator.Play("吃");
                    if (HitAudio != null)
                    {
                        Dragon_Audio.Player.PlayOneShot(HitAudio);
                    }
                    break;
                case 1:
                    Dragon_Manager.Instance.ComboTimer = Dragon_Manager.Instance.ComboTime;
                    Dragon_Manager.Instance.Combo_Now++;
                    Dragon_Manager.Instance.DragonAnimator.Play("穿越");
                    CurrectAnimator.Play("呼吸动画");
                    // Only the y comes from this item, so the dragon is pulled level with it.
                    // ForcePos is a Vector2, which drops the z.
                    Dragon_Action.Instance.ForcePos = new Vector3(Dragon_Action.Instance.FollowPoint.position.x, transform.position.y, Dragon_Action.Instance.FollowPoint.position.z);
                    // Dragon_Action counts this down, keeping gravity off and jumps blocked until
                    // it ends.
                    Dragon_Action.Instance.ForcePosTimer = 0.75f;
                    Dragon_Manager.Instance.DragonAnimator.SetBool("SpeedUp", true);
                    if (HitAudio != null)
                    {
                        Dragon_Audio.Player.PlayOneShot(HitAudio);
                    }
                    break;
                case 2:
                    // 扣血
                    Dragon_Manager.Instance.HP_Now--;
                    Dragon_Manager.Instance.DragonAnimator.Play("撞火");
                    Dragon_SpeedUpButton.Instance.Cmd_SpeedDown();
                    if (HitAudio != null)
                    {
                        Dragon_Audio.Player.PlayOneShot(HitAudio);
                    }
                    break;
                case 3:
                    Dragon_Manager.Instance.FireStoneEffectTimer = Dragon_Manager.Instance.FireStoneEffectTime;
                    if (HitAudio != null)
                    {
                        Dragon_Audio.Player.PlayOneShot(HitAudio);
                    }
                    break;
                case 4:
                    // 回血
                    Dragon_Manager.Instance.HP_Now++;
                    // Healing never lifts HP_Now above HP_Base.
                    if (Dragon_Manager.Instance.HP_Now > Dragon_Manager.Instance.HP_Base)
                    {
                        Dragon_Manager.Instance.HP_Now = Dragon_Manager.Instance.HP_Base;
                    }
                    if (HitAudio != null)
                    {
                        Dragon_Audio.Player.PlayOneShot(HitAudio);
                    }
                    break;
                case 5:
                    Dragon_Manager.Instance.Coin_Count++;
                    CoinAni.Instance.Cmd_LoadCoinAni(this.gameObject.transform.gameObject, 1);
                    if (HitAudio != null)
                    {
                        Dragon_Audio.Player.PlayOneShot(HitAudio);
                    }
                    break;
            }
        }
        // Checked separately from the HitZone branch, so active items still get flagged and
        // Dragon_FlyUnit destroys them on its next Update.
        if (collision.transform.tag == "Range" && Owner.BeenOutRange == false)
        {
            Owner.BeenOutRange = true;
        }
    }
}
