using UnityEngine;

/// <summary>
/// Класс в котором можно заблокировать или разблокировать панель редактирования в редакторе.
/// </summary>
public class CFX_InspectorHelp : MonoBehaviour
{
    public bool Locked = false;
    public string Title;
    public string HelpText;
    public int MsgType;

    /// <summary>
    /// Разблокирует редактирование в инспекторе.
    /// </summary>
    [ContextMenu("Unlock editing")]
    void Unlock()
    {
        // Only clears Locked; run it from the component's context menu.
        Locked = false;
    }
}
