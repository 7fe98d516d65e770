/*
 * Builds a share image of the current score. share hides the game-over controls, lays out the
 * character icon, score and best labels, and starts a coroutine. The coroutine waits for the end
 * of the frame, saves the screen as a PNG and passes its path to an Android send intent, then
 * undoes the share layout. Positions captured in Start, the icon colour saved in ShowSharePanel
 * and the ads button state saved in hideGameOverPanel let later steps restore what earlier ones
 * changed, so the steps must run in this order.
 */
using System;
using System.Collections;
using System.IO;

using UnityEngine;
using UnityEngine.UI;

public class ShareImage : MonoBehaviour
{
    public const string TAG = "ShareImage";

    private Color originalColor;
    private Vector3 charIconPos;
    private Vector3 bestPos;
    private Vector3 scorePos;
    private Vector3 titlePos;
    /// <summary>
    /// Character entries, indexed by the saved LOADED_CHARACTER value to pick the icon sprite.
    /// </summary>
    private CharacterInfo[] list;
    /// <summary>
    /// Ads button visibility from before sharing, so showGameOverPanel restores it instead of
    /// forcing it on.
    /// </summary>
    private bool isAdsBtnShown;

    public Controller controller;
    public ScoreManager scoreManager;

    public GameObject shareBtn;
    public Text bestScoreLabel;
    public Text scoreLabel;
    public Image charIcon;

    public RectTransform charIconTrans;
    public RectTransform bestTrans;
    public RectTransform scoreTrans;
    public RectTransform titleTrans;

    public string shareText = "Can you beat my score without getting roasted?";

    private void Awake()
    {
        list = Util.FindComponentWithTag<CharacterList>(CharacterList.TAG).list;
    }

    private void Start()
    {
        // These positions are captured once so ShowSharePanel can offset from them and
        // hideSharePanel can put the labels back.
        charIconPos = charIconTrans.localPosition;
        bestPos = bestTrans.localPosition;
        scorePos = scoreTrans.localPosition;
        titlePos = titleTrans.localPosition;
    }

    /// <summary>
    /// Toggles the panel background, the selection button and both score labels; the share and ads
    /// buttons are left as they are.
    /// </summary>
    public void SetActive(bool isEnable)
    {
        controller.panelBG.SetActive(isEnable);
        controller.btnSelection.SetActive(isEnable);
        controller.overLabelScore.SetActive(isEnable);
        controller.overLabelBest.SetActive(isEnable);
    }

    public void share()
    {
        hideGameOverPanel();
        SetImg();
        ShowSharePanel();
        // Started by name, so the string must match the coroutine method.
        StartCoroutine("ShareScreenshot");
    }

    private void SetImg()
    {
        // Index 0 is used when no character was saved; the value must be a valid index into list.
        int charSequence = PlayerPrefs.GetInt(PrefabsKey.LOADED_CHARACTER, 0);
        charIcon.sprite = list[charSequence].icon;
    }

    private void ShowSharePanel()
    {
        // Saved before the icon is forced to white so hideSharePanel can restore its tint.
        originalColor = charIcon.color;
        charIcon.color = Color.white;

        scoreLabel.text = string.Empty + scoreManager.score;
        bestScoreLabel.text = string.Empty + ScoreManager.GetBest();

        // Example: the icon moves 50 units up, the best label drops 200 below its own spot, and
        // the score label takes the best label's original spot.
        charIconTrans.localPosition = charIconPos + Vector3.up * 50;
        bestTrans.localPosition = bestPos + Vector3.down * 200;
        scoreTrans.localPosition = bestPos;
        titleTrans.localPosition = titlePos;

        controller.panelBG.SetActive(true);
        controller.overLabelBest.SetActive(true);
        controller.overLabelScore.SetActive(true);
        controller.imgTarChar.SetActive(true);
        controller.titleImg.SetActive(true);
        controller.coinBtn.SetActive(false);
    }

    private void hideSharePanel()
    {
        // Only the three moved labels are restored; the title was set to its own captured
        // position, so it needs no undo.
        charIconTrans.localPosition = charIconPos;
        bestTrans.localPosition = bestPos;
        scoreTrans.localPosition = scorePos;

        controller.overLabelBest.SetActive(false);
        controller.overLabelScore.SetActive(false);
        controller.imgTarChar.SetActive(false);
        controller.titleImg.SetActive(false);
        controller.coinBtn.SetActive(true);
        charIcon.color = originalColor;
    }

    private void hideGameOverPanel()
    {
        bool isEnable = false;
        isAdsBtnShown = controller.btnAds.activeSelf;
        controller.panelBG.SetActive(isEnable);
        controller.btnSelection.SetActive(isEnable);
        controller.btnShare.SetActive(isEnable);
        controller.btnAds.SetActive(isEnable);
        controller.overLabelScore.SetActive(isEnable);
        controller.overLabelBest.SetActive(isEnable);
    }

    private void showGameOverPanel()
    {
        bool isEnable = true;
        controller.panelBG.SetActive(isEnable);
        controller.btnSelection.SetActive(isEnable);
        controller.btnShare.SetActive(isEnable);
        controller.btnAds.SetActive(isAdsBtnShown);
        controller.overLabelScore.SetActive(isEnable);
        controller.overLabelBest.SetActive(isEnable);
    }

    private IEnumerator ShareScreenshot()
    {
        // Waiting for the end of the frame lets the share layout finish rendering before
        // ReadPixels reads the screen.
        yield return new WaitForEndOfFrame();

        // Each share overwrites the same file.
        string path = Application.persistentDataPath + "/shared.png";
        Screenshot(path);
        Share(path);
        hideSharePanel();
        showGameOverPanel();
    }

    private void Screenshot(string path)
    {
        int width = Screen.width;
        int height = Screen.height;

        // RGB24 has no alpha channel, so the PNG is opaque.
        Texture2D screenShot
          = new Texture2D(width, height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        screenShot.Apply();
        byte[] bytes = screenShot.EncodeToPNG();
        // The temporary texture is destroyed once its PNG bytes are encoded.
        UnityEngine.Object.Destroy(screenShot);
        File.WriteAllBytes(path, bytes);
    }

    private void Share(string path)
    {
        AndroidJavaClass intentCls = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObj = new AndroidJavaObject("android.content.Intent");
        // Intent setters return the intent, hence the AndroidJavaObject result type on each call.
        intentObj.Call<AndroidJavaObject>("setAction", intentCls.GetStatic<string>("ACTION_SEND"));
        intentObj.Call<AndroidJavaObject>("setType", "image/*");
        intentObj.Call<AndroidJavaObject>("putExtra", intentCls.GetStatic<string>("EXTRA_SUBJECT"), Application.productName);
        intentObj.Call<AndroidJavaObject>("putExtra", intentCls.GetStatic<string>("EXTRA_TITLE"), Application.productName);
        intentObj.Call<AndroidJavaObject>("putExtra", intentCls.GetStatic<string>("EXTRA_TEXT"), shareText);

        AndroidJavaClass uriCls = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject fileObj = new AndroidJavaObject("java.io.File", path);
        AndroidJavaObject uriObj = uriCls.CallStatic<AndroidJavaObject>("fromFile", fileObj);

        // If the file is missing, the method returns without starting any activity, so nothing is
        // shown.
        bool isExist = fileObj.Call<bool>("exists");

        if (!isExist)
        {
            return;
        }

        intentObj.Call<AndroidJavaObject>("putExtra", intentCls.GetStatic<string>("EXTRA_STREAM"), uriObj);
        // The intent is started from Unity's current Android activity.
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObj);
    }
}
