/*
 * One selectable track tab of the pentagram view. Pressing it greys every tab through the parent,
 * runs the parent's loadSong on this tab's video and image paths, and highlights this tab in
 * white.
 */
using UMP;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

public class PestanyaVideoPentagramaScript : MonoBehaviour
{
    public Text tituloPestanya;
    public Image pestanyaImg;
    public string urlVideo;
    public string urlImage;
    public VideoPentagramaScript parent;
    public void loadThisSong()
    {
        parent.desselec();
        // The coroutine runs on this tab's component, so it depends on the tab's GameObject
        // staying active.
        StartCoroutine(parent.loadSong(urlVideo, urlImage));

        pestanyaImg.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }

    public void desselect()
    {
        // 119/255 per channel, the grey of an unselected tab.
        pestanyaImg.color = new Color(119f / 255f, 119f / 255f, 119f / 255f);
    }

}
