using System;
using UnityEngine;

/// <summary>
/// Resume button on the pause overlay; Escape is left to menuPauseGame's toggle.
/// </summary>
[Serializable]
public class menuPausedResumeGame : MonoBehaviour
{
    public virtual void OnMouseUp()
    {
        menuPauseGame.PauseGame(false);
    }
}
