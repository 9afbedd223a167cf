using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Runtime.CompilerServices;

/// <summary>
/// Resume button on the pause overlay; Escape resumes only while the overlay is shown.
/// </summary>
[Serializable]
public class menuPausedResumeGame : MonoBehaviour
{
    public virtual void OnMouseUp()
    {
        menuPauseGame.PauseGame(false);
    }

    public virtual void Update()
    {
        if ((Input.GetKeyUp(KeyCode.Escape) && guiTexture != null) && guiTexture.enabled)
            OnMouseUp();
    }
}
