/*
 * Spawns bubble prefabs in bursts under Pop_Grid. While Active is false, CreatTimer counts down.
 * When it runs out, the code picks a new wait, a burst size, and a spawn point between
 * CreatRange[0] and CreatRange[1], then sets Active. While Active, PopTimer spaces the spawns
 * apart. Each spawn uses a random prefab at the spawn point, shifted horizontally by a random
 * offset, until CreatCount reaches 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIEffect_PopCreat : MonoBehaviour
{
    [Tooltip("每经过多少时间生成一次泡泡")]
    public Vector2 CreatTimeRange;
    [Tooltip("每次生成多少个泡泡")]
    public Vector2Int CreatCountRange;
    [Tooltip("生成泡泡时，两个泡泡生成之间间隔多久")]
    public Vector2 PopTimeRange;
    [Tooltip("泡泡预制体列表")]
    public List<GameObject> Pop_Prefab;
    [Tooltip("泡泡存储网格")]
    public GameObject Pop_Grid;

    [Tooltip("生成泡泡的时间周期")]
    [HideInInspector]public float CreatTimer;
    [Tooltip("生成泡泡的数量")]
    [HideInInspector]public int CreatCount;
    [Tooltip("触发")]
    public bool Active;
    [Tooltip("泡泡")]
    public float PopTimer;

    [Tooltip("泡泡的生成范围")]
    public List<Vector2> CreatRange;
    [Tooltip("泡泡的生成坐标")]
    public Vector2 CreatPoint;
    [Tooltip("生成泡泡的偏移范围")]
    public Vector2 CreatOffsetRange;

    // Start is called before the first frame update
    void Start()
    {
        CreatTimer = Random.Range(CreatTimeRange.x, CreatTimeRange.y);
        PopTimer = Random.Range(PopTimeRange.x, PopTimeRange.y);
    }

    // Update is called once per frame
    void Update()
    {
        //未开始计时
       if(!Active)
        {
            // CreatTimer counts down only while it is positive, so a starting wait of 0 or less
            // never starts a burst.
            if(CreatTimer > 0)
            {
                CreatTimer -= Time.deltaTime;
                if(CreatTimer <= 0)
                {
                    CreatTimer = Random.Range(CreatTimeRange.x, CreatTimeRange.y);
                    // The integer Random.Range excludes its maximum, so (2, 5) gives 2 to 4
                    // bubbles. A result of 0 still spawns one bubble, because the count is checked
                    // only after a spawn.
                    CreatCount = Random.Range(CreatCountRange.x, CreatCountRange.y);
                    CreatPoint = Vector2.Lerp(CreatRange[0], CreatRange[1], Random.Range(0, 1f));
                    Active = true;
                }
            }
        }
       else
        {
            PopTimer -= Time.deltaTime;
            if(PopTimer <= 0)
            {
                // PopTimer is re-rolled after every spawn, including the last one of a burst. Each
                // new burst therefore waits one full random interval before its first bubble.
                PopTimer = Random.Range(PopTimeRange.x, PopTimeRange.y);
                CreatCount--;

                GameObject Pop = Pop_Prefab[Random.Range(0, Pop_Prefab.Count)];
                Vector2 NowCretPoint = CreatPoint;
                NowCretPoint.x += Random.Range(CreatOffsetRange.x, CreatOffsetRange.y);
                RectTransform CreateObj = GameObject.Instantiate(Pop, Pop_Grid.transform).GetComponent<RectTransform>();
                CreateObj.anchoredPosition = NowCretPoint;

                if(CreatCount <= 0)
                {
                    Active = false;
                }
            }
        }
    }
}
