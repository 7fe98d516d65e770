/*
 * Title screen state. Notify either skips straight to playing when the controller keeps the score,
 * or shows the title, fades it in and frames the camera on it. Leaving goes to credits, character
 * selection or, on Tap, play. Each exit hides the title controls and sets the coin button.
 */
using UnityEngine;

public class TitleState : IState
{
    private const string FADEIN_ANIM = "TitleFadein";

    private Controller controller;
    private Animation titleAnim;
    /// <summary>
    /// Fixed camera position used while the title shows; following is switched off so the camera
    /// stays there at orthographic size 3.
    /// </summary>
    private Vector3 zoominPos = new Vector3(2, 11, 0);

    public TitleState(Controller controller)
    {
        this.controller = controller;
        titleAnim = controller.titleImg.GetComponent<Animation>();
    }

    public void Notify()
    {
        if (controller.isKeepScore)
        {
            // Tap fades the title out and moves to playing, so a kept score never shows the title
            // controls.
            Tap();
            return;
        }
        controller.coinBtn.SetActive(false);
        controller.titleImg.SetActive(true);
        SetActive(true);
        titleAnim.Play(FADEIN_ANIM, PlayMode.StopAll);
    }

    public void SetActive(bool isEnable)
    {
        if (isEnable)
        {
            controller.cameraSpoorer.isFollow = false;
            controller.cameraTrans.position = zoominPos;
            controller.mCamera.orthographicSize = 3;
        }
        controller.btnEntry.SetActive(isEnable);
        controller.btnCredit.SetActive(isEnable);
        controller.ShowTapLabel(isEnable, 3);
    }

    public void PressedCreditBtn()
    {
        controller.coinBtn.SetActive(false);
        SetActive(false);
        // The title image stays visible for credits but is hidden for character selection.
        controller.Set(controller.creditState);
    }

    public void PressCharachterBtn()
    {
        controller.coinBtn.SetActive(true);
        controller.titleImg.SetActive(false);
        SetActive(false);
        controller.Set(controller.selectionState);
    }

    public void Tap()
    {
        titleAnim.Play("TitleFadeout", PlayMode.StopAll);
        controller.coinBtn.SetActive(true);
        SetActive(false);
        controller.Set(controller.playingState);
    }

    public void PressedSelectBtn()
    {
        Debug.LogWarning("Do nothing!");
    }

    public void PressedCoinBtn()
    {
        Debug.LogWarning("Do nothing!");
    }

    public void PressBackBtn()
    {
        Debug.LogWarning("Do nothing!");
    }

    public void PressedAdsBtn()
    {
        Debug.LogWarning("Do nothing!");
    }

    public void PressedBuyBtn()
    {
        Debug.LogWarning("Do nothing!");
    }

    public void GameOver()
    {
        Debug.LogWarning("Do nothing!");
    }
}
