/*
 * Splash screen state. Its constructor registers it as the ads manager's callback, so
 * OnInitAdsDone hides the splash objects, switches the controller to the title state, destroys the
 * splash animation and starts the music. Every input handler only logs a warning, so only ads
 * initialisation leaves this state.
 */
using UnityEngine;

public class SplashState : IState, AdsManager.ICallback {

    private Controller controller;

    public SplashState(Controller controller)
    {
        this.controller = controller;
        // This assignment replaces any callback the ads manager held before.
        controller.adsManager.callback = this;
    }

    public void Notify()
    {
        SetActive(true);
    }

    public void OnInitAdsDone()
    {
        SetActive(false);
        controller.Set(controller.titleState);
        controller.splashAnim.DestroySplash();
        controller.bgm.Play();
    }

    public void SetActive(bool isEnable)
    {
        controller.splashBG.SetActive(isEnable);
        controller.splashPanel.SetActive(isEnable);
    }

    public void PressedCreditBtn()
    {
        Debug.LogWarning("Do nothing!");
    }
    public void PressCharachterBtn()
    {
        Debug.LogWarning("Do nothing!");
    }
    public void Tap()
    {
        Debug.LogWarning("Do nothing!");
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
