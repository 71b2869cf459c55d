using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Класс для отображения сообщения сюжетных миссий.
/// </summary>
public class ShowExactMessage : MonoBehaviour
{
    /// <summary>
    /// Ссылка на компонент данного объекта.
    /// </summary>
    private static ShowExactMessage instance;
    /// <summary>
    /// Объект для записи текста, текст передавается при других вызовах.
    /// </summary>
    public Text textToChange;
    /// <summary>
    /// Инциализация данного объекта для дальнейшей работы. Только первый объект.
    /// </summary>
    public void Init()
    {
        // Only the first object to call Init is stored; later calls leave instance unchanged.
        if (instance == null)
        {
            instance = this;
        }
    }
    /// <summary>
    /// Устанавливает текст сообщения. Изменяет рассматриваемый объект.
    /// </summary>
    /// <param name="text">Текст для отображения.</param>
    public void SetNewText(string text)
    {
        textToChange.text = text;
    }
    /// <summary>
    /// Метод получения текущего текста сообщения.
    /// </summary>
    /// <returns>Текст рассматриваемого объекта текст, получаемый не из аргумента.</returns>
    public string GetNewText()
    {
        // Returns whatever text is shown now, whoever set it.
        return textToChange.text;
    }
}
