/*
 * Wraps one SQLite connection, opened or created in the persistent data folder at construction,
 * with helpers for users, language, purchases, downloaded workbooks and scores. CreateDatabase
 * creates every table with IF NOT EXISTS, waits half a second, then seeds default users and
 * language through createFirstUser. The single-row tables CurrentUser, ActiveUser and Languaje are
 * written by clearing and then inserting, and their readers keep the last row returned. Score
 * methods filter by user, unit and language read from GameState.Instance at call time, so those
 * values must be set before any score call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using SQLite4Unity3d;

public class DBManager : MonoBehaviour
{
    /// <summary>
    /// Opened once in the constructor and shared by every method below; nothing in this class
    /// closes it.
    /// </summary>
    SQLiteConnection _connection;

    public DBManager()
    {
        String file = GetDatabaseName();

        // Combines the persistent data folder with the fixed name, for example
        // persistentDataPath/tempDatabase.db.
        string path = string.Format("{0}/{1}", Application.persistentDataPath, file);
        // The existence check only affects logging; the Create open flag below makes SQLite create
        // the file when it is absent.
        if (!File.Exists(path))
        {
            Debug.Log("Database not in Persistent path");
            Debug.Log("Database written");
        }

        _connection = new SQLiteConnection(path, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, false);
        Debug.Log("Final PATH: " + path);
    }

    //Metodo que devuelve el nombre de la BBDD:
    private static String GetDatabaseName()
    {
		return "tempDatabase.db";
    }

    /// <summary>
    /// Runs as a coroutine. Every statement uses IF NOT EXISTS, so running it on each launch keeps
    /// existing tables and rows.
    /// </summary>
    public IEnumerator CreateDatabase()
    {
        String queryCreateCuadernoDescargado = "CREATE TABLE IF NOT EXISTS CuadernoDescargado (cuaderno TEXT, version INTEGER);";
        String queryCreateCurrentUser = "CREATE TABLE IF NOT EXISTS CurrentUser (name TEXT, version TEXT, email TEXT ,pass TEXT);";
        String queryCreateActiveUser = "CREATE TABLE IF NOT EXISTS ActiveUser (name TEXT, identifier INTEGRER, cara INTEGRER);";
        String queryCreateUsers = "CREATE TABLE IF NOT EXISTS Users (name TEXT, identifier INTEGRER, cara INTEGRER);";
        String queryCreateLanguaje = "CREATE TABLE IF NOT EXISTS Languaje (name TEXT);";
        String queryCreateMarcadores = "CREATE TABLE IF NOT EXISTS Marcadores (usuario INTEGER, cuaderno TEXT, ficha TEXT, puntuacion INTEGER, level INTEGER, unit INTEGER, idioma TEXT);";
        String queryCreateComprado = "CREATE TABLE IF NOT EXISTS Metronomo (nbsi TEXT, buffer TEXT, idDetail TEXT);";

        String log = string.Empty;

        _connection.Execute(queryCreateCuadernoDescargado);
        log += "\nTable created: queryCreateCuadernoDescargado.";
        _connection.Execute(queryCreateCurrentUser);
        log += "\nTable created: queryCreateCurrentUser.";
        _connection.Execute(queryCreateActiveUser);
        log += "\nTable created: Usuario queryCreateActiveUser.";
        _connection.Execute(queryCreateUsers);
        log += "\nTable created: queryCreateUsers.";
        _connection.Execute(queryCreateLanguaje);
        log += "\nTable created: queryCreateLanguaje.";
        _connection.Execute(queryCreateMarcadores);
        log += "\nTable created: queryCreateMarcadores.";
        _connection.Execute(queryCreateComprado);
        log += "\nTable created: queryCreateMetronomo.";
        // Pauses half a second before seeding; createFirstUser only inserts into tables that are
        // still empty.
        yield return new WaitForSeconds(0.5f);
        createFirstUser();
        Debug.Log(" >>>>>>>>>> Mensaje de base de datos: " + log);
        yield return 0;
    }

    /// <summary>
    /// Keeps at most one row per nbsi by deleting any earlier row for it before inserting. fecha
    /// goes into the buffer column, which isPurchased later parses as an integer.
    /// </summary>
    public void saveLibroComprado(string isbn, string fecha, string idDetail)
    {
        string deteteperif = "DELETE FROM Metronomo WHERE nbsi= ?;";
        _connection.Execute(deteteperif, isbn);

        String newpad = "INSERT INTO Metronomo (nbsi,buffer, idDetail) VALUES (?, ?, ?);";
        _connection.Execute(newpad, isbn, fecha, idDetail);
    }

    public List<Metronomo> getProducts()
    {
        String getPad = "SELECT * FROM Metronomo;";
        return _connection.Query<Metronomo>(getPad);
    }

    /// <summary>
    /// Uses the first row whose nbsi equals isbn and returns true only while its buffer, read as
    /// Unix seconds, is greater than the current time. For example, a buffer 100 seconds ahead of
    /// now gives true, and the same row read after that moment gives false. No matching row gives
    /// false.
    /// </summary>
    public bool isPurchased(string isbn)
    {
        string isbnStr = "SELECT * FROM Metronomo WHERE nbsi= ?;";
        IEnumerable<Metronomo> test = _connection.Query<Metronomo>(isbnStr, isbn);
        foreach (Metronomo i in test)
        {
            if (i.nbsi.Equals(isbn))
            {
                System.DateTime epochStart = System.DateTime.UtcNow;
                // Current Unix epoch seconds in UTC, truncated to int so it can be compared with
                // the stored buffer.
                System.TimeSpan timeSpan = (epochStart - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc));
                int cur_time = (int)timeSpan.TotalSeconds;
                // int.Parse throws if buffer does not hold an integer string.
                int buffTime = int.Parse(i.buffer);

                if (buffTime > cur_time)
                {
                    return true;
                }
                return false;
            }
        }
        return false;
    }

    public void deleteProduct(string isbn)
    {
        String deteteperif = "DELETE FROM Metronomo WHERE nbsi= ?;";
        _connection.Execute(deteteperif, isbn);
    }

    public void deleteAllProducts()
    {
        String deleteALL = "DELETE FROM Metronomo;";
        _connection.Execute(deleteALL);
    }

    //user online

    public CurrentUser getCurrentUser()
    {
        String getUser = "SELECT * FROM CurrentUser;";


        IEnumerable<CurrentUser> result = _connection.Query<CurrentUser>(getUser);

        // Stays null when CurrentUser has no rows; otherwise the loop leaves the last row read.
        CurrentUser user = null;

        foreach (CurrentUser i in result)
        {
            user = i;
        }

        return user;
    }

    public void saveUser(CurrentUser user)
    {
        // Appends without clearing existing rows. getCurrentUser returns the last row, and
        // quitUser removes them all.
        String insertPlayer = "INSERT INTO CurrentUser (name,version,email,pass) VALUES (?, ?, ?, ?);";
        _connection.Execute(insertPlayer, user.name, user.version, user.email, user.pass);
    }

    public void quitUser()
    {
        String deleteAll = "DELETE FROM CurrentUser;";
        _connection.Execute(deleteAll);
    }

    public void createFirstUser()
    {
        String getUsers = "SELECT * FROM Users;";
        String query = string.Empty;
        String nameUser = string.Empty;
        // Rows are mapped to ActiveUser only so they can be counted.
        int cantidad = _connection.Query<ActiveUser>(getUsers).Count;
        // Seeds users only when Users is empty, so repeated calls do not duplicate players.
        if (cantidad <= 0)
        {
            // Inserts six rows: i = 0 gives 'Player 1' with identifier 0, and i = 5 gives 'Player
            // 6' with identifier 5, all with cara 1.
            for (int i = 0; i < 6; i++)
            {
                nameUser = "Player " + (i + 1);
                query = "INSERT INTO Users (name,identifier,cara) VALUES ('" + nameUser + "'," + i + "," + 1 + ");";
                _connection.Execute(query);
            }
            // Makes the first seeded player, identifier 0, the active user.
            string queryNew = "INSERT INTO ActiveUser (name,identifier,cara) VALUES ('Player 1',0,1);";
            _connection.Execute(queryNew);
        }
        String getlanguaje = "SELECT * FROM Languaje";
        // Adds an 'undefined' language row only when Languaje is empty; the ActiveUser mapping is
        // used here just for the row count.
        if (_connection.Query<ActiveUser>(getlanguaje).Count == 0)
        {
            string languaeNew = "INSERT INTO Languaje (name) VALUES ('undefined');";
            _connection.Execute(languaeNew);
        }
    }

    public string getLanguaje()
    {
        String checkout = "SELECT * FROM Languaje;";
        // Returns 'undefined' when the table has no rows; otherwise the last row's name wins.
        string result = "undefined";
        IEnumerable<LanguajeDatabase> query = _connection.Query<LanguajeDatabase>(checkout);
        foreach (LanguajeDatabase u in query)
        {
            result = u.name;
            Debug.Log("langauje_" + result);
        }

        return result;
    }

    public void updateLanguaje()
    {
        String delete = "DELETE FROM Languaje;";
        // Clearing first keeps Languaje to a single row.
        _connection.Execute(delete);
        //SAVE LANGUAJE
        String newLanguaje = "INSERT INTO Languaje (name) VALUES (?);";
        // Stores whatever GameState currently holds, so ActiveUserLanguaje must be set before this
        // call.
        _connection.Execute(newLanguaje, GameState.Instance.ActiveUserLanguaje);
    }

    public void saveActiveUser(string name, int id, int cara)
    {
        //Borrar Anterior
        String delete = "DELETE FROM ActiveUser;";
        // Clearing first keeps ActiveUser to a single row, replaced by the insert below.
        _connection.Execute(delete);
        //SAVE ACTIVE USER
        String newUser = "INSERT INTO ActiveUser (name,identifier,cara) VALUES (?," + id + "," + cara + ");";
        _connection.Execute(newUser, name);
    }

    public ActiveUser GetActiveUserFromBD()
    {
        String getUser = "SELECT * FROM ActiveUser;";
        IEnumerable<ActiveUser> result = _connection.Query<ActiveUser>(getUser);
        ActiveUser user = null;
        // Copies the last row read into a fresh ActiveUser.
        foreach (ActiveUser u in result)
        {
            user = new ActiveUser();
            user.name = u.name;
            user.identifier = u.identifier;
            user.cara = u.cara;
        }
        // Also publishes the identifier to GameState.Instance.ActiveUserID, which the score
        // queries use as their user filter.
        GameState.Instance.ActiveUserID = user.identifier;
        return user;
    }

    public IEnumerable<ActiveUser> GetUsersFromBD()
    {
        String getUser = "SELECT * FROM Users;";
        // Queries once to count the rows. When Users is empty the method returns null rather than
        // an empty sequence, so callers must check for null.
        int cantidad = _connection.Query<ActiveUser>(getUser).Count;
        if (cantidad > 0)
        {
           IEnumerable<ActiveUser> result = _connection.Query<ActiveUser>(getUser);
           return result;
        }
        return null;
    }

    public void updateUser(string name, int id, int cara)
    {
        // Replaces the row for this identifier by deleting and then inserting, so the user keeps
        // the same id. An id with no row is simply inserted.
        String deteteperif = "DELETE FROM Users WHERE identifier= " + id + ";";
        _connection.Execute(deteteperif);

        //SAVE ACTIVE USER
        String newUser = "INSERT INTO Users (name,identifier, cara) VALUES (?," + id + "," + cara + ");";
        _connection.Execute(newUser, name);
    }

    public void deleteUser(int id)
    {
        String deteteperif = "DELETE FROM Users WHERE identifier= " + id + ";";
        _connection.Execute(deteteperif);
    }

    public void cuadernoDescargado(string cuaderno, int version)
    {
        //borrar anterior si existe
        string oldQuery = "SELECT * FROM CuadernoDescargado WHERE cuaderno= ?;";
        // Leaves one row per cuaderno holding the version passed in; the delete only runs when a
        // row already exists.
        int cantidad = _connection.Query<CuadernoDescargado>(oldQuery, cuaderno).Count;

        if (cantidad > 0)
        {
            string deleteOld = "DELETE FROM CuadernoDescargado WHERE cuaderno= ?;";
            _connection.Execute(deleteOld, cuaderno);
        }

        String query = "INSERT INTO CuadernoDescargado (cuaderno,version) VALUES (?, ?);";
        _connection.Execute(query, cuaderno, version);
    }

    public bool shouldUpdateCuaderno(string cuaderno, int version)
    {
        string check = "SELECT * FROM CuadernoDescargado where cuaderno = ?;";
        // Returns false for a cuaderno with no stored row. Otherwise it returns true only when the
        // stored version is lower than the one given.
        int cantidad = _connection.Query<CuadernoDescargado>(check, cuaderno).Count;
        if (cantidad > 0)
        {
            IEnumerable<CuadernoDescargado> query = _connection.Query<CuadernoDescargado>(check, cuaderno);
            bool shouldUpd = true;
            foreach (CuadernoDescargado c in query)
            {
                // With several rows, only the last one read decides the result. For example,
                // stored 2 and given 3 gives true, while stored 2 and given 2 gives false.
                if (c.version >= version)
                {
                    shouldUpd = false;
                }
                else
                {
                    shouldUpd = true;
                }
            }


            return shouldUpd;
        }
        return false;
    }

    public bool isDownloadedCuaderno(string cuaderno)
    {

        //ahora no se guarda que cuadernos estan descargados sino que se mira en la carpeta
        string oficial = Application.persistentDataPath + "/" + cuaderno;
        // Does not read the CuadernoDescargado table. A folder named after cuaderno under
        // persistentDataPath counts as downloaded.
        if (System.IO.Directory.Exists(oficial))
        {
            return true;
        }
        return false;
    }

    public ActiveUser getUsuarioInfoById(int id)
    {
        String getUser = "SELECT * FROM Users WHERE identifier=" + id + ";";
        IEnumerable<ActiveUser> result = _connection.Query<ActiveUser>(getUser);
        // Stays null when no user has this identifier.
        ActiveUser user = null;
        foreach (ActiveUser u in result)
        {
            user = new ActiveUser();
            user.name = u.name;
            user.identifier = u.identifier;
            user.cara = u.cara;
        }
        return user;
    }


    public RecordScore getScore(string cuaderno, string ficha)
    {
        // Level comes from ActiveUserAge and unit from ActiveUserLesson, both read from GameState
        // when the call is made.
        String getScores = "SELECT * FROM Marcadores where usuario = " + GameState.Instance.ActiveUserID + " and cuaderno = ? and ficha = ? and level = " + GameState.Instance.ActiveUserAge + " and unit = " + GameState.Instance.ActiveUserLesson + " and idioma = ?;";
        IEnumerable<Marcadores> query = _connection.Query<Marcadores>(getScores, cuaderno, ficha, GameState.Instance.ActiveUserLanguaje);
        RecordScore rec = new RecordScore();
        rec.UserID = GameState.Instance.ActiveUserID;
        rec.Workbook = cuaderno;
        rec.Sheet = ficha;
        // Stars stays 0 when no row matches; otherwise it takes the puntuacion of the last row
        // read.
        rec.Stars = 0;
        rec.Level = GameState.Instance.ActiveUserAge;
        foreach (Marcadores m in query)
        {
            rec.Stars = m.puntuacion;
        }
        Debug.Log("getScore cuaderno:" + cuaderno + ", ficha: " + ficha + ", estrellas: " + rec.Stars);
        return rec;

    }

    public void deleteREcordsUser()
    {
        // The statement matches every score of the active user at the current level, unit and
        // language, across all cuadernos and fichas.
        String getScores = "DELETE FROM Marcadores where usuario = " + GameState.Instance.ActiveUserID + " and level = " + GameState.Instance.ActiveUserAge + " and unit = " + GameState.Instance.ActiveUserLesson + " and idioma = ?;";
        _connection.Query<Marcadores>(getScores, GameState.Instance.ActiveUserLanguaje);
    }

    /// <summary>
    /// Keeps the best score per user, cuaderno, ficha, level, unit and language, and returns
    /// whether anything was written. The level comes from rec.Level, while user and unit come from
    /// GameState.
    /// </summary>
    public bool SaveRecordScore(RecordScore rec)
    {
        bool recorded = false;
        String insertScore;

        //check si existe

        String checkQuery = "SELECT * FROM Marcadores where usuario = " + GameState.Instance.ActiveUserID + " and cuaderno = ? and ficha = ? and level = " + rec.Level + " and unit = " + GameState.Instance.ActiveUserLesson + " and idioma = ?;";
        int cantidad = _connection.Query<Marcadores>(checkQuery, rec.Workbook, rec.Sheet, GameState.Instance.ActiveUserLanguaje).Count;
        if (cantidad > 0)
        {
            IEnumerable<Marcadores> query = _connection.Query<Marcadores>(checkQuery, rec.Workbook, rec.Sheet, GameState.Instance.ActiveUserLanguaje);
            int estrellasAnteriores = 0;
            foreach (Marcadores m in query)
            {
                estrellasAnteriores = m.puntuacion;
            }
            // Updates only on a strict improvement: stored 2 with rec.Stars 3 writes 3 and returns
            // true, while rec.Stars 2 leaves the row unchanged and returns false.
            if (estrellasAnteriores < rec.Stars)
            {
                String update = "UPDATE Marcadores set puntuacion =" + rec.Stars + " where usuario = " + GameState.Instance.ActiveUserID + " and cuaderno = ? and ficha= ? and level =" + rec.Level + " and unit = " + GameState.Instance.ActiveUserLesson + " and idioma= ?;";
                _connection.Execute(update, rec.Workbook, rec.Sheet, GameState.Instance.ActiveUserLanguaje);
                recorded = true;
            }
        }
        else
        {

            Debug.Log("No tiene, hay que insertar SaveRecordScore");

            // Writes a new row when none matched the filter, so a first score of any value,
            // including 0, is recorded.
            insertScore = "INSERT INTO Marcadores (usuario, cuaderno, ficha, puntuacion, level, unit, idioma) VALUES (" + GameState.Instance.ActiveUserID + ", ?, ?," + rec.Stars + "," + rec.Level + "," + GameState.Instance.ActiveUserLesson + ", ?);";
            _connection.Execute(insertScore, rec.Workbook, rec.Sheet, GameState.Instance.ActiveUserLanguaje);
            recorded = true;
        }

        return recorded;
    }

}
