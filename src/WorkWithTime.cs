using UnityEngine;
/// <summary>
/// Класс для остановки времени.
/// </summary>
public class WorkWithTime : MonoBehaviour {
/// <summary>
/// Пауза или нет на миссии.
/// </summary>
   public bool stop;
   /// <summary>
   /// Остановка времени.
   /// </summary>
   public void StartStopTime()
   {
      // stop freezes game time. Otherwise the scale is always reset to 1, not to any earlier
      // value.
      Time.timeScale = stop ? 0 : 1;
   }
}
