using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Класс для всплывающих надписей в игре
/// </summary>
public class InGamePopup : MonoBehaviour
{

    /// <summary>
    /// Ссылка на слой для отображения данного сообщения
    /// </summary>
    public TextMesh text;
    /// <summary>
    /// Время существования данного сообщения
    /// </summary>
    public float TTL;
    /// <summary>
    /// Скорость движения данного сообщения
    /// </summary>
    public float speed;
    /// <summary>
    /// Цвет выводимого сообщения
    /// </summary>
    private Color color;
    /// <summary>
    /// Специальное время жизни для надписи
    /// </summary>
    private float special_ttl;

    /// <summary>
    /// Время для затухания
    /// </summary>
    public float fade_time = 1f;
    /// <summary>
    /// Метод для отображения сообщения
    /// </summary>
    /// <param name="point">Точка отображения</param>
    /// <param name="col">Цвет отображения</param>
    /// <param name="val">Строка для отображения</param>
    /// <param name="ttl">Специальное время жизни</param>
    public void Show(Vector3 point, Color col, string val, float ttl = 0)
    {
        gameObject.SetActive(true);
        transform.position = point;
        text.color = col;
        text.text = val;
        this.color = col;
        // A ttl of 0 means the TTL field is used. For example, with TTL 2, Show(p, c, "x") lives 2
        // seconds.
        this.special_ttl = ttl == 0f ? this.TTL : ttl;
        StartCoroutine("cr_Flash");
        // Order 10 draws the text above renderers left at the default order 0.
        text.GetComponent<Renderer>().sortingOrder = 10;
    }
    /// <summary>
    /// Метод для отображения с анимацией
    /// </summary>
    IEnumerator cr_Flash()
    {
        float t = 0;
        Color col = color;
        while (t < special_ttl)
        {
            yield return null;
            transform.LookAt(Camera.main.transform);
            // After LookAt the text faces away from the camera, so yaw is turned 180 degrees and
            // any tilt is dropped.
            transform.rotation = Quaternion.Euler(0f, transform.eulerAngles.y + 180f, 0f);
            t += Time.deltaTime;
            transform.Translate(0, speed * Time.deltaTime, 0);
            // Alpha stays at 1 until the last fade_time seconds, then falls linearly. For example,
            // with ttl 3 and fade 1, t = 2.5 gives 0.5.
            col.a = t < special_ttl - fade_time ? 1f : (special_ttl - t) / fade_time;
            this.text.color = col;
        }
        // The object goes back to the pool under the "Popup" key instead of being destroyed; reuse
        // it by calling Show again.
        MonoPull.Instance.Return(gameObject, "Popup");
    }

}
