using UnityEngine;
/// <summary>
/// Класс поверхности для отображения положения на карте.
/// </summary>
public class MapPopup:MonoBehaviour
{
    /// <summary>
    /// Ссылка на компонент Popup на данном объекте.
    /// </summary>
    private Popup _popup;
    /// <summary>
    /// Камера для карты.
    /// </summary>
    public Camera MapCamera;
    /// <summary>
    /// Маркер положения игрока на карте.
    /// </summary>
    public RectTransform PlayerMark;
    /// <summary>
    /// Маркер на карте, отвечающий за положение финиша.
    /// </summary>
    public RectTransform TargetMark;
    /// <summary>
    /// Объект игрока.
    /// </summary>
    public Transform Player;
    /// <summary>
    /// Точка, в которую нужно доехать игроку.
    /// </summary>
    public Transform Target;
    /// <summary>
    /// Основной ландшафт.
    /// </summary>
    public Transform MainTerrain;
    /// <summary>
    /// Код кнопки для открытия и закрытия карты.
    /// </summary>
    public KeyCode key;
    /// <summary>
    /// Закрывает карту в зависимости от настроек. Происходит инциализация.
    /// </summary>
    public void Init()
    {
        // Reads GameManager's player car and current task, so call it only once both are set.
        if (popup.closeOnAwake)
        {
            Close();
        }
        Player = GameManager.instance.playerCar.transform;
        Target = GameManager.instance.taskController.currentTask.finishPosition;
    }
    /// <summary>
    /// Свойство поверхности. 
    /// </summary>
    Popup popup
    {
        get
        {
            if (_popup == null)
            {
                // Needs a Popup on the same object; the result is cached after the first lookup.
                _popup = GetComponent<Popup>();
            }

            return _popup;
        }
    }
    /// <summary>
    /// Открыта ли карта.
    /// </summary>
    bool Open
    {
        get
        {
            // The map counts as open while the Popup's backdrop child is active in the hierarchy.
            return
                popup.Back.activeInHierarchy;
        }
    }
    /// <summary>
    /// Метод открытия карты.
    /// </summary>
    public void Show()
    {
        // Popup.Show sets Time.timeScale to 0, so the game stays paused while the map is open.
        popup.Show();
        MapCamera.enabled = true;
        // The screen point is used directly as anchoredPosition. It lines up only when the
        // marker's anchor sits at the lower-left of a screen-sized area.
        PlayerMark.anchoredPosition =
            RectTransformUtility.WorldToScreenPoint(MapCamera, Player.position + MainTerrain.position);
        // Maps car yaw to marker rotation. For example, yaw 0 gives 90 degrees and yaw 90 gives 0.
        PlayerMark.localEulerAngles = new Vector3(0,0,-Player.eulerAngles.y + 90);
        TargetMark.anchoredPosition =
            RectTransformUtility.WorldToScreenPoint(MapCamera, Target.position + MainTerrain.position);
    }
    /// <summary>
    /// Открывает и закрывает карту в зависимости от состояния.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(key))
        {
            if (Open)
            {
                Close();
            }
            else
            {
                Show();
            }
        }
    }
    /// <summary>
    /// Метод закрытия карты.
    /// </summary>
    public void Close()
    {
        popup.Close();
        // The map camera stays disabled while the map is closed, so it renders nothing.
        MapCamera.enabled = false;
    }
}
