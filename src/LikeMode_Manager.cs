/*
 * Likes are counted by watching ComboManager's combo count each frame, and whenever the count
 * rises, the new value is added. A combo going 1, 2, 3 adds 1+2+3 = 6, and a drop back to 0 adds
 * nothing.
 */
using UnityEngine;

/// <summary>
/// 集赞模式管理器：集赞模式下每完成一位客人连击数会上升，每次上升获得等于当前连击数的赞
/// </summary>
public class LikeMode_Manager : MonoBehaviour
{
    [Tooltip("当前获得的赞")]
    public int NowCount;

    int LastCombo;

    void Start()
    {
        NowCount = 0;
        LastCombo = 0;
    }

    void Update()
    {
        int NowCombo = ComboManager.Instance.NowCombeCount;
        if (NowCombo > LastCombo)
        {
            NowCount += NowCombo;
        }
        LastCombo = NowCombo;
    }
}
