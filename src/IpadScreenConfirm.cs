using UnityEngine;

public class IpadScreenConfirm : MonoBehaviour
{
    private void Awake()
    {
        // Set in Awake, so landscape applies before the first frame renders.
        Screen.orientation = ScreenOrientation.LandscapeLeft;                               //横屏
        // Only portrait rotation is blocked, so landscape autorotation settings are left
        // unchanged.
        Screen.autorotateToPortrait = Screen.autorotateToPortraitUpsideDown = false;        //关闭自动旋转

        
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// 程序在更新时使用的代码
    /// </summary>
    private void FixedUpdate()
    {
        
    }
}
