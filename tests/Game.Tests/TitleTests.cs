// The title screen: the login, register and reset forms, the entry clip that leads into the map scene, the landscape
// lock and quitting.
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the title screen's components on objects built in code, with each one wired while its
/// object is inactive and then run by stepping frames. The form tests call the button commands
/// directly and read the tip text and the confirm panel. The entry-clip test steps through a Spine
/// clip, two taps and a timed scene change. The last test checks the landscape lock and that Escape
/// raises Application.quitting.
/// </summary>
public class TitleTests : HostTest
{
    static InputField Field(string name) => Add<InputField>(name);

    static UI_StartScene_Login Login()
    {
        // The object stays inactive while every panel, text and field is assigned, because Awake
        // runs on SetActive(true); adding the component to an active object would run Awake with
        // all these references still null.
        GameObject go = Obj("登录");
        go.SetActive(false);
        UI_StartScene_Login login = go.AddComponent<UI_StartScene_Login>();
        login.Background = Obj("背景");
        login.LoginPanel = Obj("登录界面");
        login.RegisterPanel = Obj("注册界面");
        login.ResetPanel = Obj("重置界面");
        login.ConfirmPanel = Obj("确认界面");
        login.ConfirmPanelText = Add<Text>();
        login.Tip_Word = Add<Text>();
        login.Account_Input = Field("账号");
        login.Password_Input = Field("密码");
        login.EnterButton = Add<Button>("进入");
        login.Register_Account_Input = Field("r1");
        login.Register_Password_Input = Field("r2");
        login.Register_Password_DoubleChack_Input = Field("r3");
        login.Register_PhoneNumber_Input = Field("r4");
        login.Register_Code_Input = Field("r5");
        login.Reset_Account_Input = Field("s1");
        login.Reset_Password_Input = Field("s2");
        login.Reset_Password_DoubleChack_Input = Field("s3");
        login.Reset_PhoneNumber_Input = Field("s4");
        login.Reset_Code_Input = Field("s5");
        go.SetActive(true);
        // One frame lets Start run before any test calls a command.
        Frames(1);
        return login;
    }

    [Fact]
    public void RegisterFormRefusesEachMissingFieldInOrderThenConfirms()
    {
        UI_StartScene_Login login = Login();
        // Panel 2 is the register form, as the assert confirms; the reset test opens 3 and the
        // login test opens 1.
        login.Cmd_PanelChangeConfirm(2);
        Assert.True(login.RegisterPanel.activeSelf);

        // A refused press must show its tip, keep the tip enabled and leave the confirm panel
        // closed. The calls below meet the checks in the order the register command makes them:
        // account and password, the repeated password, the phone, and then the code.
        void Expect(string tip)
        {
            login.Cmd_ButtonDown_Register();
            Assert.Equal(tip, login.Tip_Word.text);
            Assert.True(login.Tip_Word.enabled);
            Assert.False(login.ConfirmPanel.activeSelf);
        }
        Expect("请输入账号与密码。");
        login.Register_Account_Input.text = "a";
        login.Register_Password_Input.text = "p";
        Expect("两次密码输入不一致，请确认。");
        login.Register_Password_DoubleChack_Input.text = "p";
        Expect("请输入正确的手机号。");
        // The send-code command refuses "x12" with a tip that differs from the one the register
        // press gave for an empty phone, so the two commands check the phone separately.
        login.Register_PhoneNumber_Input.text = "x12";
        login.Cmd_CodeCreatConfirm_Register();
        Assert.Equal("请输入手机号。", login.Tip_Word.text);
        login.Register_PhoneNumber_Input.text = "13800000000";
        // An 11-digit number is accepted and echoed in the tip. After that, the register press
        // stops only at the missing code.
        login.Cmd_CodeCreatConfirm_Register();
        Assert.Equal("验证码已发送到13800000000。", login.Tip_Word.text);
        Expect("请输入验证码。");

        Frames(21); // the tip shows for one second
        // Once the tip has timed out, a press with every field filled must open the confirm panel
        // with the success text.
        Assert.False(login.Tip_Word.enabled);
        login.Register_Code_Input.text = "1234";
        login.Cmd_ButtonDown_Register();
        Assert.True(login.ConfirmPanel.activeSelf);
        Assert.Equal("注册成功", login.ConfirmPanelText.text);
    }

    [Fact]
    public void ResetFormChecksAccountBeforePasswordAndConfirms()
    {
        UI_StartScene_Login login = Login();
        login.Cmd_PanelChangeConfirm(3);
        // On the reset form an empty account is reported before the password.
        login.Cmd_ButtonDown_ResetPassword();
        Assert.Equal("请输入账号。", login.Tip_Word.text);
        login.Reset_Account_Input.text = "a";
        login.Cmd_ButtonDown_ResetPassword();
        Assert.Equal("请输入密码。", login.Tip_Word.text);
        // The chained assignment fills both password fields with the same text, so the match check
        // passes.
        login.Reset_Password_Input.text = login.Reset_Password_DoubleChack_Input.text = "p";
        // The reset form accepts a one-character phone and code here, which the register code
        // request would not; the confirm panel then opens while the reset panel stays open.
        login.Reset_PhoneNumber_Input.text = "1";
        login.Reset_Code_Input.text = "2";
        login.Cmd_ButtonDown_ResetPassword();
        Assert.True(login.ResetPanel.activeSelf && login.ConfirmPanel.activeSelf);
        Assert.Equal("密码重置成功", login.ConfirmPanelText.text);
    }

    [Fact]
    public void WrongLoginShowsNoSuccessAndDoesNotClickEnter()
    {
        UI_StartScene_Login login = Login();
        bool clicked = false;
        // The listener records whether a login would press the enter button; a wrong password must
        // leave both the flag and the tip off.
        login.EnterButton.onClick.AddListener(() => clicked = true);
        login.Cmd_PanelChangeConfirm(1);
        login.Account_Input.text = "someone";
        login.Password_Input.text = "wrong";
        login.Cmd_ButtonDown_Login();
        Assert.False(login.Tip_Word.enabled);
        Assert.False(clicked);
    }

    [Fact]
    public void TapAfterTheEntryClipLeadsIntoTheMapScene()
    {
        Add<LoadBar_Manager>();
        GameObject go = Obj("开始界面");
        go.SetActive(false);
        // The start screen is wired while inactive like the login form. Its skeleton data holds
        // only the two clips the component plays by name: an entry clip of length 1 and an idle
        // loop of length 2.
        UIEffect_StartScene start = go.AddComponent<UIEffect_StartScene>();
        start.CurrectSpine = Add<SkeletonGraphic>("Spine");
        start.CurrectSpine.skeletonDataAsset = new SkeletonDataAsset();
        start.CurrectSpine.skeletonDataAsset.skeletonData.Animations.Add(new Spine.Animation("出现", 1f));
        start.CurrectSpine.skeletonDataAsset.skeletonData.Animations.Add(new Spine.Animation("待机", 2f));
        start.YellowCookerAni = Add<Animator>("海绵宝宝");
        start.ChangeSceneUnit = Add<GC_ChangeScene>();
        start.ChangeSceneUnit.SceneID = "MapScene";
        // A StartTimer of 0.5 delays the clip, so after 12 frames the graphic must be on, and 20
        // more frames carry it past the entry clip into the idle loop.
        start.StartTimer = 0.5f;
        go.SetActive(true);

        Frames(12);
        Assert.True(start.CurrectSpine.enabled);
        Frames(20); // the entry clip ends and the idle loop follows
        Assert.Equal("待机", start.CurrectSpine.AnimationState.GetCurrent(0).Animation.Name);

        // After two taps the current track runs reversed. 21 frames later the graphic is off but
        // the scene has not changed yet; only after another 21 frames is MapScene active.
        start.Cmd_EnterMapScene();
        start.Cmd_EnterMapScene();
        Assert.True(start.CurrectSpine.AnimationState.GetCurrent(0).Reverse);
        Frames(21);
        Assert.False(start.CurrectSpine.enabled);
        Assert.NotEqual("MapScene", SceneManager.GetActiveScene().name);
        Time.timeScale = 0.5f; // a paused or slowed game: the change of scene restores time
        Frames(21);
        Assert.Equal("MapScene", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TitleLocksLandscapeAndEscapeQuits()
    {
        bool quit = false;
        System.Action onQuit = () => quit = true;
        // The handler is detached at the end so later tests do not set this test's captured flag.
        Application.quitting += onQuit;
        Add<IpadScreenConfirm>();
        Add<ExitAction>();
        // The checks run before any frame, so the lock is in place as soon as the component is
        // added and does not wait for an Update.
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.False(Screen.autorotateToPortrait);
        Frames(1);
        Assert.False(quit);
        // Escape is pressed only after one quiet frame, so the quit comes from the key press and
        // not from ExitAction starting up.
        Input.SetKeyDown(KeyCode.Escape);
        Frames(1);
        Assert.True(quit);
        Application.quitting -= onQuit;
    }
}
