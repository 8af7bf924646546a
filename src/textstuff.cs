/*
 * Shows extendedText followed by text on the TextMeshPro label, rewriting it every Update, so
 * setText takes effect on the next frame.
 */
using UnityEngine;
using TMPro;


[RequireComponent(typeof(TextMeshProUGUI))]
public class textstuff : MonoBehaviour
{
    public TextMeshProUGUI textGO;
    public string extendedText = "";
    public string text = "";

    private void Start()
    {
        if(textGO == null)
        {
            textGO = GetComponent<TextMeshProUGUI>();
        }
    }

    private void Update()
    {
        textGO.text = extendedText + text;
    }
    public void setText(string text) {
        this.text = text;
    }
    
}
