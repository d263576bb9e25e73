/*
 * Runs a pooled hammer swing that collects every 2D trigger it overlaps. Once the swing animation
 * is 20% through, it hits each overlapped object that has a WhackMole_Hole in its parents, once
 * per swing. When the animation finishes, it clears its state, releases Manager.HummerUnit and
 * returns itself to the pool. Every frame it also copies the manager's speed-up rate and
 * power-hammer timer fill into its animator and images.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WhackMole_Hummer : MonoBehaviour
{
    public WhackMole_HummerManager Manager;
    public GameObject PowerHummerImage;
    public Image PowerHummerTime_Show;
    public Animator HummerAnimator;
    [Tooltip("当前碰撞到的元件")]
    public List<GameObject> HitUnit;
    [Tooltip("触发打击")]
    public bool ActiveHit;


    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Applies the manager's speed and power display as soon as a pooled instance is taken out,
    /// before its first Update.
    /// </summary>
    private void OnEnable()
    {
        if (Manager != null)
        {
            HummerAnimator.speed = Manager.SpeedUpRate;
            if (Manager.PowerHummerMode)
            {
                PowerHummerImage.SetActive(true);
                PowerHummerTime_Show.fillAmount = Manager.PowerHummerMode_Timer / Manager.PowerHummerMode_Time;
            }
            else
            {
                PowerHummerImage.SetActive(false);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        HummerAnimator.speed = Manager.SpeedUpRate;
        if (Manager.PowerHummerMode)
        {
            PowerHummerImage.SetActive(true);
            PowerHummerTime_Show.fillAmount = Manager.PowerHummerMode_Timer / Manager.PowerHummerMode_Time;
        }
        else
        {
            PowerHummerImage.SetActive(false);
        }
        // ActiveHit makes the hit land only once per swing, at the first frame where the animation
        // is at least 20% played.
        if (HummerAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= .2f&& !ActiveHit) 
        {
            ActiveHit = true;
            foreach(var v in HitUnit)
            {
                Debug.LogError("物理碰撞触发");
                if (v.GetComponentInParent<WhackMole_Hole>() != null)
                {
                    // Each overlapped object that belongs to a hole, including one found through a
                    // parent, gets one hit; other colliders are skipped.
                    v.GetComponentInParent<WhackMole_Hole>().Cmd_ButtonDown_Hit();
                }        
            }
        }
        if (HummerAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
        {
            // Clearing the flag and the list here lets the same pooled object start a fresh swing
            // when it is reused.
            ActiveHit = false;
            HitUnit.Clear();
            Manager.HummerUnit = null;
            SingletonBase<BufferPoolManager>.GetInstance().pushObj("Prefab/锤子预制体", gameObject);
        }
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (!HitUnit.Contains(collision.gameObject))
        {
            HitUnit.Add(collision.gameObject);
        }
    }
    /// <summary>
    /// Stay also records colliders that were already overlapping when the hammer appeared. The
    /// Contains check keeps each object listed once.
    /// </summary>
    public void OnTriggerStay2D(Collider2D collision)
    {
        if (!HitUnit.Contains(collision.gameObject))
        {
            HitUnit.Add(collision.gameObject);
        }
    }
}
