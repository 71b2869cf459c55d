using UnityEngine;

/// <summary>
/// Открывает заданную ссылку.
/// </summary>
public class OpenUrl : MonoBehaviour
{
    /// <summary>
    /// Ссылка для открытия.
    /// </summary>
    public string link;

    /// <summary>
    /// Открывает ссылку. Вызывается при нажатии кнопки.
    /// </summary>
    public void OpenLink()
    {
        // Called from a button; opens the link set in the inspector.
        Application.OpenURL(link);
    }
}
