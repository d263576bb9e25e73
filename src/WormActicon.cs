/*
 * Drives a worm that shuttles between MoveRange points until tapped. Update interpolates along the
 * chosen leg and picks a new leg on arrival. Cmd_ButtonDown_Kill marks it hit, may drop a pooled
 * coin and starts the one-shot death animation. When that completes, the Spine handler frees type
 * 13 in SPTypeList and sets Delete, and Update destroys the object after DeleteDelay.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WormActicon : MonoBehaviour
{
    [Tooltip("引用管理器")]
    public PlayerDataManager Manager;
    [Tooltip("移动范围")]
    public List<RectTransform> MoveRange;
    [Tooltip("移动速度")]
    public float MoveSpeed;

    public float MoveDis;
    public float NowMoveDis;

    [Tooltip("虫子的UI坐标系")]
    public RectTransform WormRect;
    [Tooltip("初始位置")]
    public RectTransform StartPos;
    [Tooltip("当前要移动到的位置")]
    public RectTransform NowMovePos;
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;
    [Tooltip("打死")]
    public bool Hit;
    public GameObject Coin_Prefab;

    [Tooltip("删除延迟")]
    private float DeleteDelay = 0.5f;
    [Tooltip("删除")]
    public bool Delete;

    [Header("音效————————————————————————————————")]
    public AudioClip Worm_Kill;

    public void Cmd_MovePosConfirm()
    {
        Vector2 NowPos = WormRect.transform.position;
        float FarestPoint = 0;

        float NearestPoint = float.PositiveInfinity;

        // The worm has just reached its target, so the nearest point is normally that target and
        // the next leg heads to the point farthest from it; with two points it ping-pongs.
        foreach(RectTransform Rect in MoveRange)
        {
            if(Vector2.Distance(NowPos , Rect.transform.position) > FarestPoint)
            {
                FarestPoint = Vector2.Distance(NowPos , Rect.transform.position);
                NowMovePos = Rect;
            }
            if(Vector2.Distance(NowPos , Rect.transform.position) < NearestPoint)
            {
                NearestPoint = Vector2.Distance(NowPos , Rect.transform.position);
                StartPos = Rect;
            }
        }

        NowMoveDis = 0;
        // MoveDis is the leg length used to normalise progress in Update; if start and target
        // coincide it is 0, and the arrival branch simply runs again next frame.
        MoveDis = Vector2.Distance(StartPos.transform.position , NowMovePos.transform.position);

        // Heading left keeps rotation 0; heading right flips the sprite 180 degrees about Y.
        if(StartPos.transform.position.x > NowMovePos.transform.position.x)
        {
            CurrectSpine.transform.localEulerAngles = new Vector3(0 , 0 , 0);
        }
        else
        {
            CurrectSpine.transform.localEulerAngles = new Vector3(0 , 180 , 0);
        }
    }

    void Start()
    {
        Cmd_MovePosConfirm();

        CurrectSpine.AnimationState.SetAnimation(0 , "移动" , true);
        // Complete also fires at the end of each loop of the move animation, which just restarts
        // it; only once Hit is set does completion lead to deletion.
        CurrectSpine.AnimationState.Complete += delegate
        {
            Cmd_ChangeHoldingAnimation();
        };
    }

    void Update()
    {
        if(Delete == false)
        {
            if(NowMoveDis < MoveDis)
            {
                // Progress advances MoveSpeed units per second; e.g. MoveDis 200 and MoveSpeed 100
                // reach the target in 2 seconds.
                NowMoveDis = NowMoveDis + MoveSpeed * Time.deltaTime;
                WormRect.transform.position = Vector2.Lerp(StartPos.transform.position , NowMovePos.transform.position , NowMoveDis / MoveDis);
            }
            else
            {
                Cmd_MovePosConfirm();
            }
        }
        else
        {
            DeleteDelay -= Time.deltaTime;
            if(DeleteDelay <= 0)
            {
                Manager.SPTypeList.Remove(13);
                Destroy(this.gameObject);
            }
        }

    }

    public void Cmd_ChangeHoldingAnimation()
    {
        if(Hit == true)
        {
            Manager.SPTypeList.Remove(13);
            Delete = true;
        }
        else
        {
            CurrectSpine.AnimationState.SetAnimation(0 , "移动" , true);
        }

    }

    public void Cmd_ButtonDown_Kill()
    {
        if(Hit == false)
        {
            // Coins drop only in scenes whose name contains Normal; the sound, hit flag and death
            // animation happen in any scene.
            if(SceneManager.GetActiveScene().name.Contains("Normal"))
            {
                SingletonBase<BufferPoolManager>.GetInstance().GetObj("Prefab/Coin" , (Coin) =>
                {
                    Coin.transform.SetParent(CoinRangeInfo.Coin_Grid.transform);
                    Coin.transform.localScale = new Vector3(1 , 1 , 1);

                    Vector2 NewPos = Manager.CoinPoint[1].transform.GetComponent<RectTransform>().anchoredPosition;

                    // Scatters the coin within plus or minus CoinRandomValue on each axis around
                    // CoinPoint[1].
                    NewPos.x = Random.Range(NewPos.x - PlayerDataManager.Instance.CoinRandomValue.x , NewPos.x + PlayerDataManager.Instance.CoinRandomValue.x);
                    NewPos.y = Random.Range(NewPos.y - PlayerDataManager.Instance.CoinRandomValue.y , NewPos.y + PlayerDataManager.Instance.CoinRandomValue.y);

                    Coin.transform.GetComponent<RectTransform>().anchoredPosition = NewPos;
                    Coin.GetComponent<GuestAction_UI_Coin>().CoinValue = 1;
                    Coin.GetComponent<GuestAction_UI_Coin>().Refresh = true;
                    Coin.GetComponent<GuestAction_UI_Coin>().Type = 0;

                });
            }
            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(Worm_Kill);
            Hit = true;

            CurrectSpine.AnimationState.SetAnimation(0 , "被打死" , false);
        }
    }
}
