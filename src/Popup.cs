using UnityEngine;

/// <summary>
/// Класс для фоновой темноты. Обычно используется класс сообщения поверх игрового процесса.
/// </summary>
public class Popup : MonoBehaviour {
    /// <summary>
    /// Ссылка на слой. Не самая хорошая практика так как при иерархических изменениях ломается.
    /// </summary>
    private GameObject _Back;
    /// <summary>
    /// Закрыть сообщение или нет.
    /// </summary>
    public bool closeOnAwake = false;
    /// <summary>
    /// Свойство фон для слоя, чтобы ссылка на объект постоянно не заполнялась.
    /// </summary>
    public GameObject Back
    {
        get
        {
            if (_Back == null)
            {
                // Back is always the first child, so the backdrop must stay at index 0.
                _Back = transform.GetChild(0).gameObject;
            }
            return _Back;
        }
    }
    [SerializeField]
    private string Name;
    [SerializeField]
    private string Status = string.Empty;
    /// <summary>
    /// Устанавливает состояния сообщения.
    /// </summary>
    /// <param name="status">Состояние сообщения.</param>
    public void SetStatus(string status)
    {
        Status = status;
    }
    /// <summary>
    /// Получает состояние для внутреннего пользования.
    /// </summary>
    bool Open
    {
        get
        {
            return
                Back.activeInHierarchy;
        }
    }
    /// <summary>
    /// Получает имя компонента. in editor
    /// </summary>
    [ContextMenu("Get Name")]
    public void GetName()
    {
        // Copies the current name into Name. Run it before SetName decorates the name, or the
        // markers end up inside Name.
        Name = name;
    }
    /// <summary>
    /// Устанавливает имя объекта. in editor.
    /// </summary>
    public void SetName()
    {
        // For example, Name "Map", open, Status "done" gives: Map [X] Status:="done". An empty
        // Status leaves a trailing space.
        name = string.Format("{0} {1} {2}", Name, Open ? "[X]" : "[ ]", 
            string.IsNullOrEmpty(Status) ? string.Empty: 
            string.Format("Status:=\"{0}\"", Status));
    }
    /// <summary>
    /// Проверяет закрывается окно при запуске или нет.
    /// </summary>
    void Awake()
    {
        // Both branches change Time.timeScale, so each Popup sets it on load, and the last Awake
        // to run decides the result.
        if (closeOnAwake)
        {
            Close();
        }
        else
        {
            Show();
        }

        SetName();
    }
    /// <summary>
    /// Включает слой и останавливает время в игре.
    /// </summary>
    public virtual void Show()
    {
        Back.SetActive(true);
        // Time.timeScale is global: any Close resumes time even while another popup is open.
        Time.timeScale = 0;
        SetName();
    }
    /// <summary>
    /// Закрывает слои, запускает время и метод устанавки названия объекта.
    /// </summary>
    public virtual void Close()
    {
        Back.SetActive(false);
        Time.timeScale = 1;
        SetName();
    }
    /// <summary>
    /// Имя устанавливаетс при проверке на валидность.
    /// </summary>
    void OnValidate()
    {
        // Runs in the editor on inspector changes, which keeps the object name in sync; it needs
        // the child that Back reads.
        SetName();
    }
}
