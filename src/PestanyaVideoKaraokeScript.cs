/*
 * One selectable track tab of the karaoke view. Pressing it asks the parent to grey every tab,
 * starts the parent's loadSong with this tab's stored video and image paths, and turns this tab
 * white.
 */
using UMP;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

public class PestanyaVideoKaraokeScript : MonoBehaviour
{
    public Text tituloPestanya;
    public Image pestanyaImg;
    public string urlVideo;
    public string urlImage;
    public VideoKaraokeScript parent;
    public void loadThisSong() {
        // This greys every tab, this one included, so it must come before the white colour is set
        // below.
        parent.desselec();
        StartCoroutine(parent.loadSong(urlVideo, urlImage));

        pestanyaImg.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }

    public void desselect() {
        // 119/255 per channel, the grey of an unselected tab.
        pestanyaImg.color = new Color(119f / 255f, 119f / 255f, 119f / 255f);
    }
}
