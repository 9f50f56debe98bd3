/*
 * Drives the age selector and the downloads panel end to end over a fresh world, a freshly created
 * database and the WebStandInServer web service. Selector builds that world for each test and
 * leaves the shared folder and db in static fields, so each test starts by calling it. Login and
 * Panel then push the UI through frames and wait on visible state, never on fixed delays.
 * Purchases are seeded on WebStandInServer before sign-in, and its device lists show what sign-in
 * and sign-out did.
 */
using System;
using System.IO;
using UnityEngine;
using WebStandIn;
using Xunit;
using static TestSupport;

public class SignInDownloadTests
{
    static string folder;
    static DBManager db;

    /// <summary>
    /// The order matters: the scenes must be registered and the database built before the scene
    /// loads. One frame after loading lets the scene's objects start up, so Find can reach them.
    /// </summary>
    static AgeSelectorScript Selector()
    {
        folder = NewWorld();
        UseWeb();
        Example.AppScenes.Register();
        db = new DBManager();
        var create = db.CreateDatabase();
        // CreateDatabase is an enumerator, so it is stepped to the end here to build the tables
        // synchronously before anything reads them.
        while (create.MoveNext()) { }
        GameState.Instance.ActiveUserLanguaje = "ES";
        db.updateLanguaje();
        EngineHost.LoadScene("AgeSelectorScene");
        EngineHost.Frame();
        return Find<AgeSelectorScript>("AgeSelector");
    }

    /// <summary>
    /// Returns the status message while the user panel is still up; the second wait allows up to 8
    /// s for that panel to close itself.
    /// </summary>
    static string Login(AgeSelectorScript s, string mail)
    {
        s.mail.text = mail;
        s.password.text = "pw";
        s.login();
        EngineHost.Frame();
        RunUntil(() => s.textPanelState.text != "");
        string message = s.textPanelState.text;
        Assert.True(s.userPanelState.activeSelf);
        RunUntil(() => !s.userPanelState.activeSelf, 8f);
        EngineHost.Frame();
        return message;
    }

    /// <summary>
    /// Unix seconds that many days from now, so Epoch(30) gives an expiry a month ahead and
    /// Epoch(-1) one that has already passed.
    /// </summary>
    static long Epoch(int days)
    {
        return DateTimeOffset.UtcNow.AddDays(days).ToUnixTimeSeconds();
    }

    static panelDescargasScript Panel(AgeSelectorScript s, int age)
    {
        s.goNivel(age);
        EngineHost.Frame();
        return Find<panelDescargasScript>("Descargas");
    }

    [Fact]
    public void SignInWithoutPurchasesStoresUserAndUnknownUserStoresNobody()
    {
        var s = Selector();
        Assert.Equal(Utilities.getLocalizedMessage("noExisteUsuario"), Login(s, ""));
        Assert.Null(db.getCurrentUser());
        Assert.Equal(Utilities.getLocalizedMessage("conectar"), s.userTxt.text);

        Assert.Equal(Utilities.getLocalizedMessage("noCOmprasUsuario"), Login(s, "ana@mail.es"));
        Assert.Equal("ana@mail.es", db.getCurrentUser().email);
        // The stored password must not be the plain text that was typed in.
        Assert.NotEqual("pw", db.getCurrentUser().pass);
        Assert.Equal("ana", s.userTxt.text);
        Assert.Empty(db.getProducts());
    }

    [Fact]
    public void SignInActivatesPurchaseAndSignOutReleasesDevice()
    {
        var s = Selector();
        string isbn = IdentificadoresAppScript.getIsbns()[2];
        WebStandInServer.RegisterPurchase("eva@mail.es", isbn, "Libro 3", Epoch(30));
        Assert.True(s.btnsDemo[2].activeSelf);

        Assert.Equal(Utilities.getLocalizedMessage("siComprasUser"), Login(s, "eva@mail.es"));
        Assert.True(db.isPurchased(isbn));
        Assert.False(s.btnsDemo[2].activeSelf);
        // Signing in with an active purchase registers this device's id for that ISBN on the
        // server, and signing out through goUser removes it again.
        Assert.Contains(SystemInfo.deviceUniqueIdentifier, WebStandInServer.DevicesOf(isbn));
        Assert.Equal("eva", s.userTxt.text);

        s.goUser();
        RunUntil(() => !s.spinnerPanelState.activeSelf);
        Assert.DoesNotContain(SystemInfo.deviceUniqueIdentifier, WebStandInServer.DevicesOf(isbn));
        Assert.Empty(db.getProducts());
        Assert.Null(db.getCurrentUser());
        Assert.Equal(Utilities.getLocalizedMessage("conectar"), s.userTxt.text);
        EngineHost.Frame();
        Assert.True(s.btnsDemo[2].activeSelf);
    }

    [Fact]
    public void SignInRefusesFullOrderAndExpiredPurchaseIsNotActive()
    {
        var s = Selector();
        string[] isbns = IdentificadoresAppScript.getIsbns();
        // d1 to d4 already take the ISBN's activation slots, so this sign-in is expected to be
        // refused for "Libro 3".
        WebStandInServer.RegisterPurchase("leo@mail.es", isbns[2], "Libro 3", Epoch(30), "d1", "d2", "d3", "d4");
        WebStandInServer.RegisterPurchase("leo@mail.es", isbns[1], "Libro 2", Epoch(-1));

        string message = Login(s, "leo@mail.es");
        Assert.StartsWith("Número máximo de activaciones superado", message);
        Assert.EndsWith("Libro 3", message);
        Assert.False(db.isPurchased(isbns[2]));
        Assert.DoesNotContain(db.getProducts(), p => p.nbsi == isbns[2]);
        Assert.DoesNotContain(SystemInfo.deviceUniqueIdentifier, WebStandInServer.DevicesOf(isbns[2]));
        // An expired purchase is still listed as a product but does not count as purchased, so its
        // demo button stays visible.
        Assert.Contains(db.getProducts(), p => p.nbsi == isbns[1]);
        Assert.False(db.isPurchased(isbns[1]));
        Assert.True(s.btnsDemo[1].activeSelf);
    }

    [Fact]
    public void DemoDownloadShowsProgressThenOpensViewerAndCloseForgetsIt()
    {
        var s = Selector();
        var p = Panel(s, 3);
        string demoFolder = Path.Combine(folder, "3_ES_DEMO");
        Assert.Equal(Utilities.getLocalizedMessage("descargar_demo"), p.demoBtn.text);

        p.descargarDemo();
        // Closing right after starting the demo must cancel it, so no demo folder appears even
        // after the queue goes idle.
        p.close();
        EngineHost.RunUntilIdle(5f);
        p = Panel(s, 3);
        EngineHost.RunFor(0.2f);
        Assert.False(Directory.Exists(demoFolder));

        p.descargarDemo();
        EngineHost.Frame();
        Assert.EndsWith(" %", p.percentTxt.text);
        RunUntil(() => Directory.Exists(demoFolder) && p.demoBtn.text == Utilities.getLocalizedMessage("ver_demo"));

        p.descargarDemo();
        EngineHost.Frame();
        Assert.Contains("PrinvipalViewerScene", EngineHost.ScenesRequested);
        Assert.Equal("ES_DEMO", GameState.Instance.ActiveUserLanguaje);
        // GameState.Instance is shared by every test, so the language is set back here.
        GameState.Instance.ActiveUserLanguaje = "ES";
    }

    [Fact]
    public void DownloadFailuresAndSignedOutPurchase()
    {
        var s = Selector();
        var p = Panel(s, 3);
        // Buying a book that is not owned opens the shop URL instead of downloading.
        p.descargar();
        Assert.Equal(new[] { "https://shop.example/app/" }, EngineHost.OpenedUrls);

        p = Panel(s, 4);
        p.descargarDemo();
        // The test expects the age-4 demo download to fail, which shows the download error and
        // leaves no folder.
        RunUntil(() => p.panelNoIternet.activeSelf);
        Assert.Equal(Utilities.getLocalizedMessage("err_descarga"), p.panelNoIternetTxt.text);
        Assert.False(Directory.Exists(Path.Combine(folder, "4_ES_DEMO")));
        p.close();

        // Reachability is static, so it is restored at the end. While it is unreachable, the panel
        // shows the offline message at once and no download starts.
        Application.internetReachability = NetworkReachability.NotReachable;
        p = Panel(s, 3);
        p.descargarDemo();
        Assert.True(p.panelNoIternet.activeSelf);
        Assert.Equal(Utilities.getLocalizedMessage("no_internet"), p.panelNoIternetTxt.text);
        EngineHost.RunFor(0.2f);
        Assert.False(Directory.Exists(Path.Combine(folder, "3_ES_DEMO")));
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }
}
