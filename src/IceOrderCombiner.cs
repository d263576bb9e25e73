/*
 * Builds random ice-cream orders. A singleton Instance gives access to the builder. Cmd_CreatOrder
 * splits a random total of 1 to 6 items between scoops and toppings, gives each scoop a flavour
 * from 1 to 4, and draws toppings from OriginalIngredientsData, counting repeats up to a cap that
 * grows with the number of scoops.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class IcecreamOrder
{
    [Tooltip("包装类型")]public int PackageType;
    [Tooltip("口味统计")] public List<int > FavorCount;
    [Tooltip("小料详情")] public List<Data_Trans> IngredientsInfo;
}

public class IceOrderCombiner : MonoBehaviour
{
    [Tooltip("单例化订单组合器")] public static IceOrderCombiner Instance;
    [Header("组合订单相关变量————————————————")]
    [Tooltip("基础的小料数量详情")] public List<Data_Trans> OriginalIngredientsData;
    [Tooltip("冰淇淋的单球基础价值")] public int Icecream_BaseValue;
    [Tooltip("冰淇淋的口味额外加值")] public List<int> IcecreamExtraValue;
    void Awake()
    {
        // A second instance removes only this component, and the first Instance is kept.
        if(Instance != null){
            Destroy(this);
        }else{
            Instance = this;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void Start(){

    }
    /// <summary>
    /// 随机创建一份冰淇淋
    /// </summary>
    /// <returns></returns>
    public IcecreamOrder Cmd_CreatOrder(){
        IcecreamOrder Temp = new IcecreamOrder();
        // The upper bound is exclusive, so the package type is 1 or 2.
        Temp.PackageType = Random.Range(1,3);
        int TotalIngredients = Random.Range(1,7);
        // This gives 1 to TotalIngredients-1 scoops, or 1 when the total is 1. For example, a
        // total of 4 with 2 scoops leaves 2 toppings.
        int FavorAmount = Random.Range(1,TotalIngredients);
        Temp.FavorCount = new List<int>();
        for(int i =0;i< FavorAmount;i++){
            Temp.FavorCount.Add(Random.Range(1,5));
        }
        int IngredientsAmount = TotalIngredients - FavorAmount;
        Temp.IngredientsInfo = new List<Data_Trans>();
        int IngredientsCount = 0;
        while(IngredientsCount< IngredientsAmount){
            Data_Trans Ingredients = OriginalIngredientsData[Random.Range(0,OriginalIngredientsData.Count)];
            bool Exisit = false;
            bool CanCont = false;
            foreach (var item in Temp.IngredientsInfo)
            {
                if(item.ID == Ingredients.ID){
                    Exisit = true;
                    // A repeated topping may reach MaxCount times the scoop count. For example,
                    // MaxCount 2 with 3 scoops allows 6.
                    if(item.Count< Ingredients.MaxCount * FavorAmount){
                        item.Count++;
                        CanCont = true;
                    }
                    
                }
            }
            if(!Exisit){
                // The order gets the object returned by Cmd_Copy, with Count set to 1, rather than
                // the OriginalIngredientsData entry. This way the increments above change only
                // this order.
                Data_Trans ingredients = Data_Trans.Cmd_Copy(Ingredients);
                ingredients.Count = 1;
                Temp.IngredientsInfo.Add(ingredients);
                CanCont = true;
            }    
            // A draw that hits a capped topping adds nothing and is retried, so the loop ends only
            // after IngredientsAmount toppings are placed.
            if(CanCont){
                IngredientsCount++;
            }      
        }
        return Temp;
    }

    /// <summary>
    /// 创建一份新的煎饼订单
    /// </summary>
    /// <returns></returns>
    public OrderInfo Cmd_CreatPancakeOrder(){
        return new OrderInfo();
    }

}
