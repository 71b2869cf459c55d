using UnityEngine;

/// <summary>
/// Триггер для автоматического запуска анимации на сцене.
/// </summary>
public class AnimationTrigger : MonoBehaviour
{
    /// <summary>
    /// Аниматор нужного объекта. 
    /// </summary>
    public Animator Animator;
    /// <summary>
    /// Имя триггера аниматора.
    /// </summary>
    public string NameOfTrigger;

    /// <summary>
    /// Запись в лог и запуск анимации, когда игрок входит в триггер.
    /// </summary>
    /// <param name="coll">Коллайдер объекта с которым пересечётся триггер.</param>
    private void OnTriggerEnter(Collider coll)
    {
         // Logs the tag of every collider that enters, not only the player.
         Debug.Log(coll.gameObject.tag);
        if (coll.gameObject.CompareTag("Player"))
        {
            // NameOfTrigger is set as a bool parameter, so it stays true until the player leaves
            // the trigger.
            Animator.SetBool(NameOfTrigger, true);
        }
    }

    /// <summary>
    /// Метод прекращающий анимацию, когда объект с определённым тегом уходит с данного триггера.
    /// </summary>
    /// <param name="coll">Коллайдер объекта с которым пересечётся триггер.</param>
    private void OnTriggerExit(Collider coll)
    {
        if (coll.gameObject.CompareTag("Player"))
        {
            Animator.SetBool(NameOfTrigger, false);
        }
    }
}
