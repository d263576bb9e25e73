/*
 * Moves a jellyfish around the UI in legs. Each leg either goes after a random guest whose top
 * line is active, with a HurtPersent percent chance, or heads to a random point inside MoveRange
 * more than 500 units away. Position is a lerp from StartPos to NowMovePos by NowMoveDis/MoveDis,
 * where NowMoveDis grows at MoveSpeed. On reaching a guest it stings, and after HitTime it sets
 * that guest's GuestPhase to 2. It keeps that target until the guest's top line turns off. Each
 * completed Spine animation restarts the sting or move loop depending on Hit, and tapping kills
 * the jellyfish.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class JellyFishActicon : MonoBehaviour
{
    [Tooltip("移动范围")]
    public List<Vector2> MoveRange;
    [Tooltip("移动速度")]
    public float MoveSpeed;
    /// <summary>
    /// MoveDis is the length of the current leg and NowMoveDis the distance covered so far; their
    /// ratio is the lerp fraction.
    /// </summary>
    public float MoveDis;
    public float NowMoveDis;

    [Tooltip("水母的UI坐标系")]
    public RectTransform JellyfishRect;
    public Vector2 StartPos;
    [Tooltip("当前要移动到的位置")]
    public Vector2 NowMovePos;

    [Tooltip("蜇人的几率")]
    public float HurtPersent;
    [Tooltip("盯上的客人")]
    public RectTransform GuestUnit;
    public GuestAction GuestInfo;
    [Tooltip("准备蜇人")]
    public bool Hit;
    [Tooltip("蜇人的时间")]
    public float HitTime;

    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;

    public AudioClip Jellyfish_Kill;
    // Start is called before the first frame update
    void Start()
    {
        Cmd_MovePosConfirm();
        CurrectSpine.AnimationState.Complete += delegate (Spine.TrackEntry trackEntry)
        {
            Cmd_ChangeHoldingAnimation();
        };
    }

    // Update is called once per frame
    void Update()
    {
        if(GuestUnit != null)
        {
            // Once the target's top line is gone, a new leg starts from the current position.
            if(GuestInfo.TopLineActive == false)
            {
                Cmd_MovePosConfirm();
                return;
            } else
            {
                NowMovePos = GuestUnit.anchoredPosition;
                // Aims 180 units above the guest, and the distance is refreshed each frame so the
                // leg follows a moving guest.
                NowMovePos.y += 180;
                MoveDis = Vector2.Distance(StartPos, NowMovePos);
            }
        }

        if(NowMoveDis < MoveDis)
        {
            NowMoveDis += MoveSpeed * Time.deltaTime;
        }
        else
        {
            if(GuestInfo != null)
            {
                if(Hit == false)
                {
                    Hit = true;
                    CurrectSpine.AnimationState.SetAnimation(0, "蛰人", true);
                }
                // HitTime keeps counting down during the sting; at zero the guest's phase is set
                // and Hit is cleared.
                HitTime -= Time.deltaTime;
                if(HitTime <= 0)
                {
                    GuestInfo.GuestPhase = 2;
                    Hit = false;
                }
                
            } else
            {
                Cmd_MovePosConfirm();
            }
        }

        // For example, a leg of 600 units with 150 covered puts the jellyfish a quarter of the way
        // along.
        JellyfishRect.anchoredPosition = Vector2.Lerp(StartPos, NowMovePos, NowMoveDis / MoveDis);
    }

    public void Cmd_MovePosConfirm()
    {
        GuestUnit = null;
        GuestInfo = null;
        StartPos = JellyfishRect.anchoredPosition;
        bool PersentSave = false;
        // Float range, so a HurtPersent of 30 targets a guest on about 30% of legs.
        if(Random.Range(0f, 100f) < HurtPersent)
        {
            PersentSave = true;
        }
        if (PersentSave)
        {
            List<GameObject> HaveTopLineList = new List<GameObject>();
            foreach(GameObject G in PlayerDataManager.Instance.GuestList)
            {
                if(G.GetComponent<GuestAction>().TopLineActive == true)
                {
                    HaveTopLineList.Add(G);
                }
            }
            if (HaveTopLineList.Count > 0)
            {
                GameObject Target = HaveTopLineList[Random.Range(0, HaveTopLineList.Count)];
                GuestUnit = Target.GetComponent<RectTransform>();
                GuestInfo = Target.GetComponent<GuestAction>();
                HitTime = 0.5f;
            } else
            {
                // With no eligible guest, the leg falls back to a random point.
                PersentSave = false;
            }
        }

        if (PersentSave == false)
        {
            bool PosConfirm = false;
            // Retries until a point is more than 500 units away, so MoveRange must be large enough
            // to allow such a point.
            while (PosConfirm == false)
            {
                NowMovePos = new Vector2(Random.Range(MoveRange[0].x, MoveRange[1].x), Random.Range(MoveRange[0].y, MoveRange[1].y));
                MoveDis = Vector2.Distance(StartPos, NowMovePos);
                if(MoveDis > 500)
                {
                    PosConfirm = true;
                }
            }
        }
        // Every leg restarts from zero distance at the current position.
        NowMoveDis = 0;
        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
    }

    /// <summary>
    /// Called on each animation completion, so the loop matches whether the jellyfish is stinging.
    /// </summary>
    public void Cmd_ChangeHoldingAnimation()
    {
        if(Hit)
        {
            CurrectSpine.AnimationState.SetAnimation(0, "蛰人", true);
        } else
        {
            CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
        }
    }

    /// <summary>
    /// Plays the kill sound through the global player before removing the jellyfish.
    /// </summary>
    public void Cmd_ButtonDown_Kill()
    {
        GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(Jellyfish_Kill);
        Destroy(this.gameObject);
    }
}
