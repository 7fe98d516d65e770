/*
 * Character picker built from the CharacterList: Start fills contentPanel with one element per
 * character between two blank spacer elements. When an element's collider enters this object's
 * trigger, the element's idx drives the buttons, labels and preview image; a negative idx marks a
 * spacer and clears them. selectedCharIdx keeps the last real character touched and is read by
 * SelectionState when Select is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollView : MonoBehaviour {
	public const string TAG = "ScrollView";

	public GameObject selectBtn;
	public GameObject buyBtn;
	public Text nameLabel;
	public Text desLabel;
	public Text conditionLabel;
	public Text amountLabel;
	public Transform contentPanel;
	public GameObject sampleElement;
	public Image targetImg;
	CharacterInfo[] list;
	Color transparent = new Color(0, 0, 0, 0);

	int characterAmount;
	public int selectedCharIdx { get; private set; }	// 0..(amount-1)

	void Awake () {
		selectedCharIdx = 0;
		list = Util.FindComponentWithTag<CharacterList>(CharacterList.TAG).list;
		characterAmount = list.Length;
	}

	void Start () {
		PopulateList();
		desLabel.text = string.Empty;	// hide desLabel
		// Alpha 0 keeps the preview invisible until an element is touched.
		SetImgColor(new Color(1, 1, 1, 0));		// hide image
	}

	void PopulateList () {
		// Spacers get idx -1 and -2 so every negative-index branch below treats them as empty.
		SetElement(null, -1);
		for (int i = 0; i < list.Length; i++) {
			CharacterInfo element = list[i];
			GameObject newObj = Instantiate(sampleElement);
			ScrollViewElement newObjScript = newObj.GetComponent<ScrollViewElement>();
			// Each element becomes its character's callback and shows the current ownership state
			// at creation.
			element.callback = newObjScript;
			newObjScript.scrollView = this;
			newObjScript.idx = i;
			newObjScript.image.sprite = element.icon;
			newObjScript.OnIsOwnChanged(element.isOwn);
			newObj.transform.SetParent(contentPanel);
		}
		SetElement(null, -2);
	}

	void SetElement (CharacterInfo playerInfo, int idx) {
		GameObject newObj = Instantiate(sampleElement);
		ScrollViewElement newObjScript = newObj.GetComponent<ScrollViewElement>();
		
		newObjScript.scrollView = this;
		newObjScript.idx = idx;

		if (playerInfo != null) {
			playerInfo.callback = newObjScript;
			newObjScript.image.sprite = playerInfo.icon;
			newObjScript.OnIsOwnChanged(playerInfo.isOwn);
		} else {
			//Hack: need 3 elements to make magnetic offset work... ahhhhhh!!
			BoxCollider2D boxCollider = newObj.GetComponent<BoxCollider2D>();
			LayoutElement layoutEle = newObj.GetComponent<LayoutElement>();
			// Spacers are laid out 1 wide but get a 19-wide trigger box.
			layoutEle.minWidth = 1;
			boxCollider.size = new Vector3(19, 1, 1);
		}
		newObj.transform.SetParent(contentPanel);
	}

	void OnTriggerEnter2D (Collider2D other) {
		desLabel.gameObject.SetActive(true);
		
		var element = other.GetComponent<ScrollViewElement>();
		
		// All six updates take the same idx, so a spacer blanks name, description, condition and
		// image together.
		HandleBtn(element.idx);
		SetTag(element.idx);
		SetName(element.idx);
		SetDes(element.idx);
		SetConditionDes(element.idx);
		SetImg(element, element.idx);
	}

	public void HandleBtn (int idx) {
		// Owned characters get Select; unowned coin characters get Buy with their value as the
		// price; other unowned characters and spacers get neither.
		if (idx >= 0) {
			// mustbe need to buy
			if (!list[idx].isOwn) {
				selectBtn.SetActive(false);
				if (list[idx].type == CharacterInfo.MissionType.coin) {
					buyBtn.gameObject.SetActive(true);

					GameObject priceLabel = buyBtn.transform.FindChild("labelPrice").gameObject;
					priceLabel.GetComponent<Text>().text = "" + list[idx].value;
				} else {
					buyBtn.SetActive(false);
				}
			} else {
				selectBtn.SetActive(true);
				buyBtn.SetActive(false);
			}
		} else {
			selectBtn.SetActive(false);
			buyBtn.SetActive(false);
		}
	}

	void SetTag (int idx) {
		// A spacer leaves selectedCharIdx and the counter label on the previous character.
		if (idx < 0) {
			return;	// do nothing
		}
		
		selectedCharIdx = idx;
		// Shown one-based: index 2 of 5 characters reads 3 / 5.
		amountLabel.text = (selectedCharIdx + 1) + " / " + characterAmount;
	}

	void SetName (int idx) {
		if (idx < 0) {
			nameLabel.text = string.Empty;
		} else {
			nameLabel.text = list[idx].displayName;
		}
	}
	
	public void SetDes (int idx) {
		if (idx < 0) {
			desLabel.text = string.Empty;
		} else {
			desLabel.text = list[idx].des;
		}
	}

	void SetConditionDes(int idx) {
		// Owned characters and spacers show no progress line.
		if (idx < 0 || list[idx].isOwn) {
			conditionLabel.text = string.Empty;
			return;
		}

		switch (list[idx].type) {
		case CharacterInfo.MissionType.bestScore:
			int bestScore = PlayerPrefs.GetInt(PrefabsKey.BEST_SCORE, 0);
			conditionLabel.text = "Best Score: " + bestScore + " / " + list[idx].value;
			break;
		case CharacterInfo.MissionType.totalScore:
			int totalScore = PlayerPrefs.GetInt(PrefabsKey.TOTAL_SCORE, 0);
			conditionLabel.text = "Total Jumps: " + totalScore + " / " + list[idx].value;
			break;
		case CharacterInfo.MissionType.touchItem:
			string itemSku = list[idx].itemSku;
			// Reads the same lower-cased sku key that Player increments on each touch.
			int touchCount = PlayerPrefs.GetInt(itemSku.ToLower(), 0);
			conditionLabel.text = "Touch Counts: " + touchCount + " / " + list[idx].value;
			break;
		default:
			conditionLabel.text = string.Empty;
			break;
		}
	}

	void SetImg (ScrollViewElement element, int idx) {
		if (idx < 0) {
			SetImgColor(transparent);
		} else {
			// The preview copies the element's current image colour as well as its sprite.
			Color color = element.image.color;
			SetImgColor(color);
			targetImg.sprite = element.image.sprite;
		}
	}

	public void SetImgColor (Color color) {
		targetImg.color = color;
	}
}
