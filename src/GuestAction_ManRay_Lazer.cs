/*
 * Draws a stretched UI beam from this object to one inventory unit and keeps that unit locked
 * through UnableUse while the beam lasts. When Timer runs out it removes or empties the unit and
 * spawns a dust effect. Start aims, centres and sizes the beam once. Update keeps the beam's
 * length tracking the target and counts the timer down. Burger must already be set when Start
 * runs, as GuestAction_ManRay_WS does right after Instantiate.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuestAction_ManRay_Lazer : MonoBehaviour
{
    public EventUnit_Inventory Burger; //目标物品
    public Image LazerImage; // 是否发射效果

    public GameObject Dust_Prefab;// 吸走后的尘土提示

    public GameObject StartPoint;// 射线的起始点
    public GameObject TargetPoint;// 射线的终止点

    public RectTransform RayUnit; //长度会决定激光

    private void Start()
    {
        // 找终点匹配的
        TargetPoint.transform.position = Burger.gameObject.transform.position;

        // 射线的瞬间角度转变
        Vector2 StartPos = new Vector2(transform.position.x, transform.position.y);
        Vector2 TargetPos = new Vector2(TargetPoint.transform.position.x, TargetPoint.transform.position.y);

        // Vector2.Angle gives an unsigned 0–180 degrees from up. Negating it when the target lies
        // to the right turns it into a signed Z rotation. For example, a target straight to the
        // right gives 90, flipped to -90, which turns the up-pointing beam clockwise toward it.
        float angle = Vector2.Angle(TargetPos - StartPos, Vector2.up); // 计算夹角
        if (TargetPos.x > StartPos.x)
        {
            angle = -angle;
        }

        // 得到夹角,计算出中点并设置角度旋转
        RayUnit.eulerAngles = new Vector3(0, 0, angle);
        // The beam is centred halfway between the two ends, so giving it a height equal to the
        // full start–target distance makes it reach both ends.
        RayUnit.transform.position = Vector2.Lerp(StartPos, TargetPos, 0.5f);

        // 长度
        Vector2 LazerSize = RayUnit.sizeDelta;

        // 固定箭矢出生点
        Vector2 ArrowStartPos = StartPoint.GetComponent<RectTransform>().anchoredPosition;

        // 敌人位置
        Vector2 ArrowTargetPos = TargetPoint.GetComponent<RectTransform>().anchoredPosition;

        // 设置长度
        LazerSize.y = Vector2.Distance(ArrowStartPos, ArrowTargetPos);

        // 设置窗口长度
        RayUnit.sizeDelta = LazerSize;

        // 射线直觉
        LazerImage.enabled = true;

        // 禁用占用
        Burger.UnableUse = true;

        // 通知更新
        EventCenter.Instance.ChangeEvent.Invoke();
    }

    /// <summary>
    /// Seconds the beam lasts. Update counts it down from the default of 1.5.
    /// </summary>
    public float Timer = 1.5f;

    private void Update()
    {
        // 动态跟踪特效
        TargetPoint.transform.position = Burger.gameObject.transform.position;

        // 长度
        Vector2 LazerSize = RayUnit.sizeDelta;

        // 固定箭矢出生点
        Vector2 ArrowStartPos = StartPoint.GetComponent<RectTransform>().anchoredPosition;

        // 敌人位置
        Vector2 ArrowTargetPos = TargetPoint.GetComponent<RectTransform>().anchoredPosition;

        // 设置长度
        LazerSize.y = Vector2.Distance(ArrowStartPos, ArrowTargetPos);

        // 设置窗口长度
        RayUnit.sizeDelta = LazerSize;

        // 冻结
        if (!Burger.UnableUse)
        {
            Burger.UnableUse = true;
            EventCenter.Instance.ChangeEvent.Invoke();
        }

        // 主特效退去
        Timer -= Time.deltaTime;
        if (Timer <= 0)
        {
            // 食物架子特效
            if (Burger.InventoryID.Contains("货架"))
            {
                // 被解锁的特殊特效
                int SiblingIndex = Burger.gameObject.transform.GetSiblingIndex();
                GameObject Dust = Instantiate(Dust_Prefab, Burger.gameObject.transform.parent);
                Dust.transform.position = Burger.transform.position;
                Dust.transform.SetSiblingIndex(SiblingIndex);
                Dust.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);

                // 毁灭特效
                Destroy(Burger.gameObject);
            }
            else
            { // 普通台子

                // 物品清空
                foreach (Data_Trans Trans in Burger.ItemList)
                {
                    Trans.Count = 0;
                }

                // 洗衣篮特效
                GameObject Grid = GameObject.Find("洗衣篮存储位点_" + Burger.InventoryID);
                GameObject Dust = Instantiate(Dust_Prefab, Grid.transform);
                Dust.transform.position = Burger.transform.position;
                Dust.transform.localScale = new Vector3(1, 1, 1);
                Dust.transform.SetSiblingIndex(0);
                Dust.GetComponent<GuestAction_ManRay_Dust>().CurrectInventory = Burger;
            }




            // One last ChangeEvent follows the removal or emptying, and then the beam destroys
            // itself.
            EventCenter.Instance.ChangeEvent.Invoke();
            Destroy(gameObject);
        }
    }
}
