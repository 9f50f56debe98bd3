/*
 * Keeps the session's shared state in one object reached through Instance, which creates it on
 * first use. It holds the active user's identity, age, language, lesson and unit, the current book
 * page, notebook and sheet, and the cards, plus flags for connectivity, pause, game over and
 * stars. Accessors only store and return fields, with no checks, so each value is whatever the
 * last writer set. Scripts cooperate through it: the loading scene seeds age, language, user ID
 * and flags, and the page helpers read the age and write the unit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manage the game current state (singleton).
/// </summary>
public class GameState {
    /// <summary>
    /// Set by the first constructor call and never cleared, so the first GameState built stays the
    /// shared one for the rest of the run.
    /// </summary>
    private static GameState instance;

    private DateTime date;
    private string activeUserName;
	/// <summary>
	/// Held as a non-generic IDictionary, so readers must cast the values they take out of it.
	/// </summary>
	private System.Collections.IDictionary gameData;
    private int currentBPM;

    private int currentPageBookSelected;

    private int activeUserAge;

    private int activeUserLesson;

    private int activeUserID;

    private int activeUserUnit;

    private bool hasInternet;

    private string currentNotebookCode;
	private string currentNotebookFolder;
	private string currentSheetCode;

    private bool gamePaused;
    private bool gameOver;

    private Card currentCard;

    private bool saveStars;

    private bool showStars;
    /// <summary>
    /// Starts as "EN" so string checks on it, such as the Contains test for "VAL", have a non-null
    /// value before the loading scene replaces it with the stored language.
    /// </summary>
    private string activeUserLanguaje="EN";
    private bool fromPopUp;

    /// <summary>
    /// Created empty so readers can enumerate it before any assignment; the ListCards setter
    /// replaces the whole list reference rather than copying items.
    /// </summary>
    private List<Card> listCards = new List<Card>();

    /// <summary>
    /// A second construction logs an error and returns without touching instance, leaving an
    /// unregistered object, while the first one stays current.
    /// </summary>
    public GameState() {
        if (instance != null) {
            Debug.LogError("Cannot have two instances of singleton. Self destruction in 3...");
            return;
        }
        instance = this;
        Debug.Log("Init GAMESTATE*********");
    }

    public static GameState Instance {
        get {
            // new GameState() is called only for its side effect: the constructor assigns
            // instance, and the returned reference is discarded.
            if (instance == null) {
                new GameState();
            }
            return instance;
        }
    }

    public DateTime Date {
        get {
            return this.date;
        }
        set {
            date = value;
        }
    }

    public string ActiveUserName {
        get {
            return this.activeUserName;
        }
        set {
            activeUserName = value;
        }
    }

    public System.Collections.IDictionary GameData
    {
        get
        {
            return this.gameData;
        }
        set
        {
            gameData = value;
        }
    }

    public int CurrentBPM
    {
        get
        {
            return this.currentBPM;
        }
        set
        {
            this.currentBPM = value;
        }
    }

    public int CurrentPageBookSelected{
        get{
            return this.currentPageBookSelected;
        }
        set{
            this.currentPageBookSelected = value;
        }
    }

    public int ActiveUserAge{
        get{
            return this.activeUserAge;
        }
        set{
            this.activeUserAge = value;
        }
    }

    public int ActiveUserLesson{
        get{
            return this.activeUserLesson;
        }
        set{
            this.activeUserLesson = value;
        }
    }
    
    public string ActiveUserLanguaje{
        get{
            return this.activeUserLanguaje;
        }
        set{
            this.activeUserLanguaje = value;
        }
    }

    public int ActiveUserID
    {
        get
        {
            return this.activeUserID;
        }
        set
        {
            this.activeUserID = value;
        }
    }

    public int ActiveUserUnit
    {
        get
        {
            return this.activeUserUnit;
        }
        set
        {
            this.activeUserUnit = value;
        }
    }


    public bool HasInternet
    {
        get
        {
            return this.hasInternet;
        }
        set
        {
            this.hasInternet = value;
        }
    }

    public string CurrentNotebookCode
    {
        get
        {
            return this.currentNotebookCode;
        }
        set
        {
            this.currentNotebookCode = value;
        }
    }

    public string CurrentNotebookFolder
    {
        get
        {
            return this.currentNotebookFolder;
        }
        set
        {
            this.currentNotebookFolder = value;
        }
    }

    public string CurrentSheetCode
    {
        get
        {
            return this.currentSheetCode;
        }
        set
        {
            this.currentSheetCode = value;
        }
    }

    public List<Card> ListCards
    {
        get
        {
            return this.listCards;
        }
        set
        {
            this.listCards = value;
        }
    }

    /// <summary>
    /// Pause and game-over use get/set methods instead of properties, but they are plain flags with
    /// no side effects.
    /// </summary>
    public void setGamePaused(bool isPaused) {
        this.gamePaused = isPaused;
    }

    public bool getGamePaused() {
        return gamePaused;
    }

    public void setGameOver(bool isOver) {
        this.gameOver = isOver;
    }
    public bool getGameOver() {
        return gameOver;
    }

    public Card CurrenCard
    {
        get
        {
            return this.currentCard;
        }
        set
        {
            this.currentCard = value;
        }
    }


    public bool SaveStars
    {
        get
        {
            return this.saveStars;
        }
        set
        {
            this.saveStars = value;
        }
    }

    public bool ShowStars
    {
        get
        {
            return this.showStars;
        }
        set
        {
            this.showStars = value;
        }
    }

    public bool FromPopUp
    {
        get
        {
            return this.fromPopUp;
        }
        set
        {
            this.fromPopUp = value;
        }
    }

}
