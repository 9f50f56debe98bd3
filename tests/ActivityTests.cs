/*
 * Exercises three activity screens by building their objects by hand and stepping the engine
 * through EngineHost: the drag-and-drop page (SeleccionArrastreScript with DraggableScript
 * pieces), the orchestra tabs (OrquestaScript with PestanyaOrquestaScript) and the paint tool.
 * Helpers create containers, pieces and tabs and register them with their controller before the
 * first frame. Each test then calls input methods or feeds touches, advances frames or seconds,
 * and asserts on positions, sprite names, sorting orders, audio state, texture pixels and
 * GameState flags. GameState.Instance is shared between tests, so the flags and language changed
 * here are set back.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ActivityTests
{
    /// <summary>
    /// Builds a drop target centred at (x, 0) with a 40x40 sprite and a collider, and registers it
    /// on the controller's current page. The successful drops in the tests land within 15 units of
    /// a centre on each axis, for example (110, 12) on A at 100.
    /// </summary>
    static GameObject Container(SeleccionArrastreScript ctl, string id, float x)
    {
        GameObject go = new GameObject("container" + id);
        go.transform.position = new Vector3(x, 0, 0);
        go.AddComponent<tk2dSprite>().untrimmedSize = new Vector2(40, 40);
        go.AddComponent<ContainerScript>().Container = new ElementContainer { Id = id };
        go.AddComponent<BoxCollider>();
        ctl.currentPage.ListContainersPrefabs.Add(go);
        return go;
    }

    /// <summary>
    /// Builds a piece at local (x, -100) under parent, or in world space when parent is null.
    /// PosInitialX and PosInitialY repeat that local start, which is where a missed piece is
    /// expected to return.
    /// </summary>
    static DraggableScript Piece(SeleccionArrastreScript ctl, Transform parent, string target, float x)
    {
        GameObject go = new GameObject("piece" + x);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, -100, 0);
        go.AddComponent<tk2dSprite>();
        go.AddComponent<tk2dUIDragItem>();
        go.AddComponent<tk2dUIItem>();
        DraggableScript d = go.AddComponent<DraggableScript>();
        d.audioSourceSound = go.AddComponent<AudioSource>();
        d.Prefab = go;
        d.MainController = ctl.gameObject;
        // The image names carry a .png extension, while the tests expect the sprite names bien and
        // mal without it.
        d.Draggable = new ElementDraggable { PosInitialX = x, PosInitialY = -100, FailImageName = "mal.png", SuccessImageName = "bien.png" };
        d.Draggable.ListContainersIds.Add(target);
        // This child text mesh is the one showLabel fills; the label test finds it with
        // GetComponentInChildren.
        new GameObject("label").AddComponent<tk2dTextMesh>().transform.parent = go.transform;
        ctl.currentPage.ListDraggablesPrefabs.Add(go);
        return d;
    }

    // Containers A at x 100 and B at x -100; piece a goes to A, piece b to bTarget.
    static SeleccionArrastreScript Page(Card card, out DraggableScript a, out DraggableScript b, string bTarget = "B", float offset = 0)
    {
        TestSupport.NewWorld();
        // A non-zero offset puts the pieces under a parent moved to (offset, -offset), so a
        // piece's local and world positions differ; with offset 40, piece a starts at world (40,
        // -140).
        Transform pieces = offset == 0 ? null : new GameObject("pieces").transform;
        if (pieces != null) pieces.position = new Vector3(offset, -offset, 0);
        // The flags live on the shared GameState singleton and may be left set by an earlier test.
        GameState.Instance.setGameOver(false);
        GameState.Instance.setGamePaused(false);
        SeleccionArrastreScript ctl = new GameObject("SeleccionArrastreController").AddComponent<SeleccionArrastreScript>();
        ctl.Card = card;
        Container(ctl, "A", 100);
        Container(ctl, "B", -100);
        a = Piece(ctl, pieces, "A", 0);
        b = Piece(ctl, pieces, bTarget, 50);
        EngineHost.Frame();
        return ctl;
    }

    /// <summary>
    /// Presses the piece, moves it to a world position and releases it, then runs one frame so the
    /// outcome of the drop is applied before the asserts.
    /// </summary>
    static void Drop(DraggableScript piece, float x, float y)
    {
        piece.onDown();
        piece.transform.position = new Vector3(x, y, 0);
        piece.onRelease();
        EngineHost.Frame();
    }

    static void At(DraggableScript piece, float x, float y)
    {
        // The int argument is a precision of two decimal places, not a tolerance.
        Assert.Equal(x, piece.transform.position.x, 2);
        Assert.Equal(y, piece.transform.position.y, 2);
    }

    [Fact]
    public void DragAndDrop_RightDropsSnapToContainerAndSecondEndsActivity()
    {
        DraggableScript a, b;
        Page(new Card { Type = "Arrastre", DraggablesConsumibles = true }, out a, out b);
        // A right drop snaps to the container centre, raises the sorting order to 6 and shows the
        // success sprite; the activity is not over until the second piece is also placed.
        Drop(a, 110, 12);
        At(a, 100, 0);
        Assert.Equal(6, a.GetComponent<tk2dSprite>().SortingOrder);
        Assert.Equal("bien", a.GetComponent<tk2dSprite>().spriteName);
        Assert.False(GameState.Instance.getGameOver());
        Drop(b, -85, -15);
        At(b, -100, 0);
        Assert.True(GameState.Instance.getGameOver());
        // The game-over flag is shared, so it is cleared for the next test.
        GameState.Instance.setGameOver(false);
    }

    [Fact]
    public void DragAndDrop_WrongDropsAndMisses()
    {
        DraggableScript a, b;
        SeleccionArrastreScript ctl = Page(new Card { Type = "Arrastre", DraggablesConsumibles = true }, out a, out b);
        // Piece a lands on the wrong container B and piece b on no container at (0, 200); both get
        // order 3 and the fail sprite, and after 0.7 s both are back at their starts (0, -100) and
        // (50, -100).
        Drop(a, -100, 0);
        Drop(b, 0, 200);
        Assert.Equal(3, a.GetComponent<tk2dSprite>().SortingOrder);
        Assert.Equal("mal", a.GetComponent<tk2dSprite>().spriteName);
        EngineHost.RunFor(0.7f);
        At(a, 0, -100);
        At(b, 50, -100);

        // With ErrorEnabled a wrong drop stays on the container it hit, snapped to B's centre
        // (-100, 0), but still counts as a failure, so the game does not end.
        ctl.Card.ErrorEnabled = true;
        Drop(a, -95, 5);
        EngineHost.RunFor(0.7f);
        At(a, -100, 0);
        Assert.Equal(3, a.GetComponent<tk2dSprite>().SortingOrder);
        Assert.Equal("mal", a.GetComponent<tk2dSprite>().spriteName);
        Assert.False(GameState.Instance.getGameOver());
    }

    [Fact]
    public void DragAndDrop_ConsumableContainerTakesOnePiece_PiecesUnderOffsetParent()
    {
        DraggableScript a, b;
        // Both pieces target A and A is consumable: the first drop on A is accepted (order 6), the
        // second is rejected (order 3), and with b unplaced the game is not over.
        Page(new Card { Type = "Arrastre", ContainerConsumibles = true, DraggablesConsumibles = true }, out a, out b, "A", 40);
        Drop(a, 100, 0);
        Assert.Equal(6, a.GetComponent<tk2dSprite>().SortingOrder);
        Drop(b, 100, 0);
        Assert.Equal(3, b.GetComponent<tk2dSprite>().SortingOrder);
        Assert.False(GameState.Instance.getGameOver());
    }

    [Fact]
    public void ShowLabel_ShowsActiveLanguageLabelAndHidesEmpty()
    {
        DraggableScript a, b;
        Page(new Card { Type = "Arrastre" }, out a, out b);
        string language = GameState.Instance.ActiveUserLanguaje;
        a.Draggable.Label["ES"] = "Do";
        tk2dTextMesh text = a.GetComponentInChildren<tk2dTextMesh>();
        // The entry is keyed ES, yet a lowercase es finds it, so the lookup ignores case; FR has
        // no entry and the label object is hidden.
        GameState.Instance.ActiveUserLanguaje = "es";
        a.showLabel();
        Assert.Equal("Do", text.text);
        Assert.True(text.gameObject.activeSelf);
        GameState.Instance.ActiveUserLanguaje = "FR";
        a.showLabel();
        Assert.False(text.gameObject.activeSelf);
        GameState.Instance.ActiveUserLanguaje = language;
    }

    /// <summary>
    /// Builds one orchestra tab whose title and image are filled by its updateImage coroutine. With
    /// files set, a 40x30 PNG and a three-byte file at urlVideo are written, so image and clip can
    /// load; without them, neither exists.
    /// </summary>
    static PestanyaOrquestaScript Tab(OrquestaScript o, string dir, string name, bool files)
    {
        GameObject go = new GameObject(name);
        PestanyaOrquestaScript t = go.AddComponent<PestanyaOrquestaScript>();
        t.tituloPestanya = new GameObject("titulo").AddComponent<Text>();
        t.pestanyaImg = new GameObject("img").AddComponent<Image>();
        t.pestanyaImg.gameObject.SetActive(false);
        t.btnPlay = go.AddComponent<Image>();
        t.imanInstrumento = new GameObject("iman").AddComponent<RawImage>();
        t.parent = o;
        t.audioSrc = go.AddComponent<AudioSource>();
        t.urlVideo = Path.Combine(dir, name + ".mp3");
        if (files)
        {
            File.WriteAllBytes(Path.Combine(dir, name + ".png"), new Texture2D(40, 30).EncodeToPNG());
            File.WriteAllBytes(t.urlVideo, new byte[] { 1, 2, 3 });
        }
        o.pestanyas.Add(t);
        t.StartCoroutine(t.updateImage(name + ".png", "Tab " + name));
        return t;
    }

    static OrquestaScript Orchestra(out string dir)
    {
        // The folder name matches the age 5 and language ES set below, and the tabs find their
        // relative image names there.
        dir = Path.Combine(TestSupport.NewWorld(), "5_ES");
        Directory.CreateDirectory(dir);
        GameState.Instance.ActiveUserAge = 5;
        GameState.Instance.ActiveUserLanguaje = "ES";
        OrquestaScript o = new GameObject("Orquesta").AddComponent<OrquestaScript>();
        o.btnPlay = new Sprite();
        o.btnPause = new Sprite();
        return o;
    }

    [Fact]
    public void Orchestra_TabsLoadImageAndSoundAndPlayOneAtATime()
    {
        string dir;
        OrquestaScript o = Orchestra(out dir);
        PestanyaOrquestaScript violin = Tab(o, dir, "violin", true), flauta = Tab(o, dir, "flauta", true);
        // RunUntilIdle must report that all started coroutines finished.
        Assert.True(EngineHost.RunUntilIdle());
        Assert.Equal("Tab violin", violin.tituloPestanya.text);
        Assert.True(violin.tituloPestanya.gameObject.activeSelf);
        Assert.True(violin.pestanyaImg.gameObject.activeSelf);
        // The instrument image takes the PNG's own size, 40x30.
        Vector2 size = ((RectTransform)violin.imanInstrumento.transform).sizeDelta;
        Assert.Equal(40f, size.x);
        Assert.Equal(30f, size.y);
        Assert.NotNull(violin.audioSrc.clip);
        Assert.NotNull(flauta.audioSrc.clip);

        // Starting one tab's song stops the other and swaps both play buttons: the playing tab
        // shows btnPause, the stopped one btnPlay.
        violin.toggleSong();
        EngineHost.Frame();
        Assert.True(violin.audioSrc.isPlaying);
        Assert.Same(o.btnPause, violin.btnPlay.sprite);
        flauta.toggleSong();
        EngineHost.Frame();
        Assert.False(violin.audioSrc.isPlaying);
        Assert.Same(o.btnPlay, violin.btnPlay.sprite);
        Assert.True(flauta.audioSrc.isPlaying);
        Assert.Same(o.btnPause, flauta.btnPlay.sprite);
        // Stopping takes effect without running a frame.
        flauta.toggleSong();
        Assert.False(flauta.audioSrc.isPlaying);
        Assert.Same(o.btnPlay, flauta.btnPlay.sprite);
    }

    [Fact]
    public void Orchestra_TabWithoutFilesKeepsImageHiddenAndNoClip()
    {
        string dir;
        PestanyaOrquestaScript tab = Tab(Orchestra(out dir), dir, "tuba", false);
        EngineHost.RunUntilIdle();
        Assert.Equal("Tab tuba", tab.tituloPestanya.text);
        // Without files the title is still set, but the image stays hidden and no clip is
        // assigned.
        Assert.False(tab.pestanyaImg.gameObject.activeSelf);
        Assert.Null(tab.audioSrc.clip);
    }

    /// <summary>
    /// Replaces all touches with a single one and runs a frame; clearing the list and running a
    /// frame with no touch ends the current stroke.
    /// </summary>
    static void Touch(float x, float y)
    {
        EngineHost.Touches.Clear();
        EngineHost.Touches.Add(new Touch { position = new Vector2(x, y) });
        EngineHost.Frame();
    }

    [Fact]
    public void Paint_StrokesTakeColourAndTipAndSnapshotHasCanvasSize()
    {
        string folder = TestSupport.NewWorld();
        GameObject canvas = new GameObject("Lienzo");
        // The 100x50 texture matches the canvas scale of 100x50, and the asserts imply that a
        // touch at (x, y) paints pixel (x + 50, y + 25): (30, -20) lands on (80, 5).
        Texture2D tex = new Texture2D(100, 50);
        tex.SetPixels32(Enumerable.Repeat((Color32)Color.white, 5000).ToArray());
        canvas.AddComponent<Renderer>().material.mainTexture = tex;
        canvas.transform.localScale = new Vector3(100, 50, 1);
        GameObject cam = new GameObject("Camera");
        cam.AddComponent<tk2dCamera>();
        cam.AddComponent<Camera>();
        PaintToolController paint = new GameObject("PaintTool").AddComponent<PaintToolController>();
        paint.Lienzo = canvas.transform;
        paint.backgroundColor = Color.white;
        GameObject box = new GameObject("Toolbox");
        box.AddComponent<ControllerPaintMenu>().paintTool = paint;
        PaintToolDetail swatch = new GameObject("Rojo").AddComponent<PaintToolDetail>();
        swatch.toolbox = box;
        swatch.sprite = swatch.gameObject.AddComponent<tk2dSprite>();
        Color red = new Color(1, 0, 0);
        swatch.sprite.color = red;
        EngineHost.Frame();
        swatch.selectColor();
        swatch.selectBigTip();

        // The first two touches form one stroke from pixel (20, 25) to (80, 25); pixel (50, 30) is
        // red because the big tip reaches at least five pixels off the line.
        Touch(-30, 0);
        Touch(30, 0);
        EngineHost.Touches.Clear();
        EngineHost.Frame();
        // After the stroke ended, this touch only paints around (80, 5); pixel (80, 15) stays
        // white, so it was not joined to the previous stroke.
        Touch(30, -20);
        Assert.Equal(red, tex.GetPixel(50, 25));
        Assert.Equal(red, tex.GetPixel(50, 30));
        Assert.Equal(red, tex.GetPixel(80, 5));
        Assert.Equal(Color.white, tex.GetPixel(50, 5));
        Assert.Equal(Color.white, tex.GetPixel(80, 15));

        swatch.takeSnapShot();
        byte[] png = File.ReadAllBytes(Directory.GetFiles(folder, "dibujo_*.png").Single());
        // In a PNG, bytes 16 to 23 are the IHDR width and height as big-endian 32-bit integers, so
        // the snapshot is 100 by 50, the canvas size.
        Assert.Equal(new byte[] { 0, 0, 0, 100, 0, 0, 0, 50 }, png.Skip(16).Take(8).ToArray());
        // Touches live on the shared EngineHost, so they are cleared for later tests.
        EngineHost.Touches.Clear();
    }
}
