/*
 * Represents one guest choice in the panel. Cmd_RefreshSpineInfo shows the event name, spawns the
 * event's prefab under SaveSlot, and disables the spawned copy's GuestAction and shadow
 * components. Update then waits two frames before starting a looping animation on the spawned
 * skeleton. Pressing the entry reports its EventID to the manager, and every entry in
 * Panel.GuestList then redraws its mark from Manager.SelectGuestList.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class WorkShop_Panel_GuestInfo : MonoBehaviour
{
    [Tooltip("引用管理器")]
    public WorkShop_Manager Manager ;

    public WorkShow_Panel Panel ;

    [Tooltip("对应的客人数据表")]
    public QuestEventInfo CurrectGuestData ;

    [Tooltip("Spine元件存储位置")]
    public GameObject SaveSlot ;

    [Tooltip("对应的Spine资源")]
    public SkeletonGraphic CurrectSpine ;

    [Tooltip("名字_显示")]
    public Text Name_Show ;

    [Tooltip("是否选取_显示")]
    public Image Select_Show ;

    [Tooltip("是否激活")]
    public int Active ;

    [Tooltip("对应的动画名称")]
    public string AniName ;

    private float Timer ;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // 刷新 Spine 元件信息
    public void Cmd_RefreshSpineInfo() {
        // 角色名字刷新
        Name_Show.text = CurrectGuestData.EventName ;

        // Each call spawns a new instance under SaveSlot; earlier instances are not removed here.
        GameObject ObjectTaker = Instantiate<GameObject>(CurrectGuestData.EventUnit_Prefab,SaveSlot.transform);

        // Type 4 and the default case differ only in the GuestType they write: type 4 writes 0,
        // and the others write the EventID. Type 1 spawns the prefab but configures nothing, so
        // CurrectSpine keeps its previous value, Active is not set, and no animation is started.
        switch (CurrectGuestData.EventType) {
            case 4 :
                // 默认颜色刷新
                ObjectTaker.GetComponent<Image>().raycastTarget = false ;

                // 信息刷新
                ObjectTaker.GetComponent<GuestAction>().CurrectGuestInfo = new GuestInfo();
                ObjectTaker.GetComponent<GuestAction>().CurrectGuestInfo.GuestType = 0 ; 
                ObjectTaker.GetComponent<GuestAction>().enabled = false ;

                CurrectSpine = ObjectTaker.GetComponentInChildren<SkeletonGraphic>();
                CurrectSpine.PhysicsPositionInheritanceFactor = new Vector2(0,0) ;
                CurrectSpine.PhysicsRotationInheritanceFactor = 0 ;

                ObjectTaker.GetComponentInChildren<GuestAction_Shadow>().enabled = false ;
                Active = 2 ;
                AniName = "待机";
                // The last animation whose name contains that text wins; if none match, the
                // literal name is kept.
                foreach (var item in CurrectSpine.SkeletonData.Animations)
                {
                    if (item.Name.Contains("待机")) {
                        AniName = item.Name ;
                    }
                }
            break ;
            
            case 1 :
            break ;

            default :
                // 默认颜色刷新
                ObjectTaker.GetComponent<Image>().raycastTarget = false ;

                // 信息刷新
                ObjectTaker.GetComponent<GuestAction>().CurrectGuestInfo = new GuestInfo();
                ObjectTaker.GetComponent<GuestAction>().CurrectGuestInfo.GuestType = CurrectGuestData.EventID ; 
                ObjectTaker.GetComponent<GuestAction>().enabled = false ;

                CurrectSpine = ObjectTaker.GetComponentInChildren<SkeletonGraphic>();
                CurrectSpine.PhysicsPositionInheritanceFactor = new Vector2(0,0) ;
                CurrectSpine.PhysicsRotationInheritanceFactor = 0 ;

                ObjectTaker.GetComponentInChildren<GuestAction_Shadow>().enabled = false ;
                Active = 2 ;
                AniName = "待机";
                foreach (var item in CurrectSpine.SkeletonData.Animations)
                {
                    if (item.Name.Contains("待机")) {
                        AniName = item.Name ;
                    }
                }
            break ;
        }

        Cmd_SelectConfirm();
    }
    // Update is called once per frame
    void Update()
    {
        // Active drops by one each frame. With Active = 2, the first Update leaves 1, and the
        // second reaches 0 and starts AniName looping on track 0. Nothing more runs after that.
        if (Active > 0) {
            Active-- ;
            if (Active <= 0) {
                CurrectSpine.AnimationState.SetAnimation(0,AniName,true);
            }
        }
    }

    public void Cmd_ButtonDown_Select() {
        Manager.Cmd_GuestSelectionConfirm(CurrectGuestData.EventID);

        // Every entry re-reads SelectGuestList, so the marks on other guests follow whatever the
        // manager changed.
        foreach (var item in Panel.GuestList)
        {
            item.Cmd_SelectConfirm();
        }
    }

    public void Cmd_SelectConfirm() {
        if (Manager.SelectGuestList.Contains(CurrectGuestData.EventID)) {
            Select_Show.enabled = true ;
        }
        else {
            Select_Show.enabled = false ;
        }
    }
}
