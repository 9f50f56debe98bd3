using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Orchestra screen: holds the play/pause icons and its tabs (set in the scene).
/// </summary>
public class OrquestaScript : MonoBehaviour
{
    public Sprite btnPlay, btnPause;
    public List<PestanyaOrquestaScript> pestanyas = new List<PestanyaOrquestaScript>();

    /// <summary>
    /// Stops every tab's audio and shows the play icon on all of them.
    /// </summary>
    public void desselec()
    {
        foreach (PestanyaOrquestaScript pestanya in pestanyas)
        {
            pestanya.audioSrc.Stop();
            pestanya.btnPlay.sprite = btnPlay;
        }
    }
}
