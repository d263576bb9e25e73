/*
 * Moves a guest sprite rightward at MoveSpeed each frame. On the way it flags for destruction
 * every inactive coin whose world x lies strictly between the two ThiefRange markers. Once past
 * EndPos.x the object destroys itself, and its removal frees its guest type from the manager's
 * SPTypeList.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class ThiefAction : MonoBehaviour
{
    public PlayerDataManager Manager;

    [Tooltip("客人的类型与难度信息")]
    public GuestInfo GuestInfo;

    [Tooltip("客人的状态")]
    public int GuestPhase;
    [Tooltip("客人元件的坐标模块")]
    public RectTransform GuestRect;
    public Vector2 NowPos;
    [Tooltip("要移动到的点位")]
    public Vector2 EndPos;
    public float MoveSpeed;
    public GameObject[] ThiefRange;
    public List<AudioClip> CurrectAudio;


    void Start()
    {
        // Plays one random clip on spawn; integer Random.Range excludes the upper bound, so any
        // index it returns is valid for a non-empty list.
        GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(CurrectAudio[Random.Range(0,CurrectAudio.Count)]);
        NowPos = GuestRect.anchoredPosition;
    }

    void Update()
    {
        NowPos.x = NowPos.x + MoveSpeed * Time.deltaTime;
        GuestRect.anchoredPosition = NowPos;

        Cmd_CoinThiefAction();

        if(NowPos.x > EndPos.x)
        {
            Destroy(this.gameObject);
        }
    }
    void OnDestroy()
    {
        if(Manager != null)
        {
            Manager.SPTypeList.Remove(this.GuestInfo.GuestType);
        }
    }
    public void Cmd_CoinThiefAction()
    {
        Vector2 Range_Left = ThiefRange[0].transform.position;
        Vector2 Range_Right = ThiefRange[1].transform.position;

        List<GameObject> ThiefGameobject = new List<GameObject>();

         foreach(Transform CoinTransform in CoinRangeInfo.Coin_Grid.transform)
        {
            if(CoinTransform.GetComponent<GuestAction_UI_Coin>() != null)
            {
                if(CoinTransform.GetComponent<GuestAction_UI_Coin>().Active == false && CoinTransform.position.x > Range_Left.x && CoinTransform.position.x < Range_Right.x)
                {

                    ThiefGameobject.Add(CoinTransform.gameObject);
                }
            }
        }

        // Matches are gathered first and flagged afterwards, so the scan of Coin_Grid's children
        // finishes before any flag is set.
        for(int i = ThiefGameobject.Count - 1;i >= 0; i--)
        {
            ThiefGameobject[i].GetComponent<GuestAction_UI_Coin>().CoinDestory = true;
        }
    }
}
