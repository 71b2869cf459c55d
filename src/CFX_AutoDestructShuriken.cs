using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Класс, отключающий или уничтожающий объект после завершения системы частиц.
/// </summary>
[RequireComponent (typeof (ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour 
{
	public bool OnlyDeactivate;


    /// <summary>
    /// При включении объекта запускает проверку системы частиц.
    /// </summary>
	void OnEnable()
	{
		StartCoroutine("CheckIfAlive");
	}

    /// <summary>
    /// Проверяет, жива ли система частиц, и отключает или удаляет объект.
    /// </summary>
	IEnumerator CheckIfAlive ()
	{
		while(true)
		{
			// Checks every 0.5 s, so the object can remain up to half a second after the particles
			// end. IsAlive(true) includes child systems.
			yield return new WaitForSeconds(0.5f);
			if(!this.GetComponent<ParticleSystem>().IsAlive(true))
			{
				if(OnlyDeactivate)
				{
					// Keeps the object for reuse; enabling it again restarts the check.
					this.gameObject.SetActive(false);
				}
				else
					GameObject.Destroy(this.gameObject);
				break;
			}
		}
	}
}
