/*
 * Developer panel where a dropdown of ValueType entries and an input field apply one debug action
 * per button press: adding money, setting diamonds, time scale or level, queuing a shop element,
 * saving a screenshot or opening the link game. LoadScene copies the panel toggles into settings
 * before loading the Start scene. OnGameInitFinshed applies the chosen ABID once the game reports
 * that it has finished initialising.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class DebugView : GameBehaviour
{
    public enum ValueType
    {
        金币,
        钻石,
        时间倍数,
        等级,
        零食,
        截图,
        小游戏,
    }

    /// <summary>
    /// Static reference set in Start; it is replaced by whichever instance starts last.
    /// </summary>
    public static DebugView Instance;

    public Toggle loadData;
    public Toggle storyToggle;
    public Toggle guideToggle;
    public Dropdown abid_dropdown;
    public GameObject panel;
    public InputField inputField;
    public Dropdown dropdown;
    public Button button;
    public Text avg_earning;

    private float startTime;
    private double totalEarning;

    protected override void Start()
    {
        base.Start();
        Instance = this;

        dropdown.options.Clear();
        // Options follow enum declaration order, so dropdown.value casts straight back to
        // ValueType.
        foreach (var type in Enum.GetNames(typeof(ValueType)))
        {
            dropdown.options.Add(new Dropdown.OptionData(type));
        }

        dropdown.value = (int)ValueType.钻石;
        button.onClick.AddListener(() =>
        {
            // The Parse calls throw on text that is not a valid number, and that press then
            // changes nothing.
            switch ((ValueType)dropdown.value)
            {
                case ValueType.金币:
                    // Money is added to the current amount, while diamonds and level below are
                    // overwritten with the typed value.
                    ModuleManager.Instance.GetModule<StateModel>().AddMoney(double.Parse(inputField.text));
                    break;
                case ValueType.钻石:
                    ModuleManager.Instance.GetModule<StateModel>().Diamond.Value = long.Parse(inputField.text);
                    break;
                case ValueType.时间倍数:
                    Time.timeScale = float.Parse(inputField.text);
                    break;
                case ValueType.等级:
                    ModuleManager.Instance.GetModule<StateModel>().Level.Value = int.Parse(inputField.text);
                    break;
                case ValueType.零食:
                    // The typed number becomes the level of a new Idle element queued in the
                    // current shop.
                    ModuleManager.Instance.GetModule<GameModel>().world.CurShop.GetComponent<ShopComponent>().AddElementToQueue(new Element() { Level = int.Parse(inputField.text), state = Element.State.Idle});
                    break;
                case ValueType.截图:
                    CaptureScreenshot();
                    break;
                case ValueType.小游戏:
                    LinkGameManager.Ins.OpenLinkGame();
                    break;
            }
        });
    }

    public void CaptureScreenshot()
    {
        // The input text doubles as the file name, so nothing is saved when it is empty. The image
        // covers the main camera's full pixel rect and is written as a .png under
        // StreamingAssets/ScreenShots.
        if (string.IsNullOrEmpty(inputField.text))
        {
            return;
        }
        var tex = ScreenCaptureUtil.CaptureCamera(Camera.main, Camera.main.pixelRect, null);

        string folderPath = Application.streamingAssetsPath + "/ScreenShots";
        ScreenCaptureUtil.SaveTexture(tex, folderPath, inputField.text + ".png");
    }

    [ListenEventType("OnGameInitFinshed")]
    private void OnGameInitFinshed()
    {
        // Dropdown index 0 leaves ABID untouched; index n sets ABID to n - 1, so index 2 gives 1.
        if (abid_dropdown.value > 0)
        {
            var model = ModuleManager.Instance.GetModule<StateModel>();
            model.ABID = abid_dropdown.value - 1;
            Debug.Log($"Set ABID---->{model.ABID}");
        }
    }
    public void LoadScene()
    {
        SerializeManager.Instance.Enable = loadData.isOn;
        GameSetting.openGuide = guideToggle.isOn;
        GameSetting.openStory = storyToggle.isOn;
        panel.SetActive(false);
        SceneManager.LoadScene("Start");
    }
    private void OnGetMoney(double value)
    {
        if(startTime == 0)
        {
            startTime = Time.time;
        }
        else
        {
            totalEarning += value;
            double avg = totalEarning / (Time.time - startTime);
            avg_earning.text = avg.NumberToString();
        }
    }

    public void ResetEarning()
    {
        // Zeroing startTime makes the next earning sample start a new timing window instead of
        // adding to the old average.
        totalEarning = 0;
        startTime = 0;
        avg_earning.text = "0";
    }
}
