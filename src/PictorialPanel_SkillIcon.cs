/*
 * Displays one skill with its unlock level and makes itself the panel's selected skill when
 * pressed. It offsets its art from the stored rest position according to its distance from the
 * selection.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One affection skill icon; it stores its rest position at Awake (before the panel selects the
/// first icon) so position offsets never accumulate.
/// </summary>
public class PictorialPanel_SkillIcon : MonoBehaviour
{
    public PictorialPanel Manager;
    public PictorialPanel.SkillData CurrectSkillData;
    public int UnlockLv;
    [Tooltip("对应的图标")] public Image CurrectIcon;
    [Tooltip("对应的图标")] public Text UnlockInfo_Show;
    public RectTransform ArtUnit;
    public Animator BreathAni;
    private Vector2 Pos;
    void Awake()
    {
        Pos = ArtUnit.anchoredPosition;
    }
    /// <summary>
    /// Runs after the panel has set UnlockLv and CurrectSkillData following Instantiate, so the
    /// label and sprite use those values.
    /// </summary>
    void Start()
    {
        UnlockInfo_Show.text = "Lv"+UnlockLv.ToString();
        CurrectIcon.sprite = CurrectSkillData.SkillIcon;
    }

    public void Cmd_ButtonDown_selectSkill()
    {
        Manager.SelectSkillIcon = this;
        Manager.Skill_Name.text = CurrectSkillData.SkillID;
        Manager.Skill_Describe.text = CurrectSkillData.SkillDescribe;
        Manager.Cmd_ResetPosConfirm();
    }
    /// <summary>
    /// Type 0 lowers the art by 10 and plays the 缩放 state, type 1 raises it by 15 and type 2 by 12.
    /// Any other value returns it to rest.
    /// </summary>
    public void Cmd_PosConfirm(int Type)
    {
        Vector2 GoToPos = Pos;
        switch (Type)
        {
            case 0:
                GoToPos.y -=10;
                BreathAni.Play("缩放");
                break;
            case 1:
                GoToPos.y+=15;
                BreathAni.Play("默认");
                break;
            case 2:
                GoToPos.y+=12;
                BreathAni.Play("默认");
                break;
        }
        
        ArtUnit.anchoredPosition = GoToPos;
    }
}
