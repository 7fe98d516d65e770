using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
[RequireComponent(typeof(RectTransform))]
public class ScrollViewElement : MonoBehaviour, CharacterInfo.Callback
{
    RectTransform rectTrans;
    
    public ScrollView scrollView { private get; set; }

    public int idx { get; set; }

    public Image image { get; private set; }

    /// <summary>
    /// Caches the Image and RectTransform that the RequireComponent attributes guarantee, so image
    /// is set before any later caller reads it.
    /// </summary>
    void Awake()
    {
        image = GetComponent<Image>();
        rectTrans = GetComponent<RectTransform>();
    }

    void Start()
    {
        rectTrans.localScale = Vector3.one;
    }

    /// <summary>
    /// scrollView and idx must be assigned before this runs. An owned element turns white and shows
    /// its description; any other turns gray, with the same color passed to the scroll view.
    /// </summary>
    public void OnIsOwnChanged(bool isOwn)
    {
        scrollView.HandleBtn(idx);//更改按钮状态
        if(isOwn)
        {
            image.color = Color.white;
            scrollView.SetImgColor(Color.white);
            scrollView.SetDes(idx);
        }
        else
        {
            image.color = Color.gray;
            scrollView.SetImgColor(Color.gray);
        }
    }

}
