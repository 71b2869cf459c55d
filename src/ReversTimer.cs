using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Таймер количества для обратного времени нажатия первого газа.
/// </summary>
public class ReversTimer : MonoBehaviour
{
    /// <summary>
    /// Счётчик вермени.
    /// </summary>
    private int counter;
    /// <summary>
    /// Объект записи времени.
    /// </summary>
    public Text text;
    /// <summary>
    /// Картинка, которая  отображается вместе с таймом.
    /// </summary>
    public Image image;
    /// <summary>
    /// Таймер время для неуспешного завершения миссии.
    /// </summary>
    public Timer timer;
    /// <summary>
    /// Таймер для сюжетных заданий.
    /// </summary>
    public StoryTimer storyTimer;
    /// <summary>
    /// Продолжительность таймера.
    /// </summary>
    public float duration = 3f;

    private void OnEnable()
    {
        // Every enable restarts the countdown from the beginning.
        Invoke();
    }

    /// <summary>
    /// Устанавливает текущее время таймера.
    /// </summary>
    private void Invoke()
    {
        // Starts at 4: the first call at time 0 shows 3, then 2 and 1, each duration/3 seconds
        // apart. The fourth call reaches 0 without changing the text. With duration 3, the ticks
        // fall at 0, 1, 2 and 3 s.
        counter = 4;
        InvokeRepeating("ShowingTime", 0, duration / 3);
    }

    /// <summary>
    /// Отображает на полотне текущее вермя.
    /// </summary>
    public void ShowingTime()
    {
        counter--;
        if (counter > 0)
        {
            text.text = counter.ToString();
        }
    }

    /// <summary>
    /// Подключает все остальные таймеры и включет физику игрока.
    /// </summary>
    private void Update()
    {
        // When the count ends, repeats stop, both timers start, and the player Rigidbody leaves
        // kinematic mode. This runs again every frame while the component is enabled.
        if (counter < 1)
        {
            CancelInvoke();
            timer.enabled = true;
            storyTimer.enabled = true;
            image.gameObject.SetActive(false);
            GameManager.instance.playerTransform.GetComponent<Rigidbody>().isKinematic = false;
        }
    }
}
