/*
 * Shows a message by activating textObject and writing to its child Text. Null or empty strings
 * are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextManager : MonoBehaviour
{
    [SerializeField]
    private GameObject textObject;
    private Text textMessage;
    

    // Use this for initialization
    void Start()
    {
        textMessage = textObject.GetComponentInChildren<Text>();
    }

    public void ShowText(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        textObject.SetActive(true);
        // Looks the Text up again rather than using textMessage, so it works even if called before
        // Start.
        textObject.GetComponentInChildren<Text>().text = text;
    }

}
