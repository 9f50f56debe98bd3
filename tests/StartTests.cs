using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestSupport;

public class StartTests
{
    /// <summary>
    /// Registers scenes and loads LoadingScene, then runs frames until idle with a 30f limit, which
    /// is enough for the first-run database setup to finish.
    /// </summary>
    static void Start()
    {
        Example.AppScenes.Register();
        EngineHost.LoadScene("LoadingScene");
        EngineHost.RunUntilIdle(30f);
    }

    static void StartInCastilian()
    {
        Start();
        Example.Program.Tap("Versiones selectVersion ES");
        EngineHost.RunUntilIdle();
    }

    /// <summary>
    /// Restarts over the existing folder and waits only until loadingTxt gets text, so it captures
    /// the loading message before later scenes replace it.
    /// </summary>
    static Text Loading()
    {
        EngineHost.Reset();
        Example.AppScenes.Register();
        EngineHost.LoadScene("LoadingScene");
        Text txt = Find<Text>("loadingTxt");
        RunUntil(() => txt.text.Length > 0);
        return txt;
    }

    [Fact]
    public void FirstStartMakesDatabaseAndAsksVersionThenSecondStartRemembersIt()
    {
        string folder = NewWorld();
        Start();
        Assert.True(File.Exists(Path.Combine(folder, "tempDatabase.db")));
        Assert.Equal(6, new DBManager().GetUsersFromBD().Count());
        Assert.Equal(new[] { "AgeSelectorScene", "VersionesScene" }, EngineHost.ScenesRequested);
        // Before a version is picked, the exit label stays empty.
        Assert.Equal("", Find<Text>("txtSalir").text);

        Example.Program.Tap("Versiones selectVersion ES");
        EngineHost.RunUntilIdle();
        Assert.Null(GameObject.Find("Versiones"));
        Assert.Equal("Salir", Find<Text>("txtSalir").text);
        Assert.Equal("Elige el idioma", Find<Text>("eligeVer").text);

        // Restarting without NewWorld keeps the database, so the stored version skips
        // VersionesScene.
        EngineHost.Reset();
        Start();
        Assert.Equal(new[] { "AgeSelectorScene" }, EngineHost.ScenesRequested);
        Assert.Equal("Salir", Find<Text>("txtSalir").text);
        Assert.Equal("Iniciar sesión", Find<Text>("userTxt").text);
    }

    [Fact]
    public void GoNivelOpensDownloadPanelUnlessBookIsDownloadedAndBought()
    {
        string folder = NewWorld();
        StartInCastilian();
        // The 3_ES folder makes book 3 look downloaded, yet the panel opens because the book is
        // not bought.
        Directory.CreateDirectory(Path.Combine(folder, "3_ES"));
        Assert.Null(GameObject.Find("Descargas"));
        Example.Program.Tap("AgeSelector goNivel 3");
        EngineHost.RunUntilIdle();
        Assert.NotNull(GameObject.Find("Descargas"));
        Assert.EndsWith(" 3", Find<Text>("title").text);
        Assert.DoesNotContain("PrinvipalViewerScene", EngineHost.ScenesRequested);

        new DBManager().saveLibroComprado("9788417588175", "2000000000", "1");
        Example.Program.Tap("AgeSelector goNivel 3");
        // No RunUntilIdle is needed, because the tap itself records the scene request.
        Assert.Equal("PrinvipalViewerScene", EngineHost.ScenesRequested.Last());
    }

    [Fact]
    public void DeleteSixTimesWipesDataAndQuitsAndSalirQuits()
    {
        string folder = NewWorld();
        StartInCastilian();
        Example.Program.Tap("AgeSelector salir");
        Assert.True(EngineHost.QuitRequested);

        EngineHost.QuitRequested = false;
        for (int i = 0; i < 5; i++)
        {
            Example.Program.Tap("AgeSelector delete");
        }
        Assert.False(EngineHost.QuitRequested);
        Assert.True(Directory.Exists(folder));
        // The sixth consecutive delete tap removes the whole persistent folder and quits.
        Example.Program.Tap("AgeSelector delete");
        Assert.True(EngineHost.QuitRequested);
        Assert.False(Directory.Exists(folder));
    }

    [Fact]
    public void MessagesFollowTheStoredLanguage()
    {
        NewWorld();
        Assert.Equal("Cargando...", Loading().text);
        foreach (string[] c in new[] { new[] { "VAL", "ES", "Carregant..." }, new[] { "ES", "VAL", "Cargando..." } })
        {
            // Stores c[0], then sets the in-memory value to c[1]; for VAL/ES the text is
            // Carregant..., so the stored language wins.
            GameState.Instance.ActiveUserLanguaje = c[0];
            new DBManager().updateLanguaje();
            GameState.Instance.ActiveUserLanguaje = c[1];
            Assert.Equal(c[2], Loading().text);
        }
        // An unknown key comes back unchanged.
        Assert.Equal("nope", Utilities.getLocalizedMessage("nope"));
    }
}
