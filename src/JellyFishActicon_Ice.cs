/*
 * Moves a jellyfish across the UI and sometimes stings guests. Cmd_MovePosConfirm picks either a
 * random top-line guest, by HurtPersent chance, or a random point over 500 units away, and resets
 * travel. Update moves the jellyfish along the path by distance covered. On arrival at a guest, it
 * plays the sting animation and sends the guest to phase 2 after HitTime. On arrival at a plain
 * point, it picks a new destination. Completions restart the looping sting or move animation, and
 * the kill button destroys the jellyfish.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
public class JellyFishActicon_Ice : MonoBehaviour
{
    [Tooltip("移动范围")] public List<Vector2> MoveRange;
    [Tooltip("移动速度")] public float MoveSpeed;
    public float MoveDis;
    public float NowMoveDis;
    [Tooltip("水母的UI坐标系")]public RectTransform JellyfishRect;
    public Vector2 StartPos;
    [Tooltip("当前要移动到的位置")] public Vector2 NowMovePos;
    [Tooltip("蜇人的几率")] public float HurtPersent;
    [Tooltip("盯上的客人")] public RectTransform GuestUnit;
    public IceGuestAction GuestInfo;
    [Tooltip("准备蜇人")] public bool Hit;
    [Tooltip("蜇人的时间")] public float HitTime;
    [Tooltip("对应的Spine元件")] public SkeletonGraphic CurrectSpine;

    public AudioClip Jellyfish_Kill;
    // Start is called before the first frame update
    void Start()
    {
        Cmd_MovePosConfirm();
        CurrectSpine.AnimationState.Complete += delegate{Cmd_ChangeHoldingAnimation();};
    }

    // Update is called once per frame
    void Update()
    {
        if(GuestUnit != null){
            // A target that leaves the top line is dropped at once and a new destination is
            // chosen, skipping the rest of this frame.
            if(!GuestInfo.TopLineActive){
                Cmd_MovePosConfirm();
                return;
            }
            NowMovePos = GuestUnit.anchoredPosition;
            // Aims 180 units above the guest's anchor, and recomputes the distance each frame
            // because the guest can move.
            NowMovePos.y += 180;
            MoveDis = Vector2.Distance(StartPos,NowMovePos);
        }
        // Travel is measured in distance rather than time. For example, MoveDis 600 at MoveSpeed
        // 200 takes about 3 seconds.
        if(NowMoveDis<MoveDis){
            NowMoveDis += MoveSpeed*Time.deltaTime;
        }else{
            if(GuestInfo != null){
                if(!Hit){
                    Hit = true;
                    CurrectSpine.AnimationState.SetAnimation(0,"蛰人",true);
                } 
                // HitTime was set to 0.5 when the guest was chosen, so the sting lands about half
                // a second after arrival.
                HitTime -= Time.deltaTime;
                if(HitTime <= 0){
                    GuestInfo.GuestPhase = 2;
                    Hit = false;
                }
            }else{
                Cmd_MovePosConfirm();
            }
        }
        // Vector2.Lerp clamps the ratio, so overshooting MoveDis by one frame's step still lands
        // exactly on the target.
        JellyfishRect.anchoredPosition = Vector2.Lerp(StartPos,NowMovePos,NowMoveDis/MoveDis);
    }

    /// <summary>
    /// 更换移动方向
    /// </summary>
    public void Cmd_MovePosConfirm(){
        GuestUnit = null;
        GuestInfo = null;
        StartPos = JellyfishRect.anchoredPosition;
        bool CanHit = false;
        // HurtPersent is a percentage. For example, 25 gives roughly a one-in-four chance to look
        // for a guest.
        if(Random.Range(0f,100f)<HurtPersent){
            CanHit = true;
        }
        if(CanHit){
            List<GameObject> CanHitGuest = new List<GameObject>();
            foreach (var item in IcePlayerDataManager.Instance.GuestList)
            {
                // Only guests on the top line can be chosen. If there are none, the roll is
                // dropped and a random point is used instead.
                if(item.GetComponent<IceGuestAction>().TopLineActive){
                    CanHitGuest.Add(item);
                }
            }
            if(CanHitGuest.Count>0){
                GameObject Hit = CanHitGuest[Random.Range(0,CanHitGuest.Count)];
                GuestUnit = Hit.GetComponent<RectTransform>();
                GuestInfo = Hit.GetComponent<IceGuestAction>();
                HitTime = 0.5f;
            }else{
                CanHit = false;
            }
        }

        if(!CanHit){
            bool MoveCh = false;
            // Redraws inside the rectangle between MoveRange[0] and MoveRange[1] until the point
            // is more than 500 units away, so that rectangle must be wide enough to allow such a
            // point.
            while(!MoveCh){
                NowMovePos = new Vector2(Random.Range(MoveRange[0].x,MoveRange[1].x),Random.Range(MoveRange[0].y,MoveRange[1].y));
                MoveDis = Vector2.Distance(StartPos,NowMovePos);
                if(MoveDis>500){
                    MoveCh = true;
                }
            }
        }
        
        NowMoveDis = 0;
        CurrectSpine.AnimationState.SetAnimation(0,"移动",true);
    }
    /// <summary>
    /// Looping animations fire Complete every cycle, so this re-applies the sting or move animation
    /// according to Hit.
    /// </summary>
    public void Cmd_ChangeHoldingAnimation(){
        if(Hit){
            CurrectSpine.AnimationState.SetAnimation(0,"蛰人",true);
        }else{
            CurrectSpine.AnimationState.SetAnimation(0,"移动",true);
        }
       
    }

    /// <summary>
    /// 杀死这只水母
    /// </summary>
    public void Cmd_ButtonDown_Kill(){
        // 播放音效
        GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(Jellyfish_Kill);
        // The sound plays on the shared global player, so it keeps playing after this object is
        // destroyed.
        Destroy(gameObject);
    }
}
