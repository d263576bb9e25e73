using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the animator's Active flag true in every game state except 0.
/// </summary>
public class StartButton_StatusConfirm : MonoBehaviour
{
    public Animator StartStatuAnimator;

    public WhackMole_Manager Manager;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        #region 激活状态机制

        //更新动画状态
        if (Manager.GameState == 0)
        {
            StartStatuAnimator.SetBool("Active", false);
        }
        else
        {
            StartStatuAnimator.SetBool("Active", true);
        }

        #endregion
    }
}
