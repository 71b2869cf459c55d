using UnityEngine;

/// <summary>
/// Связанно с игровой камерой. Переключает режим съёмки.
/// </summary>
public class CameraButton : MonoBehaviour
{
    /// <summary>
    /// Метод для изменения режима камеры. In game.
    /// </summary>
    public void SwitchCameraMode()
    {
        RCCCameraOrbit rccCameraOrbit = FindObjectOfType<RCCCameraOrbit>();
        RCCCarCamera rccCarCamera = FindObjectOfType<RCCCarCamera>();
        // Toggles between the two cameras, and Init runs on the one just enabled. If neither is
        // enabled, nothing changes. Both must be in the scene.
        if (rccCarCamera.enabled)
        {
            rccCarCamera.enabled = false;
            rccCameraOrbit.enabled = true;
            rccCameraOrbit.Init();
          
        }
        else if (rccCameraOrbit.enabled)
        {
            rccCarCamera.enabled = true;
            rccCameraOrbit.enabled = false;
            rccCarCamera.Init();
        
        }
    }
}
