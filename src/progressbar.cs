/*
 * Fills the mask image by where current lies between min and max, every frame and also in edit
 * mode; for example, min 0, max 200 and current 50 gives 0.25.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class progressbar : MonoBehaviour
{
	public int min;
	public int max = 100;
	public int current;

	public Image mask;
	public Image fill;

	public Color color;

	void Start() {

	}

	void Update() {
		GetCurrentFill();
	}

	void GetCurrentFill() {
		float currentOffset = current - min;
		float maximumOffset = max - min;
		float fillAmount = currentOffset / maximumOffset;
		mask.fillAmount = fillAmount;
		fill.color = color;
	}
}
