/// <summary>
/// Handlers for taps, button presses, notifications and game over, one per input.
/// </summary>
public interface IState
{
	void Notify();
	void Tap();
	void PressedCreditBtn();
	void PressCharachterBtn();
	void PressedSelectBtn();
	void PressBackBtn();
	void PressedBuyBtn();
	void PressedCoinBtn();
	void PressedAdsBtn();
	void GameOver();
}
