/*
 * Checks the data layer: DBManager scores, players, language, purchases and notebook versions;
 * AssetsManager bundle loading; IndexesScript page, unit, colour and answer tables per age; and
 * language lookups in card elements. Coroutines are run to completion through Drive, and each test
 * that touches storage first calls TestSupport.NewWorld(). xUnit disposes the class after each
 * test, which resets the GameState user fields these tests change.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestSupport;

public class DataTests : IDisposable
{
    public void Dispose()
    {
        GameState g = GameState.Instance;
        g.ActiveUserLanguaje = "EN";
        g.ActiveUserAge = g.ActiveUserLesson = g.ActiveUserID = g.ActiveUserUnit = 0;
    }

    /// <summary>
    /// Hosts the coroutine on a fresh MonoBehaviour and runs the engine until idle, failing if it
    /// does not finish.
    /// </summary>
    static void Drive(System.Collections.IEnumerator routine)
    {
        new GameObject("Host").AddComponent<MonoBehaviour>().StartCoroutine(routine);
        Assert.True(EngineHost.RunUntilIdle());
    }

    static DBManager NewDb()
    {
        DBManager db = new DBManager();
        Drive(db.CreateDatabase());
        return db;
    }

    static RecordScore Rec(int stars)
    {
        // Level is copied from ActiveUserAge at the time of the call.
        return new RecordScore { Workbook = "3_ES", Sheet = "F1", Stars = stars, Level = GameState.Instance.ActiveUserAge };
    }

    [Fact]
    public void ScoresKeepTheBestPerUserAgeUnitAndLanguage()
    {
        NewWorld();
        DBManager db = NewDb();
        GameState g = GameState.Instance;
        g.ActiveUserAge = 3; g.ActiveUserLesson = 2; g.ActiveUserLanguaje = "ES"; g.ActiveUserID = 0;
        // The first save of 2 stars reports true; an equal or lower score reports false and the
        // best stays stored, as a new DBManager instance reads it back.
        Assert.True(db.SaveRecordScore(Rec(2)));
        Assert.False(db.SaveRecordScore(Rec(2)));
        Assert.False(db.SaveRecordScore(Rec(1)));
        Assert.Equal(2, new DBManager().getScore("3_ES", "F1").Stars);
        Assert.True(db.SaveRecordScore(Rec(3)));
        Assert.Equal(3, db.getScore("3_ES", "F1").Stars);
        // A score is found only for the same sheet, language, lesson and user: changing any one of
        // them gives 0 stars.
        Assert.Equal(0, db.getScore("3_ES", "F2").Stars);
        g.ActiveUserLanguaje = "VAL";
        Assert.Equal(0, db.getScore("3_ES", "F1").Stars);
        g.ActiveUserLanguaje = "ES"; g.ActiveUserLesson = 5;
        Assert.Equal(0, db.getScore("3_ES", "F1").Stars);
        g.ActiveUserLesson = 2; g.ActiveUserID = 1;
        Assert.Equal(0, db.getScore("3_ES", "F1").Stars);
        Assert.True(db.SaveRecordScore(Rec(1)));
        g.ActiveUserID = 0;
        // Deleting records for user 0 leaves user 1's score of 1 star in place.
        db.deleteREcordsUser();
        Assert.Equal(0, db.getScore("3_ES", "F1").Stars);
        g.ActiveUserID = 1;
        Assert.Equal(1, db.getScore("3_ES", "F1").Stars);
    }

    [Fact]
    public void PlayersLanguageAndActiveUser()
    {
        NewWorld();
        DBManager db = NewDb();
        // A new database holds six players named Player 1 to Player 6, Player 1 active and
        // language undefined.
        Assert.Equal(new[] { "Player 1", "Player 2", "Player 3", "Player 4", "Player 5", "Player 6" },
            db.GetUsersFromBD().Select(u => u.name).OrderBy(n => n));
        Assert.Equal("Player 1", db.GetActiveUserFromBD().name);
        Assert.Equal("undefined", db.getLanguaje());
        // Running CreateDatabase again does not add players; there are still six.
        NewDb();
        Assert.Equal(6, db.GetUsersFromBD().Count());
        // updateUser changes player 2 in place rather than adding one.
        db.updateUser("Ana", 2, 4);
        ActiveUser ana = db.getUsuarioInfoById(2);
        Assert.Equal(("Ana", 2, 4), (ana.name, ana.identifier, ana.cara));
        Assert.Equal(6, db.GetUsersFromBD().Count());
        db.deleteUser(5);
        Assert.Null(db.getUsuarioInfoById(5));
        Assert.Equal(5, db.GetUsersFromBD().Count());
        // Saving the active user also sets GameState's active user ID.
        db.saveActiveUser("Ana", 2, 4);
        Assert.Equal("Ana", db.GetActiveUserFromBD().name);
        Assert.Equal(2, GameState.Instance.ActiveUserID);
        GameState.Instance.ActiveUserLanguaje = "VAL";
        db.updateLanguaje();
        Assert.Equal("VAL", new DBManager().getLanguaje());
    }

    [Fact]
    public void PurchasesExpireAndNotebooksUpdateOnlyForNewerVersions()
    {
        NewWorld();
        DBManager db = NewDb();
        // Expiry times are stored as strings of Unix seconds: one hour ahead counts as purchased,
        // one hour back does not, and an unknown code is not purchased.
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        db.saveLibroComprado("978A", (now + 3600).ToString(), "d1");
        db.saveLibroComprado("978B", (now - 3600).ToString(), "d2");
        Assert.True(db.isPurchased("978A"));
        Assert.False(db.isPurchased("978B"));
        Assert.False(db.isPurchased("978C"));
        // Saving 978A again replaces its expiry instead of adding a row, so there are still two
        // products.
        db.saveLibroComprado("978A", (now - 1).ToString(), "d1");
        Assert.False(db.isPurchased("978A"));
        Assert.Equal(2, db.getProducts().Count);

        // An update is reported only when a downloaded version is recorded and it is lower than
        // the given one; with no record, as for 3_VAL, the answer is false.
        Assert.False(db.shouldUpdateCuaderno("3_ES", 1));
        db.cuadernoDescargado("3_ES", 2);
        Assert.True(db.shouldUpdateCuaderno("3_ES", 3));
        Assert.False(db.shouldUpdateCuaderno("3_ES", 2));
        Assert.False(db.shouldUpdateCuaderno("3_ES", 1));
        db.cuadernoDescargado("3_ES", 3);
        Assert.False(db.shouldUpdateCuaderno("3_ES", 3));
        Assert.False(db.shouldUpdateCuaderno("3_VAL", 3));
    }

    [Fact]
    public void AssetBundleOnlyForAFileThatExists()
    {
        NewWorld();
        string file = Path.Combine(Application.persistentDataPath, "fichas.bundle");
        File.WriteAllText(file, "x");
        // missing starts non-null so the assert proves the callback really passed null.
        AssetBundle found = null, missing = new AssetBundle();
        Drive(AssetsManager.Instance.loadAssetBundle(file, b => found = b));
        Drive(AssetsManager.Instance.loadAssetBundle(file + ".no", b => missing = b));
        Assert.NotNull(found);
        Assert.Null(missing);
    }

    [Fact]
    public void BookIndexPagesAndUnitsAgreeForEveryAge()
    {
        IndexesScript index = new IndexesScript();
        GameState g = GameState.Instance;
        // Ages 1 to 4 have 15 units, ages 5 and 6 have 11.
        int[] units = { 15, 15, 15, 15, 11, 11 };
        for (int age = 1; age <= 6; age++)
        {
            g.ActiveUserAge = age;
            for (int u = 0; u < units[age - 1]; u++)
            {
                // A unit becomes current two pages after the page getPageForUnit returns; one page
                // earlier still gives the previous unit, or 0 for the first.
                int page = index.getPageForUnit(u);
                index.getUnitForPage(page + 2);
                Assert.Equal(u, g.ActiveUserUnit);
                index.getUnitForPage(page + 1);
                Assert.Equal(Math.Max(u - 1, 0), g.ActiveUserUnit);
            }
            // A page past the end gives the last unit, and a page before any unit starts leaves
            // the current unit, here 7, as it was.
            index.getUnitForPage(500);
            Assert.Equal(units[age - 1] - 1, g.ActiveUserUnit);
            g.ActiveUserUnit = 7;
            index.getUnitForPage(1);
            Assert.Equal(7, g.ActiveUserUnit);
        }
        // For example, page 20 is unit 4 at ages 1 and 2 and unit 3 at ages 3 and 4; page 32 is
        // unit 5 at ages 5 and 6.
        foreach (var (age, page, unit) in new[] { (1, 20, 4), (2, 20, 4), (3, 20, 3), (4, 20, 3), (5, 32, 5), (6, 32, 5) })
        {
            g.ActiveUserAge = age;
            index.getUnitForPage(page);
            Assert.Equal(unit, g.ActiveUserUnit);
        }
        // Age 7 is outside the tables; page 20 then gives unit 5 and any unit maps to page 0.
        g.ActiveUserAge = 7;
        index.getUnitForPage(20);
        Assert.Equal(5, g.ActiveUserUnit);
        Assert.Equal(0, index.getPageForUnit(3));
    }

    [Fact]
    public void AgeColoursAndAnswerCounts()
    {
        GameState g = GameState.Instance;
        // Each colour function gives six distinct, non-black colours for ages 1 to 6 and black for
        // age 7.
        foreach (Func<Color> colour in new Func<Color>[] { IndexesScript.getPenstanyaColor, IndexesScript.getPenstanyaColor2, IndexesScript.getColorJuego1, IndexesScript.getColorJuego2 })
        {
            List<Color> seen = new List<Color>();
            for (int age = 1; age <= 6; age++)
            {
                g.ActiveUserAge = age;
                Assert.NotEqual(Color.black, colour());
                Assert.DoesNotContain(colour(), seen);
                seen.Add(colour());
            }
            g.ActiveUserAge = 7;
            Assert.Equal(Color.black, colour());
        }
        // Rows are age, unit and the expected answer count, including the out-of-range age 0 and
        // unit -1.
        foreach (var (age, unit, answers) in new[] { (1, 4, 5), (1, 5, 8), (1, 14, 10), (0, 6, 8), (2, 5, 10), (3, 4, 5), (3, 6, 10), (6, 7, 11), (1, -1, 5), (3, -1, 5) })
        {
            g.ActiveUserAge = age;
            g.ActiveUserUnit = unit;
            Assert.Equal(answers, IndexesScript.numRespuestas());
        }
    }

    [Fact]
    public void CardElementsLookUpByLanguage()
    {
        Element e = new Element();
        e.Label["ES"] = "Hola";
        e.DictSound["ES"] = "hola.mp3";
        e.DictSound["EN"] = "hello.mp3";
        // Label lookup ignores the case of the language, and a missing language gives an empty
        // string.
        Assert.Equal("Hola", e.getLabelForLanguage("es"));
        Assert.Equal("", e.getLabelForLanguage("EN"));
        Assert.Equal("hola.mp3", e.getSoundForLanguage("EN"));
        Assert.Equal("", new Element().getSoundForLanguage("ES"));

        ElementButton b = new ElementButton();
        ElementObjective o = new ElementObjective();
        b.DictSolution["VAL"] = "do";
        o.DictSolution["VAL"] = "re";
        GameState.Instance.ActiveUserLanguaje = "val";
        // Solutions are matched to val regardless of case and returned in upper case; a language
        // with no entry gives empty strings.
        Assert.Equal(("DO", "RE"), (b.getLocalizedSolution(), o.getLocalizedSolution()));
        GameState.Instance.ActiveUserLanguaje = "EN";
        Assert.Equal(("", ""), (b.getLocalizedSolution(), o.getLocalizedSolution()));

        CultureInfo culture = CultureInfo.CurrentCulture;
        // es-ES uses a comma as decimal separator; both 1,5 and 1.5 must parse to 1.5 for posX and
        // posY, so the parse does not depend on the culture.
        CultureInfo.CurrentCulture = new CultureInfo("es-ES");
        try
        {
            foreach (string x in new[] { "1,5", "1.5" })
            {
                string y = x == "1,5" ? "1.5" : "1,5";
                ElementMatrixCell c = new ElementMatrixCell(new Dictionary<object, object> { { "posX", x }, { "posY", y }, { "matrixElementType", "nota" }, { "index", "3" } });
                Assert.Equal((1.5f, 1.5f, "nota", 3), (c.PosX, c.PosY, c.Type, c.NumCell));
            }
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }
}
