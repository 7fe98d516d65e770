/*
 * Destroys the splash panel and this object together.
 */
using UnityEngine;

public class SplashAnim : MonoBehaviour
{
    public GameObject splashPanel;
    public bool isEnd;

    public void DestroySplash()
    {
        Destroy(splashPanel);
        Destroy(this.gameObject);
    }
}
