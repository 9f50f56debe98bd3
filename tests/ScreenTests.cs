/*
 * Tests the karaoke and sheet-music video screens, the sheet-music back button and the two scene
 * faders. Screen builds a screen with its inactive tab prefab and named sprites, and Data writes
 * the tab images and returns the hashtable that loadData reads. Each test starts loadData or a
 * fade coroutine, then advances time with EngineHost.RunFor or TestSupport.RunUntil before
 * checking tabs, video path, sizes, colours, sprites and requested scenes.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests
{
    /// <summary>
    /// Builds a screen T with an inactive child holding the tab component P, links tab and screen
    /// through their public parent and pestanyaPrefab fields by reflection, and fills every Sprite
    /// field with a sprite named after the field, so Assert.Same can tell which one is shown.
    /// AppScenes.Fill is then run on both.
    /// </summary>
    static T Screen<T, P>() where T : MonoBehaviour, new() where P : MonoBehaviour, new()
    {
        T s = new GameObject("Screen").AddComponent<T>();
        GameObject pre = new GameObject("pestanyaPrefab");
        pre.transform.SetParent(s.transform, false);
        pre.SetActive(false);
        P tab = pre.AddComponent<P>();
        typeof(P).GetField("parent").SetValue(tab, s);
        typeof(T).GetField("pestanyaPrefab").SetValue(s, pre);
        foreach (var f in typeof(T).GetFields().Where(f => f.FieldType == typeof(Sprite)))
        {
            f.SetValue(s, new Sprite { name = f.Name });
        }
        AppScenes.Fill(s);
        AppScenes.Fill(tab);
        return s;
    }

    static Hashtable Data(params string[] tracks)
    {
        // Files go under persistentDataPath in a folder named by age and lowercase es, for example
        // 1_es, which is where the screen finds them.
        string dir = Path.Combine(Application.persistentDataPath, GameState.Instance.ActiveUserAge + "_es");
        Directory.CreateDirectory(dir);
        var pistas = new Dictionary<string, string>();
        var fondos = new Dictionary<string, string>();
        foreach (string t in tracks)
        {
            // Tracks map to .ogv, yet the tests expect a video path ending in .mp4.
            pistas[t] = t + ".ogv";
            fondos[t] = t + ".png";
            File.WriteAllBytes(Path.Combine(dir, t + ".png"), new Texture2D(4, 2).EncodeToPNG());
        }
        return new Hashtable { { "titulo", "T" }, { "subTitulo", "S" }, { "fondo", "f.png" }, { "tipo", "1" }, { "pistas", pistas }, { "fondos", fondos } };
    }

    static P[] Tabs<P>(MonoBehaviour s) where P : MonoBehaviour
    {
        // The tab prefab is inactive, so only the tabs built from it are counted, and only those
        // whose parent field is this screen.
        return EngineHost.Objects.Select(o => o.GetComponent<P>())
            .Where(p => p != null && p.gameObject.activeSelf && (object)typeof(P).GetField("parent").GetValue(p) == s).ToArray();
    }

    static void Age(int age)
    {
        GameState.Instance.ActiveUserAge = age;
        GameState.Instance.ActiveUserLanguaje = "es";
    }

    [Fact]
    public void KaraokeBuildsTabsLoadsFirstTrackPlaysResizesAndCloses()
    {
        TestSupport.NewWorld();
        Age(1);
        var s = Screen<VideoKaraokeScript, PestanyaVideoKaraokeScript>();
        s.videoPlayer.VideoSize = new Vector2(1920, 1080);
        s.StartCoroutine(s.loadData(Data("Uno", "Dos")));
        TestSupport.RunUntil(() => s.placeholder.texture != null && s.audioTool.activeSelf, 3);

        var tabs = Tabs<PestanyaVideoKaraokeScript>(s);
        // The tabs follow track order, each with its own title object, all parented to the screen.
        Assert.Equal(new[] { "Uno", "Dos" }, tabs.Select(t => t.tituloPestanya.text));
        Assert.NotSame(tabs[0].tituloPestanya, tabs[1].tituloPestanya);
        Assert.All(tabs, t => Assert.Same(s.transform, t.transform.parent));
        Assert.EndsWith("1_es/Uno.mp4", s.videoPlayer.Path);
        Vector2 size = ((RectTransform)s.placeholder.transform).sizeDelta;
        // The 1920x1080 video is fitted to a height of 1000: width 1000 * 1920 / 1080 = 1777.8.
        Assert.Equal(1777.8f, size.x, 0.1f);
        Assert.Equal(1000f, size.y, 0.1f);

        tabs[1].loadThisSong();
        // Selecting the second tab dims the first to red 119/255 and makes the second white.
        Assert.Equal(119f / 255f, tabs[0].pestanyaImg.color.r, 0.001f);
        Assert.Equal(Color.white, tabs[1].pestanyaImg.color);
        TestSupport.RunUntil(() => s.videoPlayer.Path.EndsWith("Dos.mp4") && s.audioTool.activeSelf, 3);

        // Play switches the button to the sprite named btnPause, and once playing, the video image
        // replaces the placeholder.
        s.tooglePlay();
        Assert.True(s.videoPlayer.IsPlaying);
        Assert.Same(s.btnPause, s.batonPlay.sprite);
        TestSupport.RunUntil(() => s.imgVideo.gameObject.activeSelf && !s.placeholder.gameObject.activeSelf, 1);
        s.tooglePlay();
        Assert.False(s.videoPlayer.IsPlaying);
        Assert.Same(s.btnPlay, s.batonPlay.sprite);

        // Each call animates the size over about 0.6 s, from scale 1 to 0.5 and back.
        s.toogleSize();
        EngineHost.RunFor(0.6f);
        Assert.Equal(0.5f, s.videoTam.transform.localScale.x, 0.001f);
        s.toogleSize();
        EngineHost.RunFor(0.6f);
        Assert.Equal(1f, s.videoTam.transform.localScale.x, 0.001f);

        GameObject go = s.gameObject;
        // The screen is still there after 0.3 s and is destroyed only later.
        s.closeActivityLineat();
        EngineHost.RunFor(0.3f);
        Assert.Contains(go, EngineHost.Objects);
        TestSupport.RunUntil(() => !EngineHost.Objects.Contains(go), 2);
        Assert.Null(GameObject.Find("Screen"));
    }

    [Fact]
    public void SheetMusicHidesASingleTabAndStylesByAge()
    {
        TestSupport.NewWorld();
        Age(2);
        var one = Screen<VideoPentagramaScript, PestanyaVideoPentagramaScript>();
        one.videoPlayer.VideoSize = new Vector2(4000, 1000);
        one.StartCoroutine(one.loadData(Data("Solo")));
        TestSupport.RunUntil(() => one.placeholder.texture != null && one.audioTool.activeSelf, 3);
        // With a single track no tab is shown.
        Assert.Empty(Tabs<PestanyaVideoPentagramaScript>(one));
        Assert.EndsWith("2_es/Solo.mp4", one.videoPlayer.Path);
        Vector2 size = ((RectTransform)one.placeholder.transform).sizeDelta;
        // The sheet-music box here is 1970 by 1056: a 4000x1000 video is limited by width, 1970 /
        // 4 = 492.5, while 1920x1080 is limited by height, 1056 * 16 / 9 = 1877.3.
        Assert.Equal(1970f, size.x, 0.1f);
        Assert.Equal(492.5f, size.y, 0.1f);
        // Age 2 shows img2 and a white title; age 1 below shows img1 and an olive subtitle.
        Assert.Same(one.img2, one.tipo.sprite);
        Assert.Equal(Color.white, one.tituloCancion.color);

        Age(1);
        var two = Screen<VideoPentagramaScript, PestanyaVideoPentagramaScript>();
        two.videoPlayer.VideoSize = new Vector2(1920, 1080);
        two.StartCoroutine(two.loadData(Data("Uno", "Dos")));
        TestSupport.RunUntil(() => two.placeholder.texture != null && two.audioTool.activeSelf, 3);
        var tabs = Tabs<PestanyaVideoPentagramaScript>(two);
        Assert.Equal(2, tabs.Length);
        Assert.Equal(119f / 255f, tabs[1].pestanyaImg.color.r, 0.001f);
        Assert.EndsWith("1_es/Uno.mp4", two.videoPlayer.Path);
        size = ((RectTransform)two.placeholder.transform).sizeDelta;
        Assert.Equal(1877.3f, size.x, 0.1f);
        Assert.Equal(1056f, size.y, 0.1f);
        Assert.Same(two.img1, two.tipo.sprite);
        Assert.Equal(new Color(102f / 255f, 108f / 255f, 0f), two.subTitulo.color);
    }

    [Fact]
    public void SheetMusicTitleGoesBack()
    {
        TestSupport.NewWorld();
        new GameObject("P").AddComponent<PentagramaScript>().atras();
        // The scene name is requested as spelled.
        Assert.Equal(new[] { "PrinvipalViewerScene" }, EngineHost.ScenesRequested);
    }

    /// <summary>
    /// Scene builder for the fader test: a camera plus a Fade object with sprite, collider and
    /// camera anchor.
    /// </summary>
    static void BuildFader()
    {
        new GameObject("MainCamera").AddComponent<Camera>();
        GameObject go = new GameObject("Fade");
        go.AddComponent<FadeScript>().fadeSprite = go.AddComponent<tk2dTiledSprite>();
        go.AddComponent<BoxCollider>();
        go.AddComponent<tk2dCameraAnchor>();
    }

    [Fact]
    public void FadeScriptFadesInAfterLoadAndOutBeforeNextScene()
    {
        TestSupport.NewWorld();
        EngineHost.RegisterScene("A", BuildFader);
        EngineHost.RegisterScene("B", BuildFader);
        EngineHost.LoadScene("A");
        var fade = TestSupport.Find<FadeScript>("Fade");
        EngineHost.Frame();
        // After loading, the anchor has a camera and the collider is on during the fade-in; it is
        // turned off once the sprite is fully clear.
        Assert.NotNull(fade.GetComponent<tk2dCameraAnchor>().AnchorCamera);
        Assert.True(fade.GetComponent<BoxCollider>().enabled);
        TestSupport.RunUntil(() => fade.fadeSprite.color.a == 0, 2);
        Assert.False(fade.GetComponent<BoxCollider>().enabled);

        // Two overlapping calls still request scene B once, and only after the sprite has faded
        // nearly opaque.
        fade.StartCoroutine(fade.goToScene("B"));
        fade.StartCoroutine(fade.goToScene("B"));
        EngineHost.RunFor(0.3f);
        Assert.Empty(EngineHost.ScenesRequested);
        Assert.InRange(fade.fadeSprite.color.a, 0.2f, 0.95f);
        TestSupport.RunUntil(() => EngineHost.ScenesRequested.Count > 0, 2);
        Assert.True(fade.fadeSprite.color.a > 0.9f);
        Assert.Equal(new[] { "B" }, EngineHost.ScenesRequested);

        // The new scene brings a new fader, which starts at least half opaque and fades to clear.
        var next = TestSupport.Find<FadeScript>("Fade");
        Assert.NotSame(fade, next);
        EngineHost.Frame();
        Assert.InRange(next.fadeSprite.color.a, 0.5f, 1f);
        TestSupport.RunUntil(() => next.fadeSprite.color.a == 0, 2);
    }

    [Fact]
    public void PanelFadeHidesItsImageAfterLoadAndFadesOutBeforeNextScene()
    {
        TestSupport.NewWorld();
        EngineHost.RegisterScene("A", () =>
        {
            GameObject go = new GameObject("Panel");
            GameObject img = new GameObject("fadeImage");
            img.transform.SetParent(go.transform, false);
            go.AddComponent<PanelFade>().fadeImage = img.AddComponent<Image>();
        });
        EngineHost.LoadScene("A");
        var panel = TestSupport.Find<PanelFade>("Panel");
        // The panel image starts opaque and is hidden once its alpha reaches 0.
        Assert.Equal(1f, panel.fadeImage.color.a);
        TestSupport.RunUntil(() => !panel.fadeImage.gameObject.activeSelf, 2);
        Assert.Equal(0f, panel.fadeImage.color.a);

        // goToScene shows the image at once, and scene C is requested only after the image is
        // nearly opaque.
        panel.StartCoroutine(panel.goToScene("C"));
        Assert.True(panel.fadeImage.gameObject.activeSelf);
        EngineHost.RunFor(0.3f);
        Assert.Empty(EngineHost.ScenesRequested);
        TestSupport.RunUntil(() => EngineHost.ScenesRequested.Count > 0, 2);
        Assert.True(panel.fadeImage.color.a > 0.9f);
        Assert.Equal(new[] { "C" }, EngineHost.ScenesRequested);
    }
}
