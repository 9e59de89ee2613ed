/*
 * Runs the startup screen: it starts the framework load, copies the framework's progress onto a
 * fill bar every frame, and wires the full-screen button to open the home scene only after the
 * framework reports network success. A timeout shows a message instead.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

/// <summary>
/// 开始场景界面
/// </summary>
public class StartSceneView : MonoBehaviour
{
    private Button startSceneViewBtn;   //开始场景主界面按钮
    private GameObject logo_CHN, logo_US;             //CHN服用logo

    // 进度条
    private Image progressImg;

    private Text text;

    private bool loadOver;

    void Start()
    {
        // 获得ui元素
        startSceneViewBtn = transform.Find("StartSceneView").GetComponent<Button>();
        logo_CHN = transform.Find("StartSceneView/Logo_CHN").gameObject;
        logo_US = transform.Find("StartSceneView/Logo_US").gameObject;
        progressImg = transform.Find("StartSceneView/ProgressBG/Progress").GetComponent<Image>();
        text = transform.Find("StartSceneView/Text").GetComponent<Text>();


        // The framework is created from the "Prefab/Framework" path and its load events go to
        // LoadEventSuccess; from then on Update reads ZendaRaFramework.Instance each frame.
        ZendaRaFramework.Create("Prefab/Framework").loadEvent += LoadEventSuccess;

        loadOver = false;
        //初始化多语言
        switch (LTLocalization.LanguageType)
        {
            // Only CN shows the Chinese logo; every other language falls to default and shows the
            // US logo.
            case LanguageType.CN:
                logo_CHN.SetActive(true);
                logo_US.SetActive(false);
                break;
            default:
                logo_CHN.SetActive(false);
                logo_US.SetActive(true);
                break;
        }
    }

    void Update()
    {
        // Once success sets loadOver, the bar keeps the 1 written in LoadEventSuccess; after a
        // timeout the flag stays false and the bar keeps tracking progress.
        if (loadOver == false)
            progressImg.fillAmount = ZendaRaFramework.Instance.progress;
    }

    #region 网络层 资源加载
    private void LoadEventSuccess(LoadEvenetType obj)
    {
        switch (obj)
        {
            case LoadEvenetType.NETWORK_SUCCESS:
                {
                    loadOver = true;
                    progressImg.fillAmount = 1;
                    //启动游戏
                    startSceneViewBtn.onClick.AddListener(LoadScreenToHomeScene);
                    text.gameObject.SetActive(true);
                    text.text = LTLocalization.GetText("1036");
                }
                break;
            case LoadEvenetType.NETWORK_TIMEOUT:
                {
                    text.gameObject.SetActive(true);
                    // A timeout leaves loadOver false and adds no listener, so the screen stays on
                    // the progress bar with this message.
                    text.text = "Request timeout";
                }
                break;
        }
    }
    #endregion

    /// <summary>
    /// 场景转换到主页
    /// </summary>
    private void LoadScreenToHomeScene()
    {
        ZendaRa.AudioManager.Instance.PlayTone("UI_Click");
        SMSceneManager.Instance.LoadScreen(SceneType.HOMESCENE);
    }
}
