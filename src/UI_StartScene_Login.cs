/*
 * Drives the start screen's login, registration and password-reset panels. Cmd_PanelChangeConfirm
 * picks the visible panels by an integer code. The button handlers check input fields in a fixed
 * order and report the first problem through Cmd_TipShow, whose text Update hides after one
 * second. A login that matches fixed account and password strings clicks EnterButton in code.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_StartScene_Login : MonoBehaviour
{
    [Header("主要界面相关————————————————————————")]
    [Tooltip("背景")]
    public GameObject Background;
    [Tooltip("登录界面")]
    public GameObject LoginPanel;
    [Tooltip("注册界面")]
    public GameObject RegisterPanel;
    [Tooltip("密码重置界面")]
    public GameObject ResetPanel;
    [Tooltip("确认界面")]
    public GameObject ConfirmPanel;
    [Tooltip("确认界面文本信息")]
    public Text ConfirmPanelText;
    [Header("登录界面相关————————————————————————")]
    [Tooltip("账号输入框")]
    public InputField Account_Input;
    [Tooltip("密码输入框")]
    public InputField Password_Input;
    public Button EnterButton;
    public GC_ChangeScene SceneChanger;
    [Header("注册界面相关————————————————————————")]
    [Tooltip("账号输入框")]
    public InputField Register_Account_Input;
    [Tooltip("密码输入框")]
    public InputField Register_Password_Input;
    [Tooltip("密码二次确认输入框")]
    public InputField Register_Password_DoubleChack_Input;
    [Tooltip("手机号输入框")]
    public InputField Register_PhoneNumber_Input;
    [Tooltip("验证码输入框")]
    public InputField Register_Code_Input;
    [Header("账号重置界面相关————————————————————————")]
    [Tooltip("账号输入框")]
    public InputField Reset_Account_Input;
    [Tooltip("密码输入框")]
    public InputField Reset_Password_Input;
    [Tooltip("密码二次确认输入框")]
    public InputField Reset_Password_DoubleChack_Input;
    [Tooltip("手机号输入框")]
    public InputField Reset_PhoneNumber_Input;
    [Tooltip("验证码输入框")]
    public InputField Reset_Code_Input;
    [Header("提示文本相关————————————————————————")]
    [Tooltip("提示文本")]
    public Text Tip_Word;
    /// <summary>
    /// Seconds the current tip stays visible; Update counts it down to zero.
    /// </summary>
    [Tooltip("提示文本显示计时器")]
    public float TipWord_ShowTimer;

    // Start is called before the first frame update
    void Start()
    {
        Tip_Word.enabled = false;
        // Code 0 hides every panel, including the background, so nothing shows until a caller
        // passes code 1.
        Cmd_PanelChangeConfirm(0);
    }

    // Update is called once per frame
    void Update()
    {
        // Uses scaled Time.deltaTime, so while Time.timeScale is 0 the tip never hides.
        if (TipWord_ShowTimer > 0)
        {
            TipWord_ShowTimer -= Time.deltaTime;
            if(TipWord_ShowTimer <= 0)
            {
                Tip_Word.enabled = false;
            }
        }
    }

    #region 界面刷新操作
    /// <summary>
    /// 面板状态切换
    /// </summary>
    /// <param name="PanelType">0=全关，1=登录面板开，2=注册面板开，3=密码重置面板开，4=注册成功界面开，5=重置成功界面开</param>
    public void Cmd_PanelChangeConfirm(int PanelType)
    {
        // Codes outside 0 to 5 fall to default and leave every panel as it was.
        switch (PanelType)
        {
            default:
                break;
            case 0:
                Background.SetActive(false);
                LoginPanel.SetActive(false);
                RegisterPanel.SetActive(false);
                ResetPanel.SetActive(false);
                ConfirmPanel.SetActive(false);
                break;
            case 1:
                Background.SetActive(true);
                LoginPanel.SetActive(true);
                RegisterPanel.SetActive(false);
                ResetPanel.SetActive(false);
                ConfirmPanel.SetActive(false);
                // Opening a panel with codes 1 to 3 clears that panel's own input fields.
                Account_Input.text = "";
                Password_Input.text = "";
                break;
            case 2:
                Background.SetActive(true);
                LoginPanel.SetActive(false);
                RegisterPanel.SetActive(true);
                ResetPanel.SetActive(false);
                ConfirmPanel.SetActive(false);
                Register_Account_Input.text = "";
                Register_Password_Input.text = "";
                Register_Password_DoubleChack_Input.text = "";
                Register_PhoneNumber_Input.text = "";
                Register_Code_Input.text = "";
                break;
            case 3:
                Background.SetActive(true);
                LoginPanel.SetActive(false);
                RegisterPanel.SetActive(false);
                ResetPanel.SetActive(true);
                ConfirmPanel.SetActive(false);
                Reset_Account_Input.text = "";
                Reset_Password_Input.text = "";
                Reset_Password_DoubleChack_Input.text = "";
                Reset_PhoneNumber_Input.text = "";
                Reset_Code_Input.text = "";
                break;
            case 4:
                Background.SetActive(true);
                LoginPanel.SetActive(false);
                // Code 4 keeps the register panel visible beneath the confirm panel and leaves its
                // fields filled. Code 5 does the same for the reset panel.
                RegisterPanel.SetActive(true);
                ResetPanel.SetActive(false);
                ConfirmPanel.SetActive(true);
                ConfirmPanelText.text = "注册成功";
                break;
            case 5:
                Background.SetActive(true);
                LoginPanel.SetActive(false);
                RegisterPanel.SetActive(false);
                ResetPanel.SetActive(true);
                ConfirmPanel.SetActive(true);
                ConfirmPanelText.text = "密码重置成功";
                break;
        }
    }
    #endregion
    #region 界面登录
    public void Cmd_ButtonDown_Login()
    {
        // An exact, case-sensitive match on both fields is the only way through.
        if(Account_Input.text == "<ACCOUNT>" && Password_Input.text == "<PASSWORD>")
        {
            Cmd_TipShow("登录成功");
            Cmd_EnterButton_Click();
        }
        else
        {
            // A failed login shows no tip to the player; it only logs the typed account text as an
            // error.
            Debug.LogError("当前输入：" + Account_Input.text);
        }
    }
    public void Cmd_EnterButton_Click()
    {
        // Sends a pointer click straight to EnterButton. Unity's Button reacts only when it is
        // interactable, and then runs its onClick listeners as if the player had clicked it.
        ExecuteEvents.Execute<IPointerClickHandler>(EnterButton.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    }
    #endregion
    #region 界面注册
    public void Cmd_ButtonDown_Register()
    {
        //账号与密码为空
        if ((Register_Account_Input.text == "")||(Register_Password_Input.text == ""))
        {
            Cmd_TipShow("请输入账号与密码。");
            return;
        }
        //确认密码
        if(Register_Password_Input.text != Register_Password_DoubleChack_Input.text)
        {
            Cmd_TipShow("两次密码输入不一致，请确认。");
            return;
        }
        //确认手机号
        if (Register_PhoneNumber_Input.text == "")
        {
            Cmd_TipShow("请输入正确的手机号。");
            return;
        }
        //验证码
        if (Register_Code_Input.text == "")
        {
            Cmd_TipShow("请输入验证码。");
            return;
        }

        // Reaching here only opens the success view; nothing else is stored or sent in this
        // method.
        Cmd_PanelChangeConfirm(4);
    }

    public void Cmd_CodeCreatConfirm_Register()
    {
        // The field must parse as a long. The tip echoes the parsed number, so leading zeros are
        // lost, for example 0138 becomes 138. The method only shows a tip.
        if (long.TryParse(Register_PhoneNumber_Input.text, out long a) == false)
        {
            Cmd_TipShow("请输入手机号。");
            return;
        }
        Cmd_TipShow("验证码已发送到" + a.ToString() + "。");
    }
    #endregion
    #region 界面密码重置
    public void Cmd_ButtonDown_ResetPassword()
    {
        // Unlike registration, account and password get separate tips, checked account first.
        if (Reset_Account_Input.text == "")
        {
            Cmd_TipShow("请输入账号。");
            return;
        }
        if (Reset_Password_Input.text == "")
        {
            Cmd_TipShow("请输入密码。");
            return;
        }
        if (Reset_Password_Input.text != Reset_Password_DoubleChack_Input.text)
        {
            Cmd_TipShow("两次密码输入不一致，请确认。");
            return;
        }
        if (Reset_PhoneNumber_Input.text == "")
        {
            Cmd_TipShow("请输入正确的手机号。");
            return;
        }
        if (Reset_Code_Input.text == "")
        {
            Cmd_TipShow("请输入验证码。");
            return;
        }

        Cmd_PanelChangeConfirm(5);
    }
    public void Cmd_CodeCreatConfirm_ResetPassword()
    {
        if (long.TryParse(Reset_PhoneNumber_Input.text, out long a) == false)
        {
            Cmd_TipShow("请输入手机号。");
            return;
        }
        // As with registration, this only displays the parsed number in a tip.
        Cmd_TipShow("验证码已发送到" + a.ToString() + "。");
    }
    #endregion
    #region 基础提示文本显示
    public void Cmd_TipShow(string InfoWord)
    {
        // Each call replaces the text and restarts the one-second display.
        Tip_Word.text = InfoWord;
        Tip_Word.enabled = true;
        TipWord_ShowTimer = 1f;
    }
    #endregion
}
