using UnityEngine;
/// <summary>
/// Класс для точек для погрузки и генерации груза на них.
/// </summary>
public class SpawnLuggage : MonoBehaviour
{
    private Luggage[] luggagePoints;
    public int breakForce;
    // сила ломающая груз
    public int breakTorque;
    // момент, ломающий крепление груза
    /// <summary>
    /// Метод для запуска создания груза.
    /// </summary>
    void Start()
    {
        // Cargo points are the Luggage components under the player car, in hierarchy order.
        // luggageCount must not exceed their number.
        luggagePoints = GameManager.instance.playerCar.GetComponentsInChildren<Luggage>();
        StartSpawnLuggage();
    }
    /// <summary>
    /// создаёт груз с занннными параметрами.
    /// </summary>
    public void StartSpawnLuggage()
    {
        for (int i = 0; i < GameManager.instance.taskController.currentTask.luggageCount; i++)
        {
            GameObject gOlugg = Instantiate(GameManager.instance.taskController.currentTask.luggagePrefab,
                luggagePoints[i].transform.position, luggagePoints[i].transform.rotation);//Создаем объект груза.
            gOlugg.transform.SetParent(luggagePoints[i].transform);
            gOlugg.AddComponent<FixedJoint>();
            FixedJoint fjoint = gOlugg.GetComponent<FixedJoint>();
            // When these limits are exceeded, Unity breaks the joint and the cargo comes loose.
            fjoint.breakForce = breakForce; //Делаем обычным свойствами
            fjoint.breakTorque = breakTorque; //придуманные ранее.
            // All cargo joins the Rigidbody found from the first point's parent upward, so every
            // point must belong to the same car body.
            fjoint.connectedBody = luggagePoints[0].transform.parent.GetComponentInParent<Rigidbody>(); //присоединяем к части машины
        }
    }
}
